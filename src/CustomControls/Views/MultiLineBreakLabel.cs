/*
 * A Label subtype that carries a MaxLines setting; the class itself enforces no limit.
 */
using Xamarin.Forms;

namespace MibeBex.CustomControls.Views
{
    public class MultiLineBreakLabel : Label
    {
        /// <summary>
        /// A plain property rather than a BindableProperty, so XAML bindings cannot target it.
        /// </summary>
        public int MaxLines { get; set; }
    }
}
