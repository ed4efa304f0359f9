/*
 * One check-box option: its id, label text and checked state. None of the setters notifies, so
 * code that flips IsCheckBoxEnable must call OnPropertyChanged("IsCheckBoxEnable") before a bound
 * view updates.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace MibeBex.Models
{
    public class CheckBoxModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public int CheckBoxId { get; set; }
        public string TextField { get; set; }
        public bool IsCheckBoxEnable { get; set; }

        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
