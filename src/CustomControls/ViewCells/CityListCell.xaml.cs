/*
 * Code-behind for a list cell whose visual content comes entirely from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using MibeBex.CustomControls.Views;

namespace MibeBex.CustomControls.ViewCells
{    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CityListCell : ViewCell
    {
        public CityListCell()
        {
            // Builds the cell's view tree from the XAML; without this call the cell would have no
            // content.
            InitializeComponent();
        }
    }
}
