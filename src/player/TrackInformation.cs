/*
 * Plain holder for a file name, length and MD5 sum. The parameterless constructor leaves the
 * strings null and Length at 0.
 */
namespace com.torrino.player {
    public class TrackInformation {
        public string FileName { get; set; }
        public long Length { get; set; }
        public string Md5Sum { get; set; }

        public TrackInformation() {}

        public TrackInformation(string filename, long filesize, string md5) {
            FileName = filename;
            Length = filesize;
            Md5Sum = md5;
        }
    }
}
