using System;
using MibeBex.DependencyServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MibeBex.MarkupExtensions
{
    /// <summary>
    /// {Translate Key} or {Translate Text=Key}: the resource text for Key in the platform's
    /// culture, or the key itself when the resources hold no such text.
    /// </summary>
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension<string>
    {
        public string Text { get; set; }

        public string ProvideValue(IServiceProvider serviceProvider)
        {
            if (Text == null)
                return string.Empty;

            var culture = DependencyService.Get<ILocalize>()?.GetCurrentCultureInfo();
            return AppResources.ResourceManager.GetString(Text, culture) ?? Text;
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }
    }
}
