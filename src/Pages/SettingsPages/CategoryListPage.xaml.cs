/*
 * Shows category views passed in by the caller, wraps them in a CategoryPageViewModel used as the
 * binding context, and copies them into flexLayout when the page size changes. CleanupPage lets
 * the view model clean up, then detaches it.
 */
using System.Collections.ObjectModel;
using MibeBex.CustomControls.Pages;
using MibeBex.CustomControls.Views;
using MibeBex.ViewModels;
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MibeBex.Pages.SettingsPages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CategoryListPage : ContentPage, IPageLifetime
	{
		public ImageSource SelectedSource 
		{ 
			// Builds a new image source from the embedded resource on every read.
			get => new EmbeddedResourceImageSource(new System.Uri("resource://MibeBex.Assets.Images.Category.selectedCategory.png")); 
			set => selectedSource = value; 
		}
		ImageSource selectedSource;
		
		public CategoryListPage(ObservableCollection<CategoryView> ItemSource)
		{
			Title = AppResources.TitleCategoryListPage;

			InitializeComponent();

			// The caller's collection becomes the view model's ItemSource, which BuildCategories
			// reads.
			BindingContext = new CategoryPageViewModel(ItemSource);
		}

		public void CleanupPage()
		{
			(this.BindingContext as CategoryPageViewModel).CleanupPage();
			this.BindingContext = null;
		}

		/// <summary>
		/// Has an empty body; the categories arrive through the constructor instead.
		/// </summary>
		public void LoadData() { }

		void BuildCategories()
		{
			for (int i = 0; i < (BindingContext as CategoryPageViewModel).ItemSource.Count; i++)
			{
				// Appends each view from ItemSource to flexLayout in list order.
				flexLayout.Children.Add((BindingContext as CategoryPageViewModel).ItemSource[i]);
			}
		}

		void ContentPage_SizeChanged(object sender, System.EventArgs e)
		{
			if ((Width * Height) < 0)
				return;
			else if (Width < Height)
			{
				BuildCategories();
			}
			else
			{
				BuildCategories();
			}
		}
	}
}
