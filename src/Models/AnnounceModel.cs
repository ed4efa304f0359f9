/*
 * One announcement row: its text, elapsed-time label and read flag. The setters raise no event, so
 * code that changes IsReaded must call OnPropertyChanged with that name before a bound row
 * refreshes.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace MibeBex.Models
{
    public class AnnounceModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public string Announce { get; set; }
        public string TimeAgo { get; set; }
        public bool IsReaded { get; set; }

        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
