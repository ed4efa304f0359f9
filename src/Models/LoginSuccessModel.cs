using System.Collections.Generic;
using Quarolor.Contracts;
using Quarolor.Contracts.Constants;

namespace MibeBex.Models
{
    /// <summary>
    /// The outcome of the token request: the token on success, else a status and messages.
    /// </summary>
    public class LoginSuccessModel
    {
        public string Token { get; set; }
        public EServiceResponseStatus Status { get; set; }
        public EServiceResponseCode Code { get; set; }
        public List<MessageDTO> Messages { get; set; } = new List<MessageDTO>();
    }
}
