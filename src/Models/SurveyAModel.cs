namespace MibeBex.Models
{
    /// <summary>
    /// An option of a survey question.
    /// </summary>
    public class SurveyAModel
    {
        public int OptionId { get; set; }
        public string OptionText { get; set; }
    }
}
