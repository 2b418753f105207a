// Stand-in for the maker's FrameWorkLib configuration: registers services into ObjectContainer.
using JalviNo.eShop.FrameWorkLib.Components;

namespace JalviNo.eShop.FrameWorkLib.Configurations
{
    public class Configuration
    {
        private Configuration()
        {
        }

        public static Configuration Create()
        {
            return new Configuration();
        }

        /// <summary>
        /// Makes TImplementer the default that ObjectContainer.Resolve&lt;TService&gt;() gives.
        /// </summary>
        public Configuration SetDefault<TService, TImplementer>(string serviceName, LifeStyle life)
            where TImplementer : TService
        {
            ObjectContainer.Register(typeof(TService), typeof(TImplementer), life);
            return this;
        }
    }
}
