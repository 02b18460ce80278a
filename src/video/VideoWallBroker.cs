/*
 * Keeps one Direct3D surface in a static field, so one caller can publish it and others can fetch
 * the most recent one.
 */
namespace com.torrino.video
{
    #region Using Directives

    using System;
    using Microsoft.DirectX.Direct3D;

    #endregion

    public static class VideoWallBroker
    {
        private static Surface _surfaceCopy;

        public static void PublishSurface(Surface s, ref Device dev)
        {
            try
            {
                // Only the reference is stored; the surface is not copied. The lock is taken on
                // the surface being replaced.
                if (_surfaceCopy != null)
                {
                    lock (_surfaceCopy)
                        _surfaceCopy = s;
                }
                else
                    _surfaceCopy = s;
            }
            catch (Exception f)
            {
                com.torrino.common.LogWriter.WriteLine(f.Message, com.torrino.common.LogMode.Error, com.torrino.common.SourceThread.MediaPlayer);
            }
        }

        /// <summary>
        /// Returns null until a surface has been published.
        /// </summary>
        public static Surface SubscribeSurface()
        {
            try
            {
                if (_surfaceCopy != null)
                    lock (_surfaceCopy)
                        return _surfaceCopy;
                return default(Surface);
            }
            catch (Exception f)
            {
                // Errors are logged and null is returned, the same as when no surface is
                // published.
                com.torrino.common.LogWriter.WriteLine(f.Message, com.torrino.common.LogMode.Error, com.torrino.common.SourceThread.MediaPlayer); return default(Surface);
            }
        }
    }
}
