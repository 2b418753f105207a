// Stand-in for the maker's FrameWorkLib logging, with a plain console logger factory.
using System;

namespace JalviNo.eShop.FrameWorkLib.Logging
{
    public interface ILogger
    {
        void Error(string message);
    }

    public interface ILoggerFactory
    {
        ILogger Create(string name);
    }

    /// <summary>
    /// Writes "name: message" lines to the console.
    /// </summary>
    public class ConsoleLoggerFactory : ILoggerFactory
    {
        public ILogger Create(string name)
        {
            return new ConsoleLogger(name);
        }

        private class ConsoleLogger : ILogger
        {
            private readonly string _name;

            public ConsoleLogger(string name)
            {
                _name = name;
            }

            public void Error(string message)
            {
                Console.WriteLine(_name + ": " + message);
            }
        }
    }
}
