/*
 * Keeps a rolling list of recently played items and uses it to reject tracks whose artist or file
 * name appeared too recently. Add screens and records an item, then trims the list through
 * CleanHistory, whose retention length is the largest of the two collision windows and the
 * previous-retention value passed in. Previous reads the entry just before the latest one.
 */
namespace com.torrino.player
{
    using System;
    using System.Collections.Generic;

    using torrino.common;
    using torrino.discover;

    public class PlayHistory
    {
        public List<PlayItem> Items { get; private set; } = new List<PlayItem>();
        public PlayItem Previous
        {
            get
            {
                // With fewer than two entries there is no earlier item, so null is returned.
                if (this.Items.Count < 2)
                {
                    return null;
                }

                return this.Items[this.Items.Count - 2];
            }
        }

        public void Clear()
        {
            this.Items = new List<PlayItem>();
        }

        public bool Add(
            PlayItem itemToPlay, 
            int trackCollision, 
            int artistCollision, 
            bool dryrun, 
            bool forceadd, 
            bool featuredArtist,
            int playlistCount,
            int previousRetension,
            out string failureReason)
        {
            try
            {
                failureReason = "";

                // Silence, adverts and calls with a playlist count of zero or less report success
                // without being recorded.
                if (itemToPlay.Genre1 == "SILENCE")
                {
                    return true;
                }

                //
                // All adverts do not get added to the play history.
                //
                if (itemToPlay.IsAdvert)
                {
                    return true;
                }

                if (playlistCount <= 0)
                {
                    return true;
                }

                // Collision checks are skipped for items with FromProfileId above 1 outside a dry
                // run, and also when both collision windows are zero.
                var validated = itemToPlay.FromProfileId > 1 && !dryrun;

                if (trackCollision == 0 && artistCollision == 0)
                {
                    validated = true;
                }

                // The artist check is skipped for featured artists and when the playlist is no
                // longer than the artist window; likewise, the track check needs a playlist longer
                // than the track window.
                if (!validated)
                {
                    //
                    // If we have a throttle on the artist collision, check for it.
                    //
                    if (!featuredArtist && playlistCount > artistCollision)
                    {
                        // The loop visits the most recent artistCollision minus one entries: with
                        // 10 items and artistCollision 3 it checks indexes 9 and 8. Names are
                        // compared ignoring case through ToUpper; a dry run returns false at the
                        // first match, and otherwise only failureReason is set and the item is
                        // still added below.
                        for (var index = this.Items.Count - 1; index > this.Items.Count - artistCollision; index--)
                        {
                            if (index < 0)
                            {
                                // Not enough items collected yet
                                break;
                            }

                            if (this.Items[index].Artist.ToUpper() == itemToPlay.Artist.ToUpper())
                            {
                                failureReason = "Track Failed to Play due to Artist Collision";
                                if (dryrun)
                                {
                                    return false;
                                }
                            }
                        }
                    }

                    //
                    // If we have a throttle on the track, check for it by going through the 
                    // last n tracks, to check for potential track collisions.
                    //
                    if (playlistCount > trackCollision)
                    {
                        // File names are matched the same way over the most recent trackCollision
                        // minus one entries.
                        for (var index = this.Items.Count - 1; index > this.Items.Count - trackCollision; index--)
                        {
                            if (index < 0)
                            {
                                // Not enough items collected yet
                                break;
                            }

                            if (this.Items[index].FileName.ToUpper() == itemToPlay.FileName.ToUpper())
                            {
                                failureReason = "Track Failed to Play due to Track Collision";
                                if (dryrun)
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }

                // A dry run records nothing unless forceadd is set; recording stamps the local
                // play time and turns a retrieved request into a successful one.
                if (!dryrun || forceadd)
                {
                    itemToPlay.DateTimePlayed = DateTime.Now;
                    if (itemToPlay.TrackRequestStatusId == TrackRequestStatus.RequestRetrieved)
                    {
                        itemToPlay.TrackRequestStatusId = TrackRequestStatus.RequestSuccessful;
                    }

                    this.Items.Add(itemToPlay);

                    this.CleanHistory(artistCollision, trackCollision, previousRetension);
                }

                return true;
            }
            catch (Exception ex)
            {
                // Errors still report success, with the exception message returned as the failure
                // reason.
                failureReason = ex.Message;
                return true;
            }
        }

        private void CleanHistory(int artistCollision, int trackCollision, int previousRetension)
        {
            try
            {
                // For example, windows of 5 and 10 with previousRetension 20 keep 20 entries. Only
                // the oldest entry is removed per call, so a list longer than a newly lowered
                // limit shrinks by one entry for each item added.
                var maxRetension = artistCollision >= trackCollision ? artistCollision : trackCollision;
                if (previousRetension >= maxRetension)
                {
                    maxRetension = previousRetension;
                }

                if (this.Items.Count <= maxRetension)
                {
                    return;
                }

                if (this.Items.Count >= 1)
                {
                    this.Items.RemoveAt(0);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }
    }
}
