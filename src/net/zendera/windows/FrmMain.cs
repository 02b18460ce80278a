/*
 * Routes the tree's clicks through Open, which records the item as the shown view and makes its
 * index the current channel when it names one. Open then fills LvwData through the list, library
 * and profile adapters, or draws on PicCanvas through the tile and timetable adapters. In Remote
 * mode, playlists, adverts and timetables come from DLP.RemoteClient and are converted; otherwise
 * they come from the channel's own lists. Remote client events reopen the shown view on the UI
 * thread when it is affected, and a one-second timer refreshes the status list while it is on
 * screen.
 */
namespace net.zendera.windows
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using com.torrino.common;
    using com.torrino.database;
    using com.torrino.dlp;
    using com.torrino.player;
    using com.torrino.remote;
    using com.torrino.ui;
    using com.torrino.web;

    /// <summary>
    /// The main window: the menu tree on the left; on the right the list the adapters fill, or
    /// the picture box the playlist tiles and the timetable are drawn on. A menu node's tag is a
    /// JSON DialogMenuItem; clicking the node opens its view or dialog.
    /// </summary>
    public class FrmMain : Form
    {
        /// <summary>
        /// Fills TvwMenu. It is refreshed on load, when the remote client selects a network, and
        /// when a settings dialog reports a change.
        /// </summary>
        private readonly MainMenuAdapter _menu = new MainMenuAdapter();
        private readonly JavaScriptSerializer _serializer = new JavaScriptSerializer();
        /// <summary>
        /// Created on Load and returned by ShowList. MnuTrack_Click reads its Items by ListView row
        /// index, so it relies on Items matching the rows the adapter last loaded.
        /// </summary>
        private ListViewDataAdapter _listAdapter;
        private LibraryViewAdapter _libraryAdapter;
        /// <summary>
        /// Replaced each time tiles are drawn; _contextItem reads its Index.
        /// </summary>
        private PlaylistTileAdapter _tileAdapter;
        private TimeTableAdapter _timeTableAdapter;
        /// <summary>
        /// ShowTiles and ShowTimeTable set this to read the entry the adapter marks at the moment
        /// the menu is used, not when the view was drawn; MnuPlay_Click calls it.
        /// </summary>
        private Func<ProfileItem> _contextItem;
        /// <summary>
        /// The last item passed to Open, which ShowRemote opens again.
        /// </summary>
        private DialogMenuItem _shown;
        /// <summary>
        /// True only while the status list is on screen: ShowList and ShowCanvas clear it,
        /// ShowStatus sets it afterwards, and the timer checks it.
        /// </summary>
        private bool _statusView;

        private TreeView TvwMenu;
        private ListView LvwData;
        private PictureBox PicCanvas;
        private ContextMenuStrip MnuProfileItem;
        private ContextMenuStrip MnuTrack;
        private ToolTip TipItem;
        private Timer TmrStatus;
        private ImageList ImgMenu;
        private ImageList ImgList;

        public FrmMain()
        {
            InitializeComponent();
            SetSkinForView();
        }

        /// <summary>
        /// With DLP.Player null this yields an empty list, so Channel returns null for every index.
        /// </summary>
        private static List<SharedPlayerChannel> Channels => DLP.Player ?? new List<SharedPlayerChannel>();

        private static bool Remote => DLP.AppMode == DLP.OperatingMode.Remote;

        /// <summary>
        /// The channel of that index, or null: without a licence no channel was started.
        /// </summary>
        private static SharedPlayerChannel Channel(int index)
        {
            // Slot 0 is never returned. For example, with three entries, indexes 1 and 2 give
            // channels and 0 or 3 give null.
            return index >= 1 && index < Channels.Count ? Channels[index] : null;
        }

        private void FrmMain_Load(object sender, EventArgs e)
        {
            try
            {
                // The adapters must exist before ShowStatus below, which goes through ShowList and
                // so through _listAdapter.
                _listAdapter = new ListViewDataAdapter(DLP.GeneralSettings.ApplicationPath);
                _libraryAdapter = new LibraryViewAdapter(DLP.GeneralSettings.ApplicationPath);
                // Without a remote client, no view follows remote changes.
                if (DLP.RemoteClient != null)
                {
                    // The remote client's thread raises these; the menu and the open view follow
                    // on the UI thread.
                    DLP.RemoteClient.NetworkSelectedEvent += (s, a) => BeginInvoke((Action)(() => _menu.Refresh(TvwMenu)));
                    DLP.RemoteClient.CurrentPlaylistLoadedEvent += (s, a) => ShowRemote(DialogMenuType.Playlist);
                    DLP.RemoteClient.AdvertPlaylistLoadedEvent += (s, a) => ShowRemote(DialogMenuType.Adverts);
                    // A changed playlist can affect either the timetable or the playlist tiles, so
                    // either view is reopened.
                    DLP.RemoteClient.PlaylistChangedEvent += (s, a) => ShowRemote(DialogMenuType.TimeTable, DialogMenuType.Playlists);
                }
                // The menu tree is filled only when DLP.Player exists.
                if (DLP.Player != null)
                {
                    _menu.Refresh(TvwMenu);
                }
                ShowStatus();
                // The timer starts after the first status list is loaded, so its ticks have rows
                // to update.
                TmrStatus.Start();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("FrmMain_Load " + ex.Message, LogMode.Error, SourceThread.Ui);
            }
        }

        private void SetSkinForView()
        {
            try
            {
                Text = DLP.Skin.Language.AppName;
                BackColor = UiHelper.UiFromSkinColor(DLP.Skin.BackgroundColor1);
                TvwMenu.BackColor = UiHelper.UiFromSkinColor(DLP.Skin.BackgroundColor1);
                LvwData.BackColor = UiHelper.UiFromSkinColor(DLP.Skin.BackgroundControlColor1);
                PicCanvas.BackColor = UiHelper.UiFromSkinColor(DLP.Skin.BackgroundControlColor1);
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("SetSkinForView " + ex.Message, LogMode.Error, SourceThread.Ui);
            }
        }

        private void TvwMenu_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            try
            {
                // The clicked node becomes the selection, for any mouse button, before its view
                // opens.
                TvwMenu.SelectedNode = e.Node;
                // A node whose Tag is not a JSON string for DialogMenuItem throws here, and the
                // error is only logged.
                Open(_serializer.Deserialize<DialogMenuItem>((string)e.Node.Tag));
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("Menu " + ex.Message, LogMode.Error, SourceThread.Ui);
            }
        }

        private void Open(DialogMenuItem item)
        {
            // The item is recorded before the switch, for dialogs as well as views, so a later
            // ShowRemote compares against the latest click.
            _shown = item;
            // Zone nodes carry the channel's index; the dialogs work on DLP.ChannelIndex.
            if (Channel(item.Index) != null)
            {
                // An index with no channel leaves DLP.ChannelIndex as it was, so ShowStatus and
                // the track menu's Select all keep the previous channel.
                DLP.ChannelIndex = item.Index;
            }
            // This is null for an index with no channel; the cases below use player?. and pass
            // null or an empty list.
            SharedPlayerChannel player = Channel(item.Index);
            switch (item.MenuType)
            {
                case DialogMenuType.ZonesMenu:
                    ShowStatus();
                    break;
                case DialogMenuType.Playlist:
                    // In Remote mode the list comes from the remote client whatever the channel,
                    // converted to PlayItems.
                    ShowTracks(item.Index, Remote ? RemoteUtils.ConvertPlayItemBase(DLP.RemoteClient.RemotePlaylist) : player?.PlayListItems);
                    break;
                case DialogMenuType.Adverts:
                    ShowTracks(item.Index, Remote ? RemoteUtils.ConvertPlayItemBase(DLP.RemoteClient.RemoteAdvertPlaylist) : player?.Adverts);
                    break;
                case DialogMenuType.PrimaryVisuals:
                    ShowList().LoadMusicView(item.Index, player?.PrimaryVisuals, LvwData, true, true);
                    break;
                case DialogMenuType.SecondaryVisuals:
                    ShowList().LoadMusicView(item.Index, player?.SecondaryVisuals, LvwData, true, true);
                    break;
                case DialogMenuType.UserFavourites:
                    ShowList().LoadMusicView(item.Index, player?.Favorites, LvwData, false, true);
                    break;
                case DialogMenuType.UserDisabled:
                    ShowList().LoadMusicView(item.Index, player?.Disabled, LvwData, false, true);
                    break;
                case DialogMenuType.Downloads:
                    ShowList().LoadMusicDownloads(item.Index, player?.Library ?? new List<PlayItem>(), LvwData);
                    break;
                case DialogMenuType.Discover:
                    ShowList();
                    // ShowList is called only to switch views; the library adapter fills LvwData
                    // with the channel's styles as genre records.
                    _libraryAdapter.LoadQueryRecord(item.Index, player?.Styles ?? new List<QueryRecord>(), LvwData, PlaylistQueryType.Genre);
                    break;
                case DialogMenuType.User:
                case DialogMenuType.UserPlaylist:
                    ShowList();
                    // A one-off adapter shows the channel's playlists as a user profile.
                    var profile = new ProfileViewAdapter(item.Index, DLP.GeneralSettings.ApplicationPath) { Items = player?.Playlists ?? new List<ProfileItem>() };
                    profile.DisplayUserProfile(item.Index, LvwData, ProfileType.User);
                    break;
                case DialogMenuType.TimeTable:
                    if (Remote)
                    {
                        // A remote timetable is always drawn as tiles, while a local one may be a
                        // week or a list.
                        ShowTiles(RemoteUtils.ConvertZonePlaylist(DLP.RemoteClient.RemoteTimetableZonePlaylist));
                    }
                    else
                    {
                        ShowTimeTable(item.Index, player);
                    }
                    break;
                case DialogMenuType.Playlists:
                    // ?: binds looser than ??, so the empty list applies only to the local branch;
                    // the remote branch passes on whatever ConvertZonePlaylist returns.
                    ShowTiles(Remote ? RemoteUtils.ConvertZonePlaylist(DLP.RemoteClient.RemoteEventZonePlaylist, ProfileType.Events) : player?.UserEvents ?? new List<ProfileItem>());
                    break;
                case DialogMenuType.Playback:
                    ShowList().LoadLogView(item.Index, LvwData, DLP.GeneralSettings.ApplicationPath);
                    break;
                case DialogMenuType.PlayerLogs:
                    // Only entries from the three player-side sources are kept; Logs with no
                    // arguments, as for system logs, keeps all.
                    ShowList().LoadLogDataView(item.Index, LvwData, Logs(SourceThread.Player, SourceThread.MediaPlayer, SourceThread.Playback));
                    break;
                case DialogMenuType.SystemLogs:
                    // When an extra logging file is set, that file's text is shown instead of the
                    // in-memory logs, and a null path is combined as empty.
                    if (string.IsNullOrEmpty(LogWriter.ExtraLoggingFile))
                    {
                        ShowList().LoadLogDataView(0, LvwData, Logs());
                    }
                    else
                    {
                        ShowList().LoadTextFileView(0, LvwData, Path.Combine(LogWriter.ExtraLoggingPath ?? string.Empty, LogWriter.ExtraLoggingFile));
                    }
                    break;
                case DialogMenuType.DownloadLogs:
                    ShowList().LoadLogDataView(0, LvwData, Logs(SourceThread.Downloader));
                    break;
                case DialogMenuType.ServerLogs:
                    ShowList().LoadLogDataView(0, LvwData, Logs(SourceThread.Server, SourceThread.Messenger));
                    break;
                case DialogMenuType.RemoteControlLogs:
                    ShowList().LoadLogDataView(0, LvwData, Logs(SourceThread.RemoteServer, SourceThread.RemoteClient));
                    break;
                case DialogMenuType.SystemSettings:
                    UiHelper.ShowGeneralSettingsDialog(item.Index, this);
                    break;
                case DialogMenuType.DownloadSettings:
                    UiHelper.ShowDownloaderSettingsDialog(item.Index, this);
                    break;
                case DialogMenuType.PlayerSettings:
                    // Player settings need a channel, and the menu is rebuilt only when the dialog
                    // returns true.
                    if (player != null && UiHelper.ShowPlayerSettingsDialog(item.Index, this))
                    {
                        _menu.Refresh(TvwMenu);
                    }
                    break;
                case DialogMenuType.ArtistCollision:
                    if (player != null && UiHelper.ShowPlaylistSettingsDialog(item.Index, this))
                    {
                        _menu.Refresh(TvwMenu);
                    }
                    break;
                case DialogMenuType.About:
                    UiHelper.ShowAboutDialog(item.Index, this);
                    break;
            }
        }

        /// <summary>
        /// The playlist and adverts lists, with the track menu. The files of a controlled player
        /// are not on this machine, so only a local list shows their download state.
        /// </summary>
        private void ShowTracks(int channelIndex, List<PlayItem> playItems)
        {
            // ShowList clears the context menu, so the track menu is attached after it and only to
            // these two lists.
            ShowList().LoadMusicView(channelIndex, playItems, LvwData, !Remote, true);
            LvwData.ContextMenuStrip = MnuTrack;
        }

        private void ShowTiles(List<ProfileItem> playlists)
        {
            ShowCanvas();
            // Each call builds a new adapter on the given list.
            _tileAdapter = new PlaylistTileAdapter(playlists, PicCanvas, MnuProfileItem, TipItem, DLP.GeneralSettings.PlaylistPath);
            // The lambda captures playlists and reads the adapter's Index when invoked, so Play
            // acts on the tile marked at that moment.
            _contextItem = () => playlists[_tileAdapter.Index];
            _tileAdapter.Draw(DLP.Skin);
        }

        /// <summary>
        /// Shows the open view again when it is one of these, with the remote client's new lists.
        /// </summary>
        private void ShowRemote(params DialogMenuType[] views)
        {
            // BeginInvoke queues the check on the UI thread, so _shown is read when it runs, not
            // when the remote event fired.
            BeginInvoke((Action)(() =>
            {
                // For example, PlaylistChangedEvent reopens the timetable or playlists view, and
                // with the adverts list open it does nothing.
                if (_shown != null && views.Contains(_shown.MenuType))
                {
                    Open(_shown);
                }
            }));
        }

        /// <summary>
        /// The week is drawn when the timetable has one; otherwise its items are listed.
        /// </summary>
        private void ShowTimeTable(int channelIndex, SharedPlayerChannel player)
        {
            Profile timeTable = player?.Profile;
            // No profile or an empty week shows a list of the profile's items instead, or an empty
            // list when there is no profile.
            if (timeTable == null || timeTable.Week.Count == 0)
            {
                ShowList();
                new ProfileViewAdapter(channelIndex, DLP.GeneralSettings.ApplicationPath).LoadTimeTable(channelIndex, LvwData, timeTable?.Items ?? new List<ProfileItem>());
                return;
            }
            ShowCanvas();
            List<List<ProfileItem>> week = timeTable.Week;
            _timeTableAdapter = new TimeTableAdapter(channelIndex, DLP.GeneralSettings.ApplicationPath, week, PicCanvas, MnuProfileItem, TipItem);
            // Day picks the week's list and Index picks the entry in it, both read when the menu
            // is used.
            _contextItem = () => week[_timeTableAdapter.Day][_timeTableAdapter.Index];
            // A blank ProfileItem is passed as the playing item when none is set.
            _timeTableAdapter.Draw(player.ProfilePlaying ?? new ProfileItem());
        }

        private static List<LogData> Logs(params SourceThread[] sources)
        {
            List<LogData> logs = LogWriter.PlayerLogs?.Items ?? new List<LogData>();
            // With no sources every log is returned; Logs(SourceThread.Downloader) keeps only
            // entries whose Source is Downloader.
            return sources.Length == 0 ? logs : logs.Where(log => sources.Contains(log.Source)).ToList();
        }

        private void ShowStatus()
        {
            // ShowList clears _statusView, so the flag is set after it.
            ShowList().LoadStatus(DLP.ChannelIndex, Channels, LvwData);
            _statusView = true;
        }

        private ListViewDataAdapter ShowList()
        {
            _statusView = false;
            PicCanvas.Visible = false;
            LvwData.Visible = true;
            // Views that need a context menu set it after this call.
            LvwData.ContextMenuStrip = null;
            return _listAdapter;
        }

        private void ShowCanvas()
        {
            _statusView = false;
            LvwData.Visible = false;
            PicCanvas.Visible = true;
        }

        private void TmrStatus_Tick(object sender, EventArgs e)
        {
            // Ticks do nothing unless the status list is showing; when it is, UpdateStatus is used
            // instead of LoadStatus.
            if (_statusView)
            {
                _listAdapter.UpdateStatus(DLP.ChannelIndex, Channels, LvwData);
            }
        }

        private void MnuPlay_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog requests from a local channel; a controlled player is sent the
                // playlist's name.
                if (!Remote)
                {
                    UiHelper.ShowProfileItemDialog(this, _contextItem());
                }
                else if (PlayPermitted())
                {
                    // This is sent only when the controlled player's status permits Play.
                    DLP.RequestPlaylistSelection(_contextItem(), true, true, ProfileResumeType.Day, "00:00:00", false);
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("Play " + ex.Message, LogMode.Error, SourceThread.Ui);
            }
        }

        /// <summary>
        /// For the entries that start playing at once: a controlled player's status says whether
        /// a remote may.
        /// </summary>
        private static bool PlayPermitted()
        {
            // Local mode always permits. PlayTrackNow and PlayAdvertNow are gated, but
            // PlayTrackNext and the rating entries are not.
            return !Remote || RemoteUtils.PermissionGranted(PlayerCommands.Play);
        }

        /// <summary>
        /// The track menu's entries act on the first selected row, in both modes through DLP's
        /// requests.
        /// </summary>
        private void MnuTrack_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the shuffle entries work without a selected row; the others read row or
                // playItem.
                ListViewItem row = LvwData.SelectedItems.Count > 0 ? LvwData.SelectedItems[0] : null;
                // The row's index picks the item from the list the adapter last loaded.
                PlayItem playItem = row != null ? _listAdapter.Items[row.Index] : null;
                // The Tag comes from AddTrackEntry.
                DialogMenuType menuType = ((DialogMenuItem)((ToolStripItem)sender).Tag).MenuType;
                switch (menuType)
                {
                    case DialogMenuType.PlayTrackNow:
                        if (PlayPermitted())
                        {
                            DLP.RequestChangeTrackStatus(PlayerCommands.PlayByPlayItem, playItem, playItem.Favorite, playItem.Enabled);
                        }
                        break;
                    case DialogMenuType.PlayTrackNext:
                        DLP.RequestChangeTrackStatus(PlayerCommands.PlayNextByIndex, playItem, playItem.Favorite, playItem.Enabled);
                        break;
                    case DialogMenuType.PlayAdvertNow:
                        if (PlayPermitted())
                        {
                            DLP.RequestAdvertPlayback(PlayerCommands.PlayAdvertByName, playItem);
                        }
                        break;
                    case DialogMenuType.TrackFavourite:
                    case DialogMenuType.TrackDisabled:
                    case DialogMenuType.TrackNormal:
                        // The row is marked with the new rating; the channel is sent what it shows.
                        if (menuType == DialogMenuType.TrackFavourite)
                        {
                            _listAdapter.SetToggleFavourite(row);
                        }
                        else if (menuType == DialogMenuType.TrackDisabled)
                        {
                            _listAdapter.SetToggleDisabled(row);
                        }
                        else
                        {
                            _listAdapter.SetNormal(row);
                        }
                        // favourite is true when the row now shows ImageFavourite, and enabled is
                        // false only for ImageDisable. After Disable, the request carries false,
                        // false.
                        DLP.RequestChangeTrackStatus(PlayerCommands.RatingChange, playItem, row.ImageIndex == ListViewDataAdapter.ImageFavourite, row.ImageIndex != ListViewDataAdapter.ImageDisable);
                        break;
                    case DialogMenuType.Random:
                        DLP.RequestShufflePlaylist(PlayerCommands.Shuffle, PlaylistSortType.None);
                        break;
                    case DialogMenuType.BuildTempoUp:
                    case DialogMenuType.BuildTempoDown:
                        // BuildTempoUp sorts by BpmUp, and BuildTempoDown by BpmDown.
                        DLP.RequestShufflePlaylist(PlayerCommands.ShuffleBpm, menuType == DialogMenuType.BuildTempoUp ? PlaylistSortType.BpmUp : PlaylistSortType.BpmDown);
                        break;
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("Track " + ex.Message, LogMode.Error, SourceThread.Ui);
            }
        }

        private void AddTrackEntry(string text, DialogMenuType menuType)
        {
            // Each entry's Tag carries its menu type for MnuTrack_Click, which reads only MenuType
            // and ignores the index 0 and the empty text.
            MnuTrack.Items.Add(new ToolStripMenuItem(text, null, MnuTrack_Click) { Tag = new DialogMenuItem(0, text, "", menuType) });
        }

        /// <summary>
        /// Menu texts are read from DLP.Skin here, so the skin must be loaded before the form is
        /// built. Controls added later are docked first, so TvwMenu takes its 300 pixels on the
        /// left before LvwData and PicCanvas fill the rest, with only one of them visible at a
        /// time.
        /// </summary>
        private void InitializeComponent()
        {
            TvwMenu = new TreeView();
            LvwData = new ListView();
            PicCanvas = new PictureBox();
            MnuProfileItem = new ContextMenuStrip();
            MnuTrack = new ContextMenuStrip();
            TipItem = new ToolTip();
            TmrStatus = new Timer();
            ImgMenu = new ImageList();
            ImgList = new ImageList();
            SuspendLayout();
            // Menu tree images in the order MainMenuAdapter uses: zones, settings, logs, about.
            ImgMenu.Images.Add(Properties.Resources.dlp_music);
            ImgMenu.Images.Add(Properties.Resources.dlp_settings);
            ImgMenu.Images.Add(Properties.Resources.dlp_viewlist);
            ImgMenu.Images.Add(Properties.Resources.dlp_info);
            // Row images: ListViewDataAdapter.ImageNormal, ImageFavourite, ImageDisable.
            ImgList.Images.Add(Properties.Resources.dlp_play);
            ImgList.Images.Add(Properties.Resources.dlp_redheart);
            ImgList.Images.Add(Properties.Resources.icon_cross);
            TvwMenu.Dock = DockStyle.Left;
            TvwMenu.Width = 300;
            TvwMenu.BorderStyle = BorderStyle.None;
            TvwMenu.ImageList = ImgMenu;
            TvwMenu.NodeMouseClick += new TreeNodeMouseClickEventHandler(TvwMenu_NodeMouseClick);
            LvwData.Dock = DockStyle.Fill;
            LvwData.BorderStyle = BorderStyle.None;
            LvwData.SmallImageList = ImgList;
            PicCanvas.Dock = DockStyle.Fill;
            PicCanvas.Visible = false;
            MnuProfileItem.Items.Add("Play", null, MnuPlay_Click);
            AddTrackEntry(DLP.Skin.Language.ContextMenuPlayTrack, DialogMenuType.PlayTrackNow);
            AddTrackEntry(DLP.Skin.Language.ContextMenuPlayTrackNext, DialogMenuType.PlayTrackNext);
            AddTrackEntry("Play advert", DialogMenuType.PlayAdvertNow);
            AddTrackEntry(DLP.Skin.Language.ContextMenuRateFavourite, DialogMenuType.TrackFavourite);
            AddTrackEntry(DLP.Skin.Language.ContextMenuRateDisable, DialogMenuType.TrackDisabled);
            AddTrackEntry(DLP.Skin.Language.ContextMenuRateNormal, DialogMenuType.TrackNormal);
            AddTrackEntry(DLP.Skin.Language.ContextMenuShuffle, DialogMenuType.Random);
            AddTrackEntry(DLP.Skin.Language.ContextMenuShuffleTempoLowHigh, DialogMenuType.BuildTempoUp);
            AddTrackEntry(DLP.Skin.Language.ContextMenuShuffleTempoHighLow, DialogMenuType.BuildTempoDown);
            MnuTrack.Items.Add("Select all", null, (s, e) => _listAdapter.SelectAll(DLP.ChannelIndex, LvwData));
            TmrStatus.Interval = 1000;
            TmrStatus.Tick += new EventHandler(TmrStatus_Tick);
            BackColor = Color.FromArgb(38, 43, 56);
            ClientSize = new Size(1024, 640);
            Controls.Add(LvwData);
            Controls.Add(PicCanvas);
            Controls.Add(TvwMenu);
            Name = "FrmMain";
            StartPosition = FormStartPosition.CenterScreen;
            Text = GLOBAL.APPLICATION_NAME;
            Load += new EventHandler(FrmMain_Load);
            ResumeLayout(false);
        }
    }
}
