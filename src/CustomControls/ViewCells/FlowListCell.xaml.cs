/*
 * A XAML list cell that, when tapped, asks its list to re-measure it if the bound event flow
 * item's detail reports success.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MibeBex.CustomControls.ViewCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FlowListCell : ViewCell
    {
        public FlowListCell()
        {
            InitializeComponent();
        }

        protected override void OnTapped()
        {
            base.OnTapped();
            if ((this.BindingContext as Models.EventFlowModel).Detail.IsSuccess)
            {
                // Recomputes this row's height so its layout can follow content that changed size.
                this.ForceUpdateSize();
            }
        }

    }
}
