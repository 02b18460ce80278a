/*
 * Shows schedule entries (ProfileItem objects) in a Windows Forms ListView. The entries come from
 * either a given list or the inherited, sorted Items. Both load paths go through
 * CreateTimeTableView, which resets the list's look via StyleController and then adds sixteen
 * columns, mostly at zero width. Rows fill those columns in order, with each day-of-week flag
 * shown as yes/no text. The case setting is reset to NormalCase whenever the view is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using com.torrino.player;
using com.torrino.common;
using System.Drawing;
using com.torrino.utilities;
using com.torrino.dlp;

namespace net.zendera.windows
{
    /// <summary>
    /// Extends Profile, whose Items and Sort are used here to list the schedule.
    /// </summary>
    public class ProfileViewAdapter : Profile
    {

        /// <summary>
        /// Case rule for artist and title text, set back to NormalCase by StyleController on every
        /// rebuild.
        /// </summary>
        public ChangeCase ChangeArtstTitleCase { get; set; } = ChangeCase.NormalCase;


        #region Constructor

        public ProfileViewAdapter(int channelIndex, string rootDirectory)
            : base(channelIndex, rootDirectory)
        {

        }

        #endregion Constructor

        /// <summary>
        /// Clears rows and columns and applies the shared detail layout, font and text colour.
        /// Unlike the other loaders, it has no exception handling of its own, so failures reach
        /// CreateTimeTableView's catch.
        /// </summary>
        public void StyleController(int channelIndex, ListView displayList)
        {
            displayList.View = View.Details;
            displayList.Items.Clear();
            displayList.Columns.Clear();
            displayList.FullRowSelect = true;
            displayList.HeaderStyle = ColumnHeaderStyle.None;
            displayList.Items.Clear();
            displayList.Font = new Font(DLP.Skin.FontBody1, 11);
            // Force the text forecolor only. LV colours defined in the designer should be preserved.
            displayList.ForeColor = Color.WhiteSmoke;
            ChangeArtstTitleCase = ChangeCase.NormalCase;
        }

        #region Profile

        /// <summary>
        /// Lists the given schedule entries, skipping null ones and those marked Deleted. Only the
        /// first thirteen columns are filled, so sort number, id and playlist file stay blank. A
        /// null list throws and is logged.
        /// </summary>
        public void LoadTimeTable(int channelIndex, ListView displayList, List<ProfileItem> profileItems)
        {
            try
            {
                CreateTimeTableView(channelIndex, displayList);

                foreach (ProfileItem profileItem in profileItems)
                {
                    if (profileItem != null && profileItem.Deleted == false)
                    {
                        ListViewItem item = displayList.Items.Add(profileItem.ProfileId.ToString());
                        item.SubItems.Add(profileItem.ProfileType_Id.ToString());
                        item.SubItems.Add(profileItem.PlaylistName);
                        item.SubItems.Add(profileItem.Shuffle.ToString());
                        item.SubItems.Add(profileItem.StartDate.ToString("dd/MM/yy"));
                        item.SubItems.Add(profileItem.StartTime.ToString("HH:mm:ss"));
                        // Each day flag is converted to text before BoolToYesNo turns it into the
                        // yes/no form shown in the day columns.
                        item.SubItems.Add(ConvertUtils.BoolToYesNo(profileItem.ValidMonday.ToString()));
                        item.SubItems.Add(ConvertUtils.BoolToYesNo(profileItem.ValidTuesday.ToString()));
                        item.SubItems.Add(ConvertUtils.BoolToYesNo(profileItem.ValidWednesday.ToString()));
                        item.SubItems.Add(ConvertUtils.BoolToYesNo(profileItem.ValidThursday.ToString()));
                        item.SubItems.Add(ConvertUtils.BoolToYesNo(profileItem.ValidFriday.ToString()));
                        item.SubItems.Add(ConvertUtils.BoolToYesNo(profileItem.ValidSaturday.ToString()));
                        item.SubItems.Add(ConvertUtils.BoolToYesNo(profileItem.ValidSunday.ToString()));
                        item.ImageIndex = 0;
                    }
                }
            }
            catch (Exception error)
            {
                LogWriter.WriteLine(channelIndex, "PlaylistViewController " + error.Message, LogMode.Error, SourceThread.Ui);
            }
        }
 
        /// <summary>
        /// Adds sixteen columns keyed by field name; only name, start date and start time have
        /// visible width. The column order matches the order in which both loaders add sub-items.
        /// </summary>
        private void CreateTimeTableView(int channelIndex, ListView displayList)
        {
            // Set the list view style.
            try
            {
                StyleController(channelIndex, displayList);
                displayList.Columns.Add("PROFILE_ID", "", 0);
                displayList.Columns.Add("PROFILETYPE_ID", "PROFILETYPE_ID", 0);
                displayList.Columns.Add("DEFAULT_NAME", "DEFAULT_NAME", 200);
                displayList.Columns.Add("SHUFFLE", "SHUFFLE", 0);
                displayList.Columns.Add("STARTDATE", "STARTDATE", 75);
                displayList.Columns.Add("STARTTIME", "STARTTIME", 75);
                displayList.Columns.Add("MON","MON", 0);
                displayList.Columns.Add("TUES","TUES", 0);
                displayList.Columns.Add("WED","WED", 0);
                displayList.Columns.Add("THURS","THURS", 0);
                displayList.Columns.Add("FRI","FRI", 0);
                displayList.Columns.Add("SAT","SAT", 0);
                displayList.Columns.Add("SUN","SUN", 0);
                displayList.Columns.Add("SORTNUMBER","SORTNUMBER", 0);
                displayList.Columns.Add("GUID","GUID", 0);
                displayList.Columns.Add("PLAYLIST","PLAYLIST", 0);

            }
            catch (Exception error)
            {
                LogWriter.WriteLine(channelIndex, "CreateTimeTableView " + error.Message, LogMode.Error, SourceThread.Ui);
            }
        }


        #region Display user schedule

        /// <summary>
        /// Sorts the inherited Items by profile item and lists entries whose start date is today or
        /// later, filling all sixteen columns. Errors go to the console rather than LogWriter.
        /// </summary>
        public void DisplayUserProfile(int channelIndex, ListView displayList, ProfileType profileType)
        {
            // Prepare the list view style.
            try
            {
                displayList.Items.Clear();
                CreateTimeTableView(channelIndex, displayList);
                Sort(PlaylistSortType.ProfileItem);
                // Display every item dated today or later.
                foreach (ProfileItem item in Items)
                {
                    if (item != null)
                    {
                        // Dates are compared as yyMMdd integers, so a later day in the same
                        // century gives a larger number. An entry starting today is equal and
                        // therefore kept.
                        if (Convert.ToInt32(item.StartDate.ToString("yyMMdd")) >= Convert.ToInt32(DateTime.Now.ToString("yyMMdd")))
                        {
                            ListViewItem itemX = displayList.Items.Add(item.ProfileId.ToString());
                            itemX.SubItems.Add(item.ProfileType_Id.ToString());
                            itemX.SubItems.Add(item.PlaylistName);
                            itemX.SubItems.Add(item.Shuffle.ToString());
                            itemX.SubItems.Add(item.StartDate.ToString("dd/MM/yy"));
                            itemX.SubItems.Add(item.StartTime.ToString("HH:mm:ss"));
                            itemX.SubItems.Add(ConvertUtils.BoolToYesNo(item.ValidMonday.ToString()));
                            itemX.SubItems.Add(ConvertUtils.BoolToYesNo(item.ValidTuesday.ToString()));
                            itemX.SubItems.Add(ConvertUtils.BoolToYesNo(item.ValidWednesday.ToString()));
                            itemX.SubItems.Add(ConvertUtils.BoolToYesNo(item.ValidThursday.ToString()));
                            itemX.SubItems.Add(ConvertUtils.BoolToYesNo(item.ValidFriday.ToString()));
                            itemX.SubItems.Add(ConvertUtils.BoolToYesNo(item.ValidSaturday.ToString()));
                            itemX.SubItems.Add(ConvertUtils.BoolToYesNo(item.ValidSunday.ToString()));
                            itemX.SubItems.Add(item.SortNumber.ToString());
                            itemX.SubItems.Add(item.Id.ToString());
                            itemX.SubItems.Add(item.PlaylistFileName);
                            itemX.ImageIndex = 0;
                        }
                    }
                }
                
            }
            catch (Exception er)
            {
                Console.WriteLine(er.Message);
            }
        }

        #endregion Display user schedule

        #endregion Profile

    }
}
