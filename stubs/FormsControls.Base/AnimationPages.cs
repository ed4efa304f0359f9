// Stand-in for the FormsControls.Base package: animated navigation and pages that hold their animation settings; nothing animates.
using Xamarin.Forms;

namespace FormsControls.Base
{
    public class AnimationNavigationPage : NavigationPage
    {
        public AnimationNavigationPage(Page root) : base(root)
        {
        }

        public bool AnimateNavigationBar { get; set; }
        public bool EnableInteractivePopGesture { get; set; }
    }

    /// <summary>
    /// Unlike the package's AnimationPage, this stub does not implement IAnimationPage, so it
    /// receives no animation callbacks.
    /// </summary>
    public class AnimationPage : ContentPage
    {
        public IPageAnimation PageAnimation { get; set; }
    }

    public interface IAnimationPage
    {
        IPageAnimation PageAnimation { get; }
        void OnAnimationStarted(bool isPopAnimation);
        void OnAnimationFinished(bool isPopAnimation);
    }

    public interface IPageAnimation
    {
    }

    public class PushPageAnimation : IPageAnimation
    {
        public AnimationDuration Duration { get; set; }
        public AnimationSubtype Subtype { get; set; }
    }

    public class FadePageAnimation : IPageAnimation
    {
        public AnimationDuration Duration { get; set; }
        public AnimationSubtype Subtype { get; set; }
    }

    public enum AnimationDuration
    {
        Medium,
        Long
    }

    public enum AnimationSubtype
    {
        FromTop
    }
}
