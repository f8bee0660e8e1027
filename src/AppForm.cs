/*
 * Builds the install window for one APK path. When the file exists, the constructor fills the
 * labels from the package's manifest, its icon and its file size. The install button hands the
 * same path to the shared AdbService.Instance and shows either a fixed success text or the
 * service's error field.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace CalviMex
{
    /// <summary>
    /// Shows what an APK holds and installs it on the connected device.
    /// </summary>
    public partial class AppForm : Form
    {
        /// <summary>
        /// The first command-line argument, handed to Install as it is, even when it names no file.
        /// </summary>
        string apkPath;

        public AppForm(string apkPath)
        {
            InitializeComponent();
            this.apkPath = apkPath;
            // With a null or missing path the labels stay empty, but the button still sends that
            // path to Install.
            if (apkPath != null && File.Exists(apkPath))
            {
                ShowApkInfo();
            }
        }

        private void ShowApkInfo()
        {
            string apkname = null;
            string version = null;
            string minSdkVersion = null;
            string appIconPath = null;
            List<string> perssion = new List<string>();

            // Extracted files go under the system temp folder; a ref value stays null, and the
            // list empty, if GetAttriInfo leaves it unset.
            AndroidApkInfo.GetAttriInfo(Path.GetTempPath(), apkPath, ref apkname, ref perssion, ref version, ref minSdkVersion, ref appIconPath);

            nameLabel.Text = apkname;
            // The window keeps its designer title unless a name was read.
            if (apkname != null)
            {
                this.Text = apkname;
            }
            versionLabel.Text = version;
            androidVersionLabel.Text = AndroidApkInfo.ApiVerToAndroidVer(minSdkVersion);
            sizeLabel.Text = IWHelper.FormatSize(new FileInfo(apkPath).Length);
            foreach (string p in perssion)
            {
                permissionListBox.Items.Add(p);
            }
            if (appIconPath != null)
            {
                iconPictureBox.Load(appIconPath);
            }
        }

        private void installButton_Click(object sender, EventArgs e)
        {
            if (AdbService.Instance.Install(apkPath))
            {
                statusLabel.Text = "安装成功";
            }
            else
            {
                // Shows the error field as AdbService holds it after the failed call.
                statusLabel.Text = AdbService.Instance.error;
            }
        }
    }
}
