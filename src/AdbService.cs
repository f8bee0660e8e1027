/*
 * Runs adb.exe commands for the rest of the program: device listing, package install and
 * uninstall, shell commands, port forwards, file push and pull, and network connect. Each public
 * operation checks device status, builds an adb command line and passes it to Execute. Execute
 * starts adb, waits for it and returns its standard output as text. Callers then look for marker
 * strings such as "Success" or "error" to decide their boolean result. GetDevicesStatus parses
 * `adb devices` into three shared lists, and GetAvailableDevices restarts adb when any device is
 * offline. Failures come back as null, false, or exceptions thrown by Execute, which Shell,
 * Install and UnInstall catch and the other operations let through.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace CalviMex
{

    /// <summary>
    /// Singleton wrapper around adb.exe in the application folder. Almost every operation first
    /// runs `adb devices` through UpdateDevicesStatus, and device-bound commands list devices again
    /// inside Execute, so one call can start several adb processes. The device lists, timeout,
    /// error and trace are shared instance state that every call changes, with no locking.
    /// </summary>
    internal sealed class AdbService
    {
       

        /// <summary>
        /// Created once when the type is initialized; Instance always returns this same object.
        /// </summary>
        static AdbService instance = new AdbService();
        /// <summary>
        /// Timeout in milliseconds for each of Execute's two waits, first for process exit and then
        /// for the output read, so one adb call can take up to 40 s at this value. Install raises
        /// it to 60000 for its install command, and its finally block sets 20000 again.
        /// </summary>
        int defaultTimeout = 20000;
        /// <summary>
        /// Message for the last failure. Install sets it to a resource string, or to an empty
        /// string on success. Execute sets "Time out" before throwing ADBTimeOut, and Install
        /// leaves that value in place when it catches the exception.
        /// </summary>
        public string error = null;

        //对应的adb错误信息
        string[] errors = new string[]{
                "INSTALL_FAILED_ALREADY_EXISTS",
                "INSTALL_FAILED_INVALID_APK",
                "INSTALL_FAILED_INVALID_URI",
                "INSTALL_FAILED_INSUFFICIENT_STORAGE",
                "INSTALL_FAILED_DUPLICATE_PACKAGE",
                "INSTALL_FAILED_NO_SHARED_USER",
                "INSTALL_FAILED_UPDATE_INCOMPATIBLE",
                "INSTALL_FAILED_SHARED_USER_INCOMPATIBLE",
                "INSTALL_FAILED_MISSING_SHARED_LIBRARY",
                "INSTALL_FAILED_REPLACE_COULDNT_DELETE",
                "INSTALL_FAILED_DEXOPT",
                "INSTALL_FAILED_OLDER_SDK",
                "INSTALL_FAILED_CONFLICTING_PROVIDER",
                "INSTALL_FAILED_NEWER_SDK",
                "INSTALL_FAILED_TEST_ONLY",
                "INSTALL_FAILED_CPU_ABI_INCOMPATIBLE",
                "INSTALL_FAILED_MISSING_FEATURE",
                "INSTALL_PARSE_FAILED_NOT_APK",
                "INSTALL_PARSE_FAILED_BAD_MANIFEST",
                "INSTALL_PARSE_FAILED_UNEXPECTED_EXCEPTION",
                "INSTALL_PARSE_FAILED_NO_CERTIFICATES",
                "INSTALL_PARSE_FAILED_INCONSISTENT_CERTIFICATES",
                "INSTALL_PARSE_FAILED_CERTIFICATE_ENCODING",
                "INSTALL_PARSE_FAILED_BAD_PACKAGE_NAME",
                "INSTALL_PARSE_FAILED_BAD_SHARED_USER_ID",
                "INSTALL_PARSE_FAILED_MANIFEST_MALFORMED",
                "INSTALL_PARSE_FAILED_MANIFEST_EMPTY"
        };

        /// <summary>
        /// Install's step log: reset to the package path at the start of each Install call, then
        /// appended with each step and the raw adb output, every line ended by \r\n.
        /// </summary>
        public string trace = "";

        
        /// <summary>
        /// Filled only by GetDevicesStatus, which clears all three lists and refills them from one
        /// `adb devices` run; every parsed device goes into availableDevices and into exactly one
        /// of the other two lists by its status.
        /// </summary>
        List<Device> availableDevices = new List<Device>();
        List<Device> onLineDevices = new List<Device>();
        List<Device> offlineDevices = new List<Device>();
       

        private AdbService()
        {
        }

        /// <summary>
        /// Only SetWorkDevice writes this. StartUp reads it, and Execute sends device-bound
        /// commands to it while it is online.
        /// </summary>
        private string workDevice;

        /// <summary>
        /// One parsed line of `adb devices`: status is "online" or "offline", and type is EMULATOR
        /// when the name contains "emulator", else HANDSET.
        /// </summary>
        internal class Device
        {           
            internal string name;
            internal string status;
            internal DEVICE_TYPE type = DEVICE_TYPE.UNKNOWN;  
        }

        /// <summary>
        /// Result of IsUpdateNeeded; NO_DEVICE comes back when no device is online.
        /// </summary>
        internal enum APK_STATE
        {
            NOT_INSTALLED,
            NOT_LATEST,
            LATEST,
            NO_DEVICE
        }

        /// <summary>
        /// Result of GetDevicesStatus; UpdateDevicesStatus maps the two ONLINE values to true and
        /// the others to false.
        /// </summary>
        internal enum DEVICE_STATUS
        {
            HANDSET_ONLINE,
            EMULATOR_ONLINE,
            NO_DEVICES,
            ALL_DEVICES_OFFLINE
        }

        internal enum DEVICE_TYPE
        {
            HANDSET,
            EMULATOR,
            UNKNOWN
        }


        internal static AdbService Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Forwards the same TCP port number on host and device, e.g. port 5555 gives `forward
        /// tcp:5555 tcp:5555`. Returns false when no device is online, Execute returns null or the
        /// socket cannot be bound. Throws DeviceOffLine when adb reports the device missing, and
        /// otherwise returns true.
        /// </summary>
        internal bool Forward(int port)
        {
            if (!UpdateDevicesStatus())
                return false;

            string cmd = "forward tcp:"+ port +" tcp:"+ port;
            string ret = Execute(cmd,true);
            if (ret == null)
            {
                return false;
            }
            else if(ret.Contains("error: device not found"))
            {
                Console.WriteLine(ret);
                throw new DeviceOffLine();
            }
           else if(ret.Contains("error: can not bind socket"))
            {
                Console.WriteLine("error: the forwarded failed because of adb error");
                return false;
            }

            return true;
        }



        /// <summary>
        /// Stops the adb server, kills any adb process still running, then starts the server again.
        /// Neither adb call targets a device, so no device listing runs here and no recursion back
        /// into GetAvailableDevices can occur. The result is always true, and exceptions from
        /// Execute propagate.
        /// </summary>
        internal bool RestartAdb()
        {

            Execute("kill-server",false);

            KillADBs();

            Execute("start-server",false);

            return true;
        }

        /// <summary>
        /// Kills every running process whose name is "adb" (process names carry no .exe), including
        /// ones this class did not start.
        /// </summary>
        private void KillADBs()
        {
            Process[] ps = Process.GetProcesses();
            foreach (Process p in ps)
            {
                if (p.ProcessName == "adb")
                {
                    p.Kill();
                }
            }
        }

        /// <summary>
        /// Compares the byte size shown by `ls -l` for /data/app/&lt;pkg&gt; on the device with
        /// len; only an equal size counts as LATEST.
        /// </summary>
        internal APK_STATE IsUpdateNeeded(string pkg, Int64 len, DateTime d)
        {
            if (!UpdateDevicesStatus())//check if the device is availbale
            {
                Console.WriteLine(" Error: No device is available to check apk updation");
                return APK_STATE.NO_DEVICE;
            }

            string str = Shell("ls -l  /data/app/" + pkg);
            if (str == null || str.Contains("No such file or directory"))
            {
                Console.WriteLine("the daemon apk is not found in the handset, so the new apk will be installed");
                return APK_STATE.NOT_INSTALLED;
            }
            else
            {
                //try to find the files size of this apk
                Regex r= new Regex(@"\w+\s+\w+\s+(\d+)\s+.*");
                // The pattern needs two word tokens, then digits, then more text. On a line like
                // "-rw-r--r-- system system 12345 ..." the dashed mode field cannot be followed by
                // a digit token, so the match starts at "system system" and group 1 is 12345.
                Match m = r.Match(str);
                if (m.Success)
                {
                    Int64 i =Convert.ToInt64(m.Groups[1].Value);
                    if (len == i)
                    {
                            return APK_STATE.LATEST;

                    }
                }
            }

            // Reached when the sizes differ or no size could be parsed, so an unparsed listing
            // also reports NOT_LATEST.
            return APK_STATE.NOT_LATEST;
        }

        /// <summary>
        /// Runs `adb shell &lt;cmd&gt;` on the targeted device and returns its output. Returns null
        /// when no device is online or when the call passed 100 output lines or timed out; those
        /// last two cases also restart adb. Other exceptions propagate.
        /// </summary>
        internal string Shell(string cmd)
        {
            if (!UpdateDevicesStatus())
                return null;

            cmd = "shell " + cmd;
            try
            {

                return Execute(cmd, true);
            }
            catch (ADBProblem)
            {
                RestartAdb();
                return null;
            }
            catch (ADBTimeOut)
            {
                RestartAdb();
                return null;
            }
        }


        /// <summary>
        /// Installs a local APK with `install -r`, which replaces an existing install. Returns true
        /// only when the output contains "Success"; otherwise error holds a message and trace holds
        /// the steps taken. Exceptions from the device check before the try propagate.
        /// </summary>
        internal bool Install(string pkg)
        {  
            
            trace = "pkg :"+pkg+"\r\n";

            // Preset so that every early false return leaves a message; the later branches
            // overwrite it.
            error = CalviMex.Properties.Resources.INSTALL_FAILED_UNKOWNED_ERROR;

            if (!UpdateDevicesStatus())
            {
                error = CalviMex.Properties.Resources.INSTALL_DEVICES_NOT_FOUND;
                trace +="no available device to install the apk\r\n";
                Console.WriteLine("no available device to install the apk");
                return false;
            }

            if (!File.Exists(pkg))
            {
                trace += "the file: " + pkg + " can not be found\r\n";
                Console.WriteLine("the file: " + pkg + " can not be found");
                return false;
            }

            string str = null;
            try
            {
                string cmd = "install -r \"" + pkg +"\"";
                
                // Applies to every adb run inside Execute for this call, including the device
                // listing Execute does before sending the install.
                defaultTimeout = 60000;

                str = Execute(cmd, true);
                if (str == null)
                {
                    trace += "Execute return null\r\n";
                    return false;
                }

                trace += "results :";
                trace += str;
                trace += "\r\n";
                if (str.Contains("Success"))
                {
                    Console.WriteLine("installed " + pkg + " successfully");
                    error = "";
                    return true;
                }
                else
                {

                    bool hasFind = false;

                    // The first code found in the output wins, so the array order decides between
                    // codes; each code is also the key of its message in the resources.
                    foreach (string msg in errors)
                    {
                        if (str.Contains(msg))
                        {
                            error = CalviMex.Properties.Resources.ResourceManager.GetString(msg);
                            hasFind = true;
                            break;
                        }
                    }
                    if (hasFind==false)
                    {
                        trace += "is not in list\r\n";
                        error = CalviMex.Properties.Resources.INSTALL_FAILED_UNKOWNED_ERROR;
                    }
                   
                }

                // Reached only on failure, since success returns above.
                Console.WriteLine("installation failed: " + str);
            }
            catch (Exception e1)
            {
                Console.WriteLine("installation failed: " + e1.Message);
                return false;
            }
            finally
            {
                // Runs even when Execute throws, so later calls get the default timeout back, as
                // defaultTimeout is shared by all calls.
                defaultTimeout = 20000;
            }

            return false;
        }

        /// <summary>
        /// Returns true only when the `adb uninstall` output contains "Success"; any exception
        /// inside the try is logged and turned into false.
        /// </summary>
        internal bool UnInstall(string pkg)
        {
            if (!UpdateDevicesStatus())
                return false;

            string str = null;
            try
            {

                string cmd = "uninstall " + pkg;
                
                str = Execute(cmd, true);
                if (str == null)
                {
                    return false;
                }

                if (str.Contains("Success"))
                {
                    Console.WriteLine("uninstalled " + pkg + " successfully");
                    return true;
                }

                Console.WriteLine("uninstallation failed: " + str);
            }
            catch (Exception e)
            {
                Console.WriteLine("uninstallation failed: " + e.Message);
            }

            return false;
        }

        /// <summary>
        /// Force-stops the package apk on the device; any "Error" or "error" in the output gives
        /// false.
        /// </summary>
        internal bool Kill(string apk)
        {
            if (!UpdateDevicesStatus())
                return false;

            string cmd = "shell am force-stop " + apk;

            string ret = Execute(cmd, true);

            if (ret == null)
            {
                return false;
            }

            if (ret.Contains("Error") || ret.Contains("error"))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        internal bool StartUp(string intent,ref string device)
        {
            if (!UpdateDevicesStatus())
                return false;

            // device receives workDevice before the command runs, so it is set even when the start
            // fails, and it is null if SetWorkDevice found no match.
            device = workDevice;
            string cmd = "shell am start -n " +  intent;

            string ret = Execute(cmd,true);

            if (ret == null)
            {
                return false;
            }

            if (ret.Contains("Error") || ret.Contains("error"))
            {
                return false;
            }
            else
            {
                return true;
            }
        }


        /// <summary>
        /// Paths are quoted, so a path with a space stays one adb argument. Success means the
        /// output lacks "failed".
        /// </summary>
        internal bool Push(string local,string remote)
        {
            if (!UpdateDevicesStatus())
                return false;

            string cmd = "push \"" + local + "\" \"" + remote + "\"";

            string ret = Execute(cmd,true);

            if (ret == null)
            {
                return false;
            }
            if (ret.Contains("failed"))
            {
                return false;
            }
            else
            {
                return true;
            }   
         }

        /// <summary>
        /// Copies remote to local. The parameters come local first, while the adb command takes the
        /// remote path first. Success is judged by the "bytes in" part of adb's transfer summary in
        /// the output.
        /// </summary>
        internal bool Pull(string local, string remote)
        {
            if (!UpdateDevicesStatus())
                return false;

            string cmd = "pull \""+ remote +"\" \""+ local + "\"";
            
            string ret = Execute(cmd, true);

            if (ret == null)
            {
                return false;
            }
            if (ret.Contains("bytes in"))
            {
                return true;
            }
            else
            {
                return false;
            }   
        }


        /// <summary>
        /// Connects adb to a network device, e.g. ip and port 5555 give "connect &lt;ip&gt;:5555".
        /// No device check and no -s prefix are used. Output containing "connected to" counts as
        /// success, which also covers "already connected to".
        /// </summary>
        internal bool ConnectTo(string ip, int port)
        {
            string cmd = "connect " + ip + ":" + port;

            string ret = Execute(cmd, false);

            if (ret == null)
            {
                return false;
            }

            return ret.Contains("connected to");
        }

        /// <summary>
        /// Splits adb output into lines after removing blank lines and the final line end. For
        /// "List of devices attached\r\nSER1\tdevice\r\n\r\n" the first pattern removes the "\n\r"
        /// of the blank line and the second the last "\r\n". The split on \n then gives two
        /// entries, the first still ending in \r.
        /// </summary>
        private string[] Format(string str)
        {
            string patten = @"\n\s*\r";
            Regex r = new Regex(patten);
            string newStr = r.Replace(str, "");

            patten = @"[\s]*\r\n$";
            r = new Regex(patten);
            newStr = r.Replace(newStr, "");

   
                string[] lines = newStr.Split('\n');
           
          
            return lines;
        }

        /// <summary>
        /// Runs one adb command and returns its standard output with each line ended by \r\n, or
        /// null if Process.Start returns false; standard error is not redirected. Throws BadCommand
        /// for an empty command, AdbNotExist when adb.exe is missing from the application folder,
        /// ADBProblem past 100 lines and ADBTimeOut when a wait runs out. Every exception is logged
        /// and rethrown.
        /// </summary>
        private string Execute(string cmd, bool usingDevice)
        {
            if (cmd == null || cmd == String.Empty)
            {
                Console.WriteLine("WARNING: empty command line");
                throw new BadCommand(cmd);
            }

            //if the adb.exe is not exist, then exit 
            if (!IsADBexist())
            {
                Console.WriteLine("ERROR: can not find adb.exe");
                throw new AdbNotExist();
            }


            try
            {

                //if there are more than one device, so the option -s shound be use with device name
                if (usingDevice)
                {
                    // Listing devices here may restart adb if any device is offline. With more
                    // than one listed device, -s targets the work device while it is online, else
                    // the first online device.
                    List<Device> ds = GetAvailableDevices();
                    if (ds != null && ds.Count > 1)
                    {
                        Device target = onLineDevices.Find(delegate(Device d) { return d.name == workDevice; });
                        if (target == null)
                            target = onLineDevices.Count > 0 ? onLineDevices[0] : ds[0];
                        cmd = "-s " + target.name + " " + cmd;
                    }
                }

                Console.WriteLine("cmd: adb " + cmd);

                // adb.exe is given without a path; Main sets the current directory to the
                // application folder, which is also where IsADBexist looks.
                ProcessStartInfo psi = new ProcessStartInfo("adb.exe", cmd);
                
                psi.ErrorDialog = false;
                psi.CreateNoWindow = true;
                psi.UseShellExecute = false;
                psi.RedirectStandardOutput = true;


                Process p = new Process();
                p.StartInfo = psi;
              

                if (p.Start())
                {
                    int lineCnt = 0;
                    String output = "";

                    // Output is read while adb runs, so a full pipe cannot block it.
                    Task<string> read = p.StandardOutput.ReadToEndAsync();
                    // Succeeds only if adb exits and its output is fully read in time; otherwise
                    // the else branch kills the process if it is still running and throws
                    // ADBTimeOut.
                    if (p.WaitForExit(defaultTimeout) && read.Wait(defaultTimeout))
                    {
                        StringReader so = new StringReader(read.Result);
                        while (so.Peek() >= 0)
                        {
                            output += so.ReadLine() + "\r\n";
                            lineCnt = lineCnt + 1;
                            // A 101st line aborts the call with ADBProblem, which Shell turns into
                            // an adb restart.
                            if (lineCnt > 100)
                            {
                                Console.WriteLine("Error: more than 100 line read in Execute :" + output);
                                p.Close();
                                throw new ADBProblem();
                             }
                        }
                        Console.WriteLine(output);
                        p.Close();

                        return output;
                    }
                    else
                    {
                        Console.WriteLine("ERROR: waiting for adb response time out");
                        error = "Time out";
                        if (!p.HasExited)
                            p.Kill();
                        p.Close();
                        throw new ADBTimeOut();
                    }



                }
                else
                {
                    return null;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Error happened when start: adb.exe " + cmd);

                throw e;
            }
        }

        private bool IsADBexist()
        {
            return System.IO.File.Exists(Application.StartupPath + "\\adb.exe");
        }
        /// <summary>
        /// True when at least one device is online, handset or emulator; false when none are listed
        /// or all are offline. Calling it refreshes the three device lists but leaves workDevice
        /// unchanged.
        /// </summary>
        internal bool UpdateDevicesStatus()
        {
            DEVICE_STATUS ret = GetDevicesStatus();

            switch (ret) //execute to update the workdevice every time
            {
                case DEVICE_STATUS.HANDSET_ONLINE:
                    {
                        Console.WriteLine("a handset is online");
                        return true;
                    }
                case DEVICE_STATUS.EMULATOR_ONLINE:
                    {
                        Console.WriteLine("a emulator is online");
                        return true;
                    }
                case DEVICE_STATUS.NO_DEVICES:
                    {
                        Console.WriteLine("no handset and emulator available");
                        return false;
                    }
                case DEVICE_STATUS.ALL_DEVICES_OFFLINE:
                    {
                        Console.WriteLine("all devices are offline");
                        return false;
                    }
                default:
                    {
                        return false;
                    }
            }
        }

        /// <summary>
        /// Chooses the device that device-bound commands target. The name is matched
        /// case-insensitively against the listed devices and stored in its listed spelling. A null
        /// name, no listed devices or no match clears workDevice, so Execute falls back to the
        /// first online device. The listing can restart adb if any device is offline.
        /// </summary>
        internal void SetWorkDevice(string device)
        {
            GetAvailableDevices();
            if (this.availableDevices.Count < 1 || device==null)
            {
                workDevice = null;
            }
          
            bool find = false;
            string devicename = null;
            foreach (Device d in this.availableDevices)
            {
                if (device != null && d.name.ToLower() == device.ToLower())
                {
                    find = true;
                    devicename = d.name;
                    break;
                }
            }
            if (find == true)
            {
                workDevice = devicename;
            }
            else
            {
                workDevice = null;
            }
        }

        /// <summary>
        /// Lists devices and, if any is offline, restarts adb once and lists again. Returns the
        /// shared availableDevices list itself, which the next listing clears and refills, so a
        /// caller's reference changes under it.
        /// </summary>
        internal List<Device> GetAvailableDevices()
        {
            GetDevicesStatus();
            if (this.offlineDevices.Count > 0)
            {
                Console.WriteLine("offlineDevices.Count > 0, Restarting adb... !!!");
                RestartAdb();
            }
            GetDevicesStatus();
            return this.availableDevices;
        }

        /// <summary>
        /// Parses `adb devices` and skips the first output line, which is the header. A line ending
        /// in "device" after optional tabs is online, and one ending in a tab plus "offline" is
        /// offline. Lines with any other state are ignored. The name is the line with that suffix
        /// removed, e.g. "SER1\tdevice" gives "SER1".
        /// </summary>
        private DEVICE_STATUS GetDevicesStatus()
        {
            this.availableDevices.Clear();
            this.onLineDevices.Clear();
            this.offlineDevices.Clear();

            string devids = Execute("devices",false);

            
            string[] output = Format(devids);
            // Fewer than two lines means only the header came back, e.g. "List of devices
            // attached" followed by blank lines, which Format reduces to one line.
            if (output.Length < 2)
            {
                Console.WriteLine("no handset or emulator available");
                return DEVICE_STATUS.NO_DEVICES;
            }

            //解析设备信息，可以清理掉多余的空行

            string patten = @"\t*device[\r]?$";
            Regex r1 = new Regex(patten);


            string patten1 = @"\toffline[\r]?$";
            Regex r2 = new Regex(patten1);

            for (int i = 1; i < output.Length; i++)
            {
                Device d = new Device();
                if (r1.IsMatch(output[i]))
                {
                    string str = r1.Replace(output[i], "");
                    d.name = str;
                    d.status = "online";
                }
                else if (r2.IsMatch(output[i]))
                {
                    string str = r2.Replace(output[i], "");
                    d.name = str;
                    d.status = "offline";
               
                }
                else
                {
                    continue;
                }

                if (d.name.Contains("emulator"))
                {
                    d.type = DEVICE_TYPE.EMULATOR;
                }
                else
                {
                    d.type = DEVICE_TYPE.HANDSET;
                }

                availableDevices.Add(d);

                if (d.status == "online")
                    onLineDevices.Add(d);
                else
                    offlineDevices.Add(d);
            }

            // With no online device the result tells offline devices apart from none at all; the
            // checks below rely on onLineDevices being non-empty.
            if (onLineDevices.Count < 1)
            {
                if (offlineDevices.Count > 0)
                {
                    Console.WriteLine("ERROR: all devices are offline !!!");
                    return DEVICE_STATUS.ALL_DEVICES_OFFLINE;
                }
                else
                {
                    Console.WriteLine("ERROR: no devices online !!!");
                    return DEVICE_STATUS.NO_DEVICES;
                }
            }

            //select one from the available devices
            for (int i = 0; i < onLineDevices.Count; i++)
            {
                // An online handset wins over any emulator, whatever the list order.
                if (onLineDevices[i].type == DEVICE_TYPE.HANDSET)
                {
                    Console.WriteLine("there is a handset available:"+onLineDevices[i].name);

                    return DEVICE_STATUS.HANDSET_ONLINE;
                }
            }

               // no handset available, then try to emulator-5554
            for (int i = 0; i < onLineDevices.Count; i++)
            {
                // Both emulator branches return EMULATOR_ONLINE; finding emulator-5554 changes
                // only the log line.
                if (onLineDevices[i].type == DEVICE_TYPE.EMULATOR && onLineDevices[i].name.Contains("5554"))
                {
                    Console.WriteLine("emulator-554 is selected:"+onLineDevices[i].name);
                  

                    return DEVICE_STATUS.EMULATOR_ONLINE;
                }
            }
            //if no emulator-554
         
                Console.WriteLine("there is a emulator available:"+ onLineDevices[0].name);
                 
                // Reached only when every online device is an emulator, so onLineDevices[0]
                // exists.
                return DEVICE_STATUS.EMULATOR_ONLINE;
        }  
    }
}
