/*
 * Counts calls per second and turns that count into a sleep value that drifts toward TargetFps.
 * Sleep calls Calculate itself, so a frame loop that calls Sleep once per frame gets a rate
 * measured in frames, and calling Calculate separately as well adds to the same count. The sleep
 * value starts at 0, changes by one millisecond only on every 26th Sleep call, and is kept between
 * 0 and 100.
 */
using System;
using com.torrino.common;

namespace com.torrino.video
{
    /// <summary>
    /// </summary>
    public class CalculateFrameRate
    {
        #region Declarations

        private readonly int TargetFps = 25;
        private readonly int MaxInterval = 25;
        private int CurrentFrameRate;
        private int IntervalCounter;
        private int LastTick;
        private int SleepInMilliseconds;

        #endregion

        #region Properties

        /// <summary>
        /// </summary>
        public int FrameRate { get; set; }

        #endregion

        /// <summary>
        ///     Initializes a new instance of the <see cref="CalculateFrameRate" /> class.
        /// </summary>
        public CalculateFrameRate()
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="CalculateFrameRate" /> class.
        /// </summary>
        /// <param name="fps">The FPS.</param>
        public CalculateFrameRate(int fps)
        {
            TargetFps = fps;
        }

        #region Public Methods

        #region Declarations

        #endregion

        /// <summary>
        /// </summary>
        public int Calculate()
        {
            try
            {
                // Once a full second has passed since LastTick, the calls counted during it become
                // the published FrameRate and counting restarts. Between those moments the last
                // published value is returned unchanged.
                if ((Environment.TickCount - LastTick) >= 1000)
                {
                    FrameRate = CurrentFrameRate;
                    CurrentFrameRate = 0;
                    LastTick = Environment.TickCount;
                }
                CurrentFrameRate += 1;

                return FrameRate;
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(e.Message, LogMode.Error, SourceThread.MediaPlayer);
                return 25;
            }
        }

        /// <summary>
        ///     Sleeps for the specified milliseconds.
        /// </summary>
        /// <returns></returns>
        public int Sleep()
        {
            try
            {
                FrameRate = Calculate();
                IntervalCounter++;

                // Adjusting only after MaxInterval calls (26 calls with the default of 25) gives
                // the measured rate time to reflect the previous step. Example: a measured 30
                // against a target of 25 raises the sleep from 4 to 5 ms.
                if (IntervalCounter > MaxInterval)
                {
                    IntervalCounter = 0;
                    if (FrameRate < TargetFps)
                    {
                        SleepInMilliseconds--;
                        if (SleepInMilliseconds < 0)
                        {
                            SleepInMilliseconds = 0;
                        }
                    }
                    else if (FrameRate > TargetFps)
                    {
                        SleepInMilliseconds++;
                        if (SleepInMilliseconds > 100)
                        {
                            SleepInMilliseconds = 100;
                        }
                    }
                }

                return SleepInMilliseconds;
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(e.Message, LogMode.Error, SourceThread.MediaPlayer);
                return 40;
            }
        }

        #endregion
    }
}
