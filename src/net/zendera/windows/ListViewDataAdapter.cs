/*
 * Turns player data into rows of a Windows Forms ListView: playlist tracks, query results,
 * download states, channel status, log files, in-memory log entries and plain text files. Most
 * Load methods first call one of the Create…View methods. Those call StyleController to clear
 * items and columns and reapply the shared look, then add the columns for that view. The Load
 * method then appends rows whose sub-item order has to match those columns. LoadMusicView also
 * stores its list in the inherited Items, which LoadPlaylist later redisplays, and most methods
 * catch exceptions and write them to LogWriter, leaving the list partly filled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using com.torrino.player;
using com.torrino.common;
using com.torrino.database;
using System.Drawing;
using com.torrino.dlp;
using com.torrino.utilities;
using System.IO;
using System.Reflection;

namespace net.zendera.windows
{
    // Derived from class Playlist() in the player core.
    public class ListViewDataAdapter : Playlist
    {
        #region Constants

        /// <summary>
        /// Image-list indices put on each row's ImageIndex: 0 for a normal row, 1 for a favourite,
        /// 2 for a disabled, missing or failing row. SetToggleFavourite and SetToggleDisabled
        /// compare against the literal values 1 and 2, so changing these constants means changing
        /// those checks too.
        /// </summary>
        public const int ImageNormal = 0;

        public const int ImageFavourite = 1;

        public const int ImageDisable = 2;
        #endregion Constants

        #region MusicPlaylist
        /// <summary>
        /// Case rule passed to TextCase.ConvertCase for artist and title text. StyleController sets
        /// it back to NormalCase, so a value set before any Load call that rebuilds the view is
        /// replaced before rows are converted.
        /// </summary>
        public ChangeCase ChangeArtstTitleCase { get; set; } = ChangeCase.NormalCase;

        /// <summary>
        /// Hands rootPath straight to the Playlist base; this class adds no state of its own beyond
        /// the case setting.
        /// </summary>
        public ListViewDataAdapter(string rootPath) : base(rootPath)
        {

        }

        /// <summary>
        /// Resets a ListView to the shared detail layout with no header, full-row selection, the
        /// skin's body font at size 11 and white-smoke text. Every Create…View method calls this
        /// before adding columns, so any earlier rows and columns are gone afterwards.
        /// </summary>
        public void StyleController(int channelIndex, ListView displayList)
        {
            try
            {
                displayList.View = View.Details;
                displayList.Items.Clear();
                displayList.Columns.Clear();
                displayList.FullRowSelect = true;
                displayList.HeaderStyle = ColumnHeaderStyle.None;
                displayList.Items.Clear();
                displayList.Font = new Font(DLP.Skin.FontBody1, 11 );
                // Force the text forecolor only. LV colours defined in the designer should be preserved.
                displayList.ForeColor = Color.WhiteSmoke;
                // Enable Double Buffering.
                typeof(Control).GetMethod("SetStyle", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(displayList,
                new object[] { ControlStyles.OptimizedDoubleBuffer, true });

                ChangeArtstTitleCase = ChangeCase.NormalCase;
            }
            catch (Exception error)
            {
                LogWriter.WriteLine(channelIndex, "StyleController() " + error.Message, LogMode.Error, SourceThread.Player);
            }
        }

        /// <summary>
        /// Shows query results in the music layout, one row per record with the record name in
        /// sub-item 1. LoadPlaylist later reads that same sub-item from the selected rows, so the
        /// name has to stay in that position. SelectionType records which kind of query filled the
        /// view.
        /// </summary>
        public void LoadQueryRecord(int channelIndex, List<QueryRecord> queryRecords, ListView displayList, PlaylistQueryType queryType)
        {
            try
            {
                SelectionType = queryType;
                CreateMusicListView(channelIndex, displayList);
                foreach (QueryRecord record in queryRecords)
                {
                    ListViewItem item = displayList.Items.Add("");
                    item.SubItems.Add(record.Name);
                    item.SubItems.Add(record.Name);
                    item.ImageIndex = ImageNormal;
               }
            }
            catch (Exception error)
            {
                LogWriter.WriteLine(channelIndex, "LoadQueryRecord() " + error.Message, LogMode.Error, SourceThread.Player);
            }
        }

        /// <summary>
        /// Fills the music view from playItems and makes that list the inherited Items. With
        /// resetArray false, no columns are rebuilt and rows are appended after the existing ones.
        /// A null list returns after the optional rebuild and leaves Items unchanged, and null
        /// entries are skipped without a row.
        /// </summary>
        public void LoadMusicView(int channelIndex, List<PlayItem> playItems, ListView displayList,  bool checkFileExists, bool resetArray)
        {
            try
            {
                if (resetArray == true)
                {
                    CreateMusicListView( channelIndex, displayList);
                }
                if (playItems == null) 
                {
                    return;
                }
                // Items is replaced before any row is built, so it holds the new list even if
                // building a row throws partway through.
                this.Items = playItems;
               
                 for(int i = 0; i < playItems.Count; i++)
                {
                    PlayItem item = playItems[i];
                    if (item != null)
                    {
                        ListViewItem listViewItem;
                        // A FromProfileId above 1 puts a marker in the first column: the id itself
                        // when logging mode is on, otherwise an asterisk. Values of 0 or 1 leave
                        // the column blank.
                        if (item.FromProfileId > 1)
                        {
                            if (GLOBAL.MODE_LOGGING == true)
                            {
                                listViewItem = displayList.Items.Add("    " + item.FromProfileId.ToString());
                            }
                            else
                            {
                                listViewItem = displayList.Items.Add("    *");
                            }
                        }
                        else
                        {
                            listViewItem = displayList.Items.Add("");
                        }
                        // Sub-items after the row text follow the CreateMusicListView columns in
                        // order: reference, artist, title, genre, era, bpm and duration.
                        listViewItem.SubItems.Add(item.Reference);
                        listViewItem.SubItems.Add(TextCase.ConvertCase(item.Artist, ChangeArtstTitleCase));
                        listViewItem.SubItems.Add(TextCase.ConvertCase(item.Title, ChangeArtstTitleCase));
                        listViewItem.SubItems.Add(item.Genre1);
                        listViewItem.SubItems.Add(item.Era.ToString());
                        listViewItem.SubItems.Add(item.Bpm.ToString());
                        // Duration display in its own column
                        listViewItem.SubItems.Add(item.Duration);
                        // The row's Tag keeps the file name, so the media file can be found from
                        // the row without reading its visible columns.
                        listViewItem.Tag = item.FileName;


                        // Tracks acquired within the last 30 days get the new-tracks caption,
                        // which replaces any profile marker set above. For example, a track
                        // acquired 10 days ago is on or after the cutoff and gets the caption,
                        // while one acquired 31 days ago keeps its marker.
                        if (item.DateAquired >= DateTime.Now.AddDays(-30))
                        {
                            listViewItem.Text = GLOBAL.CAPTION_NEW_TRACKS;
                        }

                        // Favourite takes priority over disabled, so a disabled favourite still
                        // shows the favourite icon.
                        if (item.Favorite == true)
                        {
                            listViewItem.ImageIndex = ImageFavourite;
                        }
                        else if (item.Enabled == false)
                        {
                            listViewItem.ImageIndex = ImageDisable;
                        }
                        else
                        {
                            listViewItem.ImageIndex = ImageNormal;
                        }

                        if (item.HasVideo == true)
                        {
                            listViewItem.ForeColor = UiHelper.UiFromSkinColor(DLP.Skin.TextColor2);
                        }

                        // When asked, this looks for the file under the media folder of the
                        // application path. It adds the file's creation date, or "Queue" if the
                        // file is absent, as one more sub-item. It also writes DownloadTime back
                        // onto the PlayItem as an eight-digit yyyyMMdd number, or 0 when the file
                        // is missing.
                        if (checkFileExists == true)
                        {
                            if (File.Exists(DLP.GeneralSettings.ApplicationPath + GLOBAL.DIRECTORY_SEPERATOR + GLOBAL.DIRECTORY_MEDIA + GLOBAL.DIRECTORY_SEPERATOR + item.FileName) == true)
                            {
                                FileInfo fileInfo = new FileInfo(DLP.GeneralSettings.ApplicationPath + GLOBAL.DIRECTORY_SEPERATOR + GLOBAL.DIRECTORY_MEDIA + GLOBAL.DIRECTORY_SEPERATOR + item.FileName);
                                listViewItem.SubItems.Add(fileInfo.CreationTime.ToShortDateString());
                                item.DownloadTime = Convert.ToInt32(fileInfo.CreationTime.ToString("yyyyMMdd"));
                            }
                            else
                            {
                                item.DownloadTime = 0;
                                listViewItem.SubItems.Add("Queue");
                            }
                        }
                     }
                }
            }
            catch (Exception error)
            {
                LogWriter.WriteLine(channelIndex, "LoadMusicView() " + error.Message, LogMode.Error, SourceThread.Player);
            }
        }

        /// <summary>
        /// Lists downloads as artist, title and either the media file's creation date or "Queue". A
        /// file that is present gets the normal icon and a missing one gets the disabled icon. A
        /// null list throws and is logged.
        /// </summary>
        public void LoadMusicDownloads(int channelIndex, List<PlayItem> playItems, ListView displayList)
        {
            try
            {
                CreateDownloadView( channelIndex, displayList);
                foreach (PlayItem item in playItems)
                {
                    if (item != null)
                    {
                        ListViewItem listViewItem = displayList.Items.Add(item.Artist);
                        listViewItem.SubItems.Add(item.Title);
                        if (File.Exists(DLP.GeneralSettings.ApplicationPath + GLOBAL.DIRECTORY_SEPERATOR + GLOBAL.DIRECTORY_MEDIA + GLOBAL.DIRECTORY_SEPERATOR + item.FileName) == true)
                        {
                            FileInfo fileInfo = new FileInfo(DLP.GeneralSettings.ApplicationPath + GLOBAL.DIRECTORY_SEPERATOR + GLOBAL.DIRECTORY_MEDIA + GLOBAL.DIRECTORY_SEPERATOR + item.FileName);
                            listViewItem.SubItems.Add(fileInfo.CreationTime.ToShortDateString());
                            listViewItem.ImageIndex = ImageNormal;
                        }
                        else
                        {
                            listViewItem.SubItems.Add("Queue");
                            listViewItem.ImageIndex = ImageDisable;
                        }
                    }
                }
            }
            catch (Exception error)
            {
                LogWriter.WriteLine(channelIndex, "LoadMusicDownloads() " + error.Message, LogMode.Error, SourceThread.Player);
            }
        }

        /// <summary>
        /// Builds one row per non-null channel: a two-digit index and zone name, the status id, the
        /// now-playing text and the last message. For example, index 3 in zone "Bar" shows as "03
        /// Bar". The colour comes from FormatRowColor. UpdateStatus relies on these rows staying in
        /// the same order.
        /// </summary>
        public void LoadStatus(int channelIndex, List<SharedPlayerChannel> channels, ListView displayList)
        {
            try
            {
                CreateStatusView( channelIndex, displayList);
                foreach (SharedPlayerChannel channel in channels)
                {
                    if (channel != null)
                    {
                        ListViewItem listViewItem = displayList.Items.Add(channel.Settings.Index.ToString("00") + " " + channel.Settings.ZoneName);
                        listViewItem.SubItems.Add(channel.StatusId.ToString());
                        // When both artist and title convert to empty text, the joined string is
                        // ", ", which trims to "," and is cleared so the cell shows nothing.
                        string message = TextCase.ConvertCase(channel.NowPlaying.Artist, ChangeArtstTitleCase) + ", " + TextCase.ConvertCase(channel.NowPlaying.Title, ChangeArtstTitleCase);
                        if (message.Trim() == ",")
                        {
                            message = "";
                        }
                        listViewItem.SubItems.Add(message);
                        listViewItem.SubItems.Add(channel.LastMessage);
                        FormatRowColor( listViewItem, channel.LastMessageMode);
                    }
                }
            }
            catch (Exception error)
            {
                LogWriter.WriteLine(channelIndex, "LoadMusicDownloads() " + error.Message, LogMode.Error, SourceThread.Player);
            }
        }

        /// <summary>
        /// Refreshes the rows made by LoadStatus in place rather than rebuilding them. It skips
        /// null channels exactly as LoadStatus does, so row index and channel stay paired. Text is
        /// written only where it differs, which leaves unchanged cells alone between refreshes. If
        /// there are more non-null channels than rows, the lookup throws and the remaining rows
        /// keep their old values.
        /// </summary>
        public void UpdateStatus(int channelIndex, List<SharedPlayerChannel> channels, ListView displayList)
        {
            try
            {
                int index = 0;
                foreach (SharedPlayerChannel channel in channels)
                {
                    if (channel != null)
                    {
                        string status = displayList.Items[index].SubItems[1].Text;
                        if (status != channel.StatusId.ToString())
                        {
                            displayList.Items[index].SubItems[1].Text = channel.StatusId.ToString();
                        }
                        string message = TextCase.ConvertCase(channel.NowPlaying.Artist, ChangeArtstTitleCase) + ", " + TextCase.ConvertCase(channel.NowPlaying.Title, ChangeArtstTitleCase);
                        if (message.Trim() == ",")
                        {
                            message = "";
                        }
                        if (displayList.Items[index].SubItems[2].Text != message)
                        {
                            displayList.Items[index].SubItems[2].Text = message;
                        }
                        if (displayList.Items[index].SubItems[3].Text != channel.LastMessage)
                        {
                            displayList.Items[index].SubItems[3].Text = channel.LastMessage;
                        }
                        FormatRowColor(displayList.Items[index], channel.LastMessageMode);
                        index++;
                    }
                }
            }
            catch (Exception error)
            {
                LogWriter.WriteLine(channelIndex, "LoadMusicDownloads() " + error.Message, LogMode.Error, SourceThread.Player);
            }
        }

        /// <summary>
        /// Maps a log mode to a row colour and icon. Information, debug and verbose rows are green
        /// with the normal icon, and warnings are yellow with the disabled icon. Errors, Wtf and
        /// any other mode are red with the disabled icon.
        /// </summary>
        private void FormatRowColor(ListViewItem item, LogMode mode)
        {
            switch (mode)
            {
                case LogMode.Information:
                case LogMode.Debug:
                case LogMode.Verbose:
                    item.ForeColor = Color.FromArgb(97, 231, 44);
                    item.ImageIndex = ImageNormal;
                    break;
                case LogMode.Error:
                case LogMode.Wtf:
                    item.ImageIndex = ImageDisable;
                    item.ForeColor = Color.FromArgb(255, 57, 57);
                    break;
                case LogMode.Warning:
                    item.ImageIndex = ImageDisable;
                    item.ForeColor = Color.FromArgb(253, 255, 118);
                    break;
                default:
                    item.ImageIndex = ImageDisable;
                    item.ForeColor = Color.FromArgb(255, 57, 57);
                    break;
            }
        }


        #region Query

        /// <summary>
        /// Loads the playlist named in sub-item 1 of each selected row through the base
        /// LoadPlaylist overload, passing true only for the first selection. The names are read
        /// before LoadMusicView clears the list, so this order has to stay. With nothing selected,
        /// the view is rebuilt from whatever Items already holds.
        /// </summary>
        public void LoadPlaylist(int channelIndex, ListView displayList, LocalDataBase localDatabase)
        {
            bool initArray = true;
            foreach (ListViewItem item in displayList.SelectedItems)
            {
                LoadPlaylist(channelIndex, item.SubItems[1].Text, initArray, localDatabase);
                initArray = false;
            }

            LoadMusicView(channelIndex, Items, displayList, false, true);
            SelectionType = PlaylistQueryType.Complete;
        }
        #endregion Query

        #region LogView

        /// <summary>
        /// Reads today's log file for this channel from the logs folder and shows time, artist and
        /// title in the message view, creating the logs folder if it is missing. The file name is
        /// today's yyyyMMdd date, an underscore, the channel-user prefix, the channel index and the
        /// log extension.
        /// </summary>
        public void LoadLogView(int channelIndex, ListView displayList, string applicationPath)
        {
            try
            {
                // Starts as a detached item so the final EnsureVisible call has an object even
                // when the file has no lines.
                ListViewItem listViewItem = new ListViewItem();
                CreateMessageView(channelIndex, displayList);

                if (Directory.Exists(applicationPath + GLOBAL.DIRECTORY_LOGS) == false)
                {
                    Directory.CreateDirectory(applicationPath + GLOBAL.DIRECTORY_LOGS);
                }
                string cueFile = applicationPath + GLOBAL.DIRECTORY_SEPERATOR + GLOBAL.DIRECTORY_LOGS + GLOBAL.DIRECTORY_SEPERATOR + DateTime.Now.ToString("yyyyMMdd") + "_" + GLOBAL.SETTINGS_CHANNEL_USER + channelIndex + GLOBAL.FILE_EXTENSION_LOGS_V2;
                if (File.Exists(cueFile) == false)
                {
                    return;
                }
                using (var logFile = new StreamReader(cueFile))
                {
                    while (logFile.EndOfStream == false)
                    {
                        string logItem = logFile.ReadLine();
                        if(logItem != null)
                        { 
                            // Empty fields are dropped by the split, so fields 0, 5 and 6 are
                            // counted among the non-empty ones only. A line with fewer than seven
                            // non-empty fields throws, which stops the load with the rows read so
                            // far and skips the final scroll.
                            string[] item = logItem.Split("\t".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                            listViewItem = displayList.Items.Add(item[0]);
                            listViewItem.SubItems.Add(item[5]);
                            listViewItem.SubItems.Add(item[6]);
                            listViewItem.ImageIndex = ImageNormal;
                        }
                    }
                }
                // Scrolls to the last row added, so the newest log entry is visible.
                listViewItem.EnsureVisible();
            }
            catch (Exception error)
            {
                LogWriter.WriteLine(channelIndex, "LoadLogView " + error.Message, LogMode.Error, SourceThread.Ui);
            }
        }
        #endregion LogView
        #endregion MusicPlaylist

        #region Support
        /// <summary>
        /// Flips between favourite and normal; a disabled row becomes a favourite.
        /// </summary>
        public void SetToggleFavourite(ListViewItem item)
        {
            item.ImageIndex = (item.ImageIndex == 1 ? ImageNormal : ImageFavourite);
        }

        /// <summary>
        /// Flips between disabled and normal; a favourite row becomes disabled.
        /// </summary>
        public void SetToggleDisabled(ListViewItem item)
        {
            item.ImageIndex = (item.ImageIndex == 2 ? ImageNormal : ImageDisable);
        }

        public void SetNormal(ListViewItem item)
        {
            item.ImageIndex = ImageNormal;
        }
        #endregion Support

        #region LogView
        /// <summary>
        /// Shows in-memory log entries as time (HH:mm:ss), mode, source and message, coloured by
        /// mode. EnsureVisible is called on every row, so the list ends scrolled to the last entry.
        /// </summary>
        public void LoadLogDataView(int channelIndex, ListView displayList, List<LogData> logList)
        {
            try
            {

                CreateLogDataView(channelIndex, displayList);

                foreach (LogData logListData in logList)
                {
                    ListViewItem item = displayList.Items.Add(logListData.TimeStamp.ToString("HH:mm:ss"));
                    item.SubItems.Add(logListData.Mode.ToString());
                    item.SubItems.Add(logListData.Source.ToString());
                    item.SubItems.Add(logListData.Message);
                    item.EnsureVisible();
                    FormatRowColor(item, logListData.Mode);
                }
            }
            catch (Exception error)
            {
                LogWriter.WriteLine(channelIndex, "LoadLogView " + error.Message, LogMode.Error, SourceThread.Ui);
            }
        }

        /// <summary>
        /// Shows each line of a text file as its own row in a single-column view. A missing file
        /// leaves the view empty but with its column in place.
        /// </summary>
        public void LoadTextFileView(int channelIndex, ListView displayList, string fileName)
        {
            try
            {
                ListViewItem listViewItem = new ListViewItem();
                CreateLogView(channelIndex, displayList);
                if (File.Exists(fileName) == false)
                {
                    return;
                }
                using (StreamReader chartFile = new StreamReader(fileName))
                {
                    while (chartFile.EndOfStream == false)
                    {
                        string listItem = chartFile.ReadLine();
                        if (listItem != null)
                        {
                            listViewItem = displayList.Items.Add(listItem);
                            listViewItem.ImageIndex = ImageNormal;
                        }
                    }
                }
                listViewItem.EnsureVisible();
            }
            catch (Exception error)
            {
                LogWriter.WriteLine(channelIndex, "LoadLogView " + error.Message, LogMode.Error, SourceThread.Ui);
            }
        }
        #endregion LogView

        #region View Columns
        /// <summary>
        /// Builds the music columns: icon, a hidden track-id column, artist, title, genre, era, bpm
        /// and duration. The hidden column has width 0 but still holds the sub-item that
        /// LoadPlaylist reads. A list 320 pixels wide or narrower gives genre, era, bpm and
        /// duration width 0. For example, a 300-pixel list shows only icon, artist and title.
        /// </summary>
        public void CreateMusicListView(int channelIndex, ListView displayList)
        {
            try
            {
                StyleController(channelIndex, displayList);
                if (displayList.Width <= 320)
                {
                    displayList.Columns.Add("ICON", 16, HorizontalAlignment.Center); // ICON
                    displayList.Columns.Add(PlaylistColumns.TrackId.ToString(),"", 0);
                    displayList.Columns.Add(PlaylistColumns.Artist.ToString(), PlaylistColumns.Artist.ToString(), 130);
                    displayList.Columns.Add(PlaylistColumns.Title.ToString(), PlaylistColumns.Title.ToString(), 130);
                    displayList.Columns.Add(PlaylistColumns.Genre1.ToString(), PlaylistColumns.Genre1.ToString(), 0, HorizontalAlignment.Center, ImageNormal);
                    displayList.Columns.Add(PlaylistColumns.Era.ToString(), PlaylistColumns.Era.ToString(), 0, HorizontalAlignment.Center, ImageNormal);
                    displayList.Columns.Add(PlaylistColumns.Bpm.ToString(), PlaylistColumns.Bpm.ToString(), 0, HorizontalAlignment.Center, ImageNormal);
                    displayList.Columns.Add(PlaylistColumns.Duration.ToString(), PlaylistColumns.Duration.ToString(), 0, HorizontalAlignment.Center, ImageNormal);
                }
                else
                {
                    displayList.Columns.Add("ICON", 16,HorizontalAlignment.Center); 
                    displayList.Columns.Add(PlaylistColumns.TrackId.ToString(), "", 0);
                    displayList.Columns.Add(PlaylistColumns.Artist.ToString(),PlaylistColumns.Artist.ToString(), 130);
                    displayList.Columns.Add(PlaylistColumns.Title.ToString(),PlaylistColumns.Title.ToString(), 130);
                    displayList.Columns.Add(PlaylistColumns.Genre1.ToString(),PlaylistColumns.Genre1.ToString(), 100, HorizontalAlignment.Center, ImageNormal);
                    displayList.Columns.Add(PlaylistColumns.Era.ToString(),PlaylistColumns.Era.ToString(), 50, HorizontalAlignment.Center, ImageNormal);
                    displayList.Columns.Add(PlaylistColumns.Bpm.ToString(),PlaylistColumns.Bpm.ToString(), 50, HorizontalAlignment.Center, ImageNormal);
                    displayList.Columns.Add(PlaylistColumns.Duration.ToString(),PlaylistColumns.Duration.ToString(), 75, HorizontalAlignment.Center, ImageNormal);
                }

            }
            catch (Exception error)
            {
                LogWriter.WriteLine(channelIndex, "CreateMusicListView " + error.Message, LogMode.Error, SourceThread.Ui);
            }
        }

        /// <summary>
        /// Columns for LoadLogView: play time, artist and title, matching log fields 0, 5 and 6.
        /// </summary>
        public void CreateMessageView(int channelIndex, ListView displayList)
        {
            try
            {
                StyleController(channelIndex, displayList);
                displayList.Columns.Add(PlaylistColumns.PlayTime.ToString(), PlaylistColumns.PlayTime.ToString(), 100);
                displayList.Columns.Add(PlaylistColumns.Artist.ToString(), PlaylistColumns.Artist.ToString(), 250);
                displayList.Columns.Add(PlaylistColumns.Title.ToString(), PlaylistColumns.Title.ToString(), 250);
            }
            catch (Exception error)
            {
                LogWriter.WriteLine(channelIndex, "CreateMessageView " + error.Message, LogMode.Error, SourceThread.Ui);
            }
        }

        /// <summary>
        /// Status columns for LoadStatus. The header keys come from the enum names, but the cells
        /// hold zone, status id, now playing and last message.
        /// </summary>
        public void CreateStatusView(int channelIndex, ListView displayList)
        {
            try
            {
                StyleController(channelIndex, displayList);
                displayList.Columns.Add(PlaylistColumns.Artist.ToString(), PlaylistColumns.Artist.ToString(), 100);
                displayList.Columns.Add(PlaylistColumns.Title.ToString(), PlaylistColumns.Title.ToString(), 80);
                displayList.Columns.Add(PlaylistColumns.FileName.ToString(), PlaylistColumns.FileName.ToString(), 190);
                displayList.Columns.Add(PlaylistColumns.Download.ToString(), PlaylistColumns.Download.ToString(), 250);
            }
            catch (Exception error)
            {
                LogWriter.WriteLine(channelIndex, "CreateDownloadView " + error.Message, LogMode.Error, SourceThread.Ui);
            }
        }

        /// <summary>
        /// Four columns for the downloads view; LoadMusicDownloads fills only the first three.
        /// </summary>
        public void CreateDownloadView(int channelIndex, ListView displayList)
        {
            try
            {
                StyleController(channelIndex, displayList);
                displayList.Columns.Add(PlaylistColumns.Artist.ToString(),PlaylistColumns.Artist.ToString(), 250);
                displayList.Columns.Add(PlaylistColumns.Title.ToString(),PlaylistColumns.Title.ToString(), 250);
                displayList.Columns.Add(PlaylistColumns.FileName.ToString(),PlaylistColumns.FileName.ToString(), 75);
                displayList.Columns.Add(PlaylistColumns.Download.ToString(),PlaylistColumns.Download.ToString(), 30);
            }
            catch (Exception error)
            {
                LogWriter.WriteLine(channelIndex, "CreateDownloadView " + error.Message, LogMode.Error, SourceThread.Ui);
            }
        }

        /// <summary>
        /// A single column as wide as the list less 20 pixels. For example, a 400-pixel list gets a
        /// 380-pixel column.
        /// </summary>
        public void CreateLogView(int channelIndex, ListView displayList)
        {
            try
            {
                StyleController(channelIndex, displayList);
                displayList.Columns.Add(PlaylistColumns.Artist.ToString(), PlaylistColumns.Artist.ToString(), displayList.Width - 20);
            }
            catch (Exception error)
            {
                LogWriter.WriteLine(channelIndex, "CreateDownloadView " + error.Message, LogMode.Error, SourceThread.Ui);
            }
        }

        /// <summary>
        /// Columns for LoadLogDataView: time, mode, source and message, in that order.
        /// </summary>
        public void CreateLogDataView(int channelIndex, ListView displayList)
        {
            try
            {
                StyleController(channelIndex, displayList);
                displayList.Columns.Add(PlaylistColumns.Timed.ToString(), PlaylistColumns.Timed.ToString(), 80);
                displayList.Columns.Add(PlaylistColumns.Artist.ToString(), PlaylistColumns.Artist.ToString(), 100);
                displayList.Columns.Add(PlaylistColumns.Title.ToString(), PlaylistColumns.Title.ToString(), 100);
                displayList.Columns.Add(PlaylistColumns.Active.ToString(), PlaylistColumns.Active.ToString(), 300);
            }
            catch (Exception error)
            {
                LogWriter.WriteLine(channelIndex, "CreateDownloadView " + error.Message, LogMode.Error, SourceThread.Ui);
            }
        }
        #endregion View Columns

        #region Support

        /// <summary>
        /// MultiSelect is switched on first, since otherwise selecting each row would clear the
        /// previous selection and leave only the last row selected.
        /// </summary>
        public void SelectAll(int channelIndex, ListView displayList)
        {
            displayList.MultiSelect = true;
            foreach (ListViewItem listViewItem in displayList.Items)
            {
                listViewItem.Selected = true;
            }
        }

        #endregion Support

    }
}
