/*
 * Starts the Windows Forms application. It sets the working directory to the application folder,
 * passes the first command-line argument (or null) to AppForm, and runs its message loop. When
 * started without arguments, it first checks the registry for a WDJAPK key under
 * HKEY_CLASSES_ROOT. If that key is absent, it extracts an embedded helper executable to the temp
 * folder and runs it with the application folder as argument.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace CalviMex
{
    static class Program
    {

        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Makes relative paths, such as adb.exe started by AdbService, resolve in the
            // application folder even when launched from elsewhere.
            System.IO.Directory.SetCurrentDirectory(AppDomain.CurrentDomain.SetupInformation.ApplicationBase);
            string parm = null;
            if(args.Length>0)
            {
                parm = args[0];
            
            }else
           {
               // Runs only when no argument is given, so launches that pass an argument skip the
               // registry check.
               WriteWDJAPKProtocol();
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new AppForm(parm));
        }


        static  void WriteWDJAPKProtocol()
        {
            try
            {
            // An existing key means nothing is extracted or started.
            Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("WDJAPK");
            if (rk != null)
            {
                rk.Close();
                return;
            }

                   List<string> resNames = new List<string>(Assembly.GetExecutingAssembly().GetManifestResourceNames());
                    // Only the first resource whose name ends with "wdjapkprotocol.exe" is
                    // written, because the loop breaks after it; File.Create overwrites a temp
                    // file of the same name.
                    List<string> files = new List<string>(resNames.FindAll(ExefileFilter));                                      
                    string TemFile = Path.Combine(Environment.GetEnvironmentVariable("TEMP"), "wdjapkprotocol.exe");
                    foreach (string resFile in files)
                    {

                        using (Stream res = Assembly.GetExecutingAssembly().GetManifestResourceStream(resFile))
                        using (Stream fs = File.Create(TemFile))
                        {
                            byte[] bytes = new byte[res.Length];
                            res.Read(bytes, 0, bytes.Length);
                            fs.Write(bytes, 0, bytes.Length);
                        }
                        break;                                             
                    }

                    // The application folder is quoted so that a path with spaces arrives as one
                    // argument.
                    Process.Start(TemFile, "\"" + AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "\"");

            }
            catch (Exception e1)
            {
                // Any failure, such as a missing TEMP variable making Path.Combine throw, is shown
                // in a message box, and startup then continues.
                System.Windows.Forms.MessageBox.Show(e1.Message);
            }
        }   


        static  bool  ExefileFilter(string file)
        {
            return file.EndsWith("wdjapkprotocol.exe");
        }

        
    }


}
