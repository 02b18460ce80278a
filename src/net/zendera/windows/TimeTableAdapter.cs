/*
 * Draws a weekly timetable into a PictureBox, with one row per day list and one coloured label per
 * profile item. Each label's width is proportional to the item's share of a 24-hour day. An hour
 * ruler runs across the top 12 px, and single-letter day labels sit in a 12 px left column. Each
 * slot's Tag records its day and slot position. A click parses that Tag into Day and Index and
 * then opens the context menu at the cursor.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing;

using com.torrino.ui;
using com.torrino.player;
using com.torrino.dlp;
using com.torrino.utilities;

namespace net.zendera.windows
{
	public class TimeTableAdapter
	{
		private readonly ContextMenuStrip _timeSlotMenu;
		private readonly PictureBox _container;
		private readonly ToolTip _toolTip;
		private readonly string _applicationPath = "";
		private readonly int _channelIndex = 0;
		/// <summary>
		/// The outer list holds days and each inner list holds that day's slots in display order.
		/// The "i,j" Tags index back into it.
		/// </summary>
		private List<List<ProfileItem>> TimeTableDays { get; }
		public int Index { get; set; }
		public int Day { get; set; }

		public TimeTableAdapter(
			int channelIndex,
			string applicationPath,
			List<List<ProfileItem>> profileItems,
			PictureBox container,
			ContextMenuStrip menu,
			ToolTip toolTip )
		{
			TimeTableDays = profileItems;
			_timeSlotMenu = menu;
			_container = container;
			_toolTip = toolTip;
			_applicationPath = applicationPath;
			_channelIndex = channelIndex;
		}

		public void Draw( ProfileItem currentTimeSlot )
		{
			// The controls are copied out before Clear so that they can still be disposed after
			// they leave the container.
			Control[] oldControls = new Control[ _container.Controls.Count ];
			_container.Controls.CopyTo( oldControls, 0 );
			_container.Controls.Clear();
			foreach ( Control oldControl in oldControls )
			{
				oldControl.Dispose();
			}
			// Row height is the container height minus the 12 px ruler, divided by the number of
			// days. For example, 712 px over 7 days gives 100 px. An empty list makes this integer
			// division throw.
			int y = ( _container.Height - 12 ) / TimeTableDays.Count;

			Color colorFrom = UiHelper.UiFromSkinColor( DLP.Skin.ButtonBackgroundColor2 );

			// This is the width available to slots once the 12 px day column is removed.
			double shared = _container.Width - 12;

			Profile profile = new Profile( _channelIndex, _applicationPath );

			for ( int i = 0; i < TimeTableDays.Count; i++ )
			{
				Point headerPoint = new Point( 12, y * i + 12 );
				List<ProfileItem> profileItems = TimeTableDays[ i ];
				double timeSlotDurations = 0;
				double rounding = 0;
				
				double d = 0;
				for ( int j = 0; j < profileItems.Count; j++ )
				{
					ProfileItem item = profileItems[ j ];
					double duration = profile.PlaylistDuration( profileItems, item.ProfileId, false );
					
					timeSlotDurations += duration;
					Console.WriteLine( TimeUtils.FormatToHourMinutesSeconds( duration, false ) );
					
					// The duration is taken as seconds of a 86400-second day and rounded to a
					// whole percent. For example, 10800 gives 12.5, which Math.Round's default
					// to-even rounding makes 12. With a 1012 px container that is 1000 / 100 * 12
					// = 120 px.
					double amount = Math.Round( duration/86400d *100d );
					d += amount;
					
					double wDouble = Math.Round( shared / 100 * (int)amount );
					rounding += wDouble;

					// The blue channel grows by 7 per ProfileId, for example id 3 gives 71. It
					// reaches 255 from id 30 upward because of the clamp.
					int shade = 50 + item.ProfileId * 7;
					if ( shade > 255 )
					{
						shade = 255;
					}

					// The match is on ProfileId, so every slot sharing the current slot's id is
					// drawn green.
					if ( item.ProfileId == currentTimeSlot.ProfileId )
					{
						colorFrom = Color.FromArgb( 255, 42, 140, 42 );
					}
					else
					{
						colorFrom = Color.FromArgb( 255, 42, 42, shade );
					}

					Label titleFrame = new Label
					{
						Size = new Size( (int)wDouble, y ),
						ClientSize = new Size( (int)wDouble, y ),
						Location = new Point( headerPoint.X, headerPoint.Y ),
						BackColor = colorFrom,
						BorderStyle = BorderStyle.FixedSingle,
						TextAlign = ContentAlignment.MiddleCenter,
						Text = item.PlaylistName,
						Tag = $"{i},{j}"
					};

					// Slots are placed left to right without gaps, each starting where the
					// previous label ends.
					headerPoint.X += titleFrame.Width;

					UiHelper.SkinControl(
						titleFrame,
						UiHelper.UiFromSkinColor( DLP.Skin.ButtonForegroundColor1 ),
						DLP.Skin.FontBody1 );

					titleFrame.MouseUp += ComponentPart_MouseDown;
					titleFrame.MouseHover += ComponentPart_MouseHover;

					_container.Controls.Add( titleFrame );
				}
				
				// Hour cells use the full width over 24 and start at 13 px. For example, a 1012 px
				// container gives 42 px cells.
				int wFixed = _container.Width / 24;
				
				int h = 0;
				
				for ( int j = 0; j < 24; j++ )
				{
					Label hourFrame = new Label
					{
						Height = 12,
						Width = wFixed,
						Location = new Point( j * wFixed + 12 + 1, h ),
						ForeColor = UiHelper.UiFromSkinColor( DLP.Skin.TextColor1 ),
						BackColor = UiHelper.UiFromSkinColor( DLP.Skin.BackgroundColor1 ),
						BorderStyle = BorderStyle.None ,
						TextAlign = ContentAlignment.MiddleCenter,
						Text = j.ToString( "00" )
					};

					_container.Controls.Add( hourFrame );
					// BringToFront keeps the ruler drawn above any slot labels that overlap it.
					hourFrame.BringToFront();
				}
				
				// DayNames begins at Sunday, so this reorders it to run Monday to Sunday for the
				// seven rows.
				List<string> days = new List<string>()
				{
					CultureInfo.CurrentCulture.DateTimeFormat.DayNames[1],
					CultureInfo.CurrentCulture.DateTimeFormat.DayNames[2],
					CultureInfo.CurrentCulture.DateTimeFormat.DayNames[3],
					CultureInfo.CurrentCulture.DateTimeFormat.DayNames[4],
					CultureInfo.CurrentCulture.DateTimeFormat.DayNames[5],
					CultureInfo.CurrentCulture.DateTimeFormat.DayNames[6],
					CultureInfo.CurrentCulture.DateTimeFormat.DayNames[0]
				};

				// Each label shows only the first character of the localized day name.
				for( int j = 0; j < 7; j++ )
				{
					Label dayFrame = new Label
					{
						Height = y,
						Width = 12,
						Location = new Point( 0, y * j + 12 ),
						ForeColor = UiHelper.UiFromSkinColor( DLP.Skin.TextColor1 ),
						BackColor = UiHelper.UiFromSkinColor( DLP.Skin.BackgroundColor1 ),
						BorderStyle = BorderStyle.None ,
						TextAlign = ContentAlignment.MiddleCenter,
						Text = days[ j ].Substring( 0, 1 )
					};

					_container.Controls.Add( dayFrame );
					dayFrame.BringToFront();
				}
			}
		}

		private void ComponentPart_MouseHover( object sender, EventArgs e )
		{
		}

		private void ComponentPart_MouseDown( object sender, MouseEventArgs e )
		{
			// The Tag written as "i,j" is split back into the day row and the slot position within
			// that day.
			string[] indices = Convert.ToString( ( (Label)sender ).Tag ).Split(",".ToCharArray() );
			int hourWidth = _container.Height / 7;
			Day = Convert.ToInt32( indices[ 0 ] );
			Index = Convert.ToInt32( indices[ 1 ] );

			_timeSlotMenu.Show( Cursor.Position );
		}
	}
}
