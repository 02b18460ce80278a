/*
 * Runs one reader thread that blocks on console key presses and turns each key into a command for
 * the player channels in DLP.Player that have interrupts enabled. Start replaces any running
 * reader with a new one, and Stop aborts the reader and drops the reference. The reader loop
 * checks GLOBAL.MODE_SHUTDOWN_APP before each wait for a key.
 */
using com.torrino.common;
using com.torrino.player;
using System;
using System.Threading;

namespace com.torrino.dlp
{
    /// <summary>
    /// Manages the u.s.b keyboard interrupts
    /// </summary>
    public class SharedInteruptBroker
    {
        #region Private Properties

        /// <summary>
        /// Gets or sets the interupt thread.
        /// </summary>
        /// <value>
        /// The interupt thread.
        /// </value>
        private Thread InteruptThread { get; set; }

        #endregion Private Properties

        #region Public Methods

        /// <summary>
        /// Starts this instance.
        /// </summary>
        public void Start()
        {
            try
            {
                // Any earlier reader is aborted before the next one is created, so repeated Start
                // calls on this instance do not leave two readers waiting on the console.
                if (InteruptThread != null)
                    InteruptThread.Abort();

                InteruptThread = new Thread(KeyboardReader);
                InteruptThread.Name = "Interrupt";
                InteruptThread.Priority = ThreadPriority.BelowNormal;
                InteruptThread.Start();

                // Yields the rest of the current time slice so the new thread gets a chance to be
                // scheduled promptly.
                Thread.Sleep(0);
            }
            catch (Exception ex)
            {
                // Failures are logged and not rethrown, so callers of Start never see an exception
                // from here.
                LogWriter.WriteLine("Starting Interupt. " + ex.Message, LogMode.Error, SourceThread.Interrupt);
            }
        }

        /// <summary>
        /// Stops this instance.
        /// </summary>
        public void Stop()
        {
            try
            {
                if (InteruptThread != null)
                    InteruptThread.Abort();

                InteruptThread = null;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("Stopping Interupt. " + ex.Message, LogMode.Error, SourceThread.Interrupt);
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Console.ReadKey blocks, so once the shutdown flag is set, the loop only notices it after
        /// the next key press ends the wait.
        /// </summary>
        private void KeyboardReader()
        {
            while (!GLOBAL.MODE_SHUTDOWN_APP)
            {
                try
                {
                    LogWriter.WriteLine("Interrupt enabled, waiting for key", LogMode.Information, SourceThread.Interrupt);

                    ConsoleKeyInfo tempKey = Console.ReadKey();

                    LogWriter.WriteLine("Interrupt key " + tempKey.KeyChar.ToString(), LogMode.Information, SourceThread.Interrupt);

                    switch (tempKey.Key)
                    {

                        // Enter asks each enabled channel to return to its timetable. This loop
                        // has no per-channel catch, so an exception ends it and the outer catch
                        // logs it.
                        case ConsoleKey.Enter:

                            // Loops start at 1 because slot 0 of DLP.Player is the null
                            // placeholder added by SharedService.Start, which keeps indices equal
                            // to channel numbers.
                            for (int i = 1; i < DLP.Player.Count; i++)
                            {
                                if (DLP.Player[i] != null && DLP.Player[i].Settings.InterruptEnabled)
                                    DLP.Player[i].RequestCommand(PlayerCommands.ReturnToTimeTable, true);
                            }
                            break;
                        // These keys are read and logged but send nothing to the players.
                        case ConsoleKey.Insert:
                        case ConsoleKey.D0:
                        case ConsoleKey.NumPad0:
                        case ConsoleKey.F10:
                            break;
                        // Any other key is passed to each enabled channel as its character text. A
                        // failure on one channel is logged and the loop goes on to the next.
                        default:

                            for (int i = 1; i < DLP.Player.Count; i++)
                            {
                                try
                                {
                                    if (DLP.Player[i] != null && DLP.Player[i].Settings.InterruptEnabled)
                                        DLP.Player[i].RequestCommand(PlayerCommands.InterruptKeyboard, tempKey.KeyChar.ToString());
                                }
                                catch (Exception ex)
                                {
                                    LogWriter.WriteLine("Starting Interupt. " + ex.Message, LogMode.Error, SourceThread.Interrupt);
                                }
                            }
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // Catching here keeps the reader loop alive after a failed read or command.
                    LogWriter.WriteLine("Interupt. " + ex.Message, LogMode.Error, SourceThread.Interrupt);
                }
            }
        }
        #endregion Private Methods
    }
}
