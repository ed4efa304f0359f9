/*
 * An announcement's text and creation time; the converter derives its age text from the time.
 */
using System;

namespace Quarolor.Contracts.DataTransferObjects.Notification
{
    public class NotificationDTO
    {
        public string Text { get; set; }
        public DateTime CreatedDate { get; set; }
    }
}
