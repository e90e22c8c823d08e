/*
 * Describes how one drawing image is placed in the model: its file name, plane, position,
 * projection and pixel size, plus reference points that pair pixel coordinates with model
 * coordinates. XmlSerializer reads and writes it through ReadNmap and WriteToFile. PixToModel and
 * ModelToPix convert between pixels and model units by linear interpolation on each axis between
 * the first two reference points.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.ImageMapper
{
    /// <remarks/>
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlType(AnonymousType = true)]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class ImageMapping
    {

        /// <summary>
        /// Reference points. PixToModel and ModelToPix read only indexes 0 and 1, so fewer than two
        /// points throws IndexOutOfRangeException, and a null array throws NullReferenceException.
        /// </summary>
        private MapPoint[] mapPointField;

        /// <summary>
        /// File name or path of the image; BitmapCollectionShort.Save copies a file from outside
        /// the save folder into it and replaces this value with the bare file name.
        /// </summary>
        private string imageField;

        private ImageMappingPlane planeField;

        /// <summary>
        /// Follows the XmlSerializer Specified pattern: when false, Plane is left out of the XML,
        /// and on reading it becomes true only if the attribute was present.
        /// </summary>
        private bool planeFieldSpecified;

        private string positionField;

        private string projectionField;

        private int widthField;

        private int heightField;

        /// <remarks/>
        [XmlElement("MapPoint")]
        public MapPoint[] MapPoint
        {
            get
            {
                return this.mapPointField;
            }
            set
            {
                this.mapPointField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        public string Image
        {
            get
            {
                return this.imageField;
            }
            set
            {
                this.imageField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        public ImageMappingPlane Plane
        {
            get
            {
                return this.planeField;
            }
            set
            {
                this.planeField = value;
            }
        }

        /// <remarks/>
        [XmlIgnore()]
        public bool PlaneSpecified
        {
            get
            {
                return this.planeFieldSpecified;
            }
            set
            {
                this.planeFieldSpecified = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        public string Position
        {
            get
            {
                return this.positionField;
            }
            set
            {
                this.positionField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        public string Projection
        {
            get
            {
                return this.projectionField;
            }
            set
            {
                this.projectionField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        public int Width
        {
            get
            {
                return this.widthField;
            }
            set
            {
                this.widthField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        public int Height
        {
            get
            {
                return this.heightField;
            }
            set
            {
                this.heightField = value;
            }
        }

        /// <summary>
        /// Bare file name without extension, e.g. "deck.png" gives "deck"; the result is
        /// "Undefined" when Image is null, empty or whitespace.
        /// </summary>
        public String Name
        {
            get
            {
                if (string.IsNullOrWhiteSpace(this.Image))
                {
                    return "Undefined";
                }
                return System.IO.Path.GetFileNameWithoutExtension(this.Image);
            }
        }

        /// <summary>
        /// Integer pixel overload that wraps the values in a Point and uses the same interpolation.
        /// </summary>
        public Point PixToModel(int X, int Y) => PixToModel(new Point(X, Y));

        /// <summary>
        /// Each axis is interpolated on its own. With MapPoint[0] at Xpx 0, Xmm 1000 and
        /// MapPoint[1] at Xpx 200, Xmm 3000, a mouse X of 50 gives rx 0.25 and a model X of 1000 +
        /// 0.25 × 2000 = 1500. Points beyond the two references extrapolate along the same line.
        /// Equal pixel values on an axis divide by zero in double and give infinity or NaN, not an
        /// exception.
        /// </summary>
        public Point PixToModel(Point mouse)
        {
            Point mp = new Point();
            double rx = (mouse.X - this.MapPoint[0].Xpx) / (this.MapPoint[1].Xpx - this.MapPoint[0].Xpx);
            double ry = (mouse.Y - this.MapPoint[0].Ypx) / (this.MapPoint[1].Ypx - this.MapPoint[0].Ypx);
            mp.X = (this.MapPoint[0].Xmm + rx * (this.MapPoint[1].Xmm - this.MapPoint[0].Xmm));
            mp.Y = (this.MapPoint[0].Ymm + ry * (this.MapPoint[1].Ymm - this.MapPoint[0].Ymm));
            return mp;
        }

        /// <summary>
        /// Inverse of PixToModel that uses the same two points; in the example there, model X 1500
        /// maps back to pixel 50.
        /// </summary>
        public Point ModelToPix(Point pt)
        {
            Point mp = new Point();
            double rx = (pt.X - this.MapPoint[0].Xmm) / (this.MapPoint[1].Xmm - this.MapPoint[0].Xmm);
            double ry = (pt.Y - this.MapPoint[0].Ymm) / (this.MapPoint[1].Ymm - this.MapPoint[0].Ymm);
            mp.X = (this.MapPoint[0].Xpx + rx * (this.MapPoint[1].Xpx - this.MapPoint[0].Xpx));
            mp.Y = (this.MapPoint[0].Ypx + ry * (this.MapPoint[1].Ypx - this.MapPoint[0].Ypx));

            return mp;
        }

        /// <summary>
        /// Opens the file with FileMode.Open, so a missing file throws FileNotFoundException;
        /// malformed XML makes the serializer throw InvalidOperationException.
        /// </summary>
        public static ImageMapping ReadNmap(string mapFileName)
        {
            ImageMapping mapping = null;

            XmlSerializer serializer = new XmlSerializer(typeof(ImageMapping));
            using (FileStream fs = new FileStream(mapFileName, FileMode.Open))
            {
                mapping = (ImageMapping)serializer.Deserialize(fs);
            }
            return mapping;
        }

        /// <summary>
        /// StreamWriter creates or overwrites the file and writes UTF-8.
        /// </summary>
        public void WriteToFile(string mapFileName)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(ImageMapping));
            using (TextWriter writer = new StreamWriter(mapFileName))
            {
                serializer.Serialize(writer, this);
            }
        }

    }

    /// <remarks/>
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public class MapPoint
    {

        /// <summary>
        /// Pixel coordinates are doubles and model coordinates are integers, so the model values
        /// read from and written to XML are whole numbers.
        /// </summary>
        private double xpxField;

        private double ypxField;

        private int xmmField;

        private int ymmField;

        /// <remarks/>
        [XmlAttribute()]
        public double Xpx
        {
            get
            {
                return this.xpxField;
            }
            set
            {
                this.xpxField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        public double Ypx
        {
            get
            {
                return this.ypxField;
            }
            set
            {
                this.ypxField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        public int Xmm
        {
            get
            {
                return this.xmmField;
            }
            set
            {
                this.xmmField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        public int Ymm
        {
            get
            {
                return this.ymmField;
            }
            set
            {
                this.ymmField = value;
            }
        }
    }
}
