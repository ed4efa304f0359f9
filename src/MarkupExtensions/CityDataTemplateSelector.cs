using Xamarin.Forms;

namespace MibeBex.MarkupExtensions
{
    /// <summary>
    /// iOS lists cities with switch cells, every other platform with CityListCell.
    /// </summary>
    public class CityDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate iOSDataTemplate { get; set; }

        public DataTemplate androidDataTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            return Device.RuntimePlatform == Device.iOS ? iOSDataTemplate : androidDataTemplate;
        }
    }
}
