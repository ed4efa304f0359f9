/*
 * A city that the user can mark as a favourite. Only IsFavourite raises PropertyChanged, so a
 * bound row can follow it. Changes to ID, Name or ImageUrl after binding do not reach the view.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace MibeBex.Models
{
    public class CityModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public int ID { get; set; }
        public string Name { get; set; }
        public string ImageUrl { get; set; }
        private bool _isFavourite;
        public bool IsFavourite
        {
            get { return _isFavourite; }
            // Notifies on every set, even when the value is unchanged; CallerMemberName supplies
            // "IsFavourite".
            set { _isFavourite = value; OnPropertyChanged(); }
        }

        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
