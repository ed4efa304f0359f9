namespace MibeBex.MarkupExtensions
{
    /// <summary>
    /// The checked option's row gets the same light green background as a favourite city's.
    /// </summary>
    public class IsSelectedSurveyToColor : IsSelectedCityToColor
    {
    }
}
