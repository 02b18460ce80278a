/*
 * Fills a Windows Forms ListView with the results of a library query for one channel.
 * LoadQueryRecord stores the query type, then rebuilds the list through CreateMusicListView.
 * CreateMusicListView first calls StyleController to clear and restyle the control, then adds a
 * fixed set of columns. Each record becomes one row, and its name shows in the only visible
 * column. Failures in these steps are logged with the channel index instead of being thrown.
 */
namespace net.zendera.windows
{
    using com.torrino.common;
    using com.torrino.database;
    using com.torrino.dlp;
    using com.torrino.player;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    public class LibraryViewAdapter : Playlist
    {
        public LibraryViewAdapter(string rootPath) : base(rootPath)
        {
        }

        public void CreateMusicListView(int channelIndex, ListView displayList)
        {
            try
            {
                this.StyleController(channelIndex, displayList);
                // Only Artist gets a width (130 pixels). ICON and the other columns are added at
                // zero width, so they still take subitems by position but stay hidden.
                displayList.Columns.Add("ICON", 0, HorizontalAlignment.Center);
                displayList.Columns.Add(PlaylistColumns.TrackId.ToString(), "", 0);
                displayList.Columns.Add(PlaylistColumns.Artist.ToString(), PlaylistColumns.Artist.ToString(), 130);
                displayList.Columns.Add(PlaylistColumns.Title.ToString(), PlaylistColumns.Title.ToString(), 0);
                displayList.Columns.Add(PlaylistColumns.Genre1.ToString(), PlaylistColumns.Genre1.ToString(), 0, HorizontalAlignment.Center, 0);
                displayList.Columns.Add(PlaylistColumns.Era.ToString(), PlaylistColumns.Era.ToString(), 0, HorizontalAlignment.Center, 0);
                displayList.Columns.Add(PlaylistColumns.Bpm.ToString(), PlaylistColumns.Bpm.ToString(), 0, HorizontalAlignment.Center, 0);
                displayList.Columns.Add(PlaylistColumns.Duration.ToString(), PlaylistColumns.Duration.ToString(), 0, HorizontalAlignment.Center, 0);
            }
            catch (Exception exception)
            {
                LogWriter.WriteLine(channelIndex, "CreateMusicListView " + exception.Message, LogMode.Error, SourceThread.Ui);
            }
        }

        public void LoadQueryRecord(int channelIndex, List<QueryRecord> queryRecords, ListView displayList, PlaylistQueryType queryType)
        {
            try
            {
                // The type is stored before the rebuild, so it is already set even if filling the
                // rows fails.
                this.LibaryQuery = queryType;
                this.CreateMusicListView(channelIndex, displayList);
                foreach (QueryRecord record in queryRecords)
                {
                    // The empty text fills the ICON column, and the two subitems fill TrackId and
                    // Artist in column order. So the name is visible under Artist, and Title
                    // through Duration stay empty.
                    ListViewItem item = displayList.Items.Add("");
                    item.SubItems.Add(record.Name);
                    item.SubItems.Add(record.Name);
                }
            }
            catch (Exception exception)
            {
                LogWriter.WriteLine(channelIndex, "LoadQueryRecord() " + exception.Message, LogMode.Error, SourceThread.Player);
            }
        }

        public void SelectAll(int channelIndex, ListView displayList)
        {
            // MultiSelect must be on before the loop, because without it the control keeps at most
            // one item selected.
            displayList.MultiSelect = true;
            foreach (ListViewItem item in displayList.Items)
            {
                item.Selected = true;
            }
        }

        public void StyleController(int channelIndex, ListView displayList)
        {
            try
            {
                // Details view is needed for the columns to show at all, and HeaderStyle None then
                // hides their headers.
                displayList.View = View.Details;
                // Clearing items and columns here lets the list be rebuilt again and again without
                // stacking duplicate columns.
                displayList.Items.Clear();
                displayList.Columns.Clear();
                displayList.FullRowSelect = true;
                displayList.HeaderStyle = ColumnHeaderStyle.None;
                displayList.Items.Clear();
                displayList.Font = new Font(DLP.Skin.FontBody1, 11f);
                displayList.ForeColor = Color.WhiteSmoke;
            }
            catch (Exception exception)
            {
                LogWriter.WriteLine(channelIndex, "StyleController() " + exception.Message, LogMode.Error, SourceThread.Player);
            }
        }

        /// <summary>
        /// Starts as None and changes only through LoadQueryRecord, since the setter is private.
        /// </summary>
        public PlaylistQueryType LibaryQuery { get; private set; } = PlaylistQueryType.None;
    }
}
