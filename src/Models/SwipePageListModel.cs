namespace MibeBex.Models
{
    public class SwipePageListModel
    {
        /// <summary>
        /// A single text value with no change notification.
        /// </summary>
        public string Description { get; set; }
    }
}
