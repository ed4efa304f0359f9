using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace MibeBex.ViewModels
{
    /// <summary>
    /// Base of every view model: change notification, the page lifetime hooks and navigation on
    /// the current navigation stack.
    /// </summary>
    public class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public virtual void LoadData()
        {
        }

        public virtual void CleanupPage()
        {
        }

        protected void ForthNavigation(Page page)
        {
            Application.Current.MainPage.Navigation.PushAsync(page);
        }

        protected void BackNavigation()
        {
            Application.Current.MainPage.Navigation.PopAsync();
        }
    }
}
