/*
 * An account's username, email and creation time, under settings.
 */
using System;

namespace MibeBex.Models.Settings
{
    public class UserModel
    {
        public string Username { get; set; }
        public string Email { get; set; }
        public DateTime CreatedDate { get; set; }
    }
}
