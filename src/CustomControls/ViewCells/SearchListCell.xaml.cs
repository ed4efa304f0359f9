/*
 * Shows an event's logo, name and email in a list cell, setting the named XAML elements by hand
 * whenever the binding context changes.
 */
using MibeBex.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MibeBex.CustomControls.ViewCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchListCell : ViewCell
    {
        public SearchListCell()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            // Clearing first keeps a reused cell from showing the previous item's logo when the
            // new context is null or not an EventModel.
            this.img.Source = null;

            var item = this.BindingContext as EventModel;
            if (item == null)
            {
                base.OnBindingContextChanged();
                return;
            }
            this.img.Source = item.LogoUrl;
            this.name.Text = item.EventName;
            this.email.Text = item.EventEmail;

            base.OnBindingContextChanged();
        }
    }
}
