/*
 * Exposes the app's localized strings through one shared ResourceManager. Each static property
 * uses its own name as the key and looks it up again on every read, so the value follows
 * CultureInfo.CurrentUICulture at that moment. When no culture-specific entry exists, the lookup
 * falls back to the neutral resources. A key missing everywhere gives null. TranslateExtension
 * uses the same manager but passes the platform's culture explicitly, so XAML text and code text
 * can differ when the two cultures differ.
 */
using System.Resources;

namespace MibeBex
{
    /// <summary>
    /// The app's strings, read from Resx/AppResources.resx for the current UI culture.
    /// </summary>
    public static class AppResources
    {
        /// <summary>
        /// The base name must equal the manifest name of the compiled resx: the default namespace,
        /// then the folder path joined by dots, then the file name without its extension. If the
        /// file moves or the namespace changes, every lookup throws
        /// MissingManifestResourceException instead of returning null. The getter-only property
        /// creates the manager once, when the type is initialized, and the manager then caches a
        /// resource set for each culture it reads.
        /// </summary>
        public static ResourceManager ResourceManager { get; } = new ResourceManager("MibeBex.Resx.AppResources", typeof(AppResources).Assembly);

        /// <summary>
        /// Property names match the resource keys exactly, and lookups are case-sensitive because
        /// IgnoreCase stays false. Renaming a property without renaming its key in the resx makes
        /// it return null instead of failing to compile.
        /// </summary>
        public static string AccountInfo => ResourceManager.GetString("AccountInfo");
        public static string Add => ResourceManager.GetString("Add");
        public static string AlreadyAnswered => ResourceManager.GetString("AlreadyAnswered");
        public static string BeaconList => ResourceManager.GetString("BeaconList");
        public static string Cancel => ResourceManager.GetString("Cancel");
        public static string Day => ResourceManager.GetString("Day");
        public static string DayAgo => ResourceManager.GetString("DayAgo");
        public static string Day_Capital => ResourceManager.GetString("Day_Capital");
        public static string DaysAgo => ResourceManager.GetString("DaysAgo");
        public static string EmailDontMatch => ResourceManager.GetString("EmailDontMatch");
        public static string Error => ResourceManager.GetString("Error");
        public static string EventAddress => ResourceManager.GetString("EventAddress");
        public static string EventContinues => ResourceManager.GetString("EventContinues");
        public static string EventDate => ResourceManager.GetString("EventDate");
        public static string EventDay => ResourceManager.GetString("EventDay");
        public static string EventEmail => ResourceManager.GetString("EventEmail");
        public static string EventEnds => ResourceManager.GetString("EventEnds");
        public static string EventInfo => ResourceManager.GetString("EventInfo");
        public static string Hour => ResourceManager.GetString("Hour");
        public static string HourAgo => ResourceManager.GetString("HourAgo");
        public static string HoursAgo => ResourceManager.GetString("HoursAgo");
        public static string JustNow => ResourceManager.GetString("JustNow");
        public static string Loading => ResourceManager.GetString("Loading");
        public static string Location => ResourceManager.GetString("Location");
        public static string LocationOn => ResourceManager.GetString("LocationOn");
        public static string Minute => ResourceManager.GetString("Minute");
        public static string MinuteAgo => ResourceManager.GetString("MinuteAgo");
        public static string MinutesAgo => ResourceManager.GetString("MinutesAgo");
        public static string NoBeaconForEvent => ResourceManager.GetString("NoBeaconForEvent");
        public static string Notifications => ResourceManager.GetString("Notifications");
        public static string OK => ResourceManager.GetString("OK");
        public static string OneSignalKey => ResourceManager.GetString("OneSignalKey");
        public static string Participant => ResourceManager.GetString("Participant");
        public static string Participants => ResourceManager.GetString("Participants");
        public static string PwDontMatch => ResourceManager.GetString("PwDontMatch");
        public static string Quarolor => ResourceManager.GetString("Quarolor");
        public static string Second => ResourceManager.GetString("Second");
        public static string Settings => ResourceManager.GetString("Settings");
        public static string Share => ResourceManager.GetString("Share");
        public static string SuccessLogin => ResourceManager.GetString("SuccessLogin");
        public static string SuccessRegister => ResourceManager.GetString("SuccessRegister");
        public static string TitleCategoryListPage => ResourceManager.GetString("TitleCategoryListPage");
        public static string TitleCityFinderPage => ResourceManager.GetString("TitleCityFinderPage");
        public static string TitleMyPage => ResourceManager.GetString("TitleMyPage");
        public static string TitleSearchPage => ResourceManager.GetString("TitleSearchPage");
        public static string UpdateEmail => ResourceManager.GetString("UpdateEmail");
        public static string UpdateName => ResourceManager.GetString("UpdateName");
        public static string UpdatePw => ResourceManager.GetString("UpdatePw");
        public static string UsingBea => ResourceManager.GetString("UsingBea");
        public static string ValidEmail => ResourceManager.GetString("ValidEmail");
        public static string ValidName => ResourceManager.GetString("ValidName");
        public static string ValidPw => ResourceManager.GetString("ValidPw");
        public static string WrongLogin => ResourceManager.GetString("WrongLogin");
        /// <summary>
        /// leastCategory and leastCity keep lower-case keys, so renaming either property to Pascal
        /// case would need the resx keys renamed too.
        /// </summary>
        public static string leastCategory => ResourceManager.GetString("leastCategory");
        /// <summary>
        /// GetString throws InvalidOperationException when the entry under a key is not a string,
        /// such as a file resource, so every key read here must hold text.
        /// </summary>
        public static string leastCity => ResourceManager.GetString("leastCity");
    }
}
