/*
 * Shows one category: it puts a given category button in the first cell of its grid, and exposes
 * bindable name and explanation text plus a plain numeric id.
 */
using MibeBex.CustomControls.Buttons;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MibeBex.CustomControls.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CategoryView : ContentView
    {
        public static readonly BindableProperty CategoryNameProperty = BindableProperty.Create("CategoryName", typeof(string), typeof(CategoryView), null, BindingMode.OneWay);
        public static readonly BindableProperty CategoryExplainProperty = BindableProperty.Create("CategoryExplain", typeof(string), typeof(CategoryView), null, BindingMode.OneWay);
        public CategoryButton categoryButton;

        public string CategoryName
        {
            get { return (string)GetValue(CategoryNameProperty); }
            // Bindings write through SetValue directly and skip this setter, so the extra
            // notification below only fires when code assigns the property.
            set
            {
                SetValue(CategoryNameProperty, value);
                OnPropertyChanged("CategoryName");
            }
        }
        public string CategoryExplain
        {
            get { return (string)GetValue(CategoryExplainProperty); }
            set
            {
                SetValue(CategoryExplainProperty, value);
                OnPropertyChanged("CategoryExplain");
            }
        }
        /// <summary>
        /// A plain property, unlike the two above: it cannot be bound and raises no change
        /// notification.
        /// </summary>
        public int CategoryId { get; set; }
        
        public CategoryView(CategoryButton categoryButton)
        {
            InitializeComponent();            
            // This must follow InitializeComponent, because mainGrid is assigned only there.
            mainGrid.Children.Add(categoryButton,0,0);                                  
            this.categoryButton = categoryButton;
        }                                             
    }
}
