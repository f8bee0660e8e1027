using System;
using Microsoft.Win32;

namespace wdjapkprotocol
{
    /// <summary>
    /// Embedded in CalviMex.exe, which starts it once with its quoted install folder. Registers the
    /// WDJAPK link protocol, so that a WDJAPK link starts CalviMex.exe with the link as argument.
    /// </summary>
    static class Program
    {
        static void Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("usage: wdjapkprotocol <install folder>");
                return;
            }

            // A folder ending in '\' turns the closing quote into a literal one on Windows.
            string folder = args[0].Trim('"');

            using (RegistryKey key = Registry.ClassesRoot.CreateSubKey("WDJAPK"))
            {
                key.SetValue("", "URL:WDJAPK Protocol");
                key.SetValue("URL Protocol", "");
                using (RegistryKey command = key.CreateSubKey("shell\\open\\command"))
                {
                    command.SetValue("", "\"" + folder + "CalviMex.exe\" \"%1\"");
                }
            }
        }
    }
}
