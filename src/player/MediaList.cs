/*
 * Loads a tab-separated track list from a file into TrackInfo entries, reading it once in the
 * constructor and again on each ReadList call.
 */
namespace com.torrino.player
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    using torrino.downloader;

    public class MediaList
    {
        public List<TrackInfo> Media { get; private set; } = null;

        public MediaList(String filename)
        {
            this.ReadList(filename);
        }

        public void ReadList(String filename)
        {
            // Media is replaced first, so earlier contents are lost, and a failed read leaves only
            // the tracks parsed before the error.
            this.Media = new List<TrackInfo>();

            try
            {
                using (var reader = new StreamReader(filename))
                {
                    while (!reader.EndOfStream)
                    {
                        var items = reader.ReadLine()?.Split('\t');
                        // Lines with fewer than two fields are skipped; the third field is used
                        // only when there are exactly three fields, so a four-field line gets an
                        // empty third value.
                        if (items != null && items.Length >= 2)
                        {
                            //
                            // We are being prudent here by checking the number of items to avoid crashing
                            // because something was misconstructed in the master file.
                            //
                            var track = items.GetUpperBound(0) + 1 == 3
                                ? new TrackInfo(Convert.ToString(items[0]), Convert.ToInt64(items[1]), Convert.ToString(items[2]))
                                : new TrackInfo(Convert.ToString(items[0]), Convert.ToInt64(items[1]), string.Empty);

                            this.Media.Add(track);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A missing file or a non-numeric second field stops reading at that line.
                Console.WriteLine(ex);
            }
        }
    }
}
