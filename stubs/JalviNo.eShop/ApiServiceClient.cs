// Stand-in for the maker's POS API client: it keeps the server address and the error callback
// that the host gives it; no request is made.
using System;

namespace JalviNo.eShop.Pos.ApiServiceClient
{
    public class ApiService
    {
        public ApiService(string serverUrl, string token, Action<string> log)
        {
            ServerUrl = serverUrl;
            Log = log;
        }

        public string ServerUrl { get; private set; }

        /// <summary>
        /// Where the client reports its errors.
        /// </summary>
        public Action<string> Log { get; private set; }
    }

    public abstract class ApiServiceFactoryBase
    {
        public abstract string ControllerName();

        public abstract string ActionName();

        public abstract ApiService ApiService();
    }
}
