using System.Net;

namespace BridaFen.Supernova.Client
{
    /// <summary>
    /// HTTP statuses that callers compare with SupernovaError.StatusCode.
    /// </summary>
    public static class StatusCode
    {
        public const HttpStatusCode BadRequest = HttpStatusCode.BadRequest;
    }
}
