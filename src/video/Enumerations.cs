namespace com.torrino.video
{
    /// <summary>
    /// Either: DirectSound, Video/Audio output to a Direct3d surface, or Video only with Direct Show Editing Services
    /// </summary>
    public enum PlayerOutputMode
    {
        /// <summary>
        /// Explicit numbers let these modes be stored or compared as integers, so existing values
        /// must keep their numbers and new modes go on the end.
        /// </summary>
        Audio = 0,
        Video = 1,
        DirectX = 2,
        Vmr9 = 3,
        IVideo = 4,
        Vlc = 5,
        Bass = 6,
        BassAsio = 7,
        NAudioAsio = 8
    }
    
    /// <summary>
    /// DirectX size of scene
    /// </summary>
    public enum ScreenAspectType
    {
        /// <summary>
        /// Without explicit values these take their position as their number, so inserting a member
        /// shifts every later one.
        /// </summary>
        Standard,
        WideScreen
    }

    /// <summary>
    /// Orientation of visual screen contents
    /// </summary>
    public enum Orientation
    {
        /// <summary>
        /// Each step after Default is a further quarter turn clockwise, so the order must stay 0,
        /// 90, 180, 270.
        /// </summary>
        Default,
        Clockwise90,
        Clockwise180,
        Clockwise270
    }

    /// <summary>
    /// Determines how to query playback position, some soundcards can't use IMediaPosition
    /// </summary>
    public enum QueryPlaybackMethod
    {
        /// <summary>
        /// The numbers are fixed so a stored choice keeps meaning the same query method.
        /// </summary>
        GetPosition = 0,
        GetTime = 1,
    }

    /// <summary>
    /// Source of ticker text
    /// </summary>
    public enum RssType
    {
        User,
        Rss
    }

    /// <summary>
    /// Main 3 modes of scene content
    /// </summary>
    public enum SceneType
    {
        Dynamic,
        Static,
        Mixed
    }

    /// <summary>
    /// Directions for scrolling motion over buffer content
    /// </summary>
    public enum MotionDirection
    {
        /// <summary>
        /// None means the buffer content does not scroll.
        /// </summary>
        None,
        Left,
        Right,
        Top,
        Bottom
    }

    /// <summary>
    /// Text rendering format
    /// </summary>
    public enum JustifyText
    {
        Centre,
        Left,
        Right
    }

    /// <summary>
    /// Current state of displayed ticker
    /// </summary>
    public enum TickerState
    {
        Running,
        Stopped,
    }

    /// <summary>
    /// Edit/Design space mode
    /// </summary>
    public enum SceneEditType
    {
        Visual,
        Scene
    }

    /// <summary>
    /// Kinds of objects placed on a visual scene
    /// </summary>
    public enum VisualObjectType
    {
        /// <summary>
        /// Numbers come from position, so new kinds belong at the end to keep existing values
        /// stable.
        /// </summary>
        None,
        Video,
        Ticker,
        Tickertitle,
        Picture,
        Camera,
        Tv,
        Satellite,
        Text,
        Customtext,
        Datetime,
        Sms,
        Background,
        Web,
        Flash,
        Osd,
        Artisttitle,
        Artisttitlebackground,
        Directx,
        Albumartwork,
        Test,
        Nowplayingtext,
        Nowplayingbackground,
        Nextplayingtext,
        Nextplayingbackground
    }

    /// <summary>
    /// Primary or Secondary screen being referenced
    /// </summary>
    public enum VisualSceneTypes
    {
        Primary,
        Secondary
    }
}
