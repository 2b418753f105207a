// Stand-in for the maker's FrameWorkLib components: a small working object container.
using System;
using System.Collections.Generic;

namespace JalviNo.eShop.FrameWorkLib.Components
{
    public enum LifeStyle
    {
        Singleton,
        Transient
    }

    public static class ObjectContainer
    {
        private static readonly Dictionary<Type, Func<object>> Factories = new Dictionary<Type, Func<object>>();

        internal static void Register(Type service, Type implementer, LifeStyle life)
        {
            Func<object> create = () => Activator.CreateInstance(implementer);
            if (life == LifeStyle.Singleton)
            {
                var single = new Lazy<object>(create);
                create = () => single.Value;
            }
            lock (Factories)
            {
                Factories[service] = create;
            }
        }

        public static T Resolve<T>()
        {
            Func<object> create;
            lock (Factories)
            {
                if (!Factories.TryGetValue(typeof(T), out create))
                {
                    throw new InvalidOperationException(typeof(T).FullName + " is not registered.");
                }
            }
            return (T)create();
        }
    }
}
