namespace MibeBex.Models.Responses
{
    /// <summary>
    /// The result of an operation: whether it succeeded and the service's message.
    /// </summary>
    public class OpResult
    {
        public bool IsSuccess { get; set; }
        public string Message { get; set; }
    }
}
