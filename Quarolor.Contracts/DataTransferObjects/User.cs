/*
 * The user's profile and the body for changing it. The converter sets only one UpdateUserDTO field
 * per call and leaves the others null.
 */
using System;

namespace Quarolor.Contracts.DataTransferObjects.User
{
    public class UserDTO
    {
        public string Username { get; set; }
        public string Email { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    public class UpdateUserDTO
    {
        public string Username { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
    }
}
