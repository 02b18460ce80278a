/*
 * Rebuilds a WinForms main-menu tree from the current player channels, the remote connection and
 * the application skin. Refresh clears the tree and adds four top-level nodes in a fixed order: a
 * zones node holding one subtree per local player channel plus an optional remote zone, a system
 * settings node, a system logs node and an about node. Each node's Tag is set to a string: the
 * serialized DialogMenuItem carrying a channel index, text, description and menu type. The tree
 * therefore holds no references to player objects. Labels come from DLP.Skin.Language, apart from
 * a few fixed English strings.
 */
using com.torrino.dlp;
using com.torrino.player;
using com.torrino.ui;
using com.torrino.video;
using com.torrino.web;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace net.zendera.windows
{
    /// <summary>
    /// Holds no state; each call works only from the DLP globals and the tree passed in.
    /// </summary>
    public class MainMenuAdapter
    {
        /// <summary>
        /// Each call discards every existing node and rebuilds the menu from the current settings,
        /// so any selection or expansion the user had is lost and shown values reflect settings
        /// only as of the last call.
        /// </summary>
        public void Refresh(TreeView treeView)
        {
            treeView.Nodes.Clear();
            // Only the font family comes from the skin; the 11-point size and the text colour are
            // fixed here.
            treeView.Font = new Font(DLP.Skin.FontBody1, 11f);
            treeView.ForeColor = Color.WhiteSmoke;
            // This serializer is shared by the group nodes built inline below; the AddNode
            // overloads create their own.
            JavaScriptSerializer serializer = new JavaScriptSerializer();

            List<TreeNode> zones = new List<TreeNode>();
            // Local zones are added only in Player mode. The mode check sits inside the loop, so
            // in any other mode the loop runs but adds nothing. Null entries are skipped.
            foreach (SharedPlayerChannel player in DLP.Player)
            {
                if (player != null && DLP.AppMode == DLP.OperatingMode.Player)
                {
                    List<TreeNode> settingsNodes = new List<TreeNode>();
                    // Under BassAsio output the sound-card entry is followed by the device number,
                    // and the balance label shows the channel id rather than Balance. Other output
                    // modes show Balance directly. Crossfade duration appears in both branches,
                    // and every entry here uses the PlayerSettings menu type.
                    if (player.Settings.VideoOutputMode == PlayerOutputMode.BassAsio)
                    {

                        settingsNodes.Add(AddNode(player.Settings.Index, DLP.Skin.Language.SettingsPlayerSoundCard + ": " + player.Settings.AudioRenderer, "", DialogMenuType.PlayerSettings));
                        settingsNodes.Add(AddNode(player.Settings.Index, DLP.Skin.Language.SettingsPlayerSoundCard + " #: " + player.Settings.BassDeviceId, "", DialogMenuType.PlayerSettings));
                        settingsNodes.Add(AddNode(player.Settings.Index, DLP.Skin.Language.SettingsPlayerSoundBalance + ": " + player.Settings.BassChannelId, "", DialogMenuType.PlayerSettings));
                        settingsNodes.Add(AddNode(player.Settings.Index, DLP.Skin.Language.SettingsPlayerCrossfade + ": " + player.Settings.CrossFade.Duration, "", DialogMenuType.PlayerSettings));
                    }
                    else
                    {
                        settingsNodes.Add(AddNode(player.Settings.Index, DLP.Skin.Language.SettingsPlayerSoundCard + ": " + player.Settings.AudioRenderer, "", DialogMenuType.PlayerSettings));
                        settingsNodes.Add(AddNode(player.Settings.Index, DLP.Skin.Language.SettingsPlayerSoundBalance + ": " + player.Settings.Balance, "", DialogMenuType.PlayerSettings));
                        settingsNodes.Add(AddNode(player.Settings.Index, DLP.Skin.Language.SettingsPlayerCrossfade + ": " + player.Settings.CrossFade.Duration, "", DialogMenuType.PlayerSettings));
                    }

                    // A generation mode of 1 replaces both depth values with the literal
                    // "Automatic"; any other value shows the numeric depths.
                    if (player.Settings.PlaylistGenerationMode == 1)
                    {
                        settingsNodes.Add(AddNode(player.Settings.Index, DLP.Skin.Language.SettingsPlaylistArtistCollision + ": Automatic", "", DialogMenuType.ArtistCollision));
                        // The track-collision entry uses the same ArtistCollision menu type as the
                        // artist entry in both branches.
                        settingsNodes.Add(AddNode(player.Settings.Index, DLP.Skin.Language.SettingsPlaylistTrackCollision  + ": Automatic", "", DialogMenuType.ArtistCollision));
                    }
                    else
                    {
                        settingsNodes.Add(AddNode(player.Settings.Index, DLP.Skin.Language.SettingsPlaylistArtistCollision + ": " + player.Settings.ArtistCollisionDepth, "", DialogMenuType.ArtistCollision));
                        settingsNodes.Add(AddNode(player.Settings.Index, DLP.Skin.Language.SettingsPlaylistTrackCollision + ": " + player.Settings.TrackCollisionDepth, "", DialogMenuType.ArtistCollision));
                    }

                    // Graphics entries appear only for channels with video. VideoOutputMode is
                    // appended through string concatenation, so it shows the enum member's name
                    // rather than a number.
                    if (player.Settings.HasVideo)
                    {
                        settingsNodes.Add(AddNode(player.Settings.Index, DLP.Skin.Language.SettingsPlayerGraphicsOutput + ": " + player.Settings.ScreenIndex, "", DialogMenuType.PlayerSettings));
                        settingsNodes.Add(AddNode(player.Settings.Index, DLP.Skin.Language.SettingsPlayerGraphicsCard + ": " + player.Settings.AdapterIndex, "", DialogMenuType.PlayerSettings));
                        settingsNodes.Add(AddNode(player.Settings.Index, DLP.Skin.Language.SettingsPlayerGraphicsMode + ": " + player.Settings.VideoOutputMode, "", DialogMenuType.PlayerSettings));
                    }

                    List<TreeNode> userNodes = new List<TreeNode>()
                    {
                        AddNode(player.Settings.Index, DLP.Skin.Language.MainMenuUserPlaylists,  "", DialogMenuType.UserPlaylist),
                        AddNode(player.Settings.Index, DLP.Skin.Language.MainMenuUserFavourite,  "", DialogMenuType.UserFavourites),
                        AddNode(player.Settings.Index, DLP.Skin.Language.MainMenuUserDisabled,   "", DialogMenuType.UserDisabled)
                    };
                    List<TreeNode> logNodes = new List<TreeNode>()
                    {
                        AddNode(player.Settings.Index, DLP.Skin.Language.MainMenuUserLogsPlayback,  "", DialogMenuType.Playback),
                        AddNode(player.Settings.Index, DLP.Skin.Language.MainMenuPlayerLogs,     "", DialogMenuType.PlayerLogs),
                    };
                    // These two labels are fixed English text rather than skin strings.
                    List<TreeNode> visualNodes = new List<TreeNode>()
                    {
                        AddNode(player.Settings.Index, "Primary",  "", DialogMenuType.PrimaryVisuals),
                        AddNode(player.Settings.Index, "Secondary",  "", DialogMenuType.SecondaryVisuals),
                    };


                    // The list order is the order shown under each zone. Video, Settings and Logs
                    // carry Nop, so they act only as folders for their children. User carries its
                    // own menu type as well as holding the three user lists.
                    List<TreeNode> playerNodes = new List<TreeNode>()
                    {
                        AddNode(player.Settings.Index, DLP.Skin.Language.MainMenuPlayerPlaylist,  "", DialogMenuType.Playlist),
                        AddNode(player.Settings.Index, DLP.Skin.Language.MainMenuPlayerAdverts,   "", DialogMenuType.Adverts),
                        AddNode(player.Settings.Index, DLP.Skin.Language.MainMenuPlayerTimeTable, "", DialogMenuType.TimeTable),
                        AddNode(player.Settings.Index, DLP.Skin.Language.MainMenuPlayerEvents,    "", DialogMenuType.Playlists),
                        AddNode(player.Settings.Index, "Video",                                   "", DialogMenuType.Nop, visualNodes.ToArray()),
                        AddNode(player.Settings.Index, DLP.Skin.Language.MainMenuPlayerDiscover,  "", DialogMenuType.Discover),
                        AddNode(player.Settings.Index, DLP.Skin.Language.MainMenuPlayerDownloads, "", DialogMenuType.Downloads),
                        AddNode(player.Settings.Index, DLP.Skin.Language.MainMenuPlayerUser,      "", DialogMenuType.User,     userNodes.ToArray()),
                        AddNode(player.Settings.Index, DLP.Skin.Language.MainMenuPlayerSettings,  "", DialogMenuType.Nop, settingsNodes.ToArray()),
                        AddNode(player.Settings.Index, DLP.Skin.Language.MainMenuPlayerLogs,      "", DialogMenuType.Nop, logNodes.ToArray()),
                    };
                    // The zone's Tag puts "Zone" in the text field and the zone name in the
                    // description, unlike child entries, whose text is their displayed label.
                    TreeNode zone = new TreeNode(player.Settings.ZoneName, playerNodes.ToArray());
                    zone.Tag = serializer.Serialize(new DialogMenuItem(player.Settings.Index, "Zone", player.Settings.ZoneName, DialogMenuType.Nop));
                    zones.Add(zone);
                }
            }
            // In remote mode the only zone is the channel of the player this one controls, with its
            // lists; the local channels are left out.
            PlayerConnectionIndex remote = DLP.RemoteClient?.SelectedConnection;
            // Skipped when RemoteClient is null or has no selected connection. The remote zone
            // follows any local zones and has no settings, video, user or log entries. Its entries
            // carry the connection's Index rather than a player's Settings.Index.
            if (remote != null)
            {
                TreeNode zone = new TreeNode(remote.ChannelName, new TreeNode[]
                {
                    AddNode(remote.Index, DLP.Skin.Language.MainMenuPlayerPlaylist,  "", DialogMenuType.Playlist),
                    AddNode(remote.Index, DLP.Skin.Language.MainMenuPlayerAdverts,   "", DialogMenuType.Adverts),
                    AddNode(remote.Index, DLP.Skin.Language.MainMenuPlayerTimeTable, "", DialogMenuType.TimeTable),
                    AddNode(remote.Index, DLP.Skin.Language.MainMenuPlayerEvents,    "", DialogMenuType.Playlists)
                });
                zone.Tag = serializer.Serialize(new DialogMenuItem(remote.Index, "Zone", remote.ChannelName, DialogMenuType.Nop));
                zones.Add(zone);
            }

            // The zones root is added even when no zone was built, and then it has no children.
            // Its Tag uses index 1 and the ZonesMenu type, while the system-level nodes below use
            // index 0.
            TreeNode zonz = new TreeNode(DLP.Skin.Language.MainMenuPlayerZones, zones.ToArray());
            zonz.Tag = serializer.Serialize(new DialogMenuItem(1, "Zone", "", DialogMenuType.ZonesMenu));
            // Only the four top-level nodes get explicit image indexes 0 to 3. Child nodes keep
            // the default of -1, so they fall back to the tree view's own ImageIndex.
            zonz.ImageIndex = 0;
            treeView.Nodes.Add(zonz);


            List<TreeNode> systemNodes = new List<TreeNode>()
            {
                AddNode(0, DLP.Skin.Language.MainMenuPlayerSettingSystem,    "", DialogMenuType.SystemSettings),
                AddNode(0, DLP.Skin.Language.MainMenuPlayerSettingDownloads, "", DialogMenuType.DownloadSettings)
            };
            TreeNode system = new TreeNode(DLP.Skin.Language.MainMenuPlayerSettings, systemNodes.ToArray());
            // The settings root has its own Settings menu type, whereas the logs root below uses
            // Nop and only groups its entries.
            system.Tag = serializer.Serialize(new DialogMenuItem(0, "Settings", "", DialogMenuType.Settings));
            system.ImageIndex = 1;
            treeView.Nodes.Add(system);

            List<TreeNode> systemLogs = new List<TreeNode>()
            {
                AddNode(0, DLP.Skin.Language.MainMenuUserLogsSystem,  "", DialogMenuType.SystemLogs),
                AddNode(0, DLP.Skin.Language.MainMenuUserLogsDownloads,  "", DialogMenuType.DownloadLogs),
                AddNode(0, DLP.Skin.Language.MainMenuUserLogsConection,    "", DialogMenuType.ServerLogs),
                AddNode(0, DLP.Skin.Language.MainMenuUserLogsRemote, "", DialogMenuType.RemoteControlLogs)
            };
            // These system-wide logs are separate from each zone's Logs group, which lists only
            // that channel's playback and player logs.
            TreeNode logs = new TreeNode(DLP.Skin.Language.MainMenuPlayerLogs, systemLogs.ToArray());
            logs.Tag = serializer.Serialize(new DialogMenuItem(0, "Logs", "", DialogMenuType.Nop));
            logs.ImageIndex = 2;
            treeView.Nodes.Add(logs);

            // About is a leaf with no children.
            TreeNode about = new TreeNode(DLP.Skin.Language.MainMenuPlayerAbout);
            about.Tag = serializer.Serialize(new DialogMenuItem(0, "About", "", DialogMenuType.About));
            about.ImageIndex = 3;
            treeView.Nodes.Add(about);
            // Collapsing everything and then expanding the zones root leaves only zone names
            // visible. Expand opens just that node, so each zone's own entries stay collapsed.
            treeView.CollapseAll();
            zonz.Expand();
        }

        /// <summary>
        /// Builds a leaf node. The text serves both as the visible label and as the text field
        /// inside the serialized Tag.
        /// </summary>
        public TreeNode AddNode(int index, string text, string description, DialogMenuType menuType)
        {
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            TreeNode result = new TreeNode(text);
            DialogMenuItem item = new DialogMenuItem(index, text, description, menuType);
            result.Tag = serializer.Serialize(item);
            return result;
        }

        /// <summary>
        /// Same as the leaf overload, but the given children are attached in array order. Each call
        /// creates its own serializer.
        /// </summary>
        public TreeNode AddNode(int index, string text, string description, DialogMenuType menuType, TreeNode[] children)
        {
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            TreeNode result = new TreeNode(text, children);
            DialogMenuItem item = new DialogMenuItem(index, text, description, menuType);
            result.Tag = serializer.Serialize(item);
            return result;
        }
    }
}
