/*
 * Request bodies for registering and for asking for a password reset, and reply bodies that carry
 * one Message text, which the converter passes on as the result message.
 */
namespace Quarolor.Contracts.DataTransferObjects.Account
{
    public class ResultDTO
    {
        public string Message { get; set; }
    }

    public class RegisterDTO
    {
        public string Username { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
    }

    public class ForgotPasswordDTO
    {
        public string Email { get; set; }
    }

    public class ForgotPasswordResultDTO
    {
        public string Message { get; set; }
    }
}
