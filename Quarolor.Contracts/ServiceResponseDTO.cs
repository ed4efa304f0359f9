using System.Collections.Generic;
using System.Linq;
using Quarolor.Contracts.Constants;

namespace Quarolor.Contracts
{
    /// <summary>
    /// The envelope of every service reply: the data, a status and code, and the messages the user
    /// may read.
    /// </summary>
    public class ServiceResponseDTO<T>
    {
        public T Data { get; set; }
        public EServiceResponseStatus Status { get; set; }
        public EServiceResponseCode Code { get; set; }
        public List<MessageDTO> Messages { get; set; } = new List<MessageDTO>();

        /// <summary>
        /// The text of the first message, or null when there is none.
        /// </summary>
        public string Message => Messages?.FirstOrDefault()?.Message;
    }

    public class MessageDTO
    {
        public MessageDTO()
        {
        }

        public MessageDTO(EMessageType type, string code, string title, string message)
        {
            Type = type;
            Code = code;
            Title = title;
            Message = message;
        }

        public EMessageType Type { get; set; }
        public string Code { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
    }
}
