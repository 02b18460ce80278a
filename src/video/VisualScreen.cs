using System.Drawing;
using System.Windows.Forms;

namespace com.torrino.video
{
    /// <summary>
    /// Fills the screen and graphics card lists of the player settings from the attached screens.
    /// </summary>
    public class VisualScreen
    {
        /// <summary>
        /// Item 0 is "&lt;custom&gt;" (a custom placement), item n is screen n (the 1-based screen
        /// index). A screen smaller than minimumSize is marked.
        /// </summary>
        public void ListScreens(ComboBox cboScreens, Size minimumSize)
        {
            cboScreens.Items.Clear();
            cboScreens.Items.Add("<custom>");

            var screens = Screen.AllScreens;
            for (int i = 0; i < screens.Length; i++)
            {
                var bounds = screens[i].Bounds;
                var text = (i + 1) + ": " + bounds.Width + "x" + bounds.Height + " at " + bounds.X + "," + bounds.Y;
                if (screens[i].Primary)
                {
                    text += " (primary)";
                }
                if (bounds.Width < minimumSize.Width || bounds.Height < minimumSize.Height)
                {
                    text += " (too small)";
                }
                cboScreens.Items.Add(text);
            }
        }

        /// <summary>
        /// One entry per display output, in adapter index order, then "&lt;custom&gt;".
        /// </summary>
        public void ListAdapters(ComboBox cboGraphicsCards)
        {
            cboGraphicsCards.Items.Clear();

            var screens = Screen.AllScreens;
            for (int i = 0; i < screens.Length; i++)
            {
                cboGraphicsCards.Items.Add(i + ": " + screens[i].DeviceName);
            }

            cboGraphicsCards.Items.Add("<custom>");
        }
    }
}
