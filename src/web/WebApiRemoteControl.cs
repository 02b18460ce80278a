using System;
using System.Collections.Generic;
using System.Globalization;
using com.torrino.common;
using com.torrino.player;

namespace com.torrino.web
{
    /// <summary>
    /// Client of another player's remote-control server: every request is
    /// v1/remote/zone/{zone}/command/{command id}/{values...}/?apiKey=..., answered with the
    /// reply text of the command (JSON for lists and status, Base64 for artwork, "OK" when the
    /// command has no reply). BaseUrl is the player's address, set by the caller.
    /// </summary>
    public class WebApiRemoteControl : WebApiClientBase
    {
        private const string NoReply = "OK";

        public WebApiRemoteControl(WebApiClientConnectionSettings connectionSettings, SourceThread thread)
            : base(connectionSettings, thread)
        {
            Module = WebApiReferenceLibrary.RemoteControl.Url;
        }

        /// <summary>
        /// Status of a zone; the server answers the zone path without a command with its status.
        /// </summary>
        public ChannelStatus GetMusicZoneStatus(int channelIndex)
        {
            string resource = WebApiReferenceLibrary.RemoteControl.Method.GetMusicZoneStatus
                .Replace(WebApiReferenceLibrary.RemoteControl.Parameter.ZoneIndex, channelIndex.ToString());
            return Deserialize<ChannelStatus>(Request(WebApiReferenceLibrary.HttpMethod.GET, resource, string.Empty));
        }

        public string GetMusicEventArtwork(int channelIndex, string profileId)
        {
            return Command(channelIndex, PlayerCommands.SubmitEventArtwork, profileId);
        }

        public string GetMusicTrackArtwork(int channelIndex, string fileName)
        {
            return Command(channelIndex, PlayerCommands.SubmitArtwork, fileName);
        }

        public List<ZonePlaylist> GetMusicZonePlaylists(int channelIndex)
        {
            return Deserialize<List<ZonePlaylist>>(Command(channelIndex, PlayerCommands.SubmitEvents)) ?? new List<ZonePlaylist>();
        }

        public List<ZonePlaylist> GetUserZonePlaylists(int channelIndex)
        {
            return Deserialize<List<ZonePlaylist>>(Command(channelIndex, PlayerCommands.SubmitUserPlaylists)) ?? new List<ZonePlaylist>();
        }

        public List<ZonePlaylist> GetMusicZoneTimeTable(int channelIndex)
        {
            return Deserialize<List<ZonePlaylist>>(Command(channelIndex, PlayerCommands.SubmitTimeSlots)) ?? new List<ZonePlaylist>();
        }

        public List<PlayItemBase> GetMusicZonePlaylist(int channelIndex)
        {
            return Deserialize<List<PlayItemBase>>(Command(channelIndex, PlayerCommands.SubmitCurrentPlaylist)) ?? new List<PlayItemBase>();
        }

        public List<PlayItemBase> GetAdvertZonePlaylist(int channelIndex)
        {
            return Deserialize<List<PlayItemBase>>(Command(channelIndex, PlayerCommands.SubmitAdvertPlaylist)) ?? new List<PlayItemBase>();
        }

        /// <summary>
        /// The player's connection details and channels, or null when no player answers.
        /// </summary>
        public PlayerConnection GetRemoteChannels()
        {
            try
            {
                return Deserialize<PlayerConnection>(Command(0, PlayerCommands.RemoteChannels));
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("GetRemoteChannels " + ex.Message, LogMode.Verbose, _sourceThread);
                return null;
            }
        }

        /// <summary>
        /// Sends a command with its values (null values are left out) and ignores the reply.
        /// </summary>
        public void PostPlayerCommand(int channelIndex, PlayerCommands command, params object[] values)
        {
            Command(channelIndex, command, values);
        }

        private string Command(int channelIndex, PlayerCommands command, params object[] values)
        {
            string resource = WebApiReferenceLibrary.RemoteControl.Method.PostPlayerCommandWithParams
                .Replace(WebApiReferenceLibrary.RemoteControl.Parameter.ZoneIndex, channelIndex.ToString())
                .Replace(WebApiReferenceLibrary.RemoteControl.Parameter.CommandId, ((int)command).ToString());

            if (values != null)
            {
                foreach (object value in values)
                {
                    if (value != null)
                    {
                        resource += Uri.EscapeDataString(Convert.ToString(value, CultureInfo.InvariantCulture)) + "/";
                    }
                }
            }

            return Request(WebApiReferenceLibrary.HttpMethod.GET, resource + WebApiReferenceLibrary.ApiKeyQuery, string.Empty);
        }

        private static T Deserialize<T>(string json) where T : class
        {
            if (string.IsNullOrEmpty(json) || json == NoReply)
            {
                return null;
            }

            return new JavaScriptSerializer().Deserialize<T>(json);
        }
    }
}
