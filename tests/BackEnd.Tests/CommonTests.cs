// Common core rules: .md5 files, time conversions, the download window and disk usage levels.
namespace BackEnd.Tests
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using com.torrino.config;
    using com.torrino.device;
    using com.torrino.downloader;
    using com.torrino.utilities;
    using Xunit;

    public class CommonTests
    {
        private const string AbcMd5 = "900150983cd24fb0d6963f7d28e17f72";

        [Fact]
        public void Md5FileHoldsHashTabNameAndVerifiesItsFile()
        {
            var folder = Path.Combine(Path.GetTempPath(), "backend-md5-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                var file = Path.Combine(folder, "Database.db");
                File.WriteAllText(file, "abc");
                Assert.Equal(AbcMd5, Md5Sum.NormaliseHash(Md5Sum.GetMd5Sum(file)));

                Md5Sum.CreateMd5File(file, true);
                Assert.Equal(AbcMd5 + "\tDatabase.db", File.ReadAllText(file + ".md5").TrimEnd());
                Assert.True(Md5Sum.VerifyMd5File(file));

                // A server's .md5 with the dashed upper-case hash and a Windows line end reads the same.
                File.WriteAllText(file + ".md5", Md5Sum.GetMd5Sum(file) + "\tDatabase.db\r\n");
                Assert.Equal(AbcMd5, Md5Sum.NormaliseHash(Md5Sum.GetMd5FromFile(file)));
                Assert.True(Md5Sum.VerifyMd5File(file));

                File.WriteAllText(file, "abd");
                Assert.False(Md5Sum.VerifyMd5File(file));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Theory]
        [InlineData("00:03:45", 225)]
        [InlineData("23:59:59", 86399)]
        [InlineData("12:30", 0)]
        [InlineData("ab:00:00", 0)]
        [InlineData("", 0)]
        public void FormatToSecondsReadsHoursMinutesSeconds(string time, int seconds)
        {
            Assert.Equal(seconds, time.FormatToSeconds());
        }

        [Theory]
        [InlineData(3725.0, false, "01:02:05")]
        [InlineData(-5.0, false, "00:00:00")]
        [InlineData(12.5, true, "00:00:12.500")]
        public void FormatToHourMinutesSecondsWritesWhatFormatToSecondsReads(double seconds, bool fraction, string time)
        {
            Assert.Equal(time, seconds.FormatToHourMinutesSeconds(fraction));
            if (!fraction && seconds >= 0)
                Assert.Equal((int)seconds, time.FormatToSeconds());
        }

        [Theory]
        [InlineData(DayOfWeek.Sunday, "0000001", true)]
        [InlineData(DayOfWeek.Wednesday, "1101111", false)]
        public void ValidTodayMatchesTheDaysFlags(DayOfWeek day, string flags, bool valid)
        {
            var f = flags.Select(c => c == '1').ToArray();
            Assert.Equal(valid, TimeUtils.ValidToday(day, f[0], f[1], f[2], f[3], f[4], f[5], f[6]));
        }

        // "near" lists today and tomorrow / this hour and the next, "far" all the others (from the settings'
        // defaults), so a change of hour or day during the call can't change the answer.
        [Theory]
        [InlineData("near", "near", true)]
        [InlineData("near", "far", false)]
        [InlineData("far", "near", false)]
        [InlineData("", "far", true)]
        [InlineData("far", "", true)]
        public void DownloadTimeReadyOnlyInsideTheAllowedDaysAndHours(string days, string hours, bool ready)
        {
            var defaults = new DownloadSettings(null);
            var now = DateTime.Now;
            var culture = new CultureInfo("en-GB");
            string allowedDays = Window(defaults.AllowedDownloadDays, days, now.ToString("ddd", culture).ToLower(), now.AddDays(1).ToString("ddd", culture).ToLower());
            string allowedHours = Window(defaults.AllowedDownloadHours, hours, now.ToString("HH"), now.AddHours(1).ToString("HH"));

            Assert.Equal(ready, DownloadHelper.DownloadTimeReady(allowedDays, allowedHours));
        }

        private static string Window(string all, string which, params string[] near)
        {
            if (which == "near")
                return string.Join(",", near);
            return which == "far" ? string.Join(",", all.Split(',').Where(x => !near.Contains(x))) : which;
        }

        // Offsets of the warning and stop levels from the disk's measured use; a use equal to a level does not pass it.
        [Theory]
        [InlineData(0, 1, DiskUsageStatus.Normal)]
        [InlineData(-1, 0, DiskUsageStatus.Warning)]
        [InlineData(-2, -1, DiskUsageStatus.Stop)]
        public void DiskUsageStatusAgainstTheDownloadSettingsLevels(int warning, int threshold, DiskUsageStatus status)
        {
            // The program greps df's output for the mount it is given: this pattern is the root file system's line.
            const string root = "% /$";
            var usage = new DiskUsage();
            usage.GetDiskUsage(root);
            Assert.EndsWith("% Used", usage.Message);
            var settings = new DownloadSettings(null) { DiskSpaceWarning = usage.Value + warning, DiskSpaceThreshold = usage.Value + threshold };

            usage.WarningLevel = settings.DiskSpaceWarning;
            usage.ThresholdLevel = settings.DiskSpaceThreshold;
            usage.GetDiskUsage(root);

            Assert.Equal(status, usage.Status);
        }
    }
}
