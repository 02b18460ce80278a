/*
 * Describes a screen aspect ratio as a serializable data contract: an identifier, a name, a
 * description, width and height figures and an orientation identifier. Every property is a
 * [DataMember] with no explicit name, so all six travel under their own property names when
 * serialized.
 */
using System.Runtime.Serialization;

namespace com.torrino.dashboard
{
    [DataContract(Name = "AspectRatio")]
    public class AspectRatio
    {
        /// <summary>
        /// Yields a placeholder record whose id, dimensions and orientation are all zero and whose
        /// name and description read "N/A" and "Not Applicable".
        /// </summary>
        public AspectRatio()
        {
            AspectRatioId = 0;
            AspectRatioName = "N/A";
            AspectRatioDescription = "Not Applicable";
            Width = 0;
            Height = 0;
            OrientationId = 0;
        }

        public AspectRatio( int aspectRatioId, string aspectRatioName, string aspectRatioDescription, 
                            int width, int height, int orientationId )
        {
            AspectRatioId           = aspectRatioId;
            AspectRatioName         = aspectRatioName;
            AspectRatioDescription  = aspectRatioDescription;
            Width                   = width;
            Height                  = height;
            OrientationId           = orientationId;
        }

        [DataMember]
        public int AspectRatioId
        {
            get;
            // Only the constructors set the id from code, but a data-contract deserializer can
            // still fill it through the private setter.
            private set;
        }

        [DataMember]
        public string AspectRatioName
        {
            get;
            set;
        }

        [DataMember]
        public string AspectRatioDescription
        {
            get;
            set;
        }

        [DataMember]
        public int Width
        {
            get;
            set;
        }

        [DataMember]
        public int Height
        {
            get;
            set;
        }

        [DataMember]
        public int OrientationId
        {
            get;
            set;
        }
    }
}
