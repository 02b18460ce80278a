/*
 * Describes a volume fade with integer volume bounds, a per-step speed, a duration, a name, a mute
 * level and a direction. By the constants, 0 is the highest volume and -10000 both the lowest and
 * the mute level. Steps derives a step count from the bounds and the speed, and ToString writes
 * out every setting, including that derived count.
 */
using System;

namespace com.torrino.player
{
    public class CrossFade
    {
        #region Constants
        public const int VolumeAbsoluteMax = 0;
        public const int VolumeAbsoluteMin = -10000;
        public const int VolumeMute = -10000;
        /// <summary>
        /// Defaults used by the constructors, so a fade runs between -1000 and -100 rather than
        /// between the absolute limits.
        /// </summary>
        public const int VolumeMax = -100;
        public const int VolumeMin = -1000;
        public const int DefaultSpeed = -50;
        public const int DefaultDuration = 3;
        public const int DefaultSteps = 80;
        public const string DefaultName = "Default";
        #endregion

        #region Properties
        public int MaxVolume { get; set; }
        public int MinVolume { get; set; }
        public int Speed { get; set; }
        public int Duration { get; set; }
        public string Name { get; set; }
        public int MuteVolume { get; set; }
        public CrossfadeDirection Direction { get; set; }

        /// <summary>
        /// Divides the volume span by Speed in both orders, so a negative or a positive Speed gives
        /// a positive count. With the defaults, (-1000 - -100) / -50 = 18. With Speed 50, the first
        /// quotient is -18 and the second is 900 / 50 = 18. Integer division truncates, so a span
        /// of 900 with Speed -400 gives 2.
        /// </summary>
        public int Steps
        {
            get
            {

                if (Speed != 0)
                {
                    if (Convert.ToInt32((MinVolume - MaxVolume)/Speed) > 0)
                    {
                        return Convert.ToInt32((MinVolume - MaxVolume)/Speed);
                    }

                    if (Convert.ToInt32((MaxVolume - MinVolume) / Speed) > 0)
                    {
                        return Convert.ToInt32((MaxVolume - MinVolume) / Speed);
                    }

                    // Reached when both quotients are 0, for example when MinVolume equals
                    // MaxVolume or when |Speed| exceeds the span.
                    return DefaultSteps;
                }

                return DefaultSteps;
            }
        }

        #endregion

        #region Constructors
        public CrossFade()
        {
            MaxVolume = VolumeMax;
            MinVolume = VolumeMin;
            Speed = DefaultSpeed;
            Duration = DefaultDuration;
            Name = DefaultName;
            MuteVolume = VolumeMute;
            Direction = CrossfadeDirection.Both;
        }

        public CrossFade(int durationInSections)
        {
            MaxVolume = VolumeMax;
            MinVolume = VolumeMin;
            Speed = DefaultSpeed;
            Duration = durationInSections;
            Name = DefaultName;
            MuteVolume = VolumeMute;
            Direction = CrossfadeDirection.Both;
        }

        /// <summary>
        /// The parameters put the minimum before the maximum; MuteVolume and Direction still take
        /// their defaults.
        /// </summary>
        public CrossFade(int minVolume, int maxVolume, int speed, int duration, string friendlyName)
        {
            MaxVolume = maxVolume;
            MinVolume = minVolume;
            Speed = speed;
            Duration = duration;
            Name = friendlyName;
            MuteVolume = VolumeMute;
            Direction = CrossfadeDirection.Both;
        }
        #endregion

        public override string ToString()
        {
            return string.Format("MaxVolume: {0},MinVolume: {1},Speed: {2},Duration: {3},Name: {4},MuteVolume: {5},Steps: {6},Direction: {7}"
                                 ,this.MaxVolume.ToString(),this.MinVolume.ToString(),this.Speed.ToString(),this.Duration.ToString(),this.Name,this.MuteVolume.ToString(),this.Steps.ToString(), this.Direction.ToString());
        }
    }
}
