/*
 * One image entry in the scene's bitmap collection. Its ImageMapping is serialised as a
 * MappedBitmap element, while the loaded data, raster bytes in ImageStream or a vector PDFCanvas,
 * stays in memory only. IsImageChanged marks data that still has to be written:
 * BitmapCollectionShort.Open sets it when it loads a file, and Save clears it, writing an image
 * file only when IsAnyData is true. Name, FileName, FileExtension and PositionText derive display
 * text from the mapping.
 */
using GALDALOR.Commons.PDFLibraryAll.Helper;
using System;
using System.IO;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.ImageMapper
{
    [XmlType(TypeName = "MappedBitmap")]
    public class MappedBitmapShort : GALDALOR.Commons.Plugin.Model.Observable
    {
        protected bool _isVisible;

        /// <summary>
        /// New entries start visible and unchanged, so Save writes no image file for them until
        /// data is attached and IsImageChanged is set.
        /// </summary>
        public MappedBitmapShort()
        {
            _isVisible = true;
            IsImageChanged = false;
        }

        #region Properties

        [XmlIgnore]
        public bool IsImageChanged { get; set; }

        public ImageMapping Map { get; set; }

        [XmlIgnore]
        public string Name
        {
            get
            {
                if (Map == null)
                {
                    return "Undefined";
                }

                // Takes the file name, then removes every occurrence of its extension text, e.g.
                // "plan.png" gives "plan".
                string name = System.IO.Path.GetFileName(Map.Image);
                string ext = System.IO.Path.GetExtension(name);
                if (string.IsNullOrWhiteSpace(ext) == false)
                {
                    name = name.Replace(ext, "");
                }

                return name;
            }
        }

        [XmlIgnore]
        public string FileName
        {
            get
            {
                // Returns an empty string, not null, when there is no mapping or no image.
                return Map?.Image ?? string.Empty;
            }
        }

        [XmlIgnore]
        public string FileExtension
        {
            get
            {
                return Map == null ? string.Empty : System.IO.Path.GetExtension(Map.Image);
            }
        }

        [XmlIgnore]
        public string PositionText
        {
            get
            {
                // Plane X shows the raw position text, while Y and Z show millimetres converted to
                // metres, e.g. Position "12500" on plane Y gives "Y=12.500 [m]". No image or any
                // other plane value gives "Unknown".
                if (Map?.Image != null)
                {
                    switch (Map.Plane)
                    {
                        case ImageMappingPlane.X:
                            return Map.Position;
                        case ImageMappingPlane.Y:
                            return "Y=" + ToMeter(Map.Position).ToString("0.000 [m]");
                        case ImageMappingPlane.Z:
                            return "Z=" + ToMeter(Map.Position).ToString("0.000 [m]");
                    }
                }
                return "Unknown";
            }
        }

        protected static double ToMeter(string position)
        {
            double d;
            // Parses with the current culture and divides by 1000; null or unparsable text gives
            // NaN.
            if (Double.TryParse(position, out d))
                return d / 1000;
            return Double.NaN;
        }

        /// <summary>
        /// Does nothing here; derived classes can override it.
        /// </summary>
        public virtual void Refresh()
        {
        }

        public bool IsVisible
        {
            get
            {
                return _isVisible;
            }
            // Raises the change notification on every set, even when the value stays the same.
            set
            {
                _isVisible = value;
                RaisePropertyChanged("IsVisible");
            }
        }
        #endregion

        [XmlIgnore]
        public Stream ImageStream { get; set; }
        [XmlIgnore]
        public PDFCanvas PDFCanvas { get; set; }

        public bool IsBitmap()
        {
            return (ImageStream != null);
        }

        public bool IsVectorImage()
        {
            // A PDFCanvas that reports IsEmpty does not count as vector data.
            return (PDFCanvas != null && PDFCanvas.IsEmpty == false);
        }
        public bool IsAnyData()
        {
            // Data counts only while IsImageChanged is true, so Save writes an image file only for
            // entries still marked as changed.
            return (IsBitmap() || IsVectorImage()) && IsImageChanged;
        }
        /// <summary>
        /// Builds a file name from the mapping, with fileType appended as given, so fileType
        /// carries its own dot. On plane X, a position containing "#" is used as is, unparsable
        /// text follows "X=" unchanged, and a number is shown in metres. Other planes always show
        /// metres, e.g. plane Y, position "2500" and ".png" give "Drawing at Y=2.500.png".
        /// </summary>
        public static string GetImageFileName(ImageMapping mapping, string fileType)
        {
            double pos = ToMeter(mapping.Position);
            string file;
            if (mapping.Plane == ImageMappingPlane.X)
            {
                if (mapping.Position.Contains("#"))
                {

                    file = "Drawing at " + mapping.Position + fileType;
                }
                else if (Double.IsNaN(pos))
                {
                    file = "Drawing at " + mapping.Plane.ToString() + "=" + mapping.Position + fileType;
                }
                else
                {
                    file = "Drawing at " + mapping.Plane.ToString() + "=" + pos.ToString("0.000") + fileType;
                }
            }
            else
            {
                file = "Drawing at " + mapping.Plane.ToString() + "=" + pos.ToString("0.000") + fileType;
            }

            return file;

        }
    }
}
