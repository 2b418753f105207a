/*
 * Adds an extension on the framework Configuration that registers BoxPrintService as the
 * IBoxPrintService implementation and returns the same configuration, so registrations can be
 * chained.
 */
using JalviNo.eShop.FrameWorkLib.Components;
using JalviNo.eShop.FrameWorkLib.Configurations;
using JalviNo.eShop.FrameWorkLib.Logging;
using MelmeTia.ApplicationService.Interface;

namespace MelmeTia.ApplicationService
{
    public static class ConfigurationExtensions
    {
        /// <summary>
        /// 注册PosApi相关服务.
        /// </summary>
        /// <param name="configuration"></param>
        /// <returns></returns>
        public static Configuration RegistApiServices(this Configuration configuration)
        {
            // Registered with the Singleton lifestyle, so one BoxPrintService instance is reused.
            configuration.SetDefault<IBoxPrintService, BoxPrintService>(null, LifeStyle.Singleton);
            return configuration;
        }
    }
}
