/*
 * Configures the object container with a singleton console logger factory and the API services,
 * then initializes StartUp with the server address from the command line. It then resolves
 * IBoxPrintService twice and prints whether both calls gave one instance, along with the endpoint
 * and server address. Finally it writes one error through StartUp.WebApiServiceLogger.
 */
using System;
using JalviNo.eShop.FrameWorkLib.Components;
using JalviNo.eShop.FrameWorkLib.Configurations;
using JalviNo.eShop.FrameWorkLib.Logging;
using MelmeTia.ApplicationService.Interface;

namespace MelmeTia.ApplicationService.Example
{
    /// <summary>
    /// Does what the host program does with the library: configure, register, point at the server.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            // Without a server URL argument it prints the usage line and exits with code 1;
            // otherwise it ends with 0.
            if (args.Length == 0)
            {
                Console.WriteLine("usage: mono MelmeTia.ApplicationService.Example.exe <server url>");
                return 1;
            }

            Configuration.Create()
                .SetDefault<ILoggerFactory, ConsoleLoggerFactory>(null, LifeStyle.Singleton)
                .RegistApiServices();
            StartUp.Init(args[0]);

            var first = ObjectContainer.Resolve<IBoxPrintService>();
            var second = ObjectContainer.Resolve<IBoxPrintService>();
            Console.WriteLine("one instance: " + ReferenceEquals(first, second));
            Console.WriteLine("endpoint: " + first.ControllerName() + "/" + first.ActionName());
            Console.WriteLine("server: " + first.ApiService().ServerUrl);
            StartUp.WebApiServiceLogger.Error("example: written through WebApiServiceLogger");
            return 0;
        }
    }
}
