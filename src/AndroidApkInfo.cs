/*
 * Reads an APK's display name, version, minimum SDK level, permission descriptions and icon
 * without installing it. GetAttriInfo unpacks AndroidManifest.xml from the archive into an APK
 * subfolder of the given temp folder. An external Java program turns that manifest into XML text,
 * and GetPermissions walks it, mapping each permission name to a Chinese description through
 * PermissonDesp. GetAttriInfo then unpacks the icon image, copies it under a random name and
 * returns a file URI to it. Failures are printed to the console rather than thrown, so callers get
 * only the values set before the failure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;



namespace CalviMex
{
   /// <summary>
   /// Stateless helpers: every member is static, and the only shared data are the two read-only
   /// entry paths inside the archive.
   /// </summary>
   public static class AndroidApkInfo
    {
        #region 变量
        /// <summary>
        /// 读取制定XML文件名
        /// </summary>
       private static readonly string xmlItemName = "AndroidManifest.xml";
       

       /// <summary>
       /// 图标文件名
       /// </summary>
       private static readonly string iconFileName = "res/drawable/icon.png";
        #endregion

        #region 公共方法

       /// <summary>
       /// 获取apk文件属性
       /// </summary>
       /// <param name="tempFolder">apk文件存放目录</param>
       /// <param name="apkFileName">apk文件名</param>
       /// <param name="apkname">返回例: {app_name}</param>
       /// <param name="perssion">返回例:--获取当前或最近运行的应用</param>
       /// <param name="version">返回例: 版本（1.0.0）</param>
       /// <param name="minSdkVersion">返回例: 1</param>
       /// <param name="appIconPath">返回例: file:///D:/temp//App_Uninstalled_123.bmp</param>
       public static void GetAttriInfo(string tempFolder, string apkFileName,  ref string apkname, ref List<string> perssion, ref string version, ref string minSdkVersion, ref string appIconPath)
        {
            // Any exception, including one from a null tempFolder, is caught and printed, so each
            // ref output keeps its earlier value or whatever was assigned before the failure.
            try
            {
                // Normalises the folder so the concatenations below form valid paths, e.g.
                // "D:\temp" becomes "D:\temp\" and the work folder becomes "D:\temp\APK\".
                if (!tempFolder.EndsWith("\\"))
                {
                    tempFolder += "\\";
                }

                // Every extracted entry goes into this APK subfolder, which is created if missing
                // and reused on later calls.
                string dirPath = tempFolder + "APK\\";
                if (!Directory.Exists(dirPath))
                {
                    Directory.CreateDirectory(dirPath);
                }

                string errorMessage = null;
                // Extracts only the manifest entry into the work folder; on failure errorMessage
                // is filled and printed in the else branch, and icon extraction is still
                // attempted.
                bool rs = ZipandUnZip.UnZipFile(apkFileName, xmlItemName, dirPath, out errorMessage);
                if (rs)
                {
                    TextReader textReader = null;
                    DirectoryInfo dirInfo = new DirectoryInfo(dirPath);
                    FileInfo[] files =  dirInfo.GetFiles();
                    // The manifest is converted only when the work folder holds exactly one
                    // top-level file; with none or several, textReader stays null and no manifest
                    // values are read. The icon lands in a subfolder, so it does not count here.
                    if (files != null && files.Length == 1)
                    {
                        UnZipHexXML(files[0].FullName, ref textReader);
                    }

                    //文档不为空的情况下读取
                    if (textReader != null)
                    {
                        // Fills perssion, apkname, version and minSdkVersion from the converted
                        // XML; this is reached only when the Java conversion produced a reader.
                        GetPermissions(textReader, ref perssion, ref apkname, ref version, ref minSdkVersion);
                    }
                }
                else
                {
                    Console.WriteLine(errorMessage);
                }

                //提取图标
                rs = ZipandUnZip.UnZipFile(apkFileName, iconFileName, dirPath, out errorMessage);
                if (rs)
                {
                    // The icon is extracted with its folder structure, so its local path is the
                    // work folder plus the entry path with slashes turned into backslashes, e.g.
                    // "D:\temp\APK\res\drawable\icon.png".
                    string iconPath = dirPath + iconFileName.Replace("/", "\\");
                    if (File.Exists(iconPath))
                    {
                        Random rd = new Random();
                        // Random.Next gives a non-negative number, so repeated calls usually get
                        // different names. Because tempFolder already ends with a backslash, the
                        // path holds a doubled separator, e.g. "D:\temp\\App_Uninstalled_123.bmp".
                        // The image bytes are copied unchanged; only the extension is .bmp.
                        string desIconPath = tempFolder + "\\App_Uninstalled_" + rd.Next().ToString() + ".bmp";
                        // Overwrite is true, so a leftover file with the same random name is
                        // replaced instead of raising an exception.
                        File.Copy(iconPath, desIconPath, true);

                        if (File.Exists(desIconPath))
                        {
                            appIconPath = "file:///" + desIconPath.Replace('\\', '/');
                        }
                        else
                        {
                            appIconPath = null;
                        }
                    }
                }
                else
                {
                    Console.WriteLine(errorMessage);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
        #endregion

        #region 私有方法

        /// <summary>
       /// 解压XML文件
       /// </summary>
       /// <param name="sourFileName">源apk中XML文件路径</param>
       /// <param name="textReader">解压后的xml文本</param>
       private static void UnZipHexXML(string sourFileName, ref TextReader textReader)
       {
           try
           {
               // Builds the arguments for "java -jar UnZipXml.dll <path>", with the path in quotes
               // so folders containing spaces stay one argument; the program's standard output is
               // then taken as the manifest XML text.
               string arg = " -jar UnZipXml.dll " + '\"' + sourFileName + '\"';
               ProcessStartInfo info = new ProcessStartInfo("java.exe", arg);
               // Sets the working directory to the application folder, so the relative jar name
               // UnZipXml.dll is resolved there.
               info.WorkingDirectory = Application.StartupPath;
               info.ErrorDialog = false;
               info.CreateNoWindow = true;
               // UseShellExecute must be false for standard output to be redirected;
               // CreateNoWindow keeps a console window from appearing.
               info.UseShellExecute = false;
               info.RedirectStandardOutput = true;

               Process java = new Process();
               java.StartInfo = info;
               java.Start();


               // ReadToEnd blocks until the Java process closes its output, and this is the only
               // wait, since WaitForExit is never called. Standard error is not redirected.
               string Hextext = java.StandardOutput.ReadToEnd();

               // This is the only place textReader becomes non-null. If starting Java throws, the
               // caller's reader stays null and the manifest is skipped. Empty output still gives
               // a reader, which then fails to load in GetPermissions.
               textReader = new StringReader(Hextext);

               // Close releases the process handle; it does not end the process.
               java.Close();
               java.Dispose();
               java = null;
           }
           catch (Exception ex)
           {
               Console.WriteLine(ex.Message);
           }
       }

       /// <summary>
       /// Walks the manifest XML in document order and writes each value it finds into the ref
       /// outputs; outputs whose elements are absent keep their prior values. perssion must be a
       /// list, since descriptions are appended to it.
       /// </summary>
       private static void GetPermissions(TextReader xmlText, ref List<string> perssion, ref string apkname, ref string version, ref string minSdkVersion)
        {
            try
            {
                if (xmlText != null)
                {                    
                    System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                    // With no resolver, Load does not fetch DTDs or other external resources
                    // referenced by the text.
                    doc.XmlResolver = null;
                    doc.Load(xmlText);
                    // XmlNodeReader visits nodes depth-first in document order, so the root
                    // manifest element comes before application; this fills tempPackage before the
                    // label fallback needs it.
                    System.Xml.XmlNodeReader xmlReader = new System.Xml.XmlNodeReader(doc);

                    string tempPackage = null;

                    //读取所有节点
                    while (xmlReader.Read())
                    {
                        System.Xml.XmlNodeType nodeType = xmlReader.NodeType;
                        if (nodeType == System.Xml.XmlNodeType.Element)
                        {
                            if (xmlReader.Name.Equals("manifest"))
                            {
                                if (xmlReader.HasAttributes)
                                {
                                    // GetAttribute matches the qualified name, including the
                                    // "android:" prefix. A missing attribute returns null, and
                                    // that null overwrites version.
                                    version = xmlReader.GetAttribute("android:versionName");
                                    tempPackage = xmlReader.GetAttribute("package");
                                }
                            }
                            else if (xmlReader.Name.Equals("application"))
                            {
                                if (xmlReader.HasAttributes)
                                {
                                    apkname = xmlReader.GetAttribute("android:label");
                                    // A missing label, or a resource reference such as
                                    // "@string/app_name", is replaced by the package name read
                                    // from manifest, e.g. "com.example.app".
                                    if (apkname == null || apkname.IndexOf("@") == 0)
                                    {
                                        apkname = tempPackage;
                                    }
                                }
                            }
                            else if (xmlReader.Name.Equals("uses-permission"))
                            {
                                // Every attribute value is looked up, not only the permission
                                // name; values without a description, whether unknown or mapped to
                                // nothing, are dropped. Two permissions sharing a text, like
                                // CALL_PHONE and CALL_PRIVILEGED, add the same description twice.
                                for (int i = 0; i < xmlReader.AttributeCount; i++)
                                {
                                    string description = PermissonDesp(xmlReader.GetAttribute(i));
                                    if (description != null)
                                        perssion.Add(description);
                                }
                            }
                            else if (xmlReader.Name.Equals("uses-sdk"))
                            {
                                if (xmlReader.HasAttributes)
                                {
                                    // Kept as the raw API level string, e.g. "4";
                                    // ApiVerToAndroidVer can turn that into "Android 1.6".
                                    minSdkVersion = xmlReader.GetAttribute("android:minSdkVersion");
                                }
                            }
                        }
                    }
                    
                }
            }
            catch (Exception ex)
            {
                // A parse error stops the walk, and values assigned before it stay in the outputs.
                Console.WriteLine(ex.Message);
            }

        }
        #endregion

        #region 辅助方法
        /// <summary>
        /// Maps a full permission name to its description by exact, case-sensitive match. Names
        /// listed without text, such as ACCESS_NETWORK_STATE, return null, and so do unlisted names
        /// and null input.
        /// </summary>
        public static string PermissonDesp(string perssion)
        {
            string result = null;
            switch (perssion)
            {
                case "android.permission.ACCESS_CHECKIN_PROPERTIES":
                    break;
                case "android.permission.ACCESS_COARSE_LOCATION":
                    result = "--获取粗略位置";
                    break;
                case "android.permission.ACCESS_FINE_LOCATION":
                    result = "--访问精确位置";
                    break;
                case "android.permission.ACCESS_LOCATION_EXTRA_COMMANDS":
                    break;
                case "android.permission.ACCESS_MOCK_LOCATION":
                    break;
                case "android.permission.ACCESS_NETWORK_STATE":
                    break;
                case "android.permission.ACCESS_SURFACE_FLINGER":
                    break;
                case "android.permission.ACCESS_WIFI_STATE":
                    break;
                case "android.permission.ADD_SYSTEM_SERVICE":
                    result = "--发布系统级服务";
                    break;
                case "android.permission.BATTERY_STATS":
                    break;
                case "android.permission.BLUETOOTH":
                    result ="--连接蓝牙设备";
                    break;
                case "android.permission.BLUETOOTH_ADMIN":
                    break;
                case "android.permission.BRICK":
                    result ="--能够禁用设备(非常危险)";
                    break;
                case "android.permission.BROADCAST_PACKAGE_REMOVED":
                    break;
                case "android.permission.BROADCAST_STICKY":
                    break;
                case "android.permission.CALL_PHONE":
                    result="--无需拨号界面确认拨打电话";
                    break;
                case "android.permission.CALL_PRIVILEGED":
                    result = "--无需拨号界面确认拨打电话";
                    break;
                case "android.permission.CAMERA":
                    result ="--使用照相设备";
                    break;
                case "android.permission.CHANGE_COMPONENT_ENABLED_STATE":
                    result ="--启用或禁用组件改变";
                    break;
                case "android.permission.CHANGE_CONFIGURATION":
                    result ="--修改当前配置，如本地化";
                    break;
                case "android.permission.CHANGE_NETWORK_STATE":
                    result ="--改变网络连接状态";
                    break;
                case "android.permission.CHANGE_WIFI_STATE":
                    result ="--改变Wi-Fi连接状态";
                    break;
                case "android.permission.CLEAR_APP_CACHE":
                    result ="--清除所有应用缓存";
                    break;
                case "android.permission.CLEAR_APP_USER_DATA":
                    result ="--清除用户设置";
                    break;
                case "android.permission.CONTROL_LOCATION_UPDATES":
                    break;
                case "android.permission.DELETE_CACHE_FILES":
                    result ="--删除缓存文件";
                    break;
                case "android.permission.DELETE_PACKAGES":
                    result = "--删除应用安装包";
                    break;
                case "android.permission.DEVICE_POWER":
                    result ="--访问底层电源管理";
                    break;
                case "android.permission.DIAGNOSTIC":
                    result ="--RW诊断资源";
                    break;
                case "android.permission.DISABLE_KEYGUARD":
                    result ="--禁用键盘锁";
                    break;
                case "android.permission.DUMP":
                    break;
                case "android.permission.EXPAND_STATUS_BAR":
                    break;
                case "android.permission.FACTORY_TEST":
                    break;
                case "android.permission.FLASHLIGHT":
                    result="--访问闪光灯";
                    break;
                case "android.permission.FORCE_BACK":
                    break;
                case "android.permission.GET_ACCOUNTS":
                    break;
                case "android.permission.GET_PACKAGE_SIZE":
                    result = "--获取任何应用占用空间容量";
                    break;
                case "android.permission.GET_TASKS":
                    result = "--获取当前或最近运行的应用"; 
                    break;
                case "android.permission.HARDWARE_TEST":
                    result ="--访问硬件";
                    break;
                case "android.permission.INJECT_EVENTS":
                    result ="--截获按键、触摸、轨迹球事件";
                    break;
                case "android.permission.INSTALL_PACKAGES":
                    result ="--安装应用包";
                    break;
                case "android.permission.INTERNAL_SYSTEM_WINDOW":
                    break;
                case "android.permission.INTERNET":
                    result ="--使用网络";
                    break;
                case "android.permission.MANAGE_APP_TOKENS":
                    break;
                case "android.permission.MASTER_CLEAR":
                    break;
                case "android.permission.MODIFY_AUDIO_SETTINGS":
                    break;
                case "android.permission.MODIFY_PHONE_STATE":
                    break;
                case "android.permission.READ_PHONE_STATE":
                    break;
                case "android.permission.MOUNT_UNMOUNT_FILESYSTEMS":
                    break;
                case "android.permission.PERSISTENT_ACTIVITY":
                    break;
                case "android.permission.PROCESS_OUTGOING_CALLS":
                    result ="--读取和修改通话记录";
                    break;
                case "android.permission.READ_CALENDAR":
                    result ="--读取用户日历数据";
                    break;
                case "android.permission.READ_CONTACTS":
                    result ="--读取用户联系人数据";
                    break;
                case "android.permission.READ_FRAME_BUFFER":
                    break;
                case "android.permission.READ_INPUT_STATE":
                    break;
                case "android.permission.READ_LOGS":
                    break;
                case "android.permission.READ_OWNER_DATA":
                    break;
                case "android.permission.READ_SMS":
                    result ="--读取短信息";
                    break;
                case "android.permission.READ_SYNC_SETTINGS":
                    break;
                case "android.permission.READ_SYNC_STATS":
                    break;
                case "android.permission.REBOOT":
                    result ="--能够重新启动设备";
                    break;
                case "android.permission.RECEIVE_BOOT_COMPLETED":
                    break;
                case "android.permission.RECEIVE_MMS":
                    result ="--监控MMS彩信接收";
                    break;
                case "android.permission.RECEIVE_SMS":
                    result ="--监控短信息接受";
                    break;
                case "android.permission.RECEIVE_WAP_PUSH":
                    break;
                case "android.permission.RECORD_AUDIO":
                    result ="--录制音频";
                    break;
                case "android.permission.REORDER_TASKS":
                    break;
                case "android.permission.RESTART_PACKAGES":
                    result ="--重启其他应用";
                    break;
                case "android.permission.SEND_SMS":
                    result ="--发送SMS短信";
                    break;
                case "android.permission.SET_ACTIVITY_WATCHER":
                    break;
                case "android.permission.SET_ALWAYS_FINISH":
                    break;
                case "android.permission.SET_ANIMATION_SCALE":
                    break;
                case "android.permission.SET_DEBUG_APP":
                    result ="--配置应用能够调试";
                    break;
                case "android.permission.SET_ORIENTATION":
                    break;
                case "android.permission.SET_PREFERRED_APPLICATIONS":
                    result ="--修改应用列表参数";
                    break;
                case "android.permission.SET_PROCESS_FOREGROUND":
                    break;
                case "android.permission.SET_PROCESS_LIMIT":
                    break;
                case "android.permission.SET_TIME_ZONE":
                    result ="--设置时间和区域";
                    break;
                case "android.permission.SET_WALLPAPER":
                    result ="--设置壁纸";
                    break;
                case "android.permission.SET_WALLPAPER_HINTS":
                    break;
                case "android.permission.SIGNAL_PERSISTENT_PROCESSES":
                    result ="--请求发送信号到所有显示的进程中";
                    break;
                case "android.permission.STATUS_BAR":
                    break;
                case "android.permission.SUBSCRIBED_FEEDS_READ":
                    break;
                case "android.permission.SYSTEM_ALERT_WINDOW":
                    break;
                case "android.permission.VIBRATE":
                    break;
                case "android.permission.WAKE_LOCK":
                    break;
                case "android.permission.WRITE_APN_SETTINGS":
                    break;
                case "android.permission.WRITE_CALENDAR":
                    result ="--写入但不读取用户日历数据";
                    break;
                case "android.permission.WRITE_CONTACTS":
                    result ="--写入但不读取用户联系人数据";
                    break;
                case "android.permission.WRITE_GSERVICES":
                    result ="--修改Google服务地图";
                    break;
                case "android.permission.WRITE_OWNER_DATA":
                    break;
                case "android.permission.WRITE_SETTINGS":
                    result ="--读取或写入系统设置";
                    break;
                case "android.permission.WRITE_SMS":
                    result ="--发送短信";
                    break;
                case "android.permission.WRITE_SYNC_SETTINGS":
                    result ="--写入同步设置";
                    break;
            }

            return result;
        }	

        /// <summary>
        /// 根据Apk版本Code转为Android版本名称
        /// </summary>
        /// <param name="apiver"></param>
        /// <returns></returns>
        public static string ApiVerToAndroidVer(string apiver)
        {
            // Starts from the input, so unmapped levels pass through unchanged: "9" returns "9"
            // and null returns null. Only "1" to "8" get names.
            string result = apiver;
            switch (apiver)
            {
                case "1": result = "Android 1.0"; break;
                case "2": result = "Android 1.1"; break;
                case "3": result = "Android 1.5"; break;
                case "4": result = "Android 1.6"; break;
                case "5": result = "Android 2.0"; break;
                case "6": result = "Android 2.0.1"; break;
                case "7": result = "Android 2.1"; break;
                case "8": result = "Android 2.2"; break;
            }
            return result;
        }

       /// <summary>
       /// 获取权限的描述
       /// </summary>
       /// <param name="permission">权限描述集合</param>
       public static void GetPermissionsDescription(ref List<string> permission)
       {
           // Rewrites the list in place. Each raw permission name that has a description is
           // replaced by it, and names without one stay as they were, whereas GetPermissions drops
           // them. A null list is ignored.
           if (permission != null)
           {
               for (int i = 0; i < permission.Count; i++)
               {
                   string tempDesc = permission[i];
                   tempDesc = PermissonDesp(tempDesc);
                   if (tempDesc != null)
                   {
                       permission[i] = tempDesc;
                   }
               }
           }
       }
        #endregion
    }
}
