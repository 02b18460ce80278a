/*
 * Describes a signage media library: a storage limit and the storage used, both in bytes as longs,
 * and the list of SignageMediaItemDetail entries it holds.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace com.torrino.dashboard
{
    [DataContract(Name = "DashboardPlayerPage")]
    public class SignageMediaLibrary
    {
        public SignageMediaLibrary()
        {
            StorageLimitBytes = 0;
            StorageUsedBytes = 0;
            MediaItems = new List<SignageMediaItemDetail>();
        }

        /// <summary>
        /// Nothing here checks that the used bytes stay within the limit or that they agree with
        /// the listed items; callers supply all three values.
        /// </summary>
        public SignageMediaLibrary(long storageLimitBytes, long storageUsedBytes, 
            List<SignageMediaItemDetail> mediaItems)
        {
            StorageLimitBytes = storageLimitBytes;
            StorageUsedBytes = storageUsedBytes;
            MediaItems = mediaItems;
        }

        [DataMember(Name = "StorageLimitBytes")]
        public long StorageLimitBytes
        {
            get;
            set;
        }

        [DataMember(Name = "StorageUsedBytes")]
        public long StorageUsedBytes
        {
            get;
            set;
        }

        [DataMember(Name = "MediaItems")]
        public List<SignageMediaItemDetail> MediaItems
        {
            get;
            set;
        }
    }
}
