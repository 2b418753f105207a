/*
 * Tests how the application service library is wired after RegistApiServices and StartUp.Init.
 * IBoxPrintService resolves to one shared BoxPrintService whose client is StartUp.ApiService at
 * the Init address. Errors that the client reports reach loggers named WebApiService, taken from
 * the registered ILoggerFactory.
 */
using System.Collections.Generic;
using JalviNo.eShop.FrameWorkLib.Components;
using JalviNo.eShop.FrameWorkLib.Configurations;
using JalviNo.eShop.FrameWorkLib.Logging;
using MelmeTia.ApplicationService;
using MelmeTia.ApplicationService.Interface;
using Xunit;

namespace MelmeTia.Tests
{
    public class ApplicationServiceTests
    {
        // StartUp builds its client once, so every test here gives Init the same address.
        private const string Url = "http://127.0.0.1:8080/api/";

        /// <summary>
        /// Acts as both factory and logger, so every logger it hands out records into the same two
        /// lists; being registered as a singleton, the test can resolve it afterwards and read what
        /// it recorded.
        /// </summary>
        private class RecordingLoggerFactory : ILoggerFactory, ILogger
        {
            public readonly List<string> Names = new List<string>();
            public readonly List<string> Errors = new List<string>();

            public ILogger Create(string name)
            {
                Names.Add(name);
                return this;
            }

            public void Error(string message)
            {
                Errors.Add(message);
            }
        }

        [Fact]
        public void RegisteredBoxPrintServiceIsSharedAndUsesTheInitAddress()
        {
            Configuration.Create().RegistApiServices();
            StartUp.Init(Url);

            var service = ObjectContainer.Resolve<IBoxPrintService>();
            Assert.IsType<BoxPrintService>(service);
            Assert.Same(service, ObjectContainer.Resolve<IBoxPrintService>());
            Assert.Same(StartUp.ApiService, service.ApiService());
            Assert.Equal(Url, service.ApiService().ServerUrl);
            Assert.Equal("MelmeTia", service.ControllerName());
            Assert.Equal("MelmeTiaApi", service.ActionName());
        }

        [Fact]
        public void ClientErrorsGoToTheWebApiServiceLogger()
        {
            Configuration.Create().SetDefault<ILoggerFactory, RecordingLoggerFactory>(null, LifeStyle.Singleton);
            StartUp.Init(Url);

            // Calls the client's error callback directly, as the client itself would report an
            // error.
            StartUp.ApiService.Log("timeout");

            var factory = (RecordingLoggerFactory)ObjectContainer.Resolve<ILoggerFactory>();
            Assert.NotEmpty(factory.Names);
            // The number of loggers requested is not fixed by the test, only that each was named
            // WebApiService.
            Assert.All(factory.Names, name => Assert.Equal("WebApiService", name));
            Assert.Equal(new[] { "timeout" }, factory.Errors);
        }
    }
}
