/*
 * Drives the player's Windows Forms screens inside a TempRoot: the main window's menu and lists,
 * the message box, the settings dialogs, the status view, the play-playlist dialog and remote
 * control. Most tests load the default skin first, because button texts and menu entries are
 * compared with DLP.Skin.Language. Private click handlers are invoked by reflection, and controls
 * are read from private fields by name, so renaming a designer field or handler breaks these tests
 * only at run time. Channels are installed into DLP.Player, which every test that sets it resets
 * to null in a finally block. Commands a form sends are read back from the channel's private
 * _channelCommand field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using com.torrino.common;
using com.torrino.dlp;
using com.torrino.player;
using com.torrino.server;
using com.torrino.ui;
using com.torrino.web;
using net.zendera.windows;
using BackEnd.Tests.Support;
using Xunit;

namespace BackEnd.Tests
{
    public class WindowsTests
    {
        [Fact]
        public void MainWindowMenuShowsTheChosenLogInTheList()
        {
            using (var root = new TempRoot())
            {
                DLP.SetDefaultSkin(DLP.GeneralSettings.Language);
                // A fresh log buffer, so only lines written during this test can appear in the
                // list.
                LogWriter.PlayerLogs = new LogFile(5000);
                // A list holding only the null entry at index 0, so the main window starts with no
                // channels.
                DLP.Player = new List<SharedPlayerChannel> { null };
                var form = new FrmMain();
                try
                {
                    form.Show();
                    // Processes pending window messages after Show, before the menu tree is read.
                    Application.DoEvents();
                    var menu = (TreeView)Control(form, "TvwMenu");

                    // One line comes from the Downloader source and one from Server. The
                    // DownloadLogs view must show the first and leave out the second, so the list
                    // is filtered by source thread.
                    LogWriter.WriteLine("zone1.zip downloaded", LogMode.Information, SourceThread.Downloader);
                    LogWriter.WriteLine("checked in", LogMode.Information, SourceThread.Server);
                    Click(form, menu, menu.Nodes, DialogMenuType.DownloadLogs);
                    var list = (ListView)Control(form, "LvwData");
                    // Collects the text of every subitem of every row, so the assertions do not
                    // depend on which column holds the message.
                    var shown = list.Items.Cast<ListViewItem>().SelectMany(i => i.SubItems.Cast<ListViewItem.ListViewSubItem>()).Select(i => i.Text).ToList();

                    // All walks every nested node, so the system settings entry may sit at any
                    // depth of the menu.
                    Assert.Contains(All(menu.Nodes), n => n.Text == DLP.Skin.Language.MainMenuPlayerSettingSystem);
                    Assert.Contains("zone1.zip downloaded", shown);
                    Assert.DoesNotContain("checked in", shown);
                }
                finally
                {
                    form.Close();
                    form.Dispose();
                    DLP.Player = null;
                }
            }
        }

        /// <summary>
        /// Walks the tree in pre-order: each node comes before its children, and siblings keep
        /// their order.
        /// </summary>
        private static IEnumerable<TreeNode> All(TreeNodeCollection nodes)
        {
            return nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(All(n.Nodes)));
        }

        [Theory]
        [InlineData(true, DialogResult.OK)]
        [InlineData(false, DialogResult.Cancel)]
        public void MessageBoxButtonsSetTheResult(bool ok, DialogResult expected)
        {
            using (var root = new TempRoot())
            {
                DLP.SetDefaultSkin(DLP.GeneralSettings.Language);
                using (var box = new FrmMessageBox { DialogTitle = "T", DialogCaption = "C" })
                {
                    box.Show();
                    // The OK and Cancel buttons are reached through the form's AcceptButton and
                    // CancelButton, so the test follows whichever buttons the form assigns to
                    // those roles.
                    var button = (Button)(ok ? box.AcceptButton : box.CancelButton);
                    button.PerformClick();

                    Assert.Equal(expected, box.DialogResult);
                    Assert.Equal(DLP.Skin.Language.GenericButtonOk, ((Button)box.AcceptButton).Text);
                }
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void DownloadSettingsTestButtonAsksTheWebApi(bool answers)
        {
            using (var root = new TempRoot())
            using (var api = new ApiStandIn())
            {
                DLP.SetDefaultSkin(DLP.GeneralSettings.Language);
                LogWriter.PlayerLogs = new LogFile(5000);
                api.PointAt(DLP.DownloaderSettings);
                // Without this response the path has no stored answer, and the logged "Not found"
                // line checked below is expected instead.
                if (answers)
                    api.Put("v1/player/test", "true");
                using (var form = new FrmSettingsDownloads())
                {
                    form.Show();
                    // The private click handler is invoked on its own STA thread because it may
                    // show a message box. That box would block the thread that opened it, so this
                    // thread polls for the box and closes it.
                    var click = typeof(FrmSettingsDownloads).GetMethod("BtnTestConnection_Click", BindingFlags.NonPublic | BindingFlags.Instance);
                    var thread = new Thread(() => click.Invoke(form, new object[] { null, System.EventArgs.Empty })) { IsBackground = true };
                    thread.SetApartmentState(ApartmentState.STA);
                    thread.Start();
                    Form box = null;
                    // Polls every 100 ms for up to 50 rounds (about 5 s). It stops early once the
                    // box appears or the handler thread has ended without one.
                    for (int i = 0; i < 50 && box == null && thread.IsAlive; i++)
                    {
                        Thread.Sleep(100);
                        // OpenForms is copied with ToList before searching, because the other
                        // thread can open or close forms during the lookup.
                        box = Application.OpenForms.Cast<Form>().ToList().FirstOrDefault(f => f.Text == "Test Proxy");
                    }
                    // Close is marshalled with Invoke to the thread that owns the box. Closing the
                    // box lets the handler return so the Join below can succeed.
                    box?.Invoke((System.Action)box.Close);

                    Assert.True(thread.Join(5000));
                    // The "Test Proxy" box appears only when the API answers. When it does not, a
                    // "Not found" line is logged instead.
                    Assert.Equal(answers, box != null);
                    Assert.Equal(!answers, LogWriter.PlayerLogs.Items.Exists(l => l.Message == "Test Connection Not found: v1/player/test"));
                }
            }
        }

        [Fact]
        public void GeneralSettingsDialogSavesToTheSettingsFile()
        {
            using (var root = new TempRoot())
            {
                DLP.SetDefaultSkin(DLP.GeneralSettings.Language);
                using (var form = new FrmSettingsGeneral())
                {
                    form.Show();
                    ((TextBox)Control(form, "TxtSiteName")).Text = "Lobby Bar";
                    ((Button)Control(form, "BtnOK")).PerformClick();

                    Assert.Equal(DialogResult.OK, form.DialogResult);
                    // A new GeneralSettings is read from root.Path, which shows the dialog wrote
                    // the site name to the settings file and did not only change memory.
                    Assert.Equal("Lobby Bar", new com.torrino.config.GeneralSettings(root.Path).SiteName);
                    Assert.True(string.IsNullOrEmpty(new com.torrino.config.GeneralSettings(root.Path).LicenceKey));
                }
            }
        }

        [Fact]
        public void ChannelsPlayerSettingsNodeOpensTheSettingsOfThatChannel()
        {
            using (var root = new TempRoot())
            {
                DLP.SetDefaultSkin(DLP.GeneralSettings.Language);
                LogWriter.PlayerLogs = new LogFile(5000);
                // Installs two channels. DLP.Player then indexes them as 1 and 2, as the next line
                // relies on.
                LoadedChannel.Install(new LoadedChannel(root, 1, "Lobby"), new LoadedChannel(root, 2, "Bar"));
                // A cross-fade of 12 is set before the dialog opens, so its track bar must show
                // this channel's own value.
                DLP.Player[2].Settings.CrossFade.Duration = 12;
                var form = new FrmMain();
                // The settings dialog is expected to be modal, so Click does not return until it
                // closes. This form timer ticks on the same thread during that wait: it records
                // the dialog's channel, label and cross-fade value, then closes the other open
                // forms.
                var timer = new System.Windows.Forms.Timer { Interval = 200 };
                int opened = 0, ticks = 0, crossfade = 0;
                string label = null;
                timer.Tick += (s, e) =>
                {
                    var dialog = Application.OpenForms.OfType<FrmSettingsPlayer>().FirstOrDefault();
                    if (dialog != null)
                    {
                        opened = dialog.ChannelIndex;
                        label = Control(dialog, "LblChannelName").Text;
                        crossfade = ((TrackBar)Control(dialog, "TkbCrossfade")).Value;
                    }
                    // With no dialog open, ticks grows by one for each other open form on each
                    // tick, and once it passes 25 those forms are closed so the test cannot hang.
                    // ToList avoids changing OpenForms while it is being enumerated.
                    foreach (var open in Application.OpenForms.Cast<Form>().Where(f => f != form && (dialog != null || ++ticks > 25)).ToList())
                        open.Close();
                };
                try
                {
                    form.Show();
                    Application.DoEvents();
                    var menu = (TreeView)Control(form, "TvwMenu");
                    // The channel nodes are the children of the first root node, in the order the
                    // channels were installed.
                    Assert.Equal(new[] { "Lobby", "Bar" }, menu.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));

                    timer.Start();
                    // Clicks the PlayerSettings entry found under the second channel's node
                    // ("Bar").
                    Click(form, menu, menu.Nodes[0].Nodes[1].Nodes, DialogMenuType.PlayerSettings);

                    Assert.Equal(2, opened);
                    Assert.Equal("bar", label);
                    Assert.Equal(12, crossfade);
                    // Opening the dialog also moves DLP.ChannelIndex to that channel, which is why
                    // finally sets it back to 1.
                    Assert.Equal(2, DLP.ChannelIndex);
                }
                finally
                {
                    timer.Dispose();
                    form.Close();
                    form.Dispose();
                    DLP.Player = null;
                    DLP.ChannelIndex = 1;
                }
            }
        }

        [Fact]
        public void StatusViewListsTheChannelAndFollowsWhatItPlays()
        {
            using (var root = new TempRoot())
            using (var list = new ListView())
            {
                DLP.SetDefaultSkin(DLP.GeneralSettings.Language);
                // ZoneName is set before ChannelLoop.Open, so channel 1 opens under the name
                // "Lobby".
                root.Channel.ZoneName = "Lobby";
                using (var channel = ChannelLoop.Open(root, s => new SharedPlayerChannel(s)))
                {
                    var other = new LoadedChannel(root, 2, "Bar");
                    LoadedChannel.Install(channel, other);
                    try
                    {
                        var adapter = new ListViewDataAdapter(root.Path);
                        adapter.LoadStatus(1, DLP.Player, list);
                        var rows = list.Items.Cast<ListViewItem>().ToList();
                        // Each row's text is the two-digit channel number, a space and the
                        // channel's name.
                        Assert.Equal(new[] { "01 Lobby", "02 Bar" }, rows.Select(r => r.Text));

                        // Channel 1 runs its CheckPlayback step and the other channel is paused,
                        // so the two must report different status ids.
                        channel.Step("CheckPlayback");
                        other.Command(PlayerCommands.Pause);
                        adapter.UpdateStatus(1, DLP.Player, list);

                        // UpdateStatus must update the existing rows in place: the list must hold
                        // the very same ListViewItem objects that LoadStatus created.
                        Assert.Equal(rows, list.Items.Cast<ListViewItem>());
                        Assert.NotEqual(channel.StatusId, other.StatusId);
                        // The columns are: 1 the status id, 2 the now-playing title (matched
                        // ignoring case), and 3 the channel's last message. A paused channel with
                        // nothing playing shows an empty title.
                        Assert.Equal(channel.StatusId.ToString(), rows[0].SubItems[1].Text);
                        Assert.Contains(channel.NowPlaying.Title, rows[0].SubItems[2].Text, StringComparison.OrdinalIgnoreCase);
                        Assert.Equal(channel.LastMessage, rows[0].SubItems[3].Text);
                        Assert.Equal(other.StatusId.ToString(), rows[1].SubItems[1].Text);
                        Assert.Equal("", rows[1].SubItems[2].Text);
                    }
                    finally
                    {
                        DLP.Player = null;
                    }
                }
            }
        }

        [Fact]
        public void PlayPlaylistDialogRequestsTheChosenPlaylistWithItsOptions()
        {
            WithChannel(channel =>
            {
                // Passes the profile named "Early" to the dialog as its DialogData.
                var early = channel.Profile.Items.First(p => p.PlaylistName == "Early");
                using (var dialog = new FrmPlayPlaylist { DialogData = early })
                {
                    dialog.Show();
                    ((CheckBox)Control(dialog, "ChkNextNow")).Checked = false;
                    ((CheckBox)Control(dialog, "ChkShuffle")).Checked = false;
                    ((CheckBox)Control(dialog, "ChkResumeTime")).Checked = true;
                    ((ComboBox)Control(dialog, "CboResumeHours")).Text = "07";
                    ((ComboBox)Control(dialog, "CboResumeMinutes")).Text = "30";
                    ((Button)Control(dialog, "btnOK")).PerformClick();

                    var request = Request(channel);
                    Assert.Equal(PlayerCommands.LoadPlaylist, request.Command);
                    // With resume time checked, the hours and minutes combo boxes end up in the
                    // request as "07:30:00" with ProfileResumeType.Time. The profile passed on is
                    // the same object that was handed to the dialog.
                    Assert.Equal(new object[] { early, true, false, PlayerUser.LocalUser, ProfileResumeType.Time, "07:30:00", false }, request.Params);
                    Assert.False(dialog.Visible);
                    // The request is only queued. The playlist changes only after the channel runs
                    // its CheckCommands step.
                    channel.Step("CheckCommands");
                    Assert.Equal("Early", channel.PlaylistName);
                }
            });
        }

        [Fact]
        public void RemoteStartControlsTheFirstChannelOfThePlayerAtTheGivenAddress()
        {
            AsRemoteControlOf(channel =>
            {
                // Polls, with a limit of 10, until the status the remote client received names
                // "Lobby".
                LoadedChannel.Wait(() => DLP.RemoteClient.LastStatus?.Name == "Lobby", 10);

                Assert.Equal("Lobby", DLP.RemoteClient.LastStatus.Name);
                Assert.Equal(channel.PlaylistName, DLP.RemoteClient.LastStatus.Playlist);
            });
        }

        [Fact]
        public void RemoteStartListsTheControlledChannelsPlaylistAndItsTilePlaysThere()
        {
            AsRemoteControlOf(channel =>
            {
                DLP.SetDefaultSkin(DLP.GeneralSettings.Language);
                using (var form = new FrmMain())
                {
                    form.Show();
                    var menu = (TreeView)Control(form, "TvwMenu");
                    var list = (ListView)Control(form, "LvwData");
                    // In remote mode the menu lists only the channel served by the remote player.
                    Assert.Equal(new[] { "Lobby" }, menu.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
                    Click(form, menu, menu.Nodes[0].Nodes, DialogMenuType.Playlist);
                    // DoEvents runs inside the wait predicate, so the form keeps processing
                    // messages while the playlist arrives over the remote link.
                    LoadedChannel.Wait(() => { Application.DoEvents(); return list.Items.Count > 0; }, 20);

                    // Column 3 of each row must show the track titles in the channel's playlist
                    // order.
                    Assert.Equal(channel.PlayListItems.Select(i => i.Title), list.Items.Cast<ListViewItem>().Select(r => r.SubItems[3].Text));

                    Click(form, menu, menu.Nodes[0].Nodes, DialogMenuType.TimeTable);
                    // The tile texts are captured from the canvas's child controls before the
                    // context menu is used. The first menu entry must then send LoadPlaylist for
                    // the first tile's profile.
                    var tiles = ((PictureBox)Control(form, "PicCanvas")).Controls.Cast<Control>().Select(t => t.Text).ToList();
                    ((ContextMenuStrip)Control(form, "MnuProfileItem")).Items[0].PerformClick();
                    LoadedChannel.Wait(() => Request(channel).Command == PlayerCommands.LoadPlaylist, 10);

                    Assert.Equal(channel.Profile.Items.Select(p => p.PlaylistName), tiles);
                    Assert.Equal(tiles[0], ((ProfileItem)Request(channel).Params[0]).PlaylistName);
                }
            });
        }

        [Fact]
        public void TrackMenuRatesTheRowAndPlaysItsIndexOnTheChannel()
        {
            WithChannel(channel =>
            {
                using (var form = new FrmMain())
                {
                    form.Show();
                    var menu = (TreeView)Control(form, "TvwMenu");
                    var list = (ListView)Control(form, "LvwData");
                    Click(form, menu, menu.Nodes[0].Nodes, DialogMenuType.Playlist);
                    // Row 2 of the list is expected to be item 2 of the channel's playlist.
                    var track = channel.PlayListItems[2];
                    list.Items[2].Selected = true;
                    // The channel keeps one pending command in _channelCommand. The favourite
                    // request is therefore applied with CheckCommands before the play-next click
                    // queues its own command.
                    Entry(list, DialogMenuType.TrackFavourite).PerformClick();
                    channel.Step("CheckCommands");
                    Entry(list, DialogMenuType.PlayTrackNext).PerformClick();

                    Assert.Equal(ListViewDataAdapter.ImageFavourite, list.Items[2].ImageIndex);
                    Assert.True(track.Favorite);
                    Assert.Equal(PlayerCommands.PlayNextByIndex, Request(channel).Command);
                    // The command carries the track's own Index, not the row number in the list.
                    Assert.Equal(new object[] { track.Index }, Request(channel).Params);
                }
            });
        }

        /// <summary>
        /// Runs the test with channel 1 of the player as the channel loop opens it.
        /// </summary>
        private static void WithChannel(Action<SharedPlayerChannel> test)
        {
            using (var root = new TempRoot())
            using (var channel = ChannelLoop.Open(root, s => new SharedPlayerChannel(s)))
            {
                // The skin is loaded after the channel loop opens, and before the channel is
                // installed into DLP.Player for the test.
                DLP.SetDefaultSkin(DLP.GeneralSettings.Language);
                LoadedChannel.Install(channel);
                try
                {
                    test(channel);
                }
                finally
                {
                    DLP.Player = null;
                }
            }
        }

        /// <summary>
        /// Runs the test as Program.Main runs with an address: the remote client of the player served
        /// on loopback at the remote-control port (its channel 1 "Lobby"), connected by ConnectRemote.
        /// </summary>
        private static void AsRemoteControlOf(Action<SharedPlayerChannel> test)
        {
            using (var root = new TempRoot())
            {
                // The controlled player's channel 1 is installed locally and named "Lobby". That
                // name is also the only channel name the server is started with.
                var channel = new LoadedChannel(root, 1, "Lobby");
                LoadedChannel.Install(channel);
                var server = new SharedRemoteServer();
                var mode = DLP.AppMode;
                try
                {
                    DLP.RemoteServer = server;
                    // The port comes from the string constant GLOBAL.REMOTE_PORT. The server
                    // listens on loopback with the root folder and a single channel name.
                    server.Start(int.Parse(GLOBAL.REMOTE_PORT), root.Path, "127.0.0.1", new List<string> { "Lobby" }, "Test site", Guid.Empty, LicenceStatus.Error, "4711");
                    // AppMode is switched to Remote before the client is created and connected.
                    // Its earlier value, saved above, is restored in finally.
                    DLP.AppMode = DLP.OperatingMode.Remote;
                    DLP.RemoteClient = new SharedRemoteClient(DLP.GeneralSettings);
                    DLP.RemoteClient.Start(DLP.DownloaderSettings);
                    // Program.ConnectRemote is private and static, so it is called by reflection
                    // with the loopback address.
                    typeof(Program).GetMethod("ConnectRemote", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { "127.0.0.1" });
                    test(channel);
                }
                finally
                {
                    // Stops the client before the server and then clears every static the setup
                    // set, so later tests start in the normal mode with no channels.
                    DLP.RemoteClient?.Stop();
                    DLP.RemoteClient = null;
                    DLP.AppMode = mode;
                    server.Stop();
                    DLP.RemoteServer = null;
                    DLP.Player = null;
                    DLP.ChannelIndex = 1;
                }
            }
        }

        private static void Click(FrmMain form, TreeView menu, TreeNodeCollection within, DialogMenuType menuType)
        {
            // Finds the first node, in pre-order, whose Tag is a JSON-serialised DialogMenuItem of
            // the wanted type. Nodes without a string tag are skipped.
            TreeNode node = All(within).First(n => n.Tag is string tag && new JavaScriptSerializer().Deserialize<DialogMenuItem>(tag).MenuType == menuType);
            // Calls the form's private node-click handler with a single left-button click, the
            // same arguments a user's click would deliver.
            typeof(FrmMain).GetMethod("TvwMenu_NodeMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(form, new object[] { menu, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0) });
        }

        private static ToolStripItem Entry(ListView list, DialogMenuType menuType)
        {
            // Context menu items hold the DialogMenuItem object itself in Tag, unlike the tree
            // nodes, whose tags hold JSON. Items with other tags are skipped by the
            // null-conditional check.
            return list.ContextMenuStrip.Items.Cast<ToolStripItem>().First(i => (i.Tag as DialogMenuItem)?.MenuType == menuType);
        }

        private static ChannelCommand Request(SharedPlayerChannel channel)
        {
            // Reads the last command the channel was asked to run from its private _channelCommand
            // field.
            return (ChannelCommand)typeof(SharedPlayerChannel).GetField("_channelCommand", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(channel);
        }

        private static Control Control(Form form, string name)
        {
            // Reads a designer control by its private field name. If the name is wrong, GetField
            // returns null and the following GetValue call throws.
            return (Control)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }
    }
}
