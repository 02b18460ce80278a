/*
 * Builds a grid of clickable tiles, one per profile item, inside a PictureBox container. Draw
 * picks the grid size from the item count and disposes the previous tiles and their images. It
 * then fills the grid row by row. Each tile shows cached artwork when a matching file exists on
 * disk and a built-in icon otherwise, with a name label along its bottom edge. Clicking a tile
 * stores the tile's list position in Index and opens the context menu at the cursor, so the menu's
 * handlers read Index afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using com.torrino.ui;
using com.torrino.drawing;
using com.torrino.utilities;
using com.torrino.player;
using com.torrino.dlp;

using Image = System.Drawing.Image;

namespace net.zendera.windows
{
	public class PlaylistTileAdapter
	{
		private readonly ContextMenuStrip _playlistTileMenu;
		private readonly PictureBox _container;
		private readonly ToolTip _toolTip;
		/// <summary>
		/// The constructor stores the caller's list, not a copy. Each tile's Tag is a position in
		/// this list, so reordering it after Draw makes Index refer to a different item.
		/// </summary>
		private List<ProfileItem> Playlists { get; }

		private readonly string _playlistPath;
		/// <summary>
		/// Set only by the mouse-up handler, and it keeps the last clicked tile's position until
		/// another tile is clicked.
		/// </summary>
		public int Index { get; private set; }

		public PlaylistTileAdapter(
			List<ProfileItem> profileItems,
			PictureBox container,
			ContextMenuStrip menu,
			ToolTip toolTip,
			string playlistPath )
		{
			Playlists = profileItems;
			_playlistTileMenu = menu;
			_container = container;
			_toolTip = toolTip;
			_playlistPath = playlistPath;
		}

		public void Draw( PlayerSkin skin )
		{
			int rows;
			int cols;

			// For example, 10 items use a 3x4 grid and leave 2 cells empty, and 30 items use 6x8.
			// Above 48 items the grid stays 6x8, so only the first 48 are drawn.
			if ( Playlists.Count <= 12 )
			{
				rows = 3;
				cols = 4;
			}
			else if ( Playlists.Count <= 24 )
			{
				rows = 4;
				cols = 6;
			}
			else if ( Playlists.Count <= 48 )
			{
				rows = 6;
				cols = 8;
			}
			else
			{
				rows = 6;
				cols = 8;
			}

			// The collection is copied with ToList because disposing a child control removes it
			// from its parent's Controls. The background image is read before Dispose so it can be
			// released too.
			foreach ( Control old in _container.Controls.Cast<Control>().ToList() )
			{
				Image oldImage = old.BackgroundImage;
				old.Dispose();
				if ( oldImage != null )
				{
					oldImage.Dispose();
				}
			}
			_container.Controls.Clear();
			_container.BackColor = UiHelper.UiFromSkinColor( skin.BackgroundControlColor1 );

			// dx is the tile height and dy the tile width. For example, a 600x400 container with a
			// 3x4 grid gives tiles 150 wide and 133 tall.
			int dx = _container.Height / rows;
			int dy = _container.Width / cols;

			Color colorFrom = UiHelper.UiFromSkinColor( DLP.Skin.ButtonBackgroundColor2 );

			int playlistIndex = 0;

			int x = 0;
			int y = 0;

			for ( int i = 0; i < rows; i++ )
			{
				for ( int j = 0; j < cols; j++ )
				{
					// This break leaves only the inner loop. Each later row breaks at once, while
					// y still advances.
					if ( playlistIndex >= Playlists.Count )
					{
						break;
					}
					
					ProfileItem playlist = Playlists[ playlistIndex ];

					PictureBox pb = new PictureBox
					{
						Size = new Size( dy, dx ),
						ClientSize = new Size( dy, dx ),
						Location = new Point( x, y ),
						BackColor = UiHelper.UiFromSkinColor( skin.BackgroundControlColor1 ),
						BackgroundImage= Properties.Resources.icon_bw_512,
						BackgroundImageLayout = ImageLayout.Stretch,
						BorderStyle = BorderStyle.None,
						Text = playlist.PlaylistName,
						Tag = playlistIndex
					};

					string identifier = string.Empty;
					int memberId = playlist.ProfileId;
					string uri = MusicArtwork.FindEventImageUri(identifier, memberId.ToString(), ImageQuality.High );
					// Cached artwork is looked up as playlistPath, then the channel index folder,
					// then the file-name part of the artwork URI.
					string cachePath = Path.Combine( _playlistPath, DLP.ChannelIndex.ToString(), Path.GetFileName( uri ) );

					// The file is copied into a new Bitmap so that disposing fileImage releases
					// the lock Image.FromFile holds on the file.
					if ( File.Exists( cachePath ) )
					{
						using ( Image fileImage = Image.FromFile( cachePath ) )
						{
							pb.BackgroundImage = new Bitmap( fileImage );
						}
					}

					string playlistInfo =
						SharedUiHelper.FormatBlockName( playlist.PlaylistName )
						+ "\n"
						+ SharedUiHelper.FormatPlaylistCount(
							DLP.Skin.Language.GenericHeadingTracks, 
							playlist.TrackCount, 
							0
							);

					Label titleFrame = new Label
					{
						BackColor = UiHelper.UiFromSkinColor( skin.BackgroundControlColor1 ),
						BorderStyle = BorderStyle.None,
						TextAlign = ContentAlignment.MiddleCenter,
						Text = SharedUiHelper.FormatBlockName( playlist.PlaylistName )
					};

					UiHelper.SkinControl(
						titleFrame,
						UiHelper.UiFromSkinColor( DLP.Skin.TextColor4 ),
						DLP.Skin.FontTitle1 );

					pb.Controls.Add( titleFrame );
					// The label is 16 px tall and pinned to the tile's bottom edge at dx - 16.
					titleFrame.Size = new Size( dy, 16 );
					titleFrame.Location = new Point( 0, dx - 16 );
					
					// Releasing any mouse button on a tile opens the menu.
					pb.MouseUp += ComponentPart_MouseDown;
					pb.MouseHover += ComponentPart_MouseHover;

					_container.Controls.Add( pb );

					// x moves right by one tile width and is reset after each row, while y moves
					// down by one tile height.
					x += dy;
					playlistIndex++;
				}

				y += dx;
				x = 0;
			}
		}

		private void ComponentPart_MouseHover( object sender, EventArgs e )
		{
		}

		private void ComponentPart_MouseDown( object sender, MouseEventArgs e )
		{
			// The Tag holds the tile's position in Playlists, set when the tile was created.
			Index = Convert.ToInt32( ( (PictureBox)sender ).Tag );
			_playlistTileMenu.Show( Cursor.Position );
		}
	}
}
