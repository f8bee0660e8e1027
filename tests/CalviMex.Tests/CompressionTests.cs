/*
 * Round-trips data through ZipandUnZip: text through compressData and decompressData as gzip, and
 * zlib bytes through UnzipZLib into a temp file. It also checks the null result for input that is
 * not in the expected format.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using ICSharpCode.SharpZipLib.Zip.Compression;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using Xunit;

namespace CalviMex.Tests
{
    public class CompressionTests
    {
        readonly ZipandUnZip zip = new ZipandUnZip();

        [Fact]
        public void CompressDataThenDecompressDataGivesTheText()
        {
            // 600 numbered words give a text long enough to compress.
            string text = string.Join(" ", Enumerable.Range(0, 600).Select(i => "line " + i));

            byte[] gzip = zip.compressData(text);

            Assert.Equal(text, zip.decompressData(gzip, 0, gzip.Length));

            // Far more than seven buffers, with characters that cross the reads.
            byte[] big = Encoding.UTF8.GetBytes(string.Concat(Enumerable.Repeat("安装成功 ", 50000)));
            MemoryStream ms = new MemoryStream();
            // The GZipStream must be disposed before ToArray, so that its final block and trailer
            // are in the buffer.
            using (GZipStream g = new GZipStream(ms, CompressionMode.Compress))
            {
                g.Write(big, 0, big.Length);
            }
            gzip = ms.ToArray();
            Assert.Equal(Encoding.UTF8.GetString(big), zip.decompressData(gzip, 0, gzip.Length));
        }

        [Fact]
        public void DecompressDataOfNoGzipIsNull()
        {
            byte[] data = Encoding.ASCII.GetBytes("this is no gzip stream");
            // Bytes without a gzip header give null rather than an exception.
            Assert.Null(zip.decompressData(data, 0, data.Length));
        }

        [Fact]
        public void UnzipZLibWritesTheInflatedBytes()
        {
            string file = Path.GetTempFileName();
            byte[] original = Encoding.UTF8.GetBytes(string.Concat(Enumerable.Repeat("zlib data ", 500)));
            MemoryStream ms = new MemoryStream();
            // A default SharpZipLib Deflater writes a zlib stream, header and checksum included.
            using (DeflaterOutputStream s = new DeflaterOutputStream(ms, new Deflater()))
            {
                s.Write(original, 0, original.Length);
            }
            byte[] zlib = ms.ToArray();
            try
            {
                // On success, UnzipZLib returns the path it was given.
                Assert.Equal(file, zip.UnzipZLib(zlib, 0, zlib.Length, file));
                Assert.Equal(original, File.ReadAllBytes(file));

                // The raw, uncompressed bytes are no zlib stream, so null comes back.
                Assert.Null(zip.UnzipZLib(original, 0, original.Length, file));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
