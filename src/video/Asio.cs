/*
 * Shared list of BassAsioProc entries, which players index by ASIO device id.
 */
using Un4seen.BassAsio;
using System.Collections.Generic;

namespace com.torrino.video
{
	public static class Asio
	{
		public static List<BassAsioProc> SoundCards = new List<BassAsioProc>();
	}
 }
