/*
 * Copies the now-playing and next media files into a per-channel folder under a RAM disk path,
 * decrypting them on the way when asked, and deletes old copies so that only a few stay. The
 * constructor empties the folder of leftovers, CacheFiles adds copies, CleanCache trims the oldest
 * ones and Dispose deletes the tracked ones. An empty RamDiskPath turns every public cache method
 * into a no-op. Failures inside the try blocks are logged, not thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using com.torrino.common;
using com.torrino.encryption;

namespace com.torrino.player
{
    public class RamDiskHelper : IDisposable
    {
        /// <summary>
        /// The trim threshold for CleanCache, counted in tracked files.
        /// </summary>
        private const int CacheSize = 3;
        private readonly bool _decryptFiles;
        /// <summary>
        /// Holds destination paths in the order they were cached, oldest first. It stays null when
        /// RamDiskPath is empty, which the early returns cover.
        /// </summary>
        private List<string> _cachedFiles;

        public RamDiskHelper(int channelIndex, string mediaPath, string ramDiskPath, bool decryptFiles)
        {
            RamDiskPath = ramDiskPath;
            MediaPath = mediaPath;
            ChannelIndex = channelIndex;
            _decryptFiles = decryptFiles;
            InitCache();
        }

        public void Dispose()
        {
            ClearCache();
        }

        public string RamDiskPath { get; set; }

        public string MediaPath { get; set; }

        public int ChannelIndex { get; set; }

        public void InitCache()
        {
            if (string.IsNullOrEmpty(RamDiskPath))
                return;

            // Files live in RamDiskPath/channelIndex, so channels sharing one RAM disk keep
            // separate folders.
            var path = Path.Combine(RamDiskPath, ChannelIndex.ToString());

            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);

            try
            {
                // Only files matching *.m* are removed here, and they are not added to the tracked
                // list.
                _cachedFiles = new List<string>();

                // cleanup any existing files from a previous run
                foreach (var fileName in Directory.GetFiles(path, "*.m*"))
                    RemoveFile(fileName);
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("CleanCache " + ex.Message, LogMode.Error, SourceThread.Player);
            }
        }

        public void CleanCache()
        {
            if (string.IsNullOrEmpty(RamDiskPath))
                return;

            try
            {
                // Removes the oldest entries first until fewer than CacheSize remain; for example,
                // four tracked files drop to two. A failed delete is only logged, and the entry is
                // still dropped from the list.
                while (_cachedFiles.Count >= CacheSize)
                {
                    RemoveFile(_cachedFiles[0]);
                    _cachedFiles.RemoveAt(0);
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("CleanCache " + ex.Message, LogMode.Error, SourceThread.Player);
            }
        }

        public void ClearCache()
        {
            if (string.IsNullOrEmpty(RamDiskPath))
                return;

            try
            {
                foreach (var fileName in _cachedFiles)
                {
                    // Each delete has its own try, so one failure doesn't stop the rest.
                    try
                    {
                        RemoveFile(fileName);
                    }
                    catch (Exception ex)
                    {
                        LogWriter.WriteLine("RamDisk ClearCache " + ex.Message, LogMode.Error, SourceThread.Player);
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("ClearCache " + ex.Message, LogMode.Error, SourceThread.Player);
            }
        }

        public void CacheFiles(PlayItem nowPlaying, PlayItem nextPlaying)
        {
            try
            {
                if (string.IsNullOrEmpty(RamDiskPath))
                    return;

                // Each file is cached under its bare file name, so two items with the same name in
                // different folders share one copy.
                if (nowPlaying?.FileName != null)
                    CacheFile(nowPlaying.LongFileName(MediaPath),
                        Path.Combine(RamDiskPath, ChannelIndex.ToString(), Path.GetFileName(nowPlaying.FileName)),
                        nowPlaying.BaseMediaType);

                if (nextPlaying?.FileName != null)
                    CacheFile(nextPlaying.LongFileName(MediaPath),
                        Path.Combine(RamDiskPath, ChannelIndex.ToString(), Path.GetFileName(nextPlaying.FileName)),
                        nextPlaying.BaseMediaType);
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("CacheFiles " + ex.Message, LogMode.Error, SourceThread.Player);
            }
        }

        private void CacheFile(string sourceFile, string destinationFile, int mediaTypeId)
        {
            // An existing copy returns early and is not added to the tracked list again, so it
            // isn't counted twice.
            if (File.Exists(destinationFile))
                return;

            try
            {
                // When decryption is enabled, media type 1 is decrypted in memory before writing;
                // anything else is copied byte for byte.
                if (_decryptFiles && mediaTypeId == 1)
                {
                    var sourceBytes = File.ReadAllBytes(sourceFile);
                    var cryptKey = Encoding.ASCII.GetBytes(GLOBAL.PASSKEY);
                    var decryptedBytes = Aes.Decrypt(sourceBytes, cryptKey);
                    File.WriteAllBytes(destinationFile, decryptedBytes);
                }
                else
                    File.Copy(sourceFile, destinationFile, true);

                // A file is tracked only after the write succeeds, so a failed copy never enters
                // the trim order.
                _cachedFiles.Add(destinationFile);
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("CacheFile " + ex.Message, LogMode.Error, SourceThread.Player);
            }
        }

        private void RemoveFile(string sourceFile)
        {
            try
            {
                File.Delete(sourceFile);
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("RemoveFile " + ex.Message, LogMode.Error, SourceThread.Player);
            }
        }
    }
}
