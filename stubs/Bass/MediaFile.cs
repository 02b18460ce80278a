// Part of the stand-ins for Un4seen BASS (Bass.Net) and Vlc.DotNet.Core: reads the playing time and format of a
// media file from its WAV header or MP3 frame headers.
namespace Un4seen.Bass
{
    using System;
    using System.IO;
    using System.Text;

    internal static class MediaFile
    {
        private class Format
        {
            public int Freq;
            public int Chans;
            public long Length;
        }

        private static readonly int[] Mpeg1Rates = { 0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320 };
        private static readonly int[] Mpeg2Rates = { 0, 8, 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 144, 160 };
        private static readonly int[] SampleRates = { 44100, 48000, 32000 };

        // Gives the playing time in ms and the format of a WAV or MP3 file; anything else counts as 180 s of 44.1 kHz stereo.
        public static long Read(string file, out int freq, out int chans)
        {
            Format format = new Format { Freq = 44100, Chans = 2, Length = 180000 };
            try
            {
                // Only the first 64 KB are looked at, so an ID3 tag or other leading data longer
                // than that leaves the default format and length, where BASS reads on into the
                // file to find the first frame.
                byte[] head = new byte[65536];
                long fileLength;
                int read;
                using (FileStream fs = File.OpenRead(file))
                {
                    fileLength = fs.Length;
                    read = fs.Read(head, 0, head.Length);
                }
                if (read >= 12 && Encoding.ASCII.GetString(head, 0, 4) == "RIFF" && Encoding.ASCII.GetString(head, 8, 4) == "WAVE")
                    ReadWave(head, read, format);
                else
                    ReadMpeg(head, read, fileLength, format);
            }
            catch (IOException)
            {
            }
            freq = format.Freq;
            chans = format.Chans;
            return format.Length;
        }

        private static void ReadWave(byte[] head, int read, Format format)
        {
            int pos = 12;
            int bytesPerSecond = 0;
            while (pos + 8 <= read)
            {
                string id = Encoding.ASCII.GetString(head, pos, 4);
                int size = BitConverter.ToInt32(head, pos + 4);
                if (id == "fmt " && pos + 24 <= read)
                {
                    format.Chans = BitConverter.ToInt16(head, pos + 10);
                    format.Freq = BitConverter.ToInt32(head, pos + 12);
                    bytesPerSecond = BitConverter.ToInt32(head, pos + 16);
                }
                else if (id == "data" && bytesPerSecond > 0)
                {
                    format.Length = (long)((uint)size * 1000.0 / bytesPerSecond);
                    return;
                }
                pos += 8 + size + (size & 1);
            }
        }

        private static void ReadMpeg(byte[] head, int read, long fileLength, Format format)
        {
            int pos = 0;
            if (read >= 10 && head[0] == 'I' && head[1] == 'D' && head[2] == '3')
                pos = 10 + (head[6] << 21 | head[7] << 14 | head[8] << 7 | head[9]) + ((head[5] & 0x10) != 0 ? 10 : 0);
            if (pos >= read)
                return;
            // Only Layer III frames are accepted, so an MP1 or MP2 file, which BASS also plays,
            // keeps the default format and length.
            for (; pos + 4 <= read; pos++)
            {
                int version = (head[pos + 1] >> 3) & 3;
                int bitrateIndex = head[pos + 2] >> 4;
                int rateIndex = (head[pos + 2] >> 2) & 3;
                if (head[pos] != 0xFF || (head[pos + 1] & 0xE0) != 0xE0 || version == 1 || ((head[pos + 1] >> 1) & 3) != 1
                    || bitrateIndex == 0 || bitrateIndex == 15 || rateIndex == 3)
                    continue;
                bool mpeg1 = version == 3;
                int bitrate = (mpeg1 ? Mpeg1Rates : Mpeg2Rates)[bitrateIndex] * 1000;
                int freq = SampleRates[rateIndex] / (mpeg1 ? 1 : version == 2 ? 2 : 4);
                int frameSamples = mpeg1 ? 1152 : 576;
                int frameLength = frameSamples / 8 * bitrate / freq + ((head[pos + 2] >> 1) & 1);
                int next = pos + frameLength;
                if (next + 2 <= read && (head[next] != 0xFF || (head[next + 1] & 0xE0) != 0xE0))
                    continue;
                bool mono = (head[pos + 3] >> 6) == 3;
                format.Freq = freq;
                format.Chans = mono ? 1 : 2;
                int xing = pos + 4 + (mpeg1 ? (mono ? 17 : 32) : (mono ? 9 : 17));
                long frames = 0;
                if (xing + 12 <= read)
                {
                    string tag = Encoding.ASCII.GetString(head, xing, 4);
                    if ((tag == "Xing" || tag == "Info") && (head[xing + 7] & 1) != 0)
                        frames = BigEndian(head, xing + 8);
                }
                int vbri = pos + 36;
                if (frames == 0 && vbri + 18 <= read && Encoding.ASCII.GetString(head, vbri, 4) == "VBRI")
                    frames = BigEndian(head, vbri + 14);
                if (frames > 0)
                    format.Length = frames * frameSamples * 1000L / freq;
                else
                    format.Length = (fileLength - pos) * 8000L / bitrate;
                return;
            }
        }

        private static long BigEndian(byte[] data, int pos)
        {
            return (uint)(data[pos] << 24 | data[pos + 1] << 16 | data[pos + 2] << 8 | data[pos + 3]);
        }
    }
}
