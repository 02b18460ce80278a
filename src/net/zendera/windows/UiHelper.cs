/*
 * Gathers static entry points that forms use to open modal dialogs, open web pages and apply skin
 * colours and fonts to controls. Most dialogs are created on each call inside a using block, shown
 * modally over the given parent and disposed on return. The about dialog is the exception: it is
 * one shared instance held in a static field and reused. Settings dialogs that return a bool
 * report whether the user closed them with OK. The web methods pick a URL from general settings or
 * a fallback constant, pass it to Process.Start, and log any failure instead of throwing.
 */
using System;
using System.Windows.Forms;
using com.torrino.common;
using com.torrino.dlp;
using com.torrino.drawing;
using com.torrino.player;

namespace net.zendera.windows
{
    public static class UiHelper
    {
        #region Public Fields

        /// <summary>
        /// Created when the class is first used and shown again on every about request, so this
        /// class does not dispose it and it keeps its state between showings.
        /// </summary>
        public static FrmAbout AboutDialog = new FrmAbout();
        public static FrmSettingsGeneral SystemSettings = new FrmSettingsGeneral();

        #endregion

        #region Public Methods and Operators

        public static void ShowProfileItemDialog(Form parent, ProfileItem item)
        {
            try
            {
                // The item is assigned to DialogData before the dialog is shown. Any exception
                // from building or showing the dialog is logged with its message only and
                // swallowed, so the caller gets no signal of failure.
                using (var dialog = new FrmPlayPlaylist())
                {
                    dialog.DialogData = item;
                    dialog.ShowDialog(parent);
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("Play " + ex.Message, LogMode.Error, SourceThread.Ui);
            }
        }

        #region Message box

        public static void ShowMessageBox(Form parent, string title, string caption)
        {
            using (var dialog = new FrmMessageBox())
            {
                dialog.DialogTitle = title;
                dialog.DialogCaption = caption;
                dialog.ShowDialog(parent);
            }
        }

        public static DialogResult ShowMessageBoxQuestion(Form parent, string title, string caption)
        {
            using (var dialog = new FrmMessageBox())
            {
                dialog.DialogTitle = title;
                dialog.DialogCaption = caption;
                dialog.ShowDialog(parent);
                // DialogResult is read before the using block disposes the dialog, so the caller
                // gets whatever result the message box form set when it closed.
                return dialog.DialogResult;
            }
        }

        #endregion



        #region Settings

        public static void ShowAboutDialog(int channelIndex, Form parent)
        {
            // The start position is set again on each call before the shared instance is shown
            // modally.
            AboutDialog.StartPosition = FormStartPosition.CenterParent;
            AboutDialog.ShowDialog(parent);
        }

        public static void ShowGeneralSettingsDialog(int channelIndex, Form parent)
        {
            using (var dialog = new FrmSettingsGeneral())
            {
                dialog.ShowDialog(parent);
            }
        }

        /// <summary>
        /// Returns true only when the dialog closes with OK; Cancel, the close box or any other
        /// result give false. ChannelIndex is assigned before ShowDialog so it is already in place
        /// when the form opens.
        /// </summary>
        public static bool ShowPlayerSettingsDialog(int channelIndex, Form parent)
        {
            using (var dialog = new FrmSettingsPlayer())
            {
                dialog.ChannelIndex = channelIndex;
                if (dialog.ShowDialog(parent) == DialogResult.OK)
                    return true;
                return false;
            }
        }

        public static void ShowDownloaderSettingsDialog(int channelIndex, Form parent)
        {
            using (var dialog = new FrmSettingsDownloads())
            {
                dialog.ShowDialog(parent);
            }
        }

        /// <summary>
        /// Like the player settings method, this returns true only for OK, but it gives the dialog
        /// no channel index.
        /// </summary>
        public static bool ShowPlaylistSettingsDialog(int channelIndex, Form parent)
        {
            using (var dialog = new FrmSettingsPlaylist())
            {
                if (dialog.ShowDialog(parent) == DialogResult.OK)
                    return true;
                return false;
            }
        }

        #endregion

        #region web stuff

        public static void DisplayWebHome()
        {
            try
            {
                // The URL from general settings is preferred, and the built-in constant is used
                // only when that setting is null or empty. Failures from Process.Start, such as
                // having no handler for the URL, are logged with the full exception.
                if (!string.IsNullOrEmpty(DLP.GeneralSettings.UrlMain))
                    System.Diagnostics.Process.Start(DLP.GeneralSettings.UrlMain);
                else
                    System.Diagnostics.Process.Start(GLOBAL.URL_MAIN);

            }
            catch (Exception exception)
            {
                LogWriter.WriteLine("DisplayWebPageInBroswerMain() " + exception, LogMode.Error, SourceThread.Ui);
            }
        }

        public static void OpenUrl(string url)
        {
            try
            {
                // Null or empty input returns without logging anything.
                if (string.IsNullOrEmpty(url))
                {
                    return;
                }
                System.Diagnostics.Process.Start(url);

            }
            catch (Exception exception)
            {
                LogWriter.WriteLine("DisplayWebPageInBroswerMain() " + exception, LogMode.Error, SourceThread.Ui);
            }
        }

        public static void DisplayWebHelp()
        {
            try
            {
                // Follows the same pattern as the home page: the configured help URL is used
                // first, then the constant.
                if (!string.IsNullOrEmpty(DLP.GeneralSettings.UrlHelp))
                    System.Diagnostics.Process.Start(DLP.GeneralSettings.UrlHelp);
                else
                    System.Diagnostics.Process.Start(GLOBAL.URL_HELP);
            }
            catch (Exception exception)
            {
                LogWriter.WriteLine("DisplayWebPageInBroswerMain() " + exception, LogMode.Error, SourceThread.Ui);
            }
        }

        #endregion
        #region Colors and fonts
        public static System.Drawing.Color UiFromSkinColor(SkinColor s)
        {
            // Copies each skin component straight into FromArgb. For example, Alpha 255, Red 0,
            // Green 128, Blue 255 gives an opaque colour with those channels. Each component must
            // lie between 0 and 255, because FromArgb throws for any other value.
            return System.Drawing.Color.FromArgb(s.Alpha, s.Red, s.Green, s.Blue);
        }

        /// <summary>
        ///     Apply control colours
        /// </summary>
        /// <param name="control"></param>
        /// <param name="forecolor"></param>
        /// <param name="fontName"></param>
        public static void SkinControl(Control control, System.Drawing.Color forecolor, string fontName)
        {
            control.ForeColor = forecolor;
            // The new font keeps the control's current size but takes the given family in regular
            // style, so any bold or italic the control had is dropped.
            control.Font = new System.Drawing.Font(fontName, control.Font.Size);
        }


        /// <summary>
        /// Same as the two-colour overload, but also sets the background colour.
        /// </summary>
        public static void SkinControl(Control control, System.Drawing.Color forecolor, System.Drawing.Color backcolor, string fontName)
        {
            control.ForeColor = forecolor;
            control.BackColor = backcolor;
            control.Font = new System.Drawing.Font(fontName, control.Font.Size);
        }

        /// <summary>
        /// Sets the same properties as the four-argument SkinControl, but takes a Button.
        /// </summary>
        public static void SkinButton(Button control, System.Drawing.Color forecolor, System.Drawing.Color backcolor, string fontName)
        {
            control.ForeColor = forecolor;
            control.BackColor = backcolor;
            control.Font = new System.Drawing.Font(fontName, control.Font.Size);
        }
        #endregion
        #endregion
    }
}
