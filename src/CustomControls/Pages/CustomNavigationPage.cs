/*
 * A navigation page with an animated, transparent bar and an interactive back swipe that also
 * manages page lifetimes. Pages implementing IPageLifetime get LoadData when pushed. When popped,
 * they are cleaned up and lose their binding context, background image, icon and, for content
 * pages, their content.
 */
using FormsControls.Base;
using Xamarin.Forms;

namespace MibeBex.CustomControls.Pages
{
    public class CustomNavigationPage : AnimationNavigationPage
    {
        public CustomNavigationPage(Page content) : base(content)
        {
            Init();
            AnimateNavigationBar = true;
            EnableInteractivePopGesture = true;
            BarBackgroundColor = Color.Transparent;
        }

        private void Init()
        {
            Pushed += ((sender, e) => { if (e.Page is IPageLifetime ipl) ipl.LoadData(); });

            Popped += (sender, e) => 
            {
                if (e.Page is IPageLifetime ipl)
                {
                    // CleanupPage runs only while a binding context is still set. Pages that don't
                    // implement IPageLifetime are left untouched by both handlers.
                    if (e.Page.BindingContext != null)
                    {
                        ipl.CleanupPage();
                        e.Page.BindingContext = null;
                    }
                    if (e.Page.BackgroundImage != null)
                    {
                        e.Page.BackgroundImage = null;
                    }
                    if (e.Page.Icon != null)
                    {
                        e.Page.Icon = null;
                    }
                    if (e.Page is ContentPage contentPage)
                    {
                        contentPage.Content = null;
                    }
                }
            };
        }
    }
}
