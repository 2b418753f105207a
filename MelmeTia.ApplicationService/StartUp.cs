/*
 * Holds the Web API client's process-wide state: Init stores the server URL, and ApiService builds
 * one client from that URL on first read and then reuses it. The client's log messages are written
 * at error level to a logger named WebApiService.
 */
using MelmeTia.ApplicationService.Interface;
using JalviNo.eShop.FrameWorkLib.Components;
using JalviNo.eShop.FrameWorkLib.Logging;
using JalviNo.eShop.Pos.ApiServiceClient;

namespace MelmeTia.ApplicationService
{
    public class StartUp
    {
        /// <summary>
        /// Web API服务连接字符
        /// </summary>
        public  static  string ServerUrl;

        public static ILogger WebApiServiceLogger
        {
            get
            {

                // The logger is resolved from the container again on every read and is not cached.
                return ObjectContainer.Resolve<ILoggerFactory>().Create("WebApiService");
            }
        }

        public static void Init(string serverUrl)
        {
            ServerUrl = serverUrl;
        }
        private static ApiService _ApiService;
        public static ApiService ApiService
        {
            get
            {
                // The URL is read only when the client is first built, so calling Init again later
                // does not change the cached client.
                _ApiService = _ApiService == null ? new ApiService(ServerUrl,"", x => WriteLog(x)) : _ApiService;
                return _ApiService;
            }
        }

        private static void WriteLog(string msg)
        {

            if (WebApiServiceLogger!=null)
            {
                WebApiServiceLogger.Error(msg);
            }
        }
    }
}
