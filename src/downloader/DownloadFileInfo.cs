/*
 * Serializable carrier of a file's hash, size and optional raw bytes, with DataContract names and
 * order fixed.
 */
using System.Runtime.Serialization;

namespace com.torrino.downloader
{
    [DataContract(Name = "DownloadFileInfo")]
    public class DownloadFileInfo
    {
        /// <summary>
        /// A default instance has an empty hash, size 0 and null Data, so readers must allow for a
        /// missing payload.
        /// </summary>
        public DownloadFileInfo()
        {
            this.Hash = string.Empty;
            this.Size = 0;
            this.Data = null;
        }

        public DownloadFileInfo(string hash, long size, byte[] data)
        {
            this.Hash = hash;
            this.Size = size;
            this.Data = data;
        }

        [DataMember(Name = "Hash", Order = 1)]
        public string Hash { get; set; }

        [DataMember(Name = "Size", Order = 2)]
        public long Size { get; set; }

        [DataMember(Name = "Data", Order = 3)]
        public byte[] Data { get; set; }
    }
}
