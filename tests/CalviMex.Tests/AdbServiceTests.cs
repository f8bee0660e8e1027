/*
 * Exercises AdbService against an adb program whose device state lives in a per-test temp folder
 * named by the ADB_STUB_DIR variable. xUnit builds a new AdbServiceTests for each test, so each
 * test gets a fresh AdbStub and disposes it afterwards. Every test still shares the singleton
 * AdbService.Instance, so a work device that a test sets must be cleared again. Parallel runs are
 * turned off for the assembly because the environment variable, Console.Out and the singleton are
 * process-wide.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CalviMex.Properties;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CalviMex.Tests
{
    /// <summary>
    /// Under Mono, Application.StartupPath is the test host's folder, where the code looks for
    /// adb.exe and UnZipXml.dll; the built stand-ins are put there for the run.
    /// </summary>
    static class TestFiles
    {
        /// <summary>
        /// Holds the files to copy and sample.apk.
        /// </summary>
        static readonly string Here = AppDomain.CurrentDomain.BaseDirectory;
        internal static readonly string SampleApk = Path.Combine(Here, "sample.apk");

        /// <summary>
        /// Runs once, the first time a TestFiles member is touched, so reading TestFiles.SampleApk
        /// puts the files in place before AdbService or AndroidApkInfo needs them.
        /// </summary>
        static TestFiles()
        {
            foreach (string name in new[] { "adb.exe", "UnZipXml.dll" })
            {
                string target = Path.Combine(Application.StartupPath, name);
                // A file already in place is left alone and never deleted, so only files this run
                // copied get removed.
                if (!File.Exists(target))
                {
                    File.Copy(Path.Combine(Here, name), target);
                    // Hooked to both events because which one fires depends on how the host ends;
                    // a second delete is harmless, since File.Delete ignores a missing file.
                    EventHandler remove = (sender, e) => File.Delete(target);
                    AppDomain.CurrentDomain.DomainUnload += remove;
                    AppDomain.CurrentDomain.ProcessExit += remove;
                }
            }
        }
    }

    /// <summary>
    /// A fresh device folder for the adb stand-in, which lists one online handset until Devices is
    /// called.
    /// </summary>
    class AdbStub : IDisposable
    {
        /// <summary>
        /// The GUID keeps the folders of separate tests and runs apart.
        /// </summary>
        internal readonly string Dir = Path.Combine(Path.GetTempPath(), "adb-stub-" + Guid.NewGuid().ToString("N"));

        internal AdbStub()
        {
            Directory.CreateDirectory(Dir);
            // Process-wide, so the device files of every later adb call land under Dir, as the
            // install test checks.
            Environment.SetEnvironmentVariable("ADB_STUB_DIR", Dir);
        }

        /// <summary>
        /// Writes one line per device in adb devices form, serial, tab, state; with no arguments
        /// the file is empty and no device is listed.
        /// </summary>
        internal void Devices(params string[] lines)
        {
            File.WriteAllLines(Path.Combine(Dir, "devices"), lines);
        }

        /// <summary>
        /// The variable is cleared before the folder is deleted, so no later call points at a
        /// removed folder.
        /// </summary>
        public void Dispose()
        {
            Environment.SetEnvironmentVariable("ADB_STUB_DIR", null);
            Directory.Delete(Dir, true);
        }
    }

    public class AdbServiceTests : IDisposable
    {
        readonly AdbStub stub = new AdbStub();
        readonly AdbService adb = AdbService.Instance;
        readonly string apk = TestFiles.SampleApk;

        public void Dispose()
        {
            stub.Dispose();
        }

        [Fact]
        public void DeviceStatusFollowsTheListedDevices()
        {
            // An empty list and a list with only an offline device both count as no usable device.
            stub.Devices();
            Assert.False(adb.UpdateDevicesStatus());
            stub.Devices("HT01\toffline");
            Assert.False(adb.UpdateDevicesStatus());
            // The serial decides the type: emulator-5556 gives EMULATOR, while HT02 below gives
            // HANDSET.
            stub.Devices("emulator-5556\tdevice");
            Assert.True(adb.UpdateDevicesStatus());
            Assert.Equal(AdbService.DEVICE_TYPE.EMULATOR, adb.GetAvailableDevices()[0].type);
            stub.Devices("HT02\tdevice");
            Assert.True(adb.UpdateDevicesStatus());
            Assert.Equal(AdbService.DEVICE_TYPE.HANDSET, adb.GetAvailableDevices()[0].type);
        }

        [Fact]
        public void WithTwoDevicesCommandsGoToTheOnlineWorkDeviceOrTheFirstOnline()
        {
            // Console output is captured because the command line AdbService runs shows only in
            // its cmd: log lines.
            StringWriter log = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(log);
            try
            {
                stub.Devices("FIRST\tdevice", "SECOND\tdevice");
                // The lowercase name still selects SECOND, so the work device is matched without
                // regard to case.
                adb.SetWorkDevice("second");
                Assert.True(adb.Forward(5000));
                // FIRST is now offline, so asking for it falls back to the first online device,
                // SECOND, and not to THIRD.
                stub.Devices("FIRST\toffline", "SECOND\tdevice", "THIRD\tdevice");
                adb.SetWorkDevice("FIRST");
                Assert.True(adb.Forward(5001));
            }
            finally
            {
                Console.SetOut(console);
                // Done in finally so the shared singleton does not steer other tests toward a
                // device.
                adb.SetWorkDevice(null);
            }
            Assert.Contains("cmd: adb -s SECOND forward tcp:5000 tcp:5000", log.ToString());
            Assert.Contains("cmd: adb -s SECOND forward tcp:5001 tcp:5001", log.ToString());
        }

        [Fact]
        public void InstallCopiesTheApkOrSaysWhyNot()
        {
            Assert.True(adb.Install(apk));
            Assert.Equal("", adb.error);
            // The stub folder mirrors the device's file system, so the install shows up as
            // data/app/sample.apk.
            Assert.True(File.Exists(Path.Combine(stub.Dir, "data/app/sample.apk")));

            string notApk = Path.Combine(stub.Dir, "notes.apk");
            File.WriteAllText(notApk, "no zip");
            Assert.False(adb.Install(notApk));
            // Read through ResourceManager because the resource class has no property for this
            // key.
            Assert.Equal(Resources.ResourceManager.GetString("INSTALL_PARSE_FAILED_NOT_APK"), adb.error);

            // With no device listed, Install fails and reports the device-not-found text.
            stub.Devices();
            Assert.False(adb.Install(apk));
            Assert.Equal(Resources.INSTALL_DEVICES_NOT_FOUND, adb.error);
        }

        [Fact]
        public void IsUpdateNeededComparesTheInstalledSize()
        {
            long len = new FileInfo(apk).Length;
            Assert.Equal(AdbService.APK_STATE.NOT_INSTALLED, adb.IsUpdateNeeded("sample.apk", len, DateTime.Now));
            adb.Install(apk);
            Assert.Equal(AdbService.APK_STATE.LATEST, adb.IsUpdateNeeded("sample.apk", len, DateTime.Now));
            // A length one byte off from the installed file turns LATEST into NOT_LATEST.
            Assert.Equal(AdbService.APK_STATE.NOT_LATEST, adb.IsUpdateNeeded("sample.apk", len + 1, DateTime.Now));
        }

        [Fact]
        public void PushThenPullGivesTheSameBytes()
        {
            // The spaces in both paths must survive the command line for the round trip to
            // succeed.
            string local = Path.Combine(stub.Dir, "in file.bin");
            string back = Path.Combine(stub.Dir, "back file.bin");
            byte[] bytes = new byte[3000];
            // Seed 1 makes the 3000 bytes the same on every run.
            new Random(1).NextBytes(bytes);
            File.WriteAllBytes(local, bytes);

            Assert.True(adb.Push(local, "/sdcard/in file.bin"));
            Assert.True(adb.Pull(back, "/sdcard/in file.bin"));
            Assert.Equal(bytes, File.ReadAllBytes(back));
            Assert.False(adb.Pull(back, "/sdcard/none.bin"));
        }

        [Fact]
        public void ShellReturnsOutputLargerThanThePipe()
        {
            // 50 lines of 2000 x's plus CRLF, 100100 characters in all, well past a typical 64 KiB
            // pipe buffer.
            string listing = string.Concat(Enumerable.Repeat(new string('x', 2000) + "\r\n", 50));
            string local = Path.Combine(stub.Dir, "big.txt");
            File.WriteAllText(local, listing);
            Assert.True(adb.Push(local, "/sdcard/big.txt"));

            Assert.Equal(listing, adb.Shell("cat /sdcard/big.txt"));
        }

        [Fact]
        public void AppAndConnectionCommandsAnswerFromTheDevice()
        {
            adb.Install(apk);
            Assert.True(adb.UnInstall("sample.apk"));
            // Fails because the package is already gone.
            Assert.False(adb.UnInstall("sample.apk"));

            string device = null;
            adb.SetWorkDevice("0123456789abcdef");
            // The serial in use is written back through device, here upper-cased from the
            // lowercase work device set above.
            Assert.True(adb.StartUp("com.example.sample/.Main", ref device));
            Assert.Equal("0123456789ABCDEF", device);
            // A name with no activity part after a slash fails.
            Assert.False(adb.StartUp("com.example.sample", ref device));
            Assert.True(adb.Kill("com.example.sample"));

            Assert.True(adb.ConnectTo("127.0.0.1", 5555));
            // After connecting, the address appears as a device named host:port.
            Assert.Contains(adb.GetAvailableDevices(), d => d.name == "127.0.0.1:5555");
        }

        [Fact]
        public void EmptyCommandThrowsBadCommand()
        {
            // Execute is private, so it is reached by reflection; the BadCommand therefore arrives
            // wrapped in a TargetInvocationException.
            MethodInfo execute = typeof(AdbService).GetMethod("Execute", BindingFlags.NonPublic | BindingFlags.Instance);
            TargetInvocationException e = Assert.Throws<TargetInvocationException>(() => execute.Invoke(adb, new object[] { "", false }));
            Assert.IsType<BadCommand>(e.InnerException);
        }
    }
}
