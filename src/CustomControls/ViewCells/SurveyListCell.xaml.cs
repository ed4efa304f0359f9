/*
 * Defines a Xamarin.Forms list cell whose content is loaded from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MibeBex.CustomControls.ViewCells {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SurveyListCell : ViewCell {
        public SurveyListCell() {
            InitializeComponent();
        }
    }
}
