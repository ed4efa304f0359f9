/*
 * A settings entry that holds only an Action, which may be null.
 */
using System;

namespace MibeBex.Models.Settings
{
    public class SettingsItemModel
    {
        public Action Command { get; set; }
    }
}
