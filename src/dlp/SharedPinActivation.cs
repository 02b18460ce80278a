using com.torrino.common;
using com.torrino.player;
using System;
using System.Threading;
using com.torrino.web;
using System.Collections.Generic;

namespace com.torrino.dlp
{
    /// <summary>
    /// Shared Hardware Validation and player intialisation
    /// </summary>
    public class SharedPinActivation : IDisposable
    {
        #region Private Fields

        /// <summary>
        /// The thread that activates the device
        /// </summary>
        private Thread ProcessPinCodeThread;

        #endregion Private Fields

        #region Public Destructor

        /// <summary>
        /// Releases the unused resources.
        /// </summary>
        public void Dispose()
        {
            // Thread.Abort raises ThreadAbortException in the worker. The catch in ProcessPinCode
            // sees it, so an aborted check still raises the error event.
            if (ProcessPinCodeThread != null)
            {
                ProcessPinCodeThread.Abort();
                ProcessPinCodeThread = null;
            }

        }

        #endregion Public Destructor


        #region Public Properties

        /// <summary>
        /// The pin entered by user
        /// </summary>
        /// <value>
        /// The pin.
        /// </value>
        public string PinCode { get; set; }

        /// <summary>
        /// The device hardware identifier.
        /// </summary>
        /// <value>
        /// The hardware identifier.
        /// </value>
        public string HardwareId { get; set; }

        /// <summary>
        /// Project Id of the project in web preferences
        /// </summary>
        public string SiteProjectId { get; set; }

        /// <summary>
        /// The site name fetched from the server
        /// </summary>
        /// <value>
        /// The name of the site.
        /// </value>
        public string SiteName { get; set; }

        /// <summary>
        /// The site address fetched from the server
        /// </summary>
        /// <value>
        /// The site address.
        /// </value>
        public string SiteAddress { get; set; }

        /// <summary>
        /// The hardware identifier stored on the server
        /// </summary>
        /// <value>
        /// The site hardware identifier.
        /// </value>
        public string SiteMacAddress { get; set; }

        /// <summary>
        /// The licencse key bound to the pin
        /// </summary>
        /// <value>
        /// The site licence key.
        /// </value>
        public string SiteLicenceKey { get; set; }

        /// <summary>
        /// 0 if valid,
        /// 1 is a new licence key request,
        /// 2 is ready to generate watch
        /// 3 key has expired,
        /// 4 is blocked,
        /// 5 does not exist.
        /// </summary>
        /// <value>
        /// The site status.
        /// </value>
        public int SiteStatus { get; set; }

        /// <summary>
        /// 1 index of the Radio channel
        /// </summary>
        public int ChannelIndex { get; set; }

        /// <summary>
        /// set if the site has channels flagged for audio
        /// </summary>
        public bool SiteHasAudio { get; set; }

        /// <summary>
        /// set if the site has channels flagged for video
        /// </summary>
        public bool SiteHasVideo { get; set; }

        /// <summary>
        /// 0 Default
        /// </summary>
        public long TotalSizeInBytes { get; set; }

        /// <summary>
        /// 0 Default
        /// </summary>
        public int TotalContent { get; set; }

        /// <summary>
        /// Gets or sets the device zones.
        /// </summary>
        /// <value>
        /// The zones.
        /// </value>
        public List<Zone> Zones { get; set; }

        #endregion Public Properties

        #region Public Events

        /// <summary>
        /// Occurs when the download of pin code has completed.
        /// </summary>
        public event ProgressCompleted ProgressCompletedEvent;

        #endregion Public Events

        #region Events

        /// <summary>
        /// Raises the <see cref="E:ProgressCompleted" /> event.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void OnProgressCompleted(EventArgs e)
        {
            // All three events pass a null sender and run on the thread doing the check. For
            // AsyncProcessPinCode that is the worker, so UI handlers must marshal to their own
            // thread.
            if (ProgressCompletedEvent != null) ProgressCompletedEvent(null, e);
        }

        /// <summary>
        /// Occurs when the download progress is updated.
        /// </summary>
        public event ProgressUpdated ProgressUpdatedEvent;

        /// <summary>
        /// Raises the <see cref="E:ProgressUpdated" /> event.
        /// </summary>
        /// <param name="e">The event arguments, a <see cref="ProgressEventArgs" />.</param>
        private void OnProgressUpdated(ProgressEventArgs e)
        {
            if (ProgressUpdatedEvent != null) ProgressUpdatedEvent(null, e);
        }

        /// <summary>
        /// Occurs when the download has encountered an error.
        /// </summary>
        public event ProgressError ProgressErrorEvent;

        /// <summary>
        /// Raises the <see cref="E:ProgressError" /> event.
        /// </summary>
        /// <param name="e">The <see cref="ProgressEventArgs" /> instance containing the event data.</param>
        private void OnProgressError(ProgressEventArgs e)
        {
            if (ProgressErrorEvent != null) ProgressErrorEvent(null, e);
        }

        #endregion Events

        #region Private Methods

        /// <summary>
        /// Processes the hardware identifier.
        /// Android needs to send this off the the splash screen
        /// Do not always depend on this value, can cause a null reference exception on Android
        /// </summary>
        /// <param name="hardwareIdentifier">The hardware identifier.</param>
        private void HardwareChecks(string hardwareIdentifier)
        {
            // The fixed identifiers below and an empty value are swapped for a random one, so
            // HardwareId is never empty afterwards. A random identifier differs on every call, so
            // a licence bound to one will not match on a later activation.
            HardwareId = hardwareIdentifier;
            //Android 6, everything
            if (HardwareId == "02:00:00:00:00:00")
                HardwareId = GetRandomMacAddress();

            //Desktops
            if (HardwareId == "02-00-00-00-00-00")
                HardwareId = GetRandomMacAddress();

            if (string.IsNullOrEmpty(HardwareId))
                HardwareId = GetRandomMacAddress();
        }

        #endregion Private Methods

        #region Public Methods

        /// <summary>
        /// Processes the pin code supplied by the user
        /// </summary>
        /// <param name="pin">The pin.</param>
        /// <param name="hardware">The hardware identifier.</param>
        public void AsyncProcessPinCode(string pin, string hardware)
        {
            // HardwareId and PinCode are set before the worker starts, since ProcessPinCode reads
            // them.
            HardwareChecks(hardware);

            PinCode = pin;

            // Only one check runs at a time; a previous one is aborted and its error event fires.
            if (ProcessPinCodeThread != null) ProcessPinCodeThread.Abort();

            ProcessPinCodeThread = new Thread(ProcessPinCode);
            ProcessPinCodeThread.Start();

            // Yields the rest of the time slice so the worker can be scheduled. The method returns
            // without waiting for a result.
            System.Threading.Thread.Sleep(0);
        }

        /// <summary>
        /// Processes the pin code supplied by the user
        /// </summary>
        /// <param name="pin">The pin.</param>
        /// <param name="hardware">The hardware identifier.</param>
        public void SyncProcessPinCode(string pin, string hardware)
        {
            HardwareChecks(hardware);

            PinCode = pin;

            // Any running async check is aborted. This one then runs on the caller's thread and
            // raises its events there before returning.
            if (ProcessPinCodeThread != null) ProcessPinCodeThread.Abort();

            ProcessPinCode();
        }

        #endregion Public Methods


        /// <summary>
        /// If hardware id null...
        /// </summary>
        /// <returns></returns>
        private string GetRandomMacAddress()
        {
            // generate a 6-part machine identifier randomly

            var random = new Random();

            // Produces six two-digit hex parts joined by hyphens. Random.Next(15) returns 0 to 14,
            // so every part is 00 to 0E, for example 03-0A-00-0E-07-01.
            string result = "";

            var format = "{0}";

            var n = random.Next(15);

            //1
            var s = n.ToString("X2");

            result += string.Format(format, s);

            n = random.Next(15);
            s = n.ToString("X2");

            //2
            result += "-" + string.Format(format, s);


            n = random.Next(15);
            s = n.ToString("X2");

            //3
            result += "-" + string.Format(format, s);


            n = random.Next(15);
            s = n.ToString("X2");

            //4
            result += "-" + string.Format(format, s);


            n = random.Next(15);
            s = n.ToString("X2");

            //5
            result += "-" + string.Format(format, s);


            n = random.Next(15);
            s = n.ToString("X2");

            //6
            result += "-" + string.Format(format, s);

            return result;
        }

        /// <summary>
        /// Processes the pin code.
        /// </summary>
        private void ProcessPinCode()
        {
            try
            {

                // The outcome is reported only through events. SiteStatus is -1 after any
                // rejection, and after success holds the server's status of 0, 1 or 2.
                LogWriter.WriteLine("Starting Login", LogMode.Information, SourceThread.Ui);

                WebApiClientPlayer client = new WebApiClientPlayer(DLP.DownloaderSettings.Clone(), SourceThread.Player);

                PlayerInfo gip = client.SearchPlayer(this.PinCode);

                OnProgressUpdated(new ProgressEventArgs("Checking results..."));

                // A null record means the server found nothing for this pin.
                if (gip is null)
                {
                    LogWriter.WriteLine("No Results, record is null.", LogMode.Error, SourceThread.Ui);

                    OnProgressError(new ProgressEventArgs("Incorrect code, no results were returned by the server."));

                    this.SiteStatus = -1;

                    return;
                }

                this.SiteProjectId = System.Convert.ToString(gip.ProjectId);
                this.SiteName = System.Convert.ToString(gip.Sitename);
                this.SiteAddress = System.Convert.ToString(gip.Address);
                this.SiteLicenceKey = System.Convert.ToString(gip.LicenceKey);
                this.SiteMacAddress = System.Convert.ToString(gip.MacAddress.Trim());

                LogWriter.WriteLine("Hardware Id " + HardwareId + " Portal Id " + SiteMacAddress, LogMode.Information, SourceThread.Ui);

                // A licence with no hardware bound adopts this device's identifier, so the
                // comparison below passes.
                if (string.IsNullOrEmpty(SiteMacAddress))
                {
                    LogWriter.WriteLine("Portal licence key has no hardware bound, authorising.", LogMode.Information, SourceThread.Ui);
                    SiteMacAddress = HardwareId;
                }


                SiteStatus = System.Convert.ToInt32(gip.LicenceKeyStatus);

                // Status 3 and above are expired, blocked or missing keys; 0 to 2 go on to the
                // hardware check.
                if (SiteStatus >= 3)
                {
                    LogWriter.WriteLine("Portal site status is " + SiteStatus, LogMode.Error, SourceThread.Ui);

                    OnProgressError(new ProgressEventArgs("Your licence key is invalid, please contact your administrator."));
                    this.SiteStatus = -1;

                    return;
                }

                LogWriter.WriteLine("Hardware " + SiteMacAddress, LogMode.Information, SourceThread.Ui);

                // The identifier from the server must equal this device's exactly, case and
                // separators included.
                if (!string.IsNullOrEmpty(SiteMacAddress) && HardwareId != SiteMacAddress)
                {
                    LogWriter.WriteLine("Hardware Invalid.  " + HardwareId + " " + SiteMacAddress, LogMode.Error, SourceThread.Ui);

                    OnProgressError(new ProgressEventArgs("Your hardware is invalid or your key has been used, please contact your administrator."));
                    this.SiteStatus = -1;
                    return;
                }

                OnProgressCompleted(new EventArgs());


            }
            catch (Exception ex)
            {
                // Catches network failures and an abort alike. SiteStatus is not set to -1 here,
                // so it keeps whatever value was reached before the failure.
                OnProgressError(new ProgressEventArgs("Something went wrong.\n" + ex.Message));
            }
        }

        #region Delegates

        /// <summary>
        /// Represents the method that is notified when the download process is updated
        /// </summary>
        public delegate void ProgressUpdated(object sender, ProgressEventArgs e);

        /// <summary>
        /// Represents the method that is notified when the download has completed
        /// </summary>
        public delegate void ProgressCompleted(object sender, EventArgs e);

        /// <summary>
        /// Represents the method that is notified when the download  encounters an error
        /// </summary>
        public delegate void ProgressError(object sender, ProgressEventArgs e);

        #endregion Delegates
    }
}
