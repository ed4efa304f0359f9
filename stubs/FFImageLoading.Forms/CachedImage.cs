// Stand-in for the FFImageLoading.Forms package (CachedImage and EmbeddedResourceImageSource): it holds what the app sets and loads nothing itself.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        public CacheType? CacheType { get; set; }
        public TimeSpan? CacheDuration { get; set; }
        public ImageSource LoadingPlaceholder { get; set; }
        public ImageSource ErrorPlaceholder { get; set; }
        public LoadingPriority LoadingPriority { get; set; }
        public bool DownsampleToViewSize { get; set; }
        public bool TransformPlaceholders { get; set; }
        public List<ITransformation> Transformations { get; set; } = new List<ITransformation>();
    }

    public interface ITransformation
    {
    }

    public enum CacheType
    {
        Memory,
        Disk
    }

    [TypeConverter(typeof(LoadingPriorityConverter))]
    public enum LoadingPriority
    {
        Normal = 0,
        Highest = 6
    }

    // XAML gives the priority both as a name ("Highest") and as a number ("2147483647").
    public class LoadingPriorityConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var number))
                return (LoadingPriority)number;
            return Enum.Parse(typeof(LoadingPriority), value);
        }
    }

    // Reads "resource://<manifest name>" from the MibeBex assembly's manifest resources.
    public class EmbeddedResourceImageSource : StreamImageSource
    {
        public EmbeddedResourceImageSource(Uri uri)
        {
            // OriginalString: Uri lower-cases the host part, and manifest names are case-sensitive.
            var name = uri.OriginalString.Substring("resource://".Length);
            Stream = token => Task.FromResult(AppAssembly().GetManifestResourceStream(name));
            Uri = uri;
        }

        public Uri Uri { get; }

        static Assembly AppAssembly()
        {
            return AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == "MibeBex")
                ?? Assembly.Load(new AssemblyName("MibeBex"));
        }
    }
}
