/*
 * Checks manifest and icon extraction from the sample APK, and the guards of zip extraction. Each
 * test works in its own temp folder, which the constructor creates and Dispose deletes with all
 * its contents.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace CalviMex.Tests
{
    public class AndroidApkInfoTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "apk-test-" + Guid.NewGuid().ToString("N"));

        public AndroidApkInfoTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Fact]
        public void GetAttriInfoReadsTheSampleApk()
        {
            string name = null, version = null, minSdkVersion = null, icon = null;
            List<string> permissions = new List<string>();

            // dir receives the extracted files, so nothing is left in the shared temp folder.
            AndroidApkInfo.GetAttriInfo(dir, TestFiles.SampleApk, ref name, ref permissions, ref version, ref minSdkVersion, ref icon);

            Assert.Equal("Sample App", name);
            Assert.Equal("1.2.3", version);
            Assert.Equal("7", minSdkVersion);
            // Permissions come back as prefixed display text rather than as raw permission names.
            Assert.Equal(new[] { "--使用网络", "--使用照相设备" }, permissions);
            Assert.StartsWith("file:///", icon);
            Assert.True(File.Exists(icon.Substring("file://".Length)));
        }

        [Fact]
        public void LabelReferenceFallsBackToThePackageName()
        {
            // GetPermissions is private and static, so it is called by reflection, and its ref and
            // out values are read back from the argument array after Invoke.
            MethodInfo getPermissions = typeof(AndroidApkInfo).GetMethod("GetPermissions", BindingFlags.NonPublic | BindingFlags.Static);
            // The label is a resource reference, @ followed by an id, which gives no readable
            // name.
            string xml = "<manifest xmlns:android=\"http://schemas.android.com/apk/res/android\" package=\"com.example.sample\">"
                + "<application android:label=\"@7f040000\" /></manifest>";
            // The manifest reader and the permission list go in; slot 2 receives the app name.
            object[] args = { new StringReader(xml), new List<string>(), null, null, null };

            getPermissions.Invoke(null, args);

            Assert.Equal("com.example.sample", args[2]);
        }

        [Fact]
        public void UnZipFileRefusesMissingFilesEntriesAndEscapes()
        {
            string err;
            Assert.False(ZipandUnZip.UnZipFile(Path.Combine(dir, "none.apk"), "AndroidManifest.xml", dir, out err));
            Assert.Equal("Zip file not exist!", err);

            Assert.False(ZipandUnZip.UnZipFile(TestFiles.SampleApk, "classes.dex", dir, out err));
            Assert.Equal("Couldn't find the specific file :classes.dex!", err);

            string zip = Path.Combine(dir, "escape.zip");
            using (ZipOutputStream s = new ZipOutputStream(File.Create(zip)))
            {
                s.PutNextEntry(new ZipEntry("../escape.txt"));
                s.Write(new byte[] { 1 }, 0, 1);
            }
            // An entry whose name climbs out of the target folder is refused, and the check after
            // it shows nothing was written beside that folder.
            Assert.False(ZipandUnZip.UnZipFile(zip, "../escape.txt", Path.Combine(dir, "out"), out err));
            Assert.StartsWith("Zip entry is outside the target directory", err);
            Assert.False(File.Exists(Path.Combine(dir, "escape.txt")));
        }
    }
}
