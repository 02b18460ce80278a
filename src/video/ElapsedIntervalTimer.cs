using System;
using com.torrino.common;

namespace com.torrino.video
{
    /// <summary>
    /// </summary>
    public class ElapsedIntervalTimer
    {
        #region Declarations

        /// <summary>
        /// Environment.TickCount wraps, but subtracting two ticks still gives the right elapsed
        /// time across the wrap.
        /// </summary>
        private int LastTick;

        #endregion

        /// <summary>
        ///     Initializes a new instance of the <see cref="ElapsedIntervalTimer" /> class.
        /// </summary>
        public ElapsedIntervalTimer()
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ElapsedIntervalTimer" /> class.
        /// </summary>
        /// <param name="desiredIntervalInMilliseconds">The desired interval in milliseconds.</param>
        public ElapsedIntervalTimer(int desiredIntervalInMilliseconds)
        {
            OnTimeIntervalInMilliseconds = desiredIntervalInMilliseconds;
            // Timing starts at construction. The parameterless constructor leaves LastTick at 0
            // and the interval at 0, so the interval counts as reached immediately.
            LastTick = Environment.TickCount;
            RecurringEvent = true;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ElapsedIntervalTimer" /> class.
        /// </summary>
        /// <param name="desiredIntervalInMilliseconds">The desired interval in milliseconds.</param>
        /// <param name="recurring">
        ///     if set to <c>true</c> [recurring].
        /// </param>
        public ElapsedIntervalTimer(int desiredIntervalInMilliseconds, bool recurring)
        {
            OnTimeIntervalInMilliseconds = desiredIntervalInMilliseconds;
            LastTick = Environment.TickCount;
            RecurringEvent = recurring;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ElapsedIntervalTimer" /> class.
        /// </summary>
        /// <param name="desiredOnIntervalInSeconds">The desired ON interval in seconds.</param>
        /// <param name="desiredOffIntervalInSeconds">The desired off interval in seconds.</param>
        /// <param name="recurring">if set to <c>true</c> [recurring].</param>
        public ElapsedIntervalTimer(int desiredOnIntervalInSeconds, int desiredOffIntervalInSeconds, bool recurring)
        {
            // Whole seconds are converted to milliseconds. For example 3 s gives 3000 ms.
            OnTimeIntervalInMilliseconds = desiredOnIntervalInSeconds * 1000;
            OffTimeIntervalInMilliseconds = desiredOffIntervalInSeconds * 1000;
            LastTick = Environment.TickCount;
            RecurringEvent = recurring;
        }

        #region Properties

        /// <summary>
        ///     Gets or sets the delay in milliseconds.
        /// </summary>
        /// <value>The desiredinterval in milliseconds.</value>
        public int OnTimeIntervalInMilliseconds { get; set; }

        /// <summary>
        ///     Gets or sets the OFF interval in milliseconds.
        /// </summary>
        /// <value>The off interval in milliseconds.</value>
        public int OffTimeIntervalInMilliseconds { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether this instance is a recurring interval.
        /// </summary>
        /// <value><c>true</c> if recurring event; otherwise, <c>false</c>.</value>
        public bool RecurringEvent { get; set; }

        #endregion

        #region Public Methods

        #region Declarations

        #endregion

        /// <summary>
        ///     Determines whether [is interval period].
        /// </summary>
        /// <returns></returns>
        public bool InIntervalPeriod()
        {
            try
            {
                // This is true only once On has elapsed and Off has not. For example On 3000 and
                // Off 8000 give true between 3 s and 8 s. If Off is not above On, it is never
                // true. LastTick is never reset here.
                if ((Environment.TickCount - LastTick) >= OnTimeIntervalInMilliseconds)
                {
                    if ((Environment.TickCount - LastTick) >= OffTimeIntervalInMilliseconds)
                    {
                        return false;
                    }

                    // in ON interval is TRUE
                    return true;
                }

                // in OFF interval is FALSE
                return false;
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(e.Message, LogMode.Error, SourceThread.MediaPlayer);
                return false;
            }
        }

        /// <summary>
        ///     Determines whether [is interval reached].
        /// </summary>
        /// <returns></returns>
        public bool IntervalReached()
        {
            try
            {
                // A recurring timer restarts from the moment it is observed, so late polling
                // pushes later intervals back. A one-shot timer stays true from then on.
                if ((Environment.TickCount - LastTick) >= OnTimeIntervalInMilliseconds)
                {
                    if (RecurringEvent)
                    {
                        LastTick = Environment.TickCount;
                    }
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(e.Message, LogMode.Error, SourceThread.MediaPlayer);
                return false;
            }
        }

        #endregion
    }
}
