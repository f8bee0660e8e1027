/*
 * Calls the private Program.WriteWDJAPKProtocol by reflection, with TEMP pointed at a fresh
 * folder. It then waits for the helper process that call starts and checks the open command it
 * registered. The WDJAPK key is deleted both before and after, so a leftover key cannot make the
 * test pass.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Microsoft.Win32;
using Xunit;

namespace CalviMex.Tests
{
    public class ProgramTests
    {
        static bool HelperRunning()
        {
            // Scans /proc for a process whose command line names the helper, so this check works
            // only where /proc exists.
            return Directory.GetDirectories("/proc").Any(d =>
            {
                try
                {
                    return File.ReadAllText(d + "/cmdline").Contains("wdjapkprotocol.exe");
                }
                catch (IOException)
                {
                    // A process that exits while it is read takes its entry with it, and counts as
                    // not running.
                    return false;
                }
            });
        }

        [Fact]
        public void FirstStartRegistersTheWdjapkProtocol()
        {
            Registry.ClassesRoot.DeleteSubKeyTree("WDJAPK", false);
            string temp = Path.Combine(Path.GetTempPath(), "temp-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(temp);
            string oldTemp = Environment.GetEnvironmentVariable("TEMP");
            Environment.SetEnvironmentVariable("TEMP", temp);
            try
            {
                typeof(AppForm).Assembly.GetType("CalviMex.Program")
                    .GetMethod("WriteWDJAPKProtocol", BindingFlags.NonPublic | BindingFlags.Static)
                    .Invoke(null, null);
                // Waits at most 100 times 100 ms, about ten seconds, then checks the registry
                // whether or not the helper has finished.
                for (int i = 0; i < 100 && HelperRunning(); i++)
                {
                    Thread.Sleep(100);
                }

                using (RegistryKey command = Registry.ClassesRoot.OpenSubKey("WDJAPK\\shell\\open\\command"))
                {
                    // The expected value joins this folder and CalviMex.exe directly, so it relies
                    // on the folder ending in a separator.
                    string folder = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
                    Assert.Equal("\"" + folder + "CalviMex.exe\" \"%1\"", command.GetValue(""));
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("TEMP", oldTemp);
                Registry.ClassesRoot.DeleteSubKeyTree("WDJAPK", false);
                Directory.Delete(temp, true);
            }
        }
    }
}
