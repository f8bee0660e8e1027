/*
 * Builds AppForm on the sample APK and finds its controls by their designer names, checking the
 * package data shown and what the install button does.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace CalviMex.Tests
{
    public class AppFormTests
    {
        static Control Find(Form form, string name)
        {
            // Single throws when the name is missing or repeated, so a renamed control fails the
            // test.
            return form.Controls.Find(name, true).Single();
        }

        [Fact]
        public void ShowsTheSampleApk()
        {
            using (AppForm form = new AppForm(TestFiles.SampleApk))
            {
                Assert.Equal("Sample App", Find(form, "nameLabel").Text);
                Assert.Equal("Sample App", form.Text);
                Assert.Equal("1.2.3", Find(form, "versionLabel").Text);
                // minSdkVersion 7 is shown as Android 2.1, and 1.80K is the formatted length of
                // sample.apk.
                Assert.Equal("Android 2.1", Find(form, "androidVersionLabel").Text);
                Assert.Equal("1.80K", Find(form, "sizeLabel").Text);
                Assert.Contains("--使用网络", ((ListBox)Find(form, "permissionListBox")).Items.Cast<string>());
                Assert.NotNull(((PictureBox)Find(form, "iconPictureBox")).Image);
            }
        }

        [Fact]
        public void InstallButtonInstallsOnTheDevice()
        {
            // The stub comes first, so the install goes into its fresh folder.
            using (AdbStub stub = new AdbStub())
            using (AppForm form = new AppForm(TestFiles.SampleApk))
            {
                // Shown first because PerformClick raises Click only on a control that can be
                // selected.
                form.Show();
                ((Button)Find(form, "installButton")).PerformClick();

                Assert.Equal("安装成功", Find(form, "statusLabel").Text);
                Assert.True(File.Exists(Path.Combine(stub.Dir, "data/app/sample.apk")));
            }
        }
    }
}
