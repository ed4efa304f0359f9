// Stand-in for the Plugin.Permissions package: a status per permission; a request grants, as a user tapping Allow, unless Denied holds it; Failure makes a check throw.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions.Abstractions
{
    public enum Permission
    {
        Location
    }

    public enum PermissionStatus
    {
        Unknown,
        Denied,
        Granted
    }
}

namespace Plugin.Permissions
{
    public class CrossPermissions
    {
        public static CrossPermissions Current { get; } = new CrossPermissions();

        readonly Dictionary<Permission, PermissionStatus> statuses = new Dictionary<Permission, PermissionStatus>();

        public HashSet<Permission> Denied { get; } = new HashSet<Permission>();

        /// <summary>When set, a check throws it, as on a platform that cannot answer.</summary>
        public Exception Failure { get; set; }

        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission)
        {
            if (Failure != null)
                return Task.FromException<PermissionStatus>(Failure);
            if (Denied.Contains(permission))
                return Task.FromResult(PermissionStatus.Denied);
            return Task.FromResult(statuses.TryGetValue(permission, out var status) ? status : PermissionStatus.Unknown);
        }

        public Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission)
        {
            return Task.FromResult(false);
        }

        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            var results = new Dictionary<Permission, PermissionStatus>();
            foreach (var permission in permissions)
                results[permission] = statuses[permission] = Denied.Contains(permission) ? PermissionStatus.Denied : PermissionStatus.Granted;
            return Task.FromResult(results);
        }
    }
}
