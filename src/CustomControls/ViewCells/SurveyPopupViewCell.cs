/*
 * A Xamarin.Forms list cell whose layout is compiled from its paired XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MibeBex.CustomControls.ViewCells {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SurveyPopupViewCell : ViewCell {
        public SurveyPopupViewCell() {
            // Builds the cell's views from that XAML.
            InitializeComponent();
        }
    }
}
