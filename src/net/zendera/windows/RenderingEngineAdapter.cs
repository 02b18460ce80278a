/*
 * Fills the output-mode and audio device combo boxes and converts between PlayerOutputMode values
 * and combo positions. The constructor adds three audio entries, and four video entries only when
 * hasVideo is true. SetOutputMode and GetOutputMode both depend on that item order, so changing
 * the add order means changing both switches.
 */
using System.Windows.Forms;
using com.torrino.ui;
using com.torrino.video;

namespace net.zendera.windows
{
	public class RenderingEngineAdapter
	{
		public RenderingEngineAdapter( ComboBox outputMode, bool hasVideo )
		{
			outputMode.Items.Clear();

			outputMode.Items.Add( "DirectShow" );
			outputMode.Items.Add( "Bass" );
			outputMode.Items.Add( "Asio" );

			// Without video only indices 0 to 2 exist, and a ComboBox throws
			// ArgumentOutOfRangeException for a SelectedIndex beyond its items.
			if ( !hasVideo )
			{
				return;
			}
			
			outputMode.Items.Add( "IVideo" );
			outputMode.Items.Add( "Vmr9" );
			outputMode.Items.Add( "Vlc" );
			outputMode.Items.Add( "DirectX" );
		}

		/// <summary>
		/// The list is cleared first so repeated calls replace the entries rather than append to
		/// them.
		/// </summary>
		public void LoadSoundCards( ComboBox control, string[] soundCards )
		{
			control.Items.Clear();
			foreach ( string name in soundCards )
			{
				control.Items.Add( name );
			}
		}

		/// <summary>
		/// Entries appear in array order, so a combo position matches the position in channels.
		/// </summary>
		public void LoadSoundOuputs( ComboBox control, string[] channels )
		{
			control.Items.Clear();
			foreach ( string name in channels )
			{
				control.Items.Add( name );
			}
		}

		/// <summary>
		/// An enum value not listed here leaves the current selection unchanged.
		/// </summary>
		public void SetOutputMode( PlayerOutputMode outputType, ComboBox outputMode )
		{
			switch ( outputType )
			{
				case PlayerOutputMode.Audio:
					outputMode.SelectedIndex = 0;
					break;
				case PlayerOutputMode.Bass:
					outputMode.SelectedIndex = 1;
					break;
				case PlayerOutputMode.BassAsio:
					outputMode.SelectedIndex = 2;
					break;
				case PlayerOutputMode.IVideo:
					outputMode.SelectedIndex = 3;
					break;
				case PlayerOutputMode.Vmr9:
					outputMode.SelectedIndex = 4;
					break;
				case PlayerOutputMode.Vlc:
					outputMode.SelectedIndex = 5;
					break;
				case PlayerOutputMode.DirectX:
					outputMode.SelectedIndex = 6;
					break;
			} 
		}

		/// <summary>
		/// Any index outside 0 to 6, including -1 when nothing is selected, maps to Audio.
		/// </summary>
		public PlayerOutputMode GetOutputMode( int index )
		{
			switch (index)
			{
				case 0:
					return PlayerOutputMode.Audio;
				case 1:
					return PlayerOutputMode.Bass;
				case 2:
					return PlayerOutputMode.BassAsio;
				case 3:
					return PlayerOutputMode.IVideo;
				case 4:
					return PlayerOutputMode.Vmr9;
				case 5:
					return PlayerOutputMode.Vlc;
				case 6:
					return PlayerOutputMode.DirectX;
				default:
					return PlayerOutputMode.Audio;
			}
		}
	}
}
