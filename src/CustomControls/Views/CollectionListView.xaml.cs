/*
 * Hosts a flex layout and fills it with caller-supplied views.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MibeBex.CustomControls.Views
{
    public partial class CollectionListView : ContentView
    {
        public CollectionListView()
        {
            InitializeComponent();
        }

        public void Init(List<View> collectionChilds)
        {
            // Clearing first makes each Init call replace the previous children instead of
            // appending to them. A null list throws in the foreach.
            flexLayout.Children.Clear();
            foreach (var child in collectionChilds)
            {
                flexLayout.Children.Add(child);
            }
        }
    }
}
