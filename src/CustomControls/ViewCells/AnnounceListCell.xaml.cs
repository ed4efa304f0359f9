/*
 * A list cell whose layout comes from its XAML, which is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MibeBex.CustomControls.ViewCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AnnounceListCell : ViewCell
    {
        public AnnounceListCell()
        {
            // Builds the XAML-defined children; without this call the cell stays empty.
            InitializeComponent();
        }
    }
}
