namespace MibeBex.CustomControls.Pages
{
    /// <summary>
    /// Pages that load their data when pushed and release it when popped (see CustomNavigationPage).
    /// </summary>
    public interface IPageLifetime
    {
        void LoadData();
        void CleanupPage();
    }
}
