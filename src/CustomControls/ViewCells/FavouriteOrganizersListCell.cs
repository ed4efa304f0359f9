/*
 * Builds a horizontal-style set of event views for a favourite organizer: when the cell is bound
 * to a FavouriteOrganizerModel, it creates one EventSearchCellView per entry in LatestEvents and
 * passes them to collectionList. The cell's Command, LikeCommand and CommandParameter values are
 * copied onto each child when it is created, not bound, so they must be set before the binding
 * context changes; later changes reach only views built afterwards.
 */
using System.Windows.Input;

using Xamarin.Forms;

using MibeBex.CustomControls.Views;
using System.Collections.Generic;
using MibeBex.Models.Search;
using MibeBex.Models;

namespace MibeBex.CustomControls.ViewCells
{
    public partial class FavouriteOrganizersListCell : ViewCell
    {
        #region Constructors

        public FavouriteOrganizersListCell()
        {
            InitializeComponent();
        }

        #endregion
        #region Properties

        /// <summary>
        /// All three properties default to null, which children then receive unchanged if nothing
        /// is set.
        /// </summary>
        public static readonly BindableProperty CommandProperty = BindableProperty.Create("Command", typeof(ICommand), typeof(FavouriteOrganizersListCell), null);
        public static readonly BindableProperty LikeCommandProperty = BindableProperty.Create("LikeCommand", typeof(ICommand), typeof(FavouriteOrganizersListCell), null);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create("CommandParameter", typeof(object), typeof(FavouriteOrganizersListCell), null);

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public ICommand LikeCommand
        {
            get { return (ICommand)GetValue(LikeCommandProperty); }
            set { SetValue(LikeCommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }
        #endregion
        #region Bindings

        protected override void OnBindingContextChanged()
        {

            // For any other context, null included, collectionList is not reinitialised, so it
            // keeps whatever views it last received.
            if (!(this.BindingContext is FavouriteOrganizerModel organizer))
            {
                base.OnBindingContextChanged();
                return;
            }

            //based on number of events create
            List<View> views = new List<View>();
            // An empty LatestEvents yields an empty list, still passed to Init below.
            foreach (SearchEventModel item in organizer.LatestEvents)
            {
                EventSearchCellView viewCell = new EventSearchCellView
                {
                    BindingContext = item,
                    HeightRequest = 150,
                    WidthRequest = 150,
                    Margin = 10,
                    Command = Command,
                    LikeCommand = LikeCommand,
                    CommandParameter = CommandParameter,
                };

                views.Add(viewCell);
            }

            // Runs on every organizer rebinding, so recycled cells get a fresh set of views.
            collectionList.Init(views);

            base.OnBindingContextChanged();
        }


        #endregion
    }
}
