using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace MibeBex.Models
{
    /// <summary>
    /// One item of an event's schedule. FlowTime is a number text such as "9.30".
    /// </summary>
    public class EventFlowModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public string FlowTime { get; set; }
        private string _flowName;
        public string FlowName
        {
            get { return _flowName; }
            set { _flowName = value; OnPropertyChanged(); }
        }
        public string StatusSource { get; set; }
        public bool IsDone { get; set; }
        public bool IsDetailVisible { get; set; }
        public FlowDetailModel Detail { get; set; }

        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// The explanation of a schedule item; IsSuccess tells whether it could be fetched.
    /// </summary>
    public class FlowDetailModel
    {
        public bool IsSuccess { get; set; }
        public string Explain { get; set; }
    }
}
