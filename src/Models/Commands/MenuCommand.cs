/*
 * Exposes the inherited Command member through a parameterless Execute method.
 */
using MibeBex.Models.Settings;

namespace MibeBex.Models.Commands
{
    public class MenuCommand : SettingsItemModel
    {
        public void Execute()
        {
            base.Command();
        }
    }
}
