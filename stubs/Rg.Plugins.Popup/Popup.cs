// Stand-in for the Rg.Plugins.Popup package: popup pages, their scale animation and a popup stack (nothing is drawn).
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions
    {
        Center
    }
}

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupAnimation
    {
    }

    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
    }
}

namespace Rg.Plugins.Popup.Animations
{
    public class ScaleAnimation : IPopupAnimation
    {
        public MoveAnimationOptions PositionIn { get; set; }
        public MoveAnimationOptions PositionOut { get; set; }
        public double ScaleIn { get; set; }
        public double ScaleOut { get; set; }
        public uint DurationIn { get; set; }
        public uint DurationOut { get; set; }
        public Easing EasingIn { get; set; }
        public Easing EasingOut { get; set; }
    }
}

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public IPopupAnimation Animation { get; set; }

        protected virtual Task OnAppearingAnimationEndAsync()
        {
            return Task.CompletedTask;
        }

        protected virtual Task OnDisappearingAnimationEndAsync()
        {
            return Task.CompletedTask;
        }

        internal Task AppearingAnimationEnd() => OnAppearingAnimationEndAsync();

        internal Task DisappearingAnimationEnd() => OnDisappearingAnimationEndAsync();
    }
}

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupStackNavigation();

        class PopupStackNavigation : IPopupNavigation
        {
            readonly List<PopupPage> stack = new List<PopupPage>();

            public IReadOnlyList<PopupPage> PopupStack => stack;

            /// <summary>
            /// The animate flag is ignored and nothing is shown: the page only joins the list and
            /// its appearing-end hook runs.
            /// </summary>
            public Task PushAsync(PopupPage page, bool animate = true)
            {
                stack.Add(page);
                return page.AppearingAnimationEnd();
            }

            public Task PopAsync(bool animate = true)
            {
                // An empty stack completes here with nothing done, where the Rg.Plugins.Popup
                // library throws.
                if (stack.Count == 0)
                    return Task.CompletedTask;
                var page = stack[stack.Count - 1];
                stack.RemoveAt(stack.Count - 1);
                return page.DisappearingAnimationEnd();
            }
        }
    }
}
