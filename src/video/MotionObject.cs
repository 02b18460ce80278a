/*
 * Slides a point from just outside one screen edge to a fixed end position, five pixels per Update
 * call. Begin picks the start point from the direction, object size and screen size, and stores
 * the end point and direction. Update then moves one axis toward the end and clamps it there, and
 * X and Y report the result. Begin must run, directly or through the four-argument constructor,
 * before Update means anything; the parameterless constructor leaves both points at (0, 0).
 */
using System;
using System.Drawing;
using com.torrino.common;

namespace com.torrino.video
{
    /// <summary>
    /// </summary>
    public class MotionObject
    {
        #region Declarations

        private MotionDirection Direction;
        private int Xcords;
        private int Ycords;
        /// <summary>
        /// Pixels moved per Update on the moving axis; the other axis keeps its start value for the
        /// whole slide.
        /// </summary>
        private readonly int Motionspeed = 5;
        private Point Currentposition = new Point(0, 0);
        private Point Endposition = new Point(0, 0);

        #endregion

        /// <summary>
        ///     Initializes a new instance of the <see cref="MotionObject" /> class.
        /// </summary>
        public MotionObject()
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="MotionObject" /> class.
        /// </summary>
        /// <param name="endPosition">The position.</param>
        /// <param name="objectSize">Size of the item.</param>
        /// <param name="direction">The direction.</param>
        /// <param name="screenSize">Size of the screen.</param>
        public MotionObject(Point endPosition, Size objectSize, MotionDirection direction, Size screenSize)
        {
            try
            {
                Begin(endPosition, objectSize, direction, screenSize);
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(e.Message, LogMode.Error, SourceThread.MediaPlayer);
            }
        }

        #region Properties

        /// <summary>
        ///     Gets the x of the sprite on the screen.
        /// </summary>
        /// <value>The x.</value>
        public int X
        {
            get
            {
                return Currentposition.X;
            }
        }

        /// <summary>
        ///     Gets the y of the sprite on the screen.
        /// </summary>
        /// <value>The y.</value>
        public int Y
        {
            get
            {
                return Currentposition.Y;
            }
        }

        #endregion

        #region Public Methods

        #region Declarations

        #endregion

        /// <summary>
        ///     Begins the specified location.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <param name="objectSize">Size of the item.</param>
        /// <param name="direction">The direction.</param>
        /// <param name="screenSize">Size of the screen.</param>
        public void Begin(Point location, Size objectSize, MotionDirection direction, Size screenSize)
        {
            try
            {
                Endposition = location;
                Direction = direction;
                // Each case places the object fully off screen on the side it enters from and
                // keeps the other coordinate at the end position. Example: Left with an end X of
                // 100 and a width of 50 starts at X = -50.
                switch (direction)
                {
                    case MotionDirection.None:
                        {
                            Currentposition = Endposition;
                            Xcords = Endposition.X;
                            Ycords = Endposition.Y;
                            break;
                        }
                    case MotionDirection.Left:
                        {
                            Currentposition = new Point(0 - objectSize.Width, location.Y);
                            Xcords = (0 - objectSize.Width);
                            Ycords = Endposition.Y;
                            break;
                        }
                    case MotionDirection.Right:
                        {
                            Currentposition = new Point(screenSize.Width, location.Y);
                            Xcords = screenSize.Width;
                            Ycords = location.Y;
                            break;
                        }
                    case MotionDirection.Top:
                        {
                            Currentposition = new Point(location.X, 0 - objectSize.Height);
                            Xcords = location.X;
                            Ycords = (0 - objectSize.Height);
                            break;
                        }
                    case MotionDirection.Bottom:
                        {
                            // Bottom starts a full object height below the screen's bottom edge,
                            // so the object stays out of view for about objectHeight / 5 extra
                            // updates before its top edge reaches the screen.
                            Currentposition = new Point(location.X, screenSize.Height + objectSize.Height);
                            Xcords = location.X;
                            Ycords = screenSize.Height + objectSize.Height;
                            break;
                        }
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
                // Direction values outside these five cases leave Xcords and Ycords as they were,
                // so the position stays where it already is.
                switch (Direction)
                {
                    case MotionDirection.None:
                        {
                            Currentposition = Endposition;
                            break;
                        }
                    case MotionDirection.Left:
                        {
                            // The step is applied only while short of the target, and the second
                            // test clamps any overshoot. Example: start -50, end 102: after 30
                            // steps X is 100, the 31st step gives 105, which is clamped to 102,
                            // and later calls keep it there.
                            if (Xcords < Endposition.X)
                            {
                                Xcords += Motionspeed;
                            }
                            if (Xcords >= Endposition.X)
                            {
                                Xcords = Endposition.X;
                            }
                            break;
                        }
                    case MotionDirection.Right:
                        {
                            // Mirrors the Left case for a start to the right of the end: X falls
                            // by the step and is clamped at the end X from above.
                            if (Xcords > Endposition.X)
                            {
                                Xcords -= Motionspeed;
                            }
                            if (Xcords <= Endposition.X)
                            {
                                Xcords = Endposition.X;
                            }
                            break;
                        }
                    case MotionDirection.Top:
                        {
                            // Same pattern on Y: a start above the screen moves down by increasing
                            // Y until it meets the end Y.
                            if (Ycords < Endposition.Y)
                            {
                                Ycords += Motionspeed;
                            }
                            if (Ycords >= Endposition.Y)
                            {
                                Ycords = Endposition.Y;
                            }
                            break;
                        }
                    case MotionDirection.Bottom:
                        {
                            // From below, Y decreases toward the end; a start already at or above
                            // the end snaps straight to it.
                            if (Ycords > Endposition.Y)
                            {
                                Ycords -= Motionspeed;
                            }
                            if (Ycords <= Endposition.Y)
                            {
                                Ycords = Endposition.Y;
                            }
                            break;
                        }
                }
                // Rebuilding the point from Xcords and Ycords after every case is what publishes
                // the move to X and Y. For None these values equal the end point set in Begin.
                Currentposition = new Point(Xcords, Ycords);
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(e.Message, LogMode.Error, SourceThread.MediaPlayer);
            }
        }

        #endregion
    }
}
