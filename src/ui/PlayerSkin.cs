/*
 * Defines the serializable shape of a player skin. PlayerLanguage holds a flat set of text
 * strings, and PlayerSkin combines one PlayerLanguage with an image seed, four font strings and
 * fourteen SkinColor slots. Both types are plain data contracts with only auto-properties, no
 * constructors and no logic, so their values arrive only through deserialization or direct
 * assignment. Each property is matched to the data by its DataMember name rather than its C# name,
 * so those quoted names act as the stored format and must stay in step with existing skin data.
 */
using System;
using com.torrino.drawing;
using com.torrino.device;
using System.Windows.Forms;
using EO.WebBrowser;
using com.torrino.player;
using System.Runtime.CompilerServices;


namespace com.torrino.ui {
    #region SKIN PACKAGING


        /// <summary>
        /// No Namespace is given, so XML output takes its contract namespace from the CLR namespace
        /// com.torrino.ui. Moving this class therefore changes its serialized identity even though
        /// Name stays PlayerLanguage. Attributes are written fully qualified because
        /// System.Runtime.Serialization is not imported in this file.
        /// </summary>
        [System.Runtime.Serialization.DataContract( Name="PlayerLanguage")]
        public class PlayerLanguage
        {
        
            #region INTERNAL PROPERTIES

                /// <summary>
                /// Data contract deserialization creates the object without running a constructor,
                /// so any entry missing from the source data leaves its string null rather than
                /// empty. Code that displays these values must allow for null.
                /// </summary>
                [System.Runtime.Serialization.DataMember(Name = "AppName")]
                public String AppName { get; set; }

                /// <summary>
                /// The contract name is GenericButtonOK while the property is GenericButtonOk.
                /// Matching is case-sensitive, so the uppercase K in the attribute must be kept for
                /// existing data to load into this property.
                /// </summary>
                [System.Runtime.Serialization.DataMember(Name = "GenericButtonOK")]
                public String GenericButtonOk { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "GenericButtonApply")]
                public String GenericButtonApply { get; set; }

                /// <summary>
                /// Renaming any property here does not affect stored data as long as its DataMember
                /// Name is left unchanged, because the name in the attribute is what the serializer
                /// reads and writes.
                /// </summary>
                [System.Runtime.Serialization.DataMember(Name = "GenericButtonCancel")]
                public String GenericButtonCancel { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "GenericButtonYes")]
                public String GenericButtonYes { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "GenericButtonNo")]
                public String GenericButtonNo { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "GenericButtonTest")]
                public String GenericButtonTest { get; set; }

                /// <summary>
                /// No Order is set on any member, so the serializer writes members alphabetically
                /// by contract name rather than in declaration order. Regrouping or moving these
                /// properties does not change the output.
                /// </summary>
                [System.Runtime.Serialization.DataMember(Name = "GenericQuestionCorrect")]
                public String GenericQuestionCorrect { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "GenericPleaseTryAgain")]
                public String GenericPleaseTryAgain { get; set; }

                /// <summary>
                /// Adding a caption means adding another property with its own DataMember. Older
                /// data without that entry still loads and simply leaves the new property null.
                /// </summary>
                [System.Runtime.Serialization.DataMember(Name = "GenericPlaylist")]
                public String GenericPlaylist { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "GenericNewPlaylist")]
                public String GenericNewPlaylist { get; set; }

                /// <summary>
                /// Two members with the same contract name make the data contract invalid, and
                /// serializing the type then throws. Each new Name here must be unique within the
                /// class.
                /// </summary>
                [System.Runtime.Serialization.DataMember(Name = "GenericTimed")]
                public String GenericTimed { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "GenericWarning")]
                public String GenericWarning { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "GenericPlayerRunning")]
                public String GenericPlayerRunning { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "GenericHeadingPlaylist")]
                public String GenericHeadingPlaylist { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "GenericHeadingTracks")]
                public String GenericHeadingTracks { get; set; }

                /// <summary>
                /// Values are assigned as they are: nothing here trims, limits length or rejects
                /// blank text, so whatever the skin data holds is what consumers receive.
                /// </summary>
                [System.Runtime.Serialization.DataMember(Name = "NotificationMinimise")]
                public String NotificationMinimise { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "PasswordCaption")]
                public String PasswordCaption { get; set; }

                /// <summary>
                /// This member holds text like every other member of the class and is serialized
                /// the same way, with no special handling for its content.
                /// </summary>
                [System.Runtime.Serialization.DataMember(Name = "Password")]
                public String Password { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "PasswordMismatch")]
                public String PasswordMismatch { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "InputBlankCaption")]
                public String InputBlankCaption { get; set; }

                /// <summary>
                /// The playlist strings from here to PlaylistPlayNext are independent members.
                /// Pairs such as shuffle and in order, or once and forever, are not tied together
                /// in code, so either one of a pair can be missing on its own.
                /// </summary>
                [System.Runtime.Serialization.DataMember(Name = "PlaylistInputHeading")]
                public String PlaylistInputHeading { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "PlaylistInputCaption")]
                public String PlaylistInputCaption { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "PlaylistNeedsMusicCaption")]
                public String PlaylistNeedsMusicCaption { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "PlaylistPlayShuffle")]
                public String PlaylistPlayShuffle { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "PlaylistPlayInOrder")]
                public String PlaylistPlayInOrder { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "PlaylistPlayOnce")]
                public String PlaylistPlayOnce { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "PlaylistPlayForever")]
                public String PlaylistPlayForever { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "PlaylistPlayNow")]
                public String PlaylistPlayNow { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "PlaylistPlayNext")]
                public String PlaylistPlayNext { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "RegistrationHeading")]
                public String RegistrationHeading { get; set; }

                /// <summary>
                /// The three install-code results, in use, disabled and invalid, are separate
                /// strings, and nothing in this class maps a registration status to its text.
                /// </summary>
                [System.Runtime.Serialization.DataMember(Name = "RegistrationEnterInstallCode")]
                public String RegistrationEnterInstallCode { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "RegistrationInstallCodeInUse")]
                public String RegistrationInstallCodeInUse { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "RegistrationInstallCodeDisabled")]
                public String RegistrationInstallCodeDisabled { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "RegistrationInstallCodeInvalid")]
                public String RegistrationInstallCodeInvalid { get; set; }

                /// <summary>
                /// Settings captions are grouped by prefix into player, playlist, system and
                /// downloads sections. The prefix appears in both the property and the contract
                /// name, so a caption absent from the data can be traced by searching the same text
                /// on both sides.
                /// </summary>
                [System.Runtime.Serialization.DataMember(Name = "SettingsPlayerTitle")]
                public String SettingsPlayerTitle { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "SettingsPlayerSoundCard")]
                public String SettingsPlayerSoundCard { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "SettingsPlayerSoundBalance")]
                public String SettingsPlayerSoundBalance { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "SettingsPlayerCrossfade")]
                public String SettingsPlayerCrossfade { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "SettingsPlayerAutoCrossfade")]
                public String SettingsPlayerAutoCrossfade { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "SettingsPlayerAdvertBoost")]
                public String SettingsPlayerAdvertBoost { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "SettingsPlayerGraphicsCard")]
                public String SettingsPlayerGraphicsCard { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "SettingsPlayerGraphicsOutput")]
                public String SettingsPlayerGraphicsOutput { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "SettingsPlayerGraphicsMode")]
                public String SettingsPlayerGraphicsMode { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "SettingsPlayerGraphicsModeChangedCaption")]
                public String SettingsPlayerGraphicsModeChangedCaption { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "SettingsPlayerAutoBlend")]
                public String SettingsPlayerAutoBlend { get; set; }

                /// <summary>
                /// Here too the contract name differs in case from the property: the data uses
                /// HWAcceleration while the property uses HwAcceleration, and the spelling in the
                /// attribute is the one to keep.
                /// </summary>
                [System.Runtime.Serialization.DataMember(Name = "SettingsPlayerHWAcceleration")]
                public String SettingsPlayerHwAcceleration { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "SettingsPlaylistTitle")]
                public String SettingsPlaylistTitle { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "SettingsPlaylistMode")]
                public String SettingsPlaylistMode { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "SettingsPlaylistArtistCollision")]
                public String SettingsPlaylistArtistCollision { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "SettingsPlaylistTrackCollision")]
                public String SettingsPlaylistTrackCollision { get; set; }

                /// <summary>
                /// The default and auto collision tips load independently, so a skin can supply one
                /// and leave the other null.
                /// </summary>
                [System.Runtime.Serialization.DataMember(Name = "SettingsPlaylistCollisionTipDefault")]
                public String SettingsPlaylistCollisionTipDefault { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "SettingsPlaylistCollisionTipAuto")]
                public String SettingsPlaylistCollisionTipAuto { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "SettingsSystemService")]
                public String SettingsSystemService { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "SettingsSystemStartup")]
                public String SettingsSystemStartup { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "SettingsSystemRemote")]
                public String SettingsSystemRemote { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "SettingsSystemPassword")]
                public String SettingsSystemPassword { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "SettingsSystemConfirmPassword")]
                public String SettingsSystemConfirmPassword { get; set; }

                /// <summary>
                /// Although their names mention days, hours and a proxy, these are strings like the
                /// rest, and nothing in this class parses them.
                /// </summary>
                [System.Runtime.Serialization.DataMember(Name = "SettingsDownloadsDaysAllowed")]
                public String SettingsDownloadsDaysAllowed { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "SettingsDownloadsHoursAllowed")]
                public String SettingsDownloadsHoursAllowed { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "SettingsDownloadsProxyServer")]
                public String SettingsDownloadsProxyServer { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "SettingsDownloadsProxyUser")]
                public String SettingsDownloadsProxyUser { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "SettingsDownloadsProxyPassword")]
                public String SettingsDownloadsProxyPassword { get; set; }

                /// <summary>
                /// MainMenuUser captions are flat strings with no grouping object. Log entries such
                /// as Playback, System and Downloads are separate members rather than a nested logs
                /// contract, so the data lists them at the same level as every other caption.
                /// </summary>
                [System.Runtime.Serialization.DataMember(Name = "MainMenuUserPlaylists")]
                public String MainMenuUserPlaylists { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "MainMenuUserTimeTable")]
                public String MainMenuUserTimeTable { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "MainMenuUserFavourite")]
                public String MainMenuUserFavourite { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "MainMenuUserDisabled")]
                public String MainMenuUserDisabled { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "MainMenuUserLogsPlayback")]
                public String MainMenuUserLogsPlayback { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "MainMenuUserLogsSystem")]
                public String MainMenuUserLogsSystem { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "MainMenuUserLogsDownloads")]
                public String MainMenuUserLogsDownloads { get; set; }

                /// <summary>
                /// The contract name MainMenuUserLogsConection matches the property exactly. Stored
                /// data must use that exact spelling, and changing it in the attribute would stop
                /// existing entries from loading.
                /// </summary>
                [System.Runtime.Serialization.DataMember(Name = "MainMenuUserLogsConection")]
                public String MainMenuUserLogsConection { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "MainMenuUserLogsRemote")]
                public String MainMenuUserLogsRemote { get; set; }

                /// <summary>
                /// The MainMenuPlayer members and the MainMenuUser members above share words such
                /// as TimeTable but have distinct contract names. Each set therefore loads as
                /// separate values, and one never falls back to the other.
                /// </summary>
                [System.Runtime.Serialization.DataMember(Name = "MainMenuPlayerPlaylist")]
                public String MainMenuPlayerPlaylist { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "MainMenuPlayerAdverts")]
                public String MainMenuPlayerAdverts { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "MainMenuPlayerTimeTable")]
                public String MainMenuPlayerTimeTable { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "MainMenuPlayerEvents")]
                public String MainMenuPlayerEvents { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "MainMenuPlayerDiscover")]
                public String MainMenuPlayerDiscover { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "MainMenuPlayerDownloads")]
                public String MainMenuPlayerDownloads { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "MainMenuPlayerUser")]
                public String MainMenuPlayerUser { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "MainMenuPlayerSettings")]
                public String MainMenuPlayerSettings { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "MainMenuPlayerLogs")]
                public String MainMenuPlayerLogs { get; set; }

                /// <summary>
                /// Singular and plural forms are separate members, so the data must supply both,
                /// and no count-based choice between them is made in this class.
                /// </summary>
                [System.Runtime.Serialization.DataMember(Name = "MainMenuPlayerZone")]
                public String MainMenuPlayerZone { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "MainMenuPlayerZones")]
                public String MainMenuPlayerZones { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "MainMenuPlayerSettingSystem")]
                public String MainMenuPlayerSettingSystem { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "MainMenuPlayerSettingDownloads")]
                public String MainMenuPlayerSettingDownloads { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "MainMenuPlayerSettingRemote")]
                public String MainMenuPlayerSettingRemote { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "MainMenuPlayerAbout")]
                public String MainMenuPlayerAbout { get; set; }

                /// <summary>
                /// Context menu captions run from here to ContextMenuDiscoverServiceResume. Like
                /// every member in this class they are optional in the data, because no DataMember
                /// sets IsRequired.
                /// </summary>
                [System.Runtime.Serialization.DataMember(Name = "ContextMenuDownloads")]
                public String ContextMenuDownloads { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "ContextMenuCheckinTest")]
                public String ContextMenuCheckinTest { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "ContextMenuDownloadUpdates")]
                public String ContextMenuDownloadUpdates { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "ContextMenuDownloadConfiguration")]
                public String ContextMenuDownloadConfiguration { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "ContextMenuTools")]
                public String ContextMenuTools { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "ContextMenuPlayerSettings")]
                public String ContextMenuPlayerSettings { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "ContextMenuPlaylistSetting")]
                public String ContextMenuPlaylistSetting { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "ContextMenuGeneralSettings")]
                public String ContextMenuGeneralSettings { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "ContextMenuDownloadSettings")]
                public String ContextMenuDownloadSettings { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "ContextMenuHelp")]
                public String ContextMenuHelp { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "ContextMenuAbout")]
                public String ContextMenuAbout { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "ContextMenuExit")]
                public String ContextMenuExit { get; set; }

                /// <summary>
                /// The four shuffle captions, plain, by artist and by tempo in both directions, are
                /// stored as separate strings, and nothing here links them to a sort order.
                /// </summary>
                [System.Runtime.Serialization.DataMember(Name = "ContextMenuShuffle")]
                public String ContextMenuShuffle { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "ContextMenuShuffleArtist")]
                public String ContextMenuShuffleArtist { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "ContextMenuShuffleTempoLowHigh")]
                public String ContextMenuShuffleTempoLowHigh { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "ContextMenuShuffleTempoHighLow")]
                public String ContextMenuShuffleTempoHighLow { get; set; }

                /// <summary>
                /// The play, rate and playlist action captions from here down are separate strings.
                /// Pairs like PlayTrack and PlayTrackNext share no code, so changing one leaves the
                /// other untouched.
                /// </summary>
                [System.Runtime.Serialization.DataMember(Name = "ContextMenuPlayTrack")]
                public String ContextMenuPlayTrack { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "ContextMenuPlayTrackNext")]
                public String ContextMenuPlayTrackNext { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "ContextMenuResumeTimeTable")]
                public String ContextMenuResumeTimeTable { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "ContextMenuPreviewTrack")]
                public String ContextMenuPreviewTrack { get; set; }

                /// <summary>
                /// Favourite, disable and normal rating captions are three strings with no enum
                /// behind them in this class, so adding a rating level means adding a member here.
                /// </summary>
                [System.Runtime.Serialization.DataMember(Name = "ContextMenuRateFavourite")]
                public String ContextMenuRateFavourite { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "ContextMenuRateDisable")]
                public String ContextMenuRateDisable { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "ContextMenuRateNormal")]
                public String ContextMenuRateNormal { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "ContextMenuPlayPlaylist")]
                public String ContextMenuPlayPlaylist { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "ContextMenuRemovePlaylist")]
                public String ContextMenuRemovePlaylist { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "ContextMenuPlayPlaylistNext")]
                public String ContextMenuPlayPlaylistNext { get; set; }

                /// <summary>
                /// The library load and sort captions are parallel sets over style, era and tempo;
                /// sorting adds artist and title, and loading adds All. Each is its own member, so
                /// a new criterion needs members added to both sets if both menus should offer it.
                /// </summary>
                [System.Runtime.Serialization.DataMember(Name = "ContextMenuLibraryLoadAll")]
                public String ContextMenuLibraryLoadAll { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "ContextMenuLibraryLoadStyles")]
                public String ContextMenuLibraryLoadStyles { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "ContextMenuLibraryLoadEra")]
                public String ContextMenuLibraryLoadEra { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "ContextMenuLibraryLoadTempo")]
                public String ContextMenuLibraryLoadTempo { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "ContextMenuSortArtist")]
                public String ContextMenuSortArtist { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "ContextMenuSortTitle")]
                public String ContextMenuSortTitle { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "ContextMenuSortStyle")]
                public String ContextMenuSortStyle { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "ContextMenuSortEra")]
                public String ContextMenuSortEra { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "ContextMenuSortTempo")]
                public String ContextMenuSortTempo { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "ContextMenuSaveMusicToPlaylist")]
                public String ContextMenuSaveMusicToPlaylist { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "ContextMenuLanguage")]
                public String ContextMenuLanguage { get; set; }

                /// <summary>
                /// Only English and Chinese have language captions. The class holds no list of
                /// languages, so adding another language to this menu needs a new member with its
                /// own contract name.
                /// </summary>
                [System.Runtime.Serialization.DataMember(Name = "ContextMenuLanguageEnglish")]
                public String ContextMenuLanguageEnglish { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "ContextMenuLanguageChinese")]
                public String ContextMenuLanguageChinese { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "ContextMenuDiscoverRemoveItem")]
                public String ContextMenuDiscoverRemoveItem { get; set; }

                /// <summary>
                /// As with the other contract names, the Remmove spelling here is the key in stored
                /// data, so it must stay as written while existing skin data uses it.
                /// </summary>
                [System.Runtime.Serialization.DataMember(Name = "ContextMenuDiscoverRemmoveAll")]
                public String ContextMenuDiscoverRemmoveAll { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "ContextMenuDiscoverServicePause")]
                public String ContextMenuDiscoverServicePause { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "ContextMenuDiscoverServiceResume")]
                public String ContextMenuDiscoverServiceResume { get; set; }

                /// <summary>
                /// DiscoverClearRequests is the last caption member. Entries in the data with no
                /// matching member here are dropped on read, so they are lost if the object is
                /// written back.
                /// </summary>
                [System.Runtime.Serialization.DataMember(Name = "DiscoverClearRequests")]
                public String DiscoverClearRequests { get; set; }

            #endregion

        }

    

        // SKIN SERIALIZED OBJECT

        [System.Runtime.Serialization.DataContract(Name="PlayerSkin")]
        public class PlayerSkin
        {
        
            #region INTERNAL PROPERTIES

                /// <summary>
                /// Language is a nested PlayerLanguage contract serialized as one child object. If
                /// the skin data has no Language entry it stays null, so this property must be
                /// checked before any caption is read through it.
                /// </summary>
                [System.Runtime.Serialization.DataMember(Name = "Language")]
                public PlayerLanguage Language { get; set; }

                /// <summary>
                /// ImageSeed is kept as an opaque string that this class neither parses nor
                /// validates.
                /// </summary>
                [System.Runtime.Serialization.DataMember(Name = "ImageSeed")]
                public String ImageSeed { get; set; }

                /// <summary>
                /// The four font members are plain strings whose format is not checked here.
                /// Nothing in this class parses them, so a malformed value passes through
                /// deserialization without error.
                /// </summary>
                [System.Runtime.Serialization.DataMember(Name = "FontHeading1")]
                public String FontHeading1 { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "FontTitle1")]
                public String FontTitle1 { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "FontBody1")]
                public String FontBody1 { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "FontButton1")]
                public String FontButton1 { get; set; }

                /// <summary>
                /// Each color slot is a nested com.torrino.drawing.SkinColor contract. That type
                /// must itself be serializable for a PlayerSkin to load, and a missing entry leaves
                /// the slot at the default value of SkinColor.
                /// </summary>
                [System.Runtime.Serialization.DataMember(Name = "BackgroundColor1")]
                public com.torrino.drawing.SkinColor BackgroundColor1 { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "BackgroundControlColor1")]
                public com.torrino.drawing.SkinColor BackgroundControlColor1 { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "ButtonBackgroundColor1")]
                public com.torrino.drawing.SkinColor ButtonBackgroundColor1 { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "ButtonBackgroundColor2")]
                public com.torrino.drawing.SkinColor ButtonBackgroundColor2 { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "ButtonForegroundColor1")]
                public com.torrino.drawing.SkinColor ButtonForegroundColor1 { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "ButtonForegroundColor2")]
                public com.torrino.drawing.SkinColor ButtonForegroundColor2 { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "HighlightColor1")]
                public com.torrino.drawing.SkinColor HighlightColor1 { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "TextColor1")]
                public com.torrino.drawing.SkinColor TextColor1 { get; set; }

                /// <summary>
                /// The numeric suffixes only tell slots apart. Colors are separate properties
                /// rather than a list, so a further button or text color requires a new property
                /// and contract name.
                /// </summary>
                [System.Runtime.Serialization.DataMember(Name = "TextColor2")]
                public com.torrino.drawing.SkinColor TextColor2 { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "TextColor3")]
                public com.torrino.drawing.SkinColor TextColor3 { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "TextColor4")]
                public com.torrino.drawing.SkinColor TextColor4 { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "TextColor5")]
                public com.torrino.drawing.SkinColor TextColor5 { get; set; }

                [System.Runtime.Serialization.DataMember(Name = "TextShadow1")]
                public com.torrino.drawing.SkinColor TextShadow1 { get; set; }

                /// <summary>
                /// Apart from its name, this slot is stored exactly like the other color slots,
                /// with no extra handling in this class.
                /// </summary>
                [System.Runtime.Serialization.DataMember(Name = "OverlayTransparent1")]
                public com.torrino.drawing.SkinColor OverlayTransparent1 { get; set; }

            #endregion

        }


    #endregion
}
