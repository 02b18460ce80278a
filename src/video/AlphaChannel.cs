using System;
using com.torrino.common;

namespace com.torrino.video
{
    /// <summary>
    ///     <seealso cref="object" />
    /// </summary>
    public class AlphaChannel
    {
        #region Declarations

        /// <summary>
        /// Alpha runs over the byte range 0..255. _alpha falls from max to min while _invalpha
        /// rises, so the two always sum to 255 until clamping.
        /// </summary>
        private const float MaxAlpha = 255f;
        private const float MinAlpha = 0f;
        private float _alpha;
        private float _invalpha;

        #endregion

        /// <summary>
        ///     Initializes a new instance of the <see cref="AlphaChannel" /> class.
        /// </summary>
        public AlphaChannel()
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="AlphaChannel" /> class.
        /// </summary>
        /// <param name="frameRate">The frame rate.</param>
        /// <param name="crossfade">Crossfade time in seconds</param>
        public AlphaChannel(int frameRate, int crossfade)
        {
            Begin(frameRate, crossfade);
        }

        #region Properties

        /// <summary>
        ///     Gets the percentage.
        /// </summary>
        /// <value>The percentage.</value>
        public int Percentage
        {
            get
            {
                // Progress of the fade-in as a whole percentage, truncated. For example _invalpha
                // 127.5 gives 50.
                return (int)(_invalpha / 255 * 100);
            }
        }

        /// <summary>
        ///     Gets the fade in.
        /// </summary>
        /// <value>The fade in.</value>
        public int FadeIn
        {
            get
            {
                return (int)_invalpha;
            }
        }

        /// <summary>
        ///     Gets the fade out.
        /// </summary>
        /// <value>The fade out.</value>
        public int FadeOut
        {
            get
            {
                return (int)_alpha;
            }
        }

        /// <summary>
        ///     Gets the alpha maximum.
        /// </summary>
        /// <value>The alpha maximum.</value>
        public int AlphaMax
        {
            get
            {
                return (int)MaxAlpha;
            }
        }

        /// <summary>
        ///     Gets the alpha minimum.
        /// </summary>
        /// <value>The alpha minimum.</value>
        public int AlphaMin
        {
            get
            {
                return (int)MinAlpha;
            }
        }

        /// <summary>
        ///     Gets or sets the fade increment.
        /// </summary>
        /// <value>The fade increment.</value>
        public float FadeIncrement { get; set; }

        #endregion

        #region Public Methods

        #region Declarations

        #endregion

        /// <summary>
        ///     Begins the specified frame rate.
        /// </summary>
        /// <param name="frameRate">The frame rate.</param>
        /// <param name="crossfade">Crossfade time secs.</param>
        public void Begin(int frameRate, int crossfade)
        {
            try
            {
                // A zero crossfade jumps the whole range in one Update, which also avoids dividing
                // by zero.
                if (crossfade == 0)
                {
                    FadeIncrement = MaxAlpha;
                    _alpha = MaxAlpha;
                    _invalpha = 0;
                }
                else
                {
                    // This is the step per frame. For example 25 fps over 2 s gives 255/50 = 5.1
                    // per Update. A negative crossfade or frame rate gives a negative step, and a
                    // zero frame rate gives infinity.
                    FadeIncrement = MaxAlpha / (crossfade * frameRate);
                    _alpha = MaxAlpha;
                    _invalpha = 0;
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(e.Message, LogMode.Error, SourceThread.MediaPlayer);
            }
        }

        /// <summary>
        ///     Updates this instance.
        /// </summary>
        public void Update()
        {
            try
            {
                // Call this once per rendered frame. Both values are clamped, so extra calls after
                // the fade has finished are harmless.
                _alpha -= FadeIncrement;
                _invalpha += FadeIncrement;
                if (_alpha <= MinAlpha)
                {
                    _alpha = MinAlpha;
                }
                if (_invalpha >= MaxAlpha)
                {
                    _invalpha = MaxAlpha;
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(e.Message, LogMode.Error, SourceThread.MediaPlayer);
            }
        }

        #endregion
    }
}
