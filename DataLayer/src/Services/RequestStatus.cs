namespace DataLayer.Services
{
    /// <summary>
    /// Outcome of a request to the data server. The first member is the default of
    /// RequestResponse.ret_code, so a response nobody filled in never reads as a success.
    /// </summary>
    public enum RequestStatus
    {
        Unknown,
        Success,
        ServiceUnavailable,
        ErrorNoInternetConnection,
        InvalidData,
        NeedLogin
    }
}
