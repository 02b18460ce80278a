using com.torrino.common;
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace com.torrino.dashboard
{
    /// <summary>
    /// One item in the signage media library, carrying its schedule window, dimensions, encoder
    /// state and file details.
    /// </summary>
    [DataContract(Name = "SignageMediaItem")]
    public class SignageMediaItem
    {
        #region Constructor
        /// <summary>
        /// Defaults leave the item inactive ("N") with an all-day time window and non-null nested
        /// objects.
        /// </summary>
        public SignageMediaItem()
        {
            Id = 0;

            Title = String.Empty;
            FileName = String.Empty;
            Duration = 0;
            StartDate = MODEL.DefaultDateTime;
            EndDate = MODEL.DefaultDateTime;
            Width = 0;
            Height = 0;
            OrientationId = OrientationId.Unknown;
            OrientationName = String.Empty;

            Status = MediaStatusId.Unknown;
            StatusName = String.Empty;
            LastEncoderMessage = String.Empty;

            // Nested objects are created up front so serialization and callers never meet null in
            // a fresh item.
            FileType = new MediaLibraryFileType();
            FileSize = 0;
            CreatedDate = MODEL.DefaultDateTime;

            // Active is a string flag rather than a bool; the default here is "N".
            Active = "N";

            // Only the time of day matters here. The window spans the whole day, 00:00:00 to
            // 23:59:59. The day and month are both 01, so the parse gives the same date whichever
            // culture order applies.
            TimeFrom = Convert.ToDateTime("01/01/1900 00:00:00");
            TimeTo = Convert.ToDateTime("01/01/1900 23:59:59");

            WebsiteUrl = String.Empty;
            Thumbnail = String.Empty;
            AspectRatio = new AspectRatio();
            Json = String.Empty;
            JsonFileName = String.Empty;
        }

        /// <summary>
        /// Assigns every value unchecked; passing null for fileType or aspectRatio leaves those
        /// members null.
        /// </summary>
        public SignageMediaItem(
            int id, 
            String title, 
            String fileName, 
            int duration, 
            DateTime startDate, 
            DateTime endDate, 
            int width, 
            int height, 
            OrientationId orientationId,
            String orientationName,
            MediaStatusId status,
            String statusName,
            String lastEncoderMessage,
            MediaLibraryFileType fileType,
            int fileSize,
            DateTime createdDate,
            String active,
            DateTime timeFrom,
            DateTime timeTo,
            String websiteUrl,
            String thumbnail,
            AspectRatio aspectRatio,
            String json,
            String jsonFileName
        )
        {
            Id = id;
            Title = title;
            FileName = fileName;
            Duration = duration;
            StartDate = startDate;
            EndDate = endDate;
            Width = width;
            Height = height;
            OrientationId = orientationId;
            OrientationName = orientationName;
            Status = status;
            StatusName = statusName;
            LastEncoderMessage = lastEncoderMessage;
            FileType = fileType;
            FileSize = fileSize;
            CreatedDate = createdDate;
            Active = active;
            TimeFrom = timeFrom;
            TimeTo = timeTo;
            WebsiteUrl = websiteUrl;
            Thumbnail = thumbnail;
            AspectRatio = aspectRatio;
            Json = json;
            JsonFileName = jsonFileName;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Description of an Id
        /// a primary key
        /// </summary>
        [DataMember(Name = "Id")]
        public int Id { set; get; }

        /// <summary>
        /// Description of a Title
        /// a title
        /// </summary>
        [DataMember(Name = "Title")]
        public String Title { set; get; }

        /// <summary>
        /// Description of a FileName
        /// a file name
        /// </summary>
        [DataMember(Name = "FileName")]
        public String FileName { set; get; }

        /// <summary>
        /// Description of a Duration
        /// a duration
        /// </summary>
        [DataMember(Name = "Duration")]
        public int Duration { set; get; }

        /// <summary>
        /// Description of a StartDate
        /// a start date
        /// </summary>
        [DataMember(Name = "StartDate")]
        public DateTime StartDate { set; get; }

        /// <summary>
        /// Description of a EndDate
        /// an end date
        /// </summary>
        [DataMember(Name = "EndDate")]
        public DateTime EndDate { set; get; }

        /// <summary>
        /// Description of a Width
        /// a width
        /// </summary>
        [DataMember(Name = "Width")]
        public int Width { set; get; }

        /// <summary>
        /// Description of a Height
        /// a height
        /// </summary>
        [DataMember(Name = "Height")]
        public int Height { set; get; }

        /// <summary>
        /// Description of a OrientationId
        /// an orientation id
        /// </summary>
        [DataMember(Name = "OrientationId")]
        public OrientationId OrientationId { set; get; }

        /// <summary>
        /// Description of a OrientationName
        /// an orientation name
        /// </summary>
        [DataMember(Name = "OrientationName")]
        public String OrientationName { set; get; }

        /// <summary>
        /// Description of a Status
        /// a status
        /// </summary>
        [DataMember(Name = "Status")]
        public MediaStatusId Status { set; get; }

        /// <summary>
        /// Description of a StatusName
        /// a status name
        /// </summary>
        [DataMember(Name = "StatusName")]
        public String StatusName { set; get; }

        /// <summary>
        /// Description of a LastEncoderMessage
        /// a last encoder message
        /// </summary>
        [DataMember(Name = "LastEncoderMessage")]
        public String LastEncoderMessage { set; get; }

        /// <summary>
        /// Description of a FileType
        /// a file type
        /// </summary>
        [DataMember(Name = "FileType")]
        public MediaLibraryFileType FileType { set; get; }

        /// <summary>
        /// Description of a FileSize
        /// a file size
        /// </summary>
        [DataMember(Name = "FileSize")]
        public int FileSize { set; get; }

        /// <summary>
        /// Description of a CreatedDate
        /// a created date
        /// </summary>
        [DataMember(Name = "CreatedDate")]
        public DateTime CreatedDate { set; get; }

        /// <summary>
        /// Description of a Active
        /// a active
        /// </summary>
        [DataMember(Name = "Active")]
        public String Active { set; get; }

        /// <summary>
        /// Description of a TimeFrom
        /// a time from
        /// </summary>
        [DataMember(Name = "TimeFrom")]
        public DateTime TimeFrom { set; get; }

        /// <summary>
        /// Description of a TimeTo
        /// a time to
        /// </summary>
        [DataMember(Name = "TimeTo")]
        public DateTime TimeTo { set; get; }

        /// <summary>
        /// Description of a WebsiteUrl
        /// a website url
        /// </summary>
        [DataMember(Name = "WebsiteUrl")]
        public String WebsiteUrl { set; get; }

        /// <summary>
        /// Description of a Thumbnail
        /// a thumbnail
        /// </summary>
        [DataMember(Name = "Thumbnail")]
        public String Thumbnail { set; get; }

        /// <summary>
        /// Description of a AspectRatio
        /// a aspect ratio
        /// </summary>
        [DataMember(Name = "AspectRatio")]
        public AspectRatio AspectRatio { set; get; }

        /// <summary>
        /// Description of a Json
        /// a json
        /// </summary>
        [DataMember(Name = "Json")]
        public String Json { set; get; }

        /// <summary>
        /// Description of a JsonFileName
        /// a json file name
        /// </summary>
        [DataMember(Name = "JsonFileName")]
        public String JsonFileName { set; get; }
       
        #endregion
    }
}
