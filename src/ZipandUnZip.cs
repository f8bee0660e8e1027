/*
 * Helpers for compressed data. They extract one entry from a zip file with SharpZipLib,
 * gzip-compress and gzip-decompress strings with System.IO.Compression, and write a byte range
 * through a zlib stream into a file. The class has no fields, so calls share no state. UnZipFile
 * is static and reports failure through its out parameter and a false result. The internal
 * instance methods catch their exceptions, log them to the console and return null. CopyStream and
 * ReadAllBytesFromStream are private loop helpers that let exceptions through.
 */
using System;
using System.Text;
using System.IO;
using System.IO.Compression;
using ICSharpCode.SharpZipLib.Zip;
using zlib;


namespace CalviMex
{
    internal class ZipandUnZip
    {
        #region 解压Zip格式的文件。

        /// <summary>
        /// 解压Zip格式的文件。
        /// </summary>
        /// <param name="zipFilePath">Zip压缩文件的路径。</param>
        /// <param name="unZipDir">解压文件存放路径,为空时默认与压缩文件同一级目录下，跟压缩文件同名的文件夹。</param>
        /// <param name="err">出错信息。</param>
        /// <returns>解压是否成功。</returns>
        internal static bool UnZipFile(string  zipFilePath,string itemName ,string unZipDir, out string err)
        {
            // Extracts one entry, then stops: the first whose name equals itemName exactly, or the
            // very first entry when itemName is null. unZipDir must not be null, since only an
            // empty value is handled before the try.
            err = "";
            if (zipFilePath == string.Empty)
            {
                err = "Unzip file path couldn't be null!";
                return false;
            }
            if (!File.Exists(zipFilePath))
            {
                err = "Zip file not exist!";
                return false;
            }
            // An empty unZipDir becomes a folder beside the zip named after it, e.g.
            // C:\data\pack.zip gives C:\data\pack\.
            if (unZipDir == string.Empty)
                unZipDir = zipFilePath.Replace(Path.GetFileName(zipFilePath), Path.GetFileNameWithoutExtension(zipFilePath));
            // The trailing backslash keeps the later StartsWith check from accepting a sibling
            // folder such as C:\data\pack2.
            if (!unZipDir.EndsWith("\\"))
                unZipDir += "\\";
            if (!Directory.Exists(unZipDir))
                Directory.CreateDirectory(unZipDir);

            bool foundfile =false;

            try
            {
                using (ZipInputStream s = new ZipInputStream(File.OpenRead(zipFilePath)))
                {
                    ZipEntry theEntry;
                    while ((theEntry = s.GetNextEntry()) != null)
                    {
                        if (itemName ==null || theEntry.Name.Equals(itemName))
                        {

                            foundfile = true;

                            string directoryName =  Path.GetDirectoryName(theEntry.Name);
                            string fileName = Path.GetFileName(theEntry.Name);

                            string baseDir = Path.GetFullPath(unZipDir);
                            // Names containing .. are resolved first; a target outside unZipDir
                            // throws, and the catch turns that into err and false.
                            string targetPath = Path.GetFullPath(Path.Combine(baseDir, theEntry.Name));
                            if (!targetPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
                            {
                                throw new IOException("Zip entry is outside the target directory: " + theEntry.Name);
                            }

                            // Parent folders are created from the resolved path, so an entry
                            // a/b/c.txt gets a\b under unZipDir.
                            if (directoryName.Length > 0)
                            {
                                Directory.CreateDirectory(Path.GetDirectoryName(targetPath));
                            }
                            if (!directoryName.EndsWith("\\"))
                                directoryName += "\\";
                            // A folder entry has no file name and writes nothing, yet it still
                            // counts as found and ends the scan.
                            if (fileName != String.Empty)
                            {
                                using (FileStream streamWriter = File.Create(targetPath))
                                {

                                    int size = 2048;
                                    byte[] data = new byte[size];
                                    while (true)
                                    {
                                        // ZipInputStream.Read returns only the current entry's
                                        // data and 0 at its end, so this loop copies exactly one
                                        // entry.
                                        size = s.Read(data, 0, data.Length);
                                        if (size > 0)
                                        {
                                            streamWriter.Write(data, 0, size);
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                            if (foundfile)
                                break;
                        }
                    }
                }
            }

            catch (Exception ex)
            {
                err = ex.Message;
                return false;
            }

            // err is also set when nothing matched, e.g. an itemName that differs only in letter
            // case, since Equals is case-sensitive.
            if (!foundfile)
            {
                err = "Couldn't find the specific file :" + itemName + "!";
            }
           
            return foundfile;
           
        }
        #endregion 


        /// <summary>
        /// Gunzips data[index .. index+length) into a UTF-8 string, or returns null on error. The
        /// read buffer is 32 times the input, so 100 bytes give 3200. Reads run until gzip ends,
        /// and the text is decoded once at the end.
        /// </summary>
        internal string decompressData(byte[] data, int index,int length)
        {
            try
            {

                //获得压缩数据
                using (MemoryStream ms = new MemoryStream())
                {
                    // The slice is copied into a fresh stream that is then rewound, so GZipStream
                    // reads from the slice's first byte.
                    ms.Write(data, index, length);



                    byte[] buffer = new byte[length << 5];
                    ms.Position = 0;
                    int count = 0;
                    string strUnzipData = "";

                    using (GZipStream gzip = new GZipStream(ms, CompressionMode.Decompress))
                    {
                        MemoryStream unzipped = new MemoryStream();


                        while ((count = gzip.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            unzipped.Write(buffer, 0, count);
                        }
                        // Decoding once after all reads keeps intact any multi-byte UTF-8
                        // character split across two reads.
                        strUnzipData = Encoding.UTF8.GetString(unzipped.ToArray());

                    }
                    return strUnzipData;

                }
            }
            catch (Exception  e)
            {
                // Invalid gzip data or an index and length outside data end here with null.
                Console.WriteLine("decompressData error " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Gzip-compresses the string's bytes in Encoding.Default, the system ANSI code page on
        /// .NET Framework, and returns the complete gzip stream, or null after logging an error.
        /// </summary>
        internal byte[] compressData(string  data)
        {
            try
            {

                using (MemoryStream ms = new MemoryStream())
                {

                    byte[] inData = System.Text.Encoding.Default.GetBytes(data);

                    using (GZipStream gzip = new GZipStream(ms, CompressionMode.Compress))
                    {

                        gzip.Write(inData, 0, inData.Length);

                        // The gzip trailer is written only on Close; ToArray still works on the
                        // closed stream.
                        gzip.Close();

                    }

                    return ms.ToArray();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("compressData error " + e.Message);
                return null;
            }
        }

        internal string UnzipSharpZipLib(string compressdata, string filename)
        {
            try
            {
                
                byte[] src = System.Text.Encoding.Default.GetBytes(compressdata);

                using (MemoryStream ms = new MemoryStream())
                {

                    using (System.IO.Stream s = new ZipOutputStream(ms))
                    {
                        using (Stream stream = new MemoryStream(src))
                        {

                            CopyStream(stream, s);

                            byte[] data = ms.ToArray();

                            System.Text.Encoding.Default.GetString(data);

                        }
                    }

                }
                return filename;
            }
            catch (Exception e)
            {
                Console.WriteLine("UnzipZLib error " + e.Message);
                return null;
            }
        }


        internal string UnzipDeflate(string compressdata, string filename)
        {
            try
            {

                byte[] src = System.Text.Encoding.Default.GetBytes(compressdata);
                int indata = src.Length;
                
                using (MemoryStream ms = new MemoryStream())
                {
                    ms.Write(src, 0, indata);
                    
                    using (DeflateStream decompressionStream = new DeflateStream(ms, CompressionMode.Decompress))
                    {
                       
                        ms.Position = 0;

                        int length = indata <<4;
                        byte[] data = new byte[length];
                        ReadAllBytesFromStream(decompressionStream, data);

                        byte[] newdata = ms.ToArray();
                        System.Text.Encoding.Default.GetString(newdata);
                        
                    }

                }
                return filename;
            }
            catch (Exception e)
            {
                Console.WriteLine("UnzipZLib error " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Reads up to 100 bytes at a time until the stream ends or buffer is full, and returns
        /// the total read.
        /// </summary>
        private int ReadAllBytesFromStream(Stream stream, byte[] buffer)
        {
            // Use this method is used to read all bytes from a stream.
            int offset = 0;
            int totalCount = 0;

            while (true)
            {
                // Each read asks for at most 100 bytes and never more than the space left, so
                // buffer is not overrun.
                int bytesRead = stream.Read(buffer, offset, Math.Min(100, buffer.Length - offset));
                if (bytesRead == 0)
                {
                    break;
                }
                offset += bytesRead;
                totalCount += bytesRead;
            }

            return totalCount;
        }  


        /// <summary>
        /// Writes data[index .. index+length) through a zlib.ZOutputStream into a file created or
        /// truncated at filename. Returns filename on success. Returns null when copying fails or
        /// the file cannot be opened; both errors are logged.
        /// </summary>
        internal string UnzipZLib(byte[] data,int index, int length, string filename)
        {
            try
            {

                string ret = null;

                FileStream fs = new FileStream(filename,FileMode.Create);
                using (System.IO.Stream s = new zlib.ZOutputStream(fs))
                    {

                        using (Stream stream = new MemoryStream(data,index,length))
                        {
                            try
                            { 
                            CopyStream(stream, s);
                            ret = filename;
                            }
                        catch(Exception e)
                           {
                            Console.WriteLine("CopyStream error " + e.Message);
                            ret = null;
                           }
                        }
                    }

                   return ret;
            }
            catch (Exception e)
            {
                Console.WriteLine("UnzipZLib error " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Copies input to output in 2000-byte chunks until Read returns 0, then flushes output;
        /// neither stream is closed or rewound.
        /// </summary>
        void CopyStream(Stream input, Stream output)
        {
            byte[] buffer = new byte[2000];

            int len;

            while ((len = input.Read(buffer, 0, buffer.Length)) > 0)

            {

                output.Write(buffer, 0, len);

            }

            output.Flush();
        }  
    }
}
