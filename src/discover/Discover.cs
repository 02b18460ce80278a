/*
 * Holds the app-wide state and settings of a music-request client as static members, and supplies
 * its skins, localized text, storage paths, service paths and request checks. RootPath must be set
 * before SetEnvironment runs or any path property is read, because both join it into every local
 * path. One of the Set...Skin methods must run before any member that reads Skin or Skin.Language,
 * or those members throw NullReferenceException. Other code fills shared state such as
 * CurrentMusicZones, CurrentSnapshot, CurrentSearchSnapshot and CurrentStyle, which the
 * validation, playlist-view and search helpers then read. CreateJukeboxUserId stores the user id
 * that ValidateRequest uses to count this user's queued tracks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

using com.torrino.common;
using com.torrino.drawing;
using com.torrino.utilities;
using com.torrino.web;

namespace com.torrino.discover
{
    /// <summary>
    /// A static class, so every field and property here is one process-wide value. Any member can
    /// be read or overwritten from anywhere, and the order in which callers set them decides what
    /// the helpers below return.
    /// </summary>
    public static class Discover
    {
        /// <summary>
        /// Stays null until the host assigns it. Path.Combine throws ArgumentNullException on a
        /// null argument, so reading any of the path properties, or calling SetEnvironment (which
        /// reads TempDownloadPath), fails until this is set.
        /// </summary>
        public static string RootPath;
        public static string AppName = "Discover Music";

        #region SKIN

        /// <summary>
        /// Read by FormatSocialMessage. When this or its PropertyName is null, that method returns
        /// an empty string instead of a message.
        /// </summary>
        public static Property CurrentProperty { get; set; }
        /// <summary>
        /// Indexed by ValidateZoneSelectionDisplayErrors. When the list is null, that method
        /// reports the zone as unavailable instead of throwing.
        /// </summary>
        public static List<MusicZone> CurrentMusicZones { get; set; }
        public static bool AutoSkipSingleZone { get; set; }
        public static bool AutoSuggestLocation { get; set; }
        public static bool ShowLoadingOnNowPlaying { get; set; }
        public static int CurrentZoneSelected { get; set; }
        /// <summary>
        /// Set to false and then back to true by ValidateZoneSelectionDisplayErrors for read-only
        /// and non-interactive playlist zones. It therefore only reflects the zone most recently
        /// checked.
        /// </summary>
        public static bool CurrentZoneReadOnly { get; set; }

        /// <summary>
        /// Overwritten by ValidateZoneSelectionDisplayErrors from the chosen zone's
        /// TrackArtworkDisplayTypeId. This happens before the interactivity check, so it changes
        /// even when that zone is then refused.
        /// </summary>
        public static int CurrentZoneArtworkStyleId { get; set; }
        public const int SleepModeSnapShotTimeOut = 600;
        public static int JukeboxId = 4;
        public static string JukeboxLanguage = "en";
        public static int JukeboxLanguageId = 1;
        public static int JukeboxPollInterval = 10;
        /// <summary>
        /// Zero until CreateJukeboxUserId succeeds. While it is zero, ValidateRequest's per-user
        /// count never grows, because only queued tracks with a non-zero RequestedDiscoverUserId
        /// reach the comparison with this id.
        /// </summary>
        public static int JukeboxUserId;

        public static string JukeboxUserName = "";
        public static string JukeboxPassword = "";
        /// <summary>
        /// Starts as Android. SetEnvironment overwrites it only for the Android and Ios cases and
        /// leaves it unchanged for any other platform value.
        /// </summary>
        public static SupportedPlatforms CurrentPlatform = SupportedPlatforms.Android;
        /// <summary>
        /// Four separate ServerTransaction instances are created once, when the class is first
        /// used, and are shared by all callers for the life of the process.
        /// </summary>
        public static ServerTransaction TransactionDownload = new ServerTransaction();
        public static ServerTransaction TransactionRating = new ServerTransaction();
        public static ServerTransaction TransactionRequest = new ServerTransaction();
        public static ServerTransaction TransationMode = new ServerTransaction();

        public static List<Property> CurrentProperties { get; set; }
        /// <summary>
        /// The playlist snapshot read by ValidateRequest and ViewTracks. Both treat a null
        /// snapshot, or one with null SnapshotTracks, as having nothing to check or show.
        /// </summary>
        public static MusicZonePlaylistSnapshot CurrentSnapshot { get; set; }
        public static string LastPlaylistName { get; set; }

        public static com.torrino.drawing.ImageQuality ArtworkQuality = drawing.ImageQuality.High;

        /// <summary>
        /// Null until SetDefaultSkin, SetWalkaboutSkin, SetClarendonSkin or SetViceRoySkin runs.
        /// Each of them replaces the whole object, so values assigned to an earlier skin are lost.
        /// </summary>
        public static DiscoverSkin Skin { get; set; }

        /// <summary>
        /// File names used inside a brand folder. BrandSkin, BrandImage and BrandImageBack append
        /// them to that folder's relative path.
        /// </summary>
        public const string BRAND_IMAGE_TOP = "top.png";
        public const string BRAND_IMAGE_BACK = "back.png";
        public const string BRAND_SKIN_FILE = "brand.json";
        public const string BRAND_SKIN_SEED = "seed.txt";
        public const string BRAND_TRACK_ARTWORK_SEED = "trackartworkseed.txt";
        public const string BRAND_STYLE_ARTWORK_SEED = "styleartworkseed.txt";
        public const string BRAND_SKIN_FONT1 = "font1.ttf";
        public const string BRAND_SKIN_FONT2 = "font2.ttf";
        public const string BRAND_SKIN_FONT3 = "font3.ttf";
        public const string BRAND_SKIN_FONT4 = "font4.ttf";
        /// <summary>
        /// FullGenreImageUrl puts the prefix and suffix around the genre number. For example, genre
        /// 12 gives a file name of style_12.png.
        /// </summary>
        public const string GenreArtworkPrefix = "style_";
        public const string GenreArtworkSuffix = ".png";
        public const int GENRE_ID_LOAD_ALL = -100;

        /// <summary>
        /// Codes returned by LanguageCode. English doubles as the fallback for any language without
        /// its own case.
        /// </summary>
        private const string English = "en";
        private const string ChineseSimplified = "zh_hans";
        private const string ChineseTraditional = "zh_hant";
        private const string French = "fr";
        private const string German = "de";
        private const string Japanese = "ja";
        private const string Spanish = "es";

 

        /// <summary>
        /// Maps a CompatibleLanguage to its code string. Any value not listed below, English
        /// included, falls to the default branch and gives "en", so the method never returns null.
        /// </summary>
        public static string LanguageCode(CompatibleLanguage language)
        {
            switch (language)
            {
                case CompatibleLanguage.ChineseSimplified:
                    return ChineseSimplified;
                case CompatibleLanguage.ChineseTraditional:
                    return ChineseTraditional;
                case CompatibleLanguage.French:
                    return French;
                case CompatibleLanguage.German:
                    return German;
                case CompatibleLanguage.Japanese:
                    return Japanese;
                case CompatibleLanguage.Spanish:
                    return Spanish;
                default:
                    return English;
            }
        }

        /// <summary>
        /// Builds the baseline skin: a dark background, white text and buttons in two close shades,
        /// image and artwork seeds of "0", and queue limits of 10 tracks per user and 15 per zone.
        /// Because MaxTrackPerZone is non-zero, ValidateRequest never uses its fallback zone limit
        /// with this skin.
        /// </summary>
        private static DiscoverSkin DefaultSkin()
        {
            try
            {
                // The braces after this line are only a plain scope block, not an object
                // initializer, so each assignment inside runs as an ordinary statement on d.
                DiscoverSkin d = new DiscoverSkin();
                {
                    d.ImageSeed = "0";
                    d.TrackArtworkSeed = "0";
                    d.StyleArtworkSeed = "0";
                    d.ButtonBackgroundColor1 = new SkinColor(50, 182, 160, 255);
                    d.ButtonBackgroundColor2 = new SkinColor(50, 182, 145, 255);
                    d.ButtonForegroundColor1 = new SkinColor(255, 255, 255, 255);
                    d.ButtonForegroundColor2 = new SkinColor(255, 255, 255, 255);
                    d.BackgroundColor1 = new SkinColor(25, 25, 25, 255);
                    d.HighlightColor1 = new SkinColor(255, 255, 255, 255);
                    d.FontHeading1 = "Helvetica";
                    d.FontTitle1 = "Helvetica-Light";
                    d.FontBody1 = "Helvetica-Light";
                    d.FontButton1 = "Helvetica-Bold";
                    d.TextColor1 = new SkinColor(255, 255, 255, 255);
                    d.TextColor2 = new SkinColor(250, 250, 250, 250);
                    d.TextColor3 = new SkinColor(250, 250, 250, 250);
                    d.TextColor4 = new SkinColor(250, 250, 250, 250);
                    d.TextColor5 = new SkinColor(250, 250, 250, 250);
                    d.TextShadow1 = new SkinColor(0, 0, 0, 255);
                    d.OverlayTransparent1 = new SkinColor(14, 14, 14, 120);
                    d.ShowRequestInfoButton = true;
                    d.ShowRequestPreviewButton = true;
                    d.ShowDetailsTextOnNowPlaying = true;
                    d.MaxTrackPerUser = 10;
                    d.MaxTrackPerZone = 15;
                    d.BrandUrl1 = "https://www.player.example";
                    d.BrandHashTag1 = "#zendera";
                }
                // The skin is returned without any Language. SetDefaultSkin attaches one right
                // after this call.
                return d;
            }
            catch (Exception ex)
            {
                // On any exception the error is written to the console and a fresh DiscoverSkin is
                // returned. Callers then get the default values of the DiscoverSkin type instead
                // of the values assigned above.
                Console.WriteLine("Error creating Default Discover Skin " + ex);
                return new DiscoverSkin();
            }

        }

        /// <summary>
        /// Builds the text table for a language. Only the two Chinese variants have their own text;
        /// French, German, Japanese, Spanish, English and any other value all get the English table
        /// from the default branch, even though LanguageCode has codes for some of those languages.
        /// </summary>
        private static DiscoverLanguage DefaultSkinLanugage(CompatibleLanguage language)
        {
            try
            {
                switch (language)
                {
                    case CompatibleLanguage.ChineseSimplified:
                        // Simplified Chinese table. It assigns the same set of properties as the
                        // English default, so all three tables fill the same fields.
                        return
                            new DiscoverLanguage()
                            {
                                AppName = "Discover 音乐",
                                LocationButtonImHere = "我在这",
                                LocationButtonTryAgain = "再试一次",
                                LocationTextOffline = "离线",
                                LocationTextOnline = "线上",

                                NowPlayingPrevious = "以前",
                                NowPlayingRejected = "拒绝",
                                NowPlayingTextNowPlaying = "现在正在播放",
                                NowPlayingTextUpNext = "即将播放",
                                NowPlayingSearch = "搜索",
                                AcceptedMessageGeneric = "接受",
                                RejectionMessageGenericRejected = "拒绝",
                                RejectionMessageAlreadyRequested = "已经要求曲目",
                                RejectionMessageCurrentlyPlaying = "目前正在播放曲目",
                                RejectionMessageFailedCollision = "请求的曲目已经播放过，请再试一次。",
                                RejectionMessageTrackMissingCollection = "请求的曲目不可用，请重试。",
                                RejectionMessageTrackMissingFile = "请求的曲目不可用，请重试。",
                                RejectionMessageUserRejected = "本地用户拒绝了您的曲目。",
                                RejectionMessagePlayingNow = "抱歉，该曲目目前正在播放。",
                                RejectionMessagePlayingNext = "抱歉，该曲目下一首在播放。",
                                RejectionMessageQueueFull = "抱歉播放队列已满，请在下一首曲目后重试。",
                                RejectionMessageUserDisabled = "本地用户已禁用此曲目。",
                                RequestButtonBuy = "信息",
                                RequestButtonPreview = "预览",
                                RequestButtonPreviewStop = "中止",
                                RequestButtonRequest = "请求",
                                RequestHeaderRate = "曲目评分",
                                RequestHeaderTitle = "要求曲目",
                                GenreButtonAllMusic = "全部曲目",
                                ServiceMessageConnectionFailed = "连接失败重试...",
                                ServiceMessageNoInternet = "没有互联网。",
                                ServiceMessageNoLink = "找不到iTunes链接。",
                                ServiceMessageNoPropertiesFound = "找不到您附近的音乐播放器。",
                                ServiceMessageRequestAccepted = "您的曲目已被录取并将播放。",
                                ServiceMessageRequestRejected = "抱歉，我们暂时无法播放您的曲目，请稍后再试。",
                                ServiceMessageRequestRejectedGeneric = "抱歉，我们暂时无法播放您的曲目，请稍后再试。",
                                ZoneInteractivityMessageGeneral = "无法连接到请求的区域。",
                                ZoneInteractivityMessageOffline = "该区域已离线，请稍后再试。",
                                ZoneInteractivityMessageSuspended = "请求的区域已被暂停。",
                                ZoneInteractivityMessageZoneUnavailable = "请求的区域不可用",
                                AppGenericOK = "OK",
                                AppGenericCancel = "取消",
                                AppGenericConnecting = "连接中...",
                                AppGenericLoading = "载入中...",
                                AppGenericRating = "评分中...",
                                AppGenericRequesting = "请求中...",
                                AppInitCheckNetwork = "检查网络",
                                AppInitCheckDisk = "检查磁盘空间",
                                AppInitCheckLogin = "检查登录",
                                AppInitCheckLocation = "检查位置...",
                                AppInitCheckResult = "检查结果...",
                                AppInitCheckResultError = "对不起您附近没有找到任何地点。",
                                AppInitCheckNetworkError = "此应用程序需要访问互联网，请确保您有WiFi或移动数据连接。",
                                AppInitCheckDiskError = "此应用程序需要一些磁盘空间来缓存图像，请确保您有足够的可用空间并重试。",
                                AppInitCheckLoginError = "此应用程序无法创建您的帐户请按此按钮再试一次。",
                                AppInitCheckLocationError = "此应用程序需要知道您的位置，请确保启用位置服务。"
                            };

                    // Traditional Chinese table, with the same set of properties as the other two.
                    case CompatibleLanguage.ChineseTraditional:
                        return
                            new DiscoverLanguage()
                            {
                                AppName = "Discover 音樂",
                                LocationButtonImHere = "我在這",
                                LocationButtonTryAgain = "再試一次",
                                LocationTextOffline = "離線",
                                LocationTextOnline = "線上",

                                NowPlayingPrevious = "以前",
                                NowPlayingRejected = "拒絕",
                                NowPlayingTextNowPlaying = "現在正在播放",
                                NowPlayingTextUpNext = "即將播放",
                                NowPlayingSearch = "搜索",
                                AcceptedMessageGeneric = "接受",
                                RejectionMessageGenericRejected = "拒绝",
                                RejectionMessageAlreadyRequested = "已經要求曲目",
                                RejectionMessageCurrentlyPlaying = "目前正在播放曲目",
                                RejectionMessageFailedCollision = "請求的曲目已經播放過，請再試一次。",
                                RejectionMessageTrackMissingCollection = "請求的曲目不可用，請重試。",
                                RejectionMessageTrackMissingFile = "請求的曲目不可用，請重試。",
                                RejectionMessageUserRejected = "本地用戶拒絕了您的曲目。",
                                RejectionMessagePlayingNow = "抱歉，該曲目目前正在播放。",
                                RejectionMessagePlayingNext = "抱歉，該曲目下一首在播放。",
                                RejectionMessageQueueFull = "抱歉播放隊列已滿，請在下一首曲目後重試。",
                                RejectionMessageUserDisabled = "本地用戶已禁用此曲目。",
                                RequestButtonBuy = "信息",
                                RequestButtonPreview = "預覽",
                                RequestButtonPreviewStop = "中止",
                                RequestButtonRequest = "請求",
                                RequestHeaderRate = "曲目評分",
                                RequestHeaderTitle = "要求曲目",
                                GenreButtonAllMusic = "全部曲目",
                                ServiceMessageConnectionFailed = "连接失败重试...",
                                ServiceMessageNoInternet = "沒有互聯網。",
                                ServiceMessageNoLink = "找不到iTunes鏈接。",
                                ServiceMessageNoPropertiesFound = "找不到您附近的音樂播放器。",
                                ServiceMessageRequestAccepted = "您的曲目已被錄取並將播放。",
                                ServiceMessageRequestRejected = "抱歉，我們暫時無法播放您的曲目，請稍後再試。",
                                ServiceMessageRequestRejectedGeneric = "抱歉，我們暫時無法播放您的曲目，請稍後再試。",
                                ZoneInteractivityMessageGeneral = "無法連接到請求的區域。",
                                ZoneInteractivityMessageOffline = "該區域已離線，請稍後再試。",
                                ZoneInteractivityMessageSuspended = "請求的區域已被暫停。",
                                ZoneInteractivityMessageZoneUnavailable = "請求的區域不可用",
                                AppGenericOK = "OK",
                                AppGenericCancel = "取消",
                                AppGenericConnecting = "連接中...",
                                AppGenericLoading = "載入中...",
                                AppGenericRating = "評分中...",
                                AppGenericRequesting = "請求中...",
                                AppInitCheckNetwork = "檢查網絡",
                                AppInitCheckDisk = "檢查磁盤空間",
                                AppInitCheckLogin = "檢查登錄",
                                AppInitCheckLocation = "檢查位置...",
                                AppInitCheckResult = "檢查結果...",
                                AppInitCheckResultError = "對不起您附近沒有找到任何地點。",
                                AppInitCheckNetworkError = "此應用程序需要訪問互聯網，請確保您有WiFi或移動數據連接。",
                                AppInitCheckDiskError = "此應用程序需要一些磁盤空間來緩存圖像，請確保您有足夠的可用空間並重試。",
                                AppInitCheckLoginError = "此應用程序無法創建您的帳戶請按此按鈕再試一次。",
                                AppInitCheckLocationError = "此應用程序需要知道您的位置，請確保啟用位置服務。"
                            };
                    // The English table, used for every language that lacks its own case.
                    // SetClarendonSkin and SetViceRoySkin ask for it explicitly.
                    default:
                        return
                            new DiscoverLanguage()
                            {
                                AppName = "Discover Music",
                                LocationButtonImHere = "I'M HERE",
                                LocationButtonTryAgain = "TRY AGAIN",
                                LocationTextOffline = "Offline",
                                LocationTextOnline = "Online",

                                NowPlayingPrevious = "PREVIOUS",
                                NowPlayingRejected = "REJECTED",
                                NowPlayingTextNowPlaying = "NOW PLAYING",
                                NowPlayingTextUpNext = "UP NEXT",
                                NowPlayingSearch = "SEARCH",
                                AcceptedMessageGeneric = "Accepted",
                                RejectionMessageGenericRejected = "Rejected",
                                RejectionMessageAlreadyRequested = "Track already requested",
                                RejectionMessageCurrentlyPlaying = "Track is currently playing",
                                RejectionMessageFailedCollision = "The requested track has played previously, please try again.",
                                RejectionMessageTrackMissingCollection = "The requested track is unavailable, please try again.",
                                RejectionMessageTrackMissingFile = "The requested track is unavailable, please try again.",
                                RejectionMessageUserRejected = "The local user has rejected your track.",
                                RejectionMessagePlayingNow = "Sorry that track is currently playing.",
                                RejectionMessagePlayingNext = "Sorry that track is playing next.",
                                RejectionMessageQueueFull = "Sorry play queue is full, please try again after the next track.",
                                RejectionMessageUserDisabled = "The local user has disabled this track.",
                                RequestButtonBuy = "INFORMATION",
                                RequestButtonPreview = "PREVIEW",
                                RequestButtonPreviewStop = "STOP",
                                RequestButtonRequest = "REQUEST",
                                RequestHeaderRate = "RATE TRACK",
                                RequestHeaderTitle = "REQUEST TRACK",
                                GenreButtonAllMusic = "ALL MUSIC",
                                ServiceMessageConnectionFailed = "Connection failed, retrying...",
                                ServiceMessageNoInternet = "No Internet.",
                                ServiceMessageNoLink = "No iTunes Link Found.",
                                ServiceMessageNoPropertiesFound = "No music players found near you.",
                                ServiceMessageRequestAccepted = "Your track has been accepted and will play at. ",
                                ServiceMessageRequestRejected = "Sorry we cannot play your track at this time, please try again later.",
                                ServiceMessageRequestRejectedGeneric = "Sorry we cannot play your track at this time, please try again later.",                                
                                ZoneInteractivityMessageGeneral = "Unable to connect to the requested zone.",
                                ZoneInteractivityMessageOffline = "That zone is offline, please try again later.",
                                ZoneInteractivityMessageSuspended = "The requested zone has been suspended.",
                                ZoneInteractivityMessageZoneUnavailable = "The requested zone is unavailable",
                                AppGenericOK = "OK",
                                AppGenericCancel = "CANCEL",
                                AppGenericConnecting = "Connecting...",
                                AppGenericLoading = "Loading...",
                                AppGenericRating = "Rating...",
                                AppGenericRequesting = "Requesting...",
                                AppInitCheckNetwork = "Checking Network",
                                AppInitCheckDisk = "Checking Diskspace",
                                AppInitCheckLogin = "Checking Login",
                                AppInitCheckLocation = "Checking Location...",
                                AppInitCheckResult = "Checking Result...",
                                AppInitCheckResultError = "Sorry, no venue was found near you.",
                                AppInitCheckNetworkError = "This application requires access to the internet, please make sure you have a WiFi or Mobile data connection.",
                                AppInitCheckDiskError = "This application requires some disk space to cache images, please make sure you have enough free space and try again.",
                                AppInitCheckLoginError = "This application failed to create you an account, please press the button to try again.",
                                AppInitCheckLocationError = "This application requires to know your location, please ensure location services are enabled."
                            };
                }
            }
            catch (Exception ex)
            {
                // If building the table throws, an empty DiscoverLanguage is returned. Every text
                // property then keeps that type's own default, so message lookups may give
                // nothing.
                Console.WriteLine("Error creating Default Discover Skin Language" + ex);
                return new DiscoverLanguage();
            }

        }
        /// <summary>
        /// Order matters here: DefaultSkin creates the skin first, and only then is the language
        /// attached to it. Assigning Skin.Language before Skin exists would throw.
        /// </summary>
        public static void SetDefaultSkin(CompatibleLanguage language)
        {
            Skin = DefaultSkin();
            Skin.Language = DefaultSkinLanugage(language);
        }
        /// <summary>
        /// Replaces Skin with a red and yellow themed skin. TrackArtworkSeed and StyleArtworkSeed
        /// are not assigned, so they keep whatever DiscoverSkin's constructor gives.
        /// </summary>
        public static void SetWalkaboutSkin()
        {
            // As in DefaultSkin, the braces that follow are only a scope block. Each line writes
            // straight to the newly assigned static Skin.
            Skin = new DiscoverSkin();
            {
                Skin.ImageSeed = "0";
                Skin.ButtonBackgroundColor1 = new SkinColor(175, 39, 40, 255);
                Skin.ButtonBackgroundColor2 = new SkinColor(253, 184, 20, 255);
                Skin.ButtonForegroundColor1 = new SkinColor(253, 184, 20, 255);
                Skin.ButtonForegroundColor2 = new SkinColor(175, 39, 40, 255);
                Skin.BackgroundColor1 = new SkinColor(0, 0, 0, 0);
                Skin.HighlightColor1 = new SkinColor(255, 255, 255, 255);
                Skin.FontHeading1 = "Futura-CondensedExtraBold";
                Skin.FontTitle1 = "Futura-Medium";
                Skin.FontBody1 = "Futura-Medium";
                Skin.FontButton1 = "Futura-CondensedExtraBold";
                Skin.TextColor1 = new SkinColor(253, 184, 20, 255);
                Skin.TextColor2 = new SkinColor(253, 184, 20, 255);
                Skin.TextColor3 = new SkinColor(175, 39, 40, 255);
                Skin.TextColor4 = new SkinColor(32, 32, 32, 255);
                Skin.TextColor5 = new SkinColor(32, 32, 32, 255);
                Skin.TextShadow1 = new SkinColor(0, 0, 0, 0);
                Skin.OverlayTransparent1 = new SkinColor(14, 14, 14, 200);
                Skin.ShowRequestInfoButton = true;
                Skin.ShowRequestPreviewButton = true;
                Skin.ShowDetailsTextOnNowPlaying = true;
                Skin.MaxTrackPerUser = 10;
                Skin.MaxTrackPerZone = 15;
                Skin.BrandUrl1 = "https://www.venue-one.example/";
                Skin.BrandHashTag1 = "#VenueOneChat";
            }
            // The text table is built in place instead of coming from DefaultSkinLanugage. It
            // matches the English table except for LocationButtonImHere, so changes to the shared
            // English text do not reach this skin.
            Skin.Language = new DiscoverLanguage();
            {
                Skin.Language.AppName = "Discover Music";
                Skin.Language.LocationButtonImHere = "NO WORRIES";
                Skin.Language.LocationButtonTryAgain = "TRY AGAIN";
                Skin.Language.LocationTextOffline = "Offline";
                Skin.Language.LocationTextOnline = "Online";

                Skin.Language.NowPlayingPrevious = "PREVIOUS";
                Skin.Language.NowPlayingRejected = "REJECTED";
                Skin.Language.NowPlayingTextNowPlaying = "NOW PLAYING";
                Skin.Language.NowPlayingTextUpNext = "UP NEXT";
                Skin.Language.NowPlayingSearch = "SEARCH";
                Skin.Language.AcceptedMessageGeneric = "Accepted";
                Skin.Language.RejectionMessageGenericRejected = "Rejected";
                Skin.Language.RejectionMessageAlreadyRequested = "Track already requested";
                Skin.Language.RejectionMessageCurrentlyPlaying = "Track is currently playing";
                Skin.Language.RejectionMessageFailedCollision = "The requested track has played previously, please try again.";
                Skin.Language.RejectionMessageTrackMissingCollection = "The requested track is unavailable, please try again.";
                Skin.Language.RejectionMessageTrackMissingFile = "The requested track is unavailable, please try again.";
                Skin.Language.RejectionMessageUserRejected = "The local user has rejected your track.";
                Skin.Language.RejectionMessagePlayingNow = "Sorry that track is currently playing.";
                Skin.Language.RejectionMessagePlayingNext = "Sorry that track is playing next.";
                Skin.Language.RejectionMessageQueueFull = "Sorry play queue is full, please try again after the next track.";
                Skin.Language.RejectionMessageUserDisabled = "The local user has disabled this track.";

                Skin.Language.RequestButtonBuy = "INFORMATION";
                Skin.Language.RequestButtonPreview = "PREVIEW";
                Skin.Language.RequestButtonPreviewStop = "STOP";
                Skin.Language.RequestButtonRequest = "REQUEST";
                Skin.Language.RequestHeaderRate = "RATE TRACK";
                Skin.Language.RequestHeaderTitle = "REQUEST TRACK";
                Skin.Language.GenreButtonAllMusic = "ALL MUSIC";
                Skin.Language.ServiceMessageConnectionFailed = "Connection failed, retrying...";
                Skin.Language.ServiceMessageNoInternet = "No Internet.";
                Skin.Language.ServiceMessageNoLink = "No iTunes Link Found.";
                Skin.Language.ServiceMessageNoPropertiesFound = "No music players found near you.";
                Skin.Language.ServiceMessageRequestAccepted = "Your track has been accepted and will play at. ";
                Skin.Language.ServiceMessageRequestRejected = "Sorry we cannot play your track at this time, please try again later.";
                Skin.Language.ServiceMessageRequestRejectedGeneric = "Sorry we cannot play your track at this time, please try again later.";                
                Skin.Language.ZoneInteractivityMessageGeneral = "Unable to connect to the requested zone.";
                Skin.Language.ZoneInteractivityMessageOffline = "That zone is offline, please try again later.";
                Skin.Language.ZoneInteractivityMessageSuspended = "The requested zone has been suspended.";
                Skin.Language.ZoneInteractivityMessageZoneUnavailable = "The requested zone is unavailable";
                Skin.Language.AppGenericOK = "OK";
                Skin.Language.AppGenericCancel = "CANCEL";
                Skin.Language.AppGenericConnecting = "Connecting...";
                Skin.Language.AppGenericLoading = "Loading...";
                Skin.Language.AppGenericRating = "Rating...";
                Skin.Language.AppGenericRequesting = "Requesting...";
                Skin.Language.AppInitCheckNetwork = "Checking Network";
                Skin.Language.AppInitCheckDisk = "Checking Diskspace";
                Skin.Language.AppInitCheckLogin = "Checking Login";
                Skin.Language.AppInitCheckLocation = "Checking Location...";
                Skin.Language.AppInitCheckResult = "Checking Result...";
                Skin.Language.AppInitCheckResultError = "Sorry, no venue was found near you.";
                Skin.Language.AppInitCheckNetworkError = "This application requires access to the internet, please make sure you have a WiFi or Mobile data connection.";
                Skin.Language.AppInitCheckDiskError = "This application requires some disk space to cache images, please make sure you have enough free space and try again.";
                Skin.Language.AppInitCheckLoginError = "This application failed to create you an account, please press the button to try again.";
                Skin.Language.AppInitCheckLocationError = "This application requires to know your location, please ensure location services are enabled.";
            }

        }
        /// <summary>
        /// Replaces Skin with a pink and grey themed skin on a near-white background. As with
        /// SetWalkaboutSkin, the two artwork seeds are left at DiscoverSkin's defaults.
        /// </summary>
        public static void SetClarendonSkin()
        {
            Skin = new DiscoverSkin();
            {
                Skin.ImageSeed = "0";
                Skin.ButtonBackgroundColor1 = new SkinColor(237, 29, 143, 255);
                Skin.ButtonBackgroundColor2 = new SkinColor(65, 66, 67, 255);
                Skin.ButtonForegroundColor1 = new SkinColor(255, 255, 255, 255);
                Skin.ButtonForegroundColor2 = new SkinColor(255, 255, 255, 255);
                Skin.BackgroundColor1 = new SkinColor(254, 254, 254, 255);
                Skin.HighlightColor1 = new SkinColor(255, 255, 255, 255);
                Skin.FontHeading1 = "Superclarendon-BlackItalic";
                Skin.FontTitle1 = "GillSans";
                Skin.FontBody1 = "GillSans-Light";
                Skin.FontButton1 = "Superclarendon-BlackItalic";
                Skin.TextColor1 = new SkinColor(237, 29, 143, 255);
                Skin.TextColor2 = new SkinColor(237, 29, 143, 250);
                Skin.TextColor3 = new SkinColor(65, 66, 67, 250);
                Skin.TextColor4 = new SkinColor(65, 66, 67, 250);
                Skin.TextColor5 = new SkinColor(65, 66, 67, 250);
                Skin.TextShadow1 = new SkinColor(0, 0, 0, 0);
                Skin.OverlayTransparent1 = new SkinColor(65, 66, 67, 120);
                Skin.ShowRequestInfoButton = true;
                Skin.ShowRequestPreviewButton = true;
                Skin.ShowDetailsTextOnNowPlaying = true;
                Skin.MaxTrackPerUser = 10;
                Skin.MaxTrackPerZone = 15;
                Skin.BrandUrl1 = "https://www.venue-two.example/";
                Skin.BrandHashTag1 = "#venuetwo";
            }
            // Always attaches the English text, whatever language the device uses.
            Skin.Language = DefaultSkinLanugage(CompatibleLanguage.English);
        }

        /// <summary>
        /// Replaces Skin with a gold and grey themed skin. It shares its brand link and hashtag
        /// values with SetClarendonSkin, and it also always uses the English text.
        /// </summary>
        public static void SetViceRoySkin()
        {
            Skin = new DiscoverSkin();
            {
                Skin.ImageSeed = "0";
                Skin.ButtonBackgroundColor1 = new SkinColor(163, 145, 96, 255);
                Skin.ButtonBackgroundColor2 = new SkinColor(65, 66, 67, 255);
                Skin.ButtonForegroundColor1 = new SkinColor(255, 255, 255, 255);
                Skin.ButtonForegroundColor2 = new SkinColor(255, 255, 255, 255);
                Skin.BackgroundColor1 = new SkinColor(254, 254, 254, 255);
                Skin.HighlightColor1 = new SkinColor(163, 145, 96, 255);
                Skin.FontHeading1 = "KannadaSangamMN-Bold";
                Skin.FontTitle1 = "KannadaSangamMN";
                Skin.FontBody1 = "KannadaSangamMN";
                Skin.FontButton1 = "KannadaSangamMN-Bold";
                Skin.TextColor1 = new SkinColor(163, 145, 96, 255);
                Skin.TextColor2 = new SkinColor(163, 145, 96, 255);
                Skin.TextColor3 = new SkinColor(65, 66, 67, 250);
                Skin.TextColor4 = new SkinColor(65, 66, 67, 250);
                Skin.TextColor5 = new SkinColor(65, 66, 67, 250);
                Skin.TextShadow1 = new SkinColor(0, 0, 0, 0);
                Skin.OverlayTransparent1 = new SkinColor(179, 179, 179, 120);
                Skin.ShowRequestInfoButton = true;
                Skin.ShowRequestPreviewButton = true;
                Skin.ShowDetailsTextOnNowPlaying = true;
                Skin.MaxTrackPerUser = 10;
                Skin.MaxTrackPerZone = 15;
                Skin.BrandUrl1 = "https://www.venue-two.example/";
                Skin.BrandHashTag1 = "#venuetwo";
            }
            Skin.Language = DefaultSkinLanugage(CompatibleLanguage.English);
        }

        /// <summary>
        /// Each path is rebuilt from RootPath, RootDirectory and a subfolder name every time it is
        /// read, so a later change to any of those fields changes the result. Nothing here creates
        /// the folders.
        /// </summary>
        public static string PropertyPath { get { return Path.Combine(RootPath, RootDirectory, PropertyImageDirectory); } }
        public static string MediaPath { get { return Path.Combine(RootPath, RootDirectory, MediaDirectory); } }
        public static string ArtworkPath { get { return Path.Combine(RootPath, RootDirectory, MusicImageDirectory); } }
        public static string ZonePath { get { return Path.Combine(RootPath, RootDirectory, ZoneImageDirectory); } }
        public static string BrandPath { get { return Path.Combine(RootPath, RootDirectory, BrandDirectory); } }
        public static string TempDownloadPath { get { return Path.Combine(RootPath, RootDirectory, TempDownloadDirectory); } }

        public static string ConfigPath { get { return Path.Combine(RootPath, RootDirectory, ConfigDirectory); } }
        /// <summary>
        /// ConfigFile adds ConfigFileName one level below ConfigPath. With the defaults that is
        /// discovermusic/config/Discover.conf under RootPath.
        /// </summary>
        public static string ConfigFile { get { return Path.Combine(RootPath, RootDirectory, ConfigDirectory, ConfigFileName); } }

        /// <summary>
        /// These folder names are public and mutable. Changing them before the paths are read
        /// changes where every local file is looked for.
        /// </summary>
        public static string RootDirectory = "discovermusic";
        public static string ConfigDirectory = "config";
        public static string PropertyImageDirectory = "locations";
        public static string ZoneImageDirectory = "zones";
        public static string MusicImageDirectory = "artwork";
        public static string MediaDirectory = "media";
        public static string BrandDirectory = "brand";
        public static string TempDownloadDirectory = "download";
        public static int SizeOfDownloadPart = 1024000;
        /// <summary>
        /// The Ios branch of SetEnvironment sets the connection's UseCredentialCache to true
        /// directly, without reading this field.
        /// </summary>
        public static bool UseCredentailCache = false;
        public static string ConfigFileName = "Discover.conf";

        /// <summary>
        /// Holds the device position as plain static doubles, plus a fixed list of demo pins that
        /// can stand in for a real location fix.
        /// </summary>
        public static class Location
        {
            public const float OutOfRangeInMeters = 100;
            public const int MinTimeBetweenUpdates = 5000;
            public const int MinDistanceForUpdates = 1;
            public static int TestLocationPin = 0;
            public const string TestLocationCode = "7BeHO0kgw+X7rGdNLVousw==";

            public static double Longitude { get; set; }
            public static double Latitude { get; set; }

            /// <summary>
            /// Twenty demo pins on a 0.1-degree grid: two columns of longitude, each with ten rows
            /// of latitude. The pin string "678890" appears twice, and CheckTestLocation stops at
            /// the first match, so that code always selects the pin at -42.0, 42.0.
            /// </summary>
            public static List<DiscoverPin> DiscoverDemos = new List<DiscoverPin>()
            {
                new DiscoverPin(){ Latitude = -42.0, Longitude = 42.0, Pin="678890"},
                new DiscoverPin(){ Latitude = -42.1, Longitude = 42.0, Pin="123345"},
                new DiscoverPin(){ Latitude = -42.2, Longitude = 42.0, Pin="234456"},
                new DiscoverPin(){ Latitude = -42.3, Longitude = 42.0, Pin="345567"},
                new DiscoverPin(){ Latitude = -42.4, Longitude = 42.0, Pin="456678"},
                new DiscoverPin(){ Latitude = -42.5, Longitude = 42.0, Pin="567789"},
                new DiscoverPin(){ Latitude = -42.6, Longitude = 42.0, Pin="678890"},
                new DiscoverPin(){ Latitude = -42.7, Longitude = 42.0, Pin="789901"},
                new DiscoverPin(){ Latitude = -42.8, Longitude = 42.0, Pin="890012"},
                new DiscoverPin(){ Latitude = -42.9, Longitude = 42.0, Pin="901123"},

                new DiscoverPin(){ Latitude = -42.0, Longitude = 42.1, Pin="098876"},
                new DiscoverPin(){ Latitude = -42.1, Longitude = 42.1, Pin="987765"},
                new DiscoverPin(){ Latitude = -42.2, Longitude = 42.1, Pin="876654"},
                new DiscoverPin(){ Latitude = -42.3, Longitude = 42.1, Pin="765543" },
                new DiscoverPin(){ Latitude = -42.4, Longitude = 42.1, Pin="543321"},
                new DiscoverPin(){ Latitude = -42.5, Longitude = 42.1, Pin="432210"},
                new DiscoverPin(){ Latitude = -42.6, Longitude = 42.1, Pin="321109"},
                new DiscoverPin(){ Latitude = -42.7, Longitude = 42.1, Pin="210098"},
                new DiscoverPin(){ Latitude = -42.8, Longitude = 42.1, Pin="109987"},
                new DiscoverPin(){ Latitude = -42.9, Longitude = 42.1, Pin="091123"},                
            };

            /// <summary>
            /// Copies the pin's coordinates into Longitude and Latitude. A null pin throws
            /// NullReferenceException.
            /// </summary>
            public static void SetTestLocation(DiscoverPin pin)
            {
                Longitude = pin.Longitude;
                Latitude = pin.Latitude;
            }

            /// <summary>
            /// Searches DiscoverDemos in list order for a pin whose Pin equals code, using an
            /// ordinal comparison. On the first match it moves the stored location there and
            /// returns true; when nothing matches it returns false and leaves the location
            /// unchanged. A null code throws, because Equals is called on it.
            /// </summary>
            public static bool CheckTestLocation(string code)
            {
                foreach (DiscoverPin p in DiscoverDemos)
                {
                    if (code.Equals(p.Pin))
                    {
                        SetTestLocation(p);
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Joins latitude and longitude with a comma. The doubles are formatted with the
            /// current culture, so in a culture that uses a decimal comma the output holds more
            /// than one comma.
            /// </summary>
            public static string Debug(){ return Latitude + "," + Longitude;}
        }

        /// <summary>
        /// Default casing rules for title and body text. Both start as NormalCase and can be
        /// changed at run time.
        /// </summary>
        public static class Style
        {
            public static ChangeCase TitleCase = ChangeCase.NormalCase;
            public static ChangeCase BodyCase = ChangeCase.NormalCase;
        }

        public static WebClientMode FileTransferMode = WebClientMode.WebService;
        /// <summary>
        /// SetEnvironment and CreateJukeboxUserId both pass the literal 30000 rather than reading
        /// this field, so changing this value alone does not change their timeouts.
        /// </summary>
        public static int WebServiceTimeOutMs = 30000;
        public static int PropertyFailuresAllowed = 3;

        #endregion


        /// <summary>
        /// Prepares logging and then builds the shared Connection for Android or Ios. Each of the
        /// two try blocks catches its own failure, so a logging error does not stop the connection
        /// setup. For any other platform, Connection and CurrentPlatform are left as they were.
        /// </summary>
        public static void SetEnvironment(SupportedPlatforms platform, string applicationPath)
        {
            try
            {
                // Clears the shutdown flag before LogWriter.Init, so that a restart within the
                // same process does not begin in shutdown mode.
                GLOBAL.MODE_SHUTDOWN_APP = false;
                LogWriter.Init();
                LogWriter.ExtraLoggingMaxLength = 1048544;
            }
            catch (Exception ex)
            {
                // Logging setup failed, so the error can only be reported to the console.
                Console.WriteLine("Unable to set logging " + ex);
            }
           

            try
            {
                switch (platform)
                {
                    case SupportedPlatforms.Android:
                        CurrentPlatform = SupportedPlatforms.Android;
                        // The API key is stored in GLOBAL first, because the connection below
                        // reads it back from GLOBAL.API_KEY_CURRENT.
                        GLOBAL.API_KEY_CURRENT = GLOBAL.APIKEY_DISCOVER_ANDROID;
                        GLOBAL.DIRECTORY_SEPERATOR = "/";

                        JavaScriptDateHandling.UseMicrosoftDateHandling = true;                        

                        // TempDownloadPath is evaluated at this point, which is why RootPath must
                        // already be set. Otherwise Path.Combine throws, and the catch below logs
                        // the error with the connection only partly configured.
                        Connection = new WebApiClientConnectionSettings();
                        {
                            Connection.ApiKey = GLOBAL.API_KEY_CURRENT;
                            Connection.Username = "jukebox";
                            Connection.Password = "YOUR_SERVICE_PASSWORD";
                            Connection.Domain = "";
                            Connection.WebServiceMode = WebClientMode.HttpRequest;
                            Connection.TimeoutInMilliSeconds = 30000;
                            Connection.ExternalDownloadTempPath = TempDownloadPath;
                        }
                        break;
                    // The same setup as Android, except that the connection's UseCredentialCache
                    // is set to true; the Android branch leaves that property at its default.
                    case SupportedPlatforms.Ios:
                        CurrentPlatform = SupportedPlatforms.Ios;
                        GLOBAL.API_KEY_CURRENT = GLOBAL.APIKEY_DISCOVER_IOS;
                        GLOBAL.DIRECTORY_SEPERATOR = "/";

                        JavaScriptDateHandling.UseMicrosoftDateHandling = true;

                        Connection = new WebApiClientConnectionSettings();
                        {
                            Connection.ApiKey = GLOBAL.API_KEY_CURRENT;
                            Connection.Username = "jukebox";
                            Connection.Password = "YOUR_SERVICE_PASSWORD";
                            Connection.Domain = "";
                            Connection.UseCredentialCache = true;
                            Connection.WebServiceMode = WebClientMode.HttpRequest;
                            Connection.TimeoutInMilliSeconds = 30000;
                            Connection.ExternalDownloadTempPath = TempDownloadPath;
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any failure while setting up the platform is logged at Debug level and
                // swallowed, so the caller gets no signal that the connection may be missing or
                // incomplete.
                LogWriter.WriteLine("SetEnvironment " + ex.Message, LogMode.Debug, SourceThread.System);
            }
        }

        /// <summary>
        /// Turns a rejection reason into text from the current Skin.Language. This needs a skin
        /// with a language attached; a null Skin or Language throws NullReferenceException.
        /// </summary>
        public static string TrackRejectionIdToMessage(TrackRejectionMessage r)
        {
            switch (r)
            {
                case TrackRejectionMessage.CurrentlyPlaying:
                    return Skin.Language.RejectionMessageCurrentlyPlaying;
                case TrackRejectionMessage.AlreadyRequested:
                    return Skin.Language.RejectionMessageAlreadyRequested;
                case TrackRejectionMessage.FailedOnCollision:
                    return Skin.Language.RejectionMessageFailedCollision;
                case TrackRejectionMessage.MissingFromZoneCollection:
                    return Skin.Language.RejectionMessageTrackMissingCollection;
                case TrackRejectionMessage.MissingFromPlayer:
                    return Skin.Language.RejectionMessageTrackMissingFile;
                case TrackRejectionMessage.UserRejected:
                    return Skin.Language.RejectionMessageUserRejected;
                case TrackRejectionMessage.ServerRejected:
                    // A server rejection uses the service-level rejection text, not one of the
                    // RejectionMessage entries.
                    return Skin.Language.ServiceMessageRequestRejected;
                case TrackRejectionMessage.UserDisabled:
                    return Skin.Language.RejectionMessageUserDisabled;
                case TrackRejectionMessage.QueueMaxReached:
                    return Skin.Language.RejectionMessageQueueFull;
                // Reasons with no text, such as NotApplicable, give an empty
                // string.
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Checks the zone at ZoneIndex in CurrentMusicZones and returns true when it can be
        /// opened. Checks run in this order: service online, zone list present, then the zone's
        /// interactivity level. ErrorMessage is empty on success. The messages are fixed English
        /// strings, not Skin.Language text. ZoneIndex must be a valid index into the list, or the
        /// indexer throws ArgumentOutOfRangeException.
        /// </summary>
        public static bool ValidateZoneSelectionDisplayErrors(bool DataServiceOnline, int ZoneIndex, out string ErrorMessage)
        {
            ErrorMessage = "";
            if (!DataServiceOnline)
            {
                ErrorMessage = "The application cannot connect to the internet, please check you have mobile or WiFi enabled and try again.";
                return false;
            }

            if (CurrentMusicZones == null)
            {
                ErrorMessage = "The zone you have selected is not available.";
                return false;
            }

            // These two statements run before the interactivity switch, so both values are updated
            // even when the zone is then refused. CurrentZoneReadOnly is reset here so a read-only
            // flag from an earlier zone does not carry over.
            CurrentZoneArtworkStyleId = CurrentMusicZones[ZoneIndex].TrackArtworkDisplayTypeId;
            CurrentZoneReadOnly = false;

            switch (CurrentMusicZones[ZoneIndex].ZoneInteractivityLevelId)
            {
                case ZoneInteractivityLevel.FullInteractive:
                    return true;
                // Read-only and non-interactive playlist zones are still accepted, but they are
                // marked read-only for the caller.
                case ZoneInteractivityLevel.ReadOnly:
                case ZoneInteractivityLevel.NonInteractivePlaylist:
                    CurrentZoneReadOnly = true;
                    return true;
                case ZoneInteractivityLevel.SuspendedByUserOnPlayer:
                    ErrorMessage = "The zone you have selected is not available.";
                    return false;
                case ZoneInteractivityLevel.Offline:
                    ErrorMessage = "The zone you have selected is offline.";
                    return false;
                // Any interactivity level not named above is treated as a failure with a generic
                // message.
                default:
                    ErrorMessage = "The zone you have selected has a problem please try later.";
                    return false;
            }
        }

        /// <summary>
        /// Registers a new user under JukeboxId and, when the returned UserId is non-zero, stores
        /// it in JukeboxUserId and returns true. On failure JukeboxUserId keeps its previous value.
        /// </summary>
        public static bool CreateJukeboxUserId(string foreName, string surName)
        {
            DataBroker b = new DataBroker("jukebox", "YOUR_SERVICE_PASSWORD", "", 30000, "https://www.musicservice.example/webapi/", "jukebox.svc", true);
            // A new Guid gives each call a unique login name. The "N" format writes it as 32 hex
            // digits with no hyphens, followed by a fixed domain suffix.
            Guid id = System.Guid.NewGuid();
            User u = new User()
            {
                Forename = foreName,
                Surname = surName,
                LastUsedLanguageId = JukeboxLanguageId,
                DiscoverId = JukeboxId,
                UserGender = Gender.Male,
                Username = id.ToString("N") + "@test.jukebox.example",
                Password = "YOUR_DEFAULT_USER_PASSWORD"
            };

            User u2 = b.RegisterJukeboxUser(JukeboxId, u);
            // A UserId of zero is treated as failed registration.
            if (u2.UserId != 0)
            {
                JukeboxUserId = u2.UserId;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the current skin's brand link unchanged, so it needs Skin to be set.
        /// </summary>
        public static string FormatSocialURL()
        {
            return Skin.BrandUrl1;
        }

        /// <summary>
        /// Builds a share text of the form "Artist, Title in Property" followed by a newline and
        /// the skin's hashtag. For example, artist "A", title "B" and property "Hall" give "A, B in
        /// Hall" with the hashtag on the next line. Any null among the track, its artist or title,
        /// CurrentProperty or its name gives an empty string instead.
        /// </summary>
        public static string FormatSocialMessage(DiscoverPlaylistTrack currentTrack)
        {
            if (currentTrack == null) { return string.Empty; }
            if (currentTrack.Artist == null) { return string.Empty; }
            if (currentTrack.Title == null) { return string.Empty; }
            if (CurrentProperty == null) { return string.Empty; }
            if (CurrentProperty.PropertyName == null) { return string.Empty; }

            // A null BrandHashTag1 is not checked here; C# string concatenation treats it as
            // empty, so the text simply ends after the newline.
            return currentTrack.Artist + ", " + currentTrack.Title + " in " + CurrentProperty.PropertyName + "\n" + Skin.BrandHashTag1;
        }

        /// <summary>
        /// Decides whether trackId may be requested against CurrentSnapshot. It returns
        /// NotApplicable when nothing stands in the way, and also when there is no snapshot to
        /// check. It scans once in list order, looking for a playing duplicate, a clash with the
        /// first queued track, and counts of requested queued tracks, then applies the per-user and
        /// per-zone limits.
        /// </summary>
        public static TrackRejectionMessage ValidateRequest(int trackId)
        {
            if (CurrentSnapshot == null) { return TrackRejectionMessage.NotApplicable; }
            if (CurrentSnapshot.SnapshotTracks == null) { return TrackRejectionMessage.NotApplicable; }

            int total = 0;
            int totalrb = 0;
            bool checkCollision = false;

            // Order matters: a CurrentlyPlaying or FailedOnCollision result returns at once,
            // before any later track is counted.
            foreach (DiscoverPlaylistTrack t in CurrentSnapshot.SnapshotTracks)
            {
                if (t.TrackPlaybackStatusId == TrackPlaybackStatus.Now && t.TrackId == trackId)
                {
                    return TrackRejectionMessage.CurrentlyPlaying;
                }
                else if (t.TrackPlaybackStatusId == TrackPlaybackStatus.Next)
                {
                    // Only the first Next track in list order is compared with trackId, because
                    // checkCollision is set once that track has been seen. The same track further
                    // down the queue does not trigger FailedOnCollision.
                    if (checkCollision == false)
                    {
                        if (t.TrackId == trackId)
                        {
                            return TrackRejectionMessage.FailedOnCollision;
                        }
                        else
                        {
                            checkCollision = true;
                        }
                    }
                    // A RequestedDiscoverUserId of zero marks a queued track that no user asked
                    // for. Such tracks count toward neither limit.
                    if (t.RequestedDiscoverUserId != 0)
                    {
                        total++;

                        if (t.RequestedDiscoverUserId == Discover.JukeboxUserId)
                        {
                            totalrb++;
                        }

                    }
                }
            }

            // The per-user check uses a strict greater-than. With MaxTrackPerUser at 10, a count
            // of 10 of this user's queued tracks passes and 11 is rejected.
            if (totalrb > Skin.MaxTrackPerUser)
            {
                return TrackRejectionMessage.QueueMaxReached;
            }

            // A MaxTrackPerZone of zero switches to a limit derived from the snapshot. For
            // example, 8 snapshot tracks of any status give a limit of 16, and an empty snapshot
            // gives 15.
            int zoneMax = Skin.MaxTrackPerZone;
            if (zoneMax == 0)
            {
                if (CurrentSnapshot.SnapshotTracks.Count > 0)
                {
                    zoneMax = CurrentSnapshot.SnapshotTracks.Count * 2;
                }
                else { zoneMax = 15; }
            }

            // The zone check uses greater-or-equal. With a limit of 15, the request is rejected
            // once 15 requested tracks are already queued.
            if (total >= zoneMax)
            {
                return TrackRejectionMessage.QueueMaxReached;
            }

            return TrackRejectionMessage.NotApplicable;
        }

        /// <summary>
        /// Returns the snapshot tracks that match the status, in snapshot order, as a new list. It
        /// returns null rather than an empty list when there is no snapshot, so callers must check
        /// for null.
        /// </summary>
        public static List<DiscoverPlaylistTrack> ViewTracks(TrackPlaybackStatus Status)
        {
            if (CurrentSnapshot == null) { return null; }
            if (CurrentSnapshot.SnapshotTracks == null) { return null; }

            List<DiscoverPlaylistTrack> results = new List<DiscoverPlaylistTrack>();

            foreach (DiscoverPlaylistTrack t in CurrentSnapshot.SnapshotTracks)
            {
                switch (t.TrackPlaybackStatusId)
                {
                    case TrackPlaybackStatus.Now:
                        if (Status == TrackPlaybackStatus.Now)
                            results.Add(t);
                        break;
                    case TrackPlaybackStatus.Next:
                        if (Status == TrackPlaybackStatus.Next)
                            results.Add(t);
                        break;
                    // Stored tracks with status Previous are split two ways: those without a
                    // rejection reason answer a Previous query, and those with one answer a
                    // Rejected query. A stored track whose own status is anything not listed here
                    // reaches the default branch and is never returned.
                    case TrackPlaybackStatus.Previous:
                        if (Status == TrackPlaybackStatus.Previous)
                        {
                            if (t.TrackRejectionMessageId == TrackRejectionMessage.NotApplicable)
                                results.Add(t);
                        }
                        else if (Status == TrackPlaybackStatus.Rejected)
                        {
                            if (t.TrackRejectionMessageId != TrackRejectionMessage.NotApplicable)
                                results.Add(t);
                        }
                        break;
                    case TrackPlaybackStatus.NotApplicable:
                        if (Status == TrackPlaybackStatus.NotApplicable)
                            results.Add(t);
                        break;
                    default:
                        break;
                }
            }
            return results;
        }
        /// <summary>
        /// Shared track and search state. CurrentFilteredSearch and CurrentStyleList read
        /// CurrentSearchSnapshot, CurrentStyle and CurrentSearchStyles.
        /// </summary>
        public static DiscoverPlaylistTrack CurrentTrackDetail { get; set; }
        public static DiscoverPlaylistTrack CurrentSocialTrackDetail { get; set; }
        public static DiscoverPlaylistTrack NowPlaying { get; set; }
        public static List<DiscoverPlaylistTrack> CurrentSearchSnapshot { get; set; }
        public static List<DiscoverStyle> CurrentSearchStyles { get; set; }
        public static DiscoverStyle CurrentStyle { get; set; }

        public static List<DiscoverPlaylist> CurrentPlaylists { get; set; }

        /// <summary>
        /// With no CurrentStyle, it returns the CurrentSearchSnapshot list itself, so changes the
        /// caller makes to it change the shared list. With a style set, it returns a new list
        /// holding only tracks whose GenreId matches that style's GenreId, in the original order.
        /// </summary>
        public static List<DiscoverPlaylistTrack> CurrentFilteredSearch()
        {
            if (CurrentStyle == null)
            {
                return CurrentSearchSnapshot;
            }
            else
            {
                List<DiscoverPlaylistTrack> results = new List<DiscoverPlaylistTrack>();
                // CurrentSearchSnapshot must be non-null whenever CurrentStyle is set, or the
                // foreach throws NullReferenceException.
                foreach (DiscoverPlaylistTrack t in CurrentSearchSnapshot)
                {
                    if (t.GenreId == CurrentStyle.GenreId)
                    {
                        results.Add(t);
                    }
                }
                return results;
            }        
        }

        /// <summary>
        /// Splits CurrentSearchStyles into rows of at most columns items for a grid, and puts any
        /// remainder in a shorter last row. For example, 7 styles with 3 columns give rows of 3, 3
        /// and 1. A columns value of zero or less gives one style per row, an empty style list
        /// gives no rows, and a null list throws.
        /// </summary>
        public static List<List<DiscoverStyle>> CurrentStyleList(int columns)
        {
            List<List<DiscoverStyle>> a = new List<List<DiscoverStyle>>();
            List<DiscoverStyle> b = new List<DiscoverStyle>();
            int i = 0;
            foreach (DiscoverStyle style in CurrentSearchStyles)
            {
                b.Add(style);
                i++;
                if (i >= columns)
                {
                    a.Add(b);
                    b = new List<DiscoverStyle>();
                    i = 0;
                }
            }
            // Keeps the last, partly filled row. Without this step the remainder, such as the
            // single style in the 7-by-3 example, would be dropped.
            if (b.Count > 0)
            {
                a.Add(b);
            }
            return a;
        }

        /// <summary>
        /// This and the following helpers only join strings. The argument is appended as it is,
        /// with no encoding or checks, and the result is either a path relative to the service host
        /// or a full address on a fixed host.
        /// </summary>
        public static string PropertyImage(string Image)
        {
            return "content/stills/propertyimages/" + Image;
        }

        public static string ChannelImage(string Image)
        {
            return "content/stills/channelimages/" + Image;
        }

        /// <summary>
        /// Here Image names a brand folder; the result points to the skin file inside it.
        /// BrandFont, BrandImage and BrandImageBack build paths to other files in the same folder.
        /// </summary>
        public static string BrandSkin(string Image)
        {
            return "content/stills/brandimages/" + Image + "/" + BRAND_SKIN_FILE;
        }

        public static string BrandFont(string Image, string fontName)
        {
            return "content/stills/brandimages/" + Image + "/" + fontName;
        }

        public static string BrandImage(string Image)
        {
            return "content/stills/brandimages/" + Image + "/" + BRAND_IMAGE_TOP;
        }

        public static string BrandImageBack(string Image)
        {
            return "content/stills/brandimages/" + Image + "/" + BRAND_IMAGE_BACK;
        }

        public static string TrackArtImage(string Image)
        {
            return "content/stills/trackartwork/300/" + Image;
        }

        public static string FullTrackArtImage(string Image)
        {
            return "https://www.musicservice.example/content/stills/trackartwork/300/" + Image;
        }

        /// <summary>
        /// Builds an artwork address from a genre number by wrapping it in GenreArtworkPrefix and
        /// GenreArtworkSuffix. For example, genre 12 gives an address ending in style_12.png.
        /// </summary>
        public static string FullGenreImageUrl(int genreId)
        {
            return "https://www.musicservice.example/content/stills/trackartwork/300/" + GenreArtworkPrefix + genreId.ToString() + GenreArtworkSuffix;
        }

        public static string TrackArtUrl(string Image)
        {
            return "https://www.musicservice.example/" + Image;
        }

        public static string RootUrl()
        {
            return "https://www.musicservice.example/";
        }

        /// <summary>
        /// Path.GetFileName keeps only the final segment of TrackUri, so "a/b/song.mp3" contributes
        /// "song.mp3". TrackPreviewDownloadUrl strips the URI the same way.
        /// </summary>
        public static string TrackPreviewUrl(string TrackUri)
        {
            return "https://discover.player.example/trackpreviews/" + System.IO.Path.GetFileName(TrackUri);
        }

        public static string TrackPreviewDownloadUrl(string TrackUri)
        {
            return "content/mp3_40_mono_30s/" + System.IO.Path.GetFileName(TrackUri);
        }

        /// <summary>
        /// Remains null until SetEnvironment runs for Android or Ios. Each of those calls replaces
        /// it with a new settings object.
        /// </summary>
        public static WebApiClientConnectionSettings Connection;
    }
}
