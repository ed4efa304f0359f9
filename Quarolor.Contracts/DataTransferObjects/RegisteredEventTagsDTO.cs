/*
 * One subscribed event's key, returned as one of the user's tags.
 */
namespace Quarolor.Contracts.DataTransferObjects
{
    public class RegisteredEventTagsDTO
    {
        public string EventKey { get; set; }
    }
}
