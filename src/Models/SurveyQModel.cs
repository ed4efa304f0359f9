/*
 * A survey question row: its id, text, elapsed-time label and answered flag. No setter raises
 * PropertyChanged, so code that changes IsAnswered must call OnPropertyChanged with that name.
 * SurveyPopupPage receives a question together with its list of SurveyAModel options.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace MibeBex.Models
{
    /// <summary>
    /// A survey question.
    /// </summary>
    public class SurveyQModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public int QuestionId { get; set; }
        public string QuestionText { get; set; }
        public string TimeAgo { get; set; }
        public bool IsAnswered { get; set; }

        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
