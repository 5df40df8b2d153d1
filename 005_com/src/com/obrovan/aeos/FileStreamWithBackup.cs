/*
 * The rolling trace file: writes go to the file until it holds maxFileLength bytes; then it is
 * kept as a backup (path.1, the older ones shifted to path.2 ... path.maxFileCount, the oldest
 * dropped) and a new file is started. With CanSplitData false a write that does not fit any more
 * goes whole into the new file, so a trace line is never cut.
 */
using System;
using System.IO;

namespace com.obrovan.aeos
{
    public class FileStreamWithBackup : Stream
    {
        private readonly string m_path;
        private readonly long m_maxFileLength;
        private readonly int m_maxFileCount;
        private FileStream m_file;

        public FileStreamWithBackup(string path, long maxFileLength, int maxFileCount, FileMode mode)
        {
            m_path = Path.GetFullPath(path);
            m_maxFileLength = maxFileLength;
            m_maxFileCount = maxFileCount;
            m_file = new FileStream(m_path, mode, FileAccess.Write, FileShare.Read);
            CanSplitData = true;
        }

        /// <summary>Whether one write may be split between the full file and the next one.</summary>
        public bool CanSplitData { get; set; }

        public override void Write(byte[] buffer, int offset, int count)
        {
            while (count > 0)
            {
                long room = m_maxFileLength - m_file.Length;
                if (room <= 0 || (!CanSplitData && count > room && m_file.Length > 0))
                {
                    Backup();
                    room = m_maxFileLength;
                }
                int part = CanSplitData ? (int)Math.Min(count, room) : count;
                m_file.Write(buffer, offset, part);
                offset += part;
                count -= part;
            }
        }

        private void Backup()
        {
            m_file.Close();
            if (m_maxFileCount > 0)
            {
                File.Delete(m_path + "." + m_maxFileCount);
                for (int i = m_maxFileCount - 1; i >= 1; i--)
                {
                    if (File.Exists(m_path + "." + i))
                        File.Move(m_path + "." + i, m_path + "." + (i + 1));
                }
                File.Move(m_path, m_path + ".1");
            }
            m_file = new FileStream(m_path, FileMode.Create, FileAccess.Write, FileShare.Read);
        }

        public override void Flush() { m_file.Flush(); }
        public override bool CanRead { get { return false; } }
        public override bool CanSeek { get { return false; } }
        public override bool CanWrite { get { return true; } }
        public override long Length { get { return m_file.Length; } }
        public override long Position { get { return m_file.Position; } set { throw new NotSupportedException(); } }
        public override int Read(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
        public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
        public override void SetLength(long value) { throw new NotSupportedException(); }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                m_file.Dispose();
            base.Dispose(disposing);
        }
    }
}
