// Stand-in for zlib.net's ZOutputStream, which NuGet does not serve: only what
// ZipandUnZip.UnzipZLib uses. The bytes of a zlib stream written into it are inflated into the
// stream it wraps, by SharpZipLib's Inflater.
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip.Compression;

namespace zlib
{
    public class ZOutputStream : Stream
    {
        Stream output;
        Inflater inflater = new Inflater();
        byte[] buffer = new byte[4096];

        public ZOutputStream(Stream output)
        {
            this.output = output;
        }

        public override void Write(byte[] data, int offset, int count)
        {
            inflater.SetInput(data, offset, count);
            int len;
            while ((len = inflater.Inflate(buffer)) > 0)
            {
                output.Write(buffer, 0, len);
            }
        }

        public override void Flush()
        {
            output.Flush();
        }

        // Closes the wrapped stream too: UnzipZLib never closes its FileStream itself.
        protected override void Dispose(bool disposing)
        {
            if (disposing && output != null)
            {
                output.Close();
                output = null;
            }
            base.Dispose(disposing);
        }

        public override bool CanRead { get { return false; } }
        public override bool CanSeek { get { return false; } }
        public override bool CanWrite { get { return true; } }
        public override long Length { get { throw new NotSupportedException(); } }
        public override long Position
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public override int Read(byte[] data, int offset, int count)
        {
            throw new NotSupportedException();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }
    }
}
