// Stand-in for the main program (MelmeTia.exe) that the updater closes and restarts; the real
// one is another program that this repository does not hold. It writes the arguments it was
// started with, one a line, to started.txt beside itself, and ends.
using System;
using System.IO;

namespace MelmeTia
{
    static class Program
    {
        static void Main(string[] args)
        {
            File.WriteAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "started.txt"), args);
        }
    }
}
