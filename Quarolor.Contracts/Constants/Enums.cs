namespace Quarolor.Contracts.Constants
{
    /// <summary>
    /// 0 is a failure, so a reply without a status never reads as a success.
    /// </summary>
    public enum EServiceResponseStatus
    {
        BaseError = 0,
        Success = 1,
        Error = 2,
        UnAuthorized = 3,
        LocalError = 4
    }

    public enum EServiceResponseCode
    {
        SUCCESS_1 = 1,
        FAILED_2 = 2,
        UNAUTHORIZED_24 = 24,
        LOCALERROR_333 = 333
    }

    public enum EMessageType
    {
        SYSTEM = 0,
        BUSINESS = 1
    }
}
