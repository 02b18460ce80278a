/*
 * Describes one downloadable file by path, length and MD5, plus playlist, style and media type
 * ids. Equality and hashing use only the path, so a set or dictionary keyed on TrackInfo holds one
 * entry per path string.
 */
using System;
using System.IO;

namespace com.torrino.downloader
{
    public class TrackInfo
    {
        public TrackInfo()
        {
        }

        /// <summary>
        /// Only this constructor turns backslashes into forward slashes. The two-argument
        /// constructor stores the path exactly as given, and comparisons are by exact string.
        /// </summary>
        public TrackInfo(string filename, long filesize, string md5)
        {
            this.FileName = filename.Replace('\\', '/');
            this.Length = filesize;
            this.Md5Sum = md5;
        }

        public TrackInfo(string filename, long filesize)
        {
            this.FileName = filename;
            this.Length = filesize;
        }

        public string FileName { get; set; }

        public long Length { get; set; }

        public string Md5Sum { get; set; }

        public int PlaylistId { get; set; }
        public int StyleId { get; set; }
        public int BaseMediaType { get; set; }


        /// <summary>
        /// The part of FileName after the last directory separator.
        /// </summary>
        public string ShortName
        {
            get
            {
                return Path.GetFileName(this.FileName);
            }
        }

        public override string ToString()
        {
            return this.ShortName;
        }

        /// <summary>
        /// Comparison is ordinal and case-sensitive on FileName, which matches the hash below.
        /// </summary>
        public override bool Equals(object obj)
        {
            return this.FileName == ((TrackInfo)obj).FileName;
        }

        public override int GetHashCode()
        {
            return this.FileName == null ? 0 : this.FileName.GetHashCode();
        }
    }
}
