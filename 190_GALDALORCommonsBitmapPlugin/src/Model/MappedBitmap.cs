/*
 * Wraps an image mapping as a bitmap or vector image entry and turns its pixel extent and plane
 * position into a 3D bounding box. The box is cached in a private field until Refresh clears it. A
 * position starting with "#" is resolved through the frame table only for the X plane; other
 * positions are parsed as numbers. Display texts and the projection plane come from the same
 * mapping.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.ImageMapper;
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Xml.Serialization;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.PDFLibraryAll.Helper;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.BitmapPlugin.Model
{
    public class MappedBitmap : Observable
    {
        private bool _isVisible;

        public MappedBitmap()
        {
            _isVisible = true;
        }

        [XmlIgnore] 
        internal bool IsImageChanged { get; set; }

        public ImageMapping Map { get; set; }

        private IBoundingBox _bounding;

        /// <summary>
        /// The pixel range only matters on the first call; later calls return the cached box
        /// whatever range they pass, until Refresh.
        /// </summary>
        public IBoundingBox GetBoundary(FrameTable frametable, double minX, double minY, double maxX, double maxY)
        {
            if (_bounding == null)
            {
                var min = Map.PixToModel((int) minX, (int) minY);
                var max = Map.PixToModel((int) maxX, (int) maxY);

                _bounding = GetBoundary(frametable, min, max);
            }
            return _bounding;
        }

        /// <summary>
        /// The box spans pixel (0,0) to (Width,Height) of the map, converted to model space.
        /// </summary>
        public IBoundingBox GetBoundary(FrameTable frametable = null)
        {
            if (_bounding == null)
            {
                var min = Map.PixToModel(0, 0);
                var max = Map.PixToModel(Map.Width, Map.Height);

                _bounding = GetBoundary(frametable, min, max);
            }
            return _bounding;
        }

        /// <summary>
        /// Coordinates and the position are divided by 1000, the same scale ToMeter applies, so
        /// 2500 becomes 2.5.
        /// </summary>
        private IBoundingBox GetBoundary(FrameTable frametable, Point min, Point max)
        {
            min.X = min.X / 1000.0;
            min.Y = min.Y / 1000.0;
            max.X = max.X / 1000.0;
            max.Y = max.Y / 1000.0;

            var pos = 0.0;

            if (string.IsNullOrWhiteSpace(Map.Position))
            {
                throw new Exception("Map position of bitmap is not defined.");
            }

            if (Map.Position.StartsWith("#") && frametable == null)
            {
                throw new Exception($"Can't user Map.Position '{Map.Position}' when frame table is null.");
            }

            string prefix = null, suffix = null;
            // The frame table is used only for the X plane, a non-null table, a "#" prefix and a
            // successful evaluation. Otherwise the text is parsed as a number, so a "#" position
            // on a Y or Z plane ends in the "Unrecognized" exception.
            if (Map.Plane != ImageMappingPlane.X || frametable == null || !Map.Position.StartsWith("#") ||
                !frametable.TryEvaluateXPosString(Map.Position, out prefix, out pos, out suffix))
            {
                if (!(double.TryParse(Map.Position, NumberStyles.Any, CultureInfo.InvariantCulture, out pos)
                      || double.TryParse(Map.Position, out pos)))
                {
                    throw new Exception($"Unrecognized Map.Position '{Map.Position}'.");
                }
            }

            pos = pos / 1000.0;

            var bbox = new BoundingBox();
            // Min and Max order each axis, since the mapping may flip one. For example, min (2,5)
            // and max (4,1) give MinPoint (2,1) and MaxPoint (4,5) on the mapped axes.
            switch (Map.Plane)
            {
                // For the Z plane, pixel x and y become model X and Y, and the position is Z.
                case ImageMappingPlane.Z:
                    bbox.MaxPoint = new OBBEBEX.One.Geometry.Point3D(Math.Max(max.X, min.X), Math.Max(max.Y, min.Y), pos);
                    bbox.MinPoint = new OBBEBEX.One.Geometry.Point3D(Math.Min(max.X, min.X), Math.Min(max.Y, min.Y), pos);
                    break;
                // For the Y plane, the position is model Y, and pixel y becomes Z.
                case ImageMappingPlane.Y:
                    bbox.MaxPoint = new OBBEBEX.One.Geometry.Point3D(Math.Max(max.X, min.X), pos, Math.Max(max.Y, min.Y));
                    bbox.MinPoint = new OBBEBEX.One.Geometry.Point3D(Math.Min(max.X, min.X), pos, Math.Min(max.Y, min.Y));
                    break;
                // For the X plane and any other value, the position is model X, and pixel x and y
                // become Y and Z.
                case ImageMappingPlane.X:
                default:
                    bbox.MaxPoint = new OBBEBEX.One.Geometry.Point3D(pos, Math.Max(max.X, min.X), Math.Max(max.Y, min.Y));
                    bbox.MinPoint = new OBBEBEX.One.Geometry.Point3D(pos, Math.Min(max.X, min.X), Math.Min(max.Y, min.Y));
                    break;
            }

            // The private overload also writes the cache, so either public overload keeps this box
            // until Refresh.
            _bounding = bbox;
            return _bounding;
        }

        [XmlIgnore] 
        public string Name
        {
            get
            {
                if (Map == null)
                {
                    return "Undefined";
                }
                var name = Path.GetFileName(Map.Image);
                var ext = Path.GetExtension(name);
                if (!string.IsNullOrWhiteSpace(ext))
                {
                    // Replace removes every occurrence of the extension text, not only the
                    // trailing one.
                    name = name.Replace(ext, "");
                }
                return name;
            }
        }

        [XmlIgnore]
        public string FileName => Map?.Image ?? string.Empty;

        [XmlIgnore] 
        public string FileExtension => Map == null ? string.Empty : Path.GetExtension(Map.Image);

        [XmlIgnore] 
        public string PositionText
        {
            get
            {
                if (Map?.Image != null)
                {
                    switch (Map.Plane)
                    {
                        case ImageMappingPlane.X:
                            return Map.Position;
                        case ImageMappingPlane.Y:
                            // A position of "2500" shows as "Y=2.500 [m]", and unparsable text
                            // shows NaN.
                            return $"Y={ToMeter(Map.Position):0.000 [m]}";
                        case ImageMappingPlane.Z:
                            return $"Z={ToMeter(Map.Position):0.000 [m]}";
                    }
                }

                // This is returned for a missing map or image, and for a plane outside X, Y and Z.
                return "Unknown";
            }
        }

        /// <summary>
        /// Parses with the invariant culture and then the current culture, like GetBoundary.
        /// Unparsable text returns NaN rather than throwing.
        /// </summary>
        private double ToMeter(string position)
        {
            var pos = 0.0;
            if (double.TryParse(position, NumberStyles.Any, CultureInfo.InvariantCulture, out pos)
                || double.TryParse(position, out pos))
            {
                return pos / 1000;
            }
            return double.NaN;
        }

        public void Refresh()
        {
            // The next GetBoundary call computes the box again, for example after Map has changed.
            _bounding = null;
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                _isVisible = value;
                RaisePropertyChanged(nameof(IsVisible));
            }
        }

        [XmlIgnore] public Stream ImageStream { get; set; }

        [XmlIgnore] public PDFCanvas PDFCanvas { get; set; }

        /// <summary>
        /// These checks are independent, so both or neither can be true.
        /// </summary>
        public bool IsBitmap()
        {
            return ImageStream != null;
        }

        public bool IsVectorImage()
        {
            return PDFCanvas != null;
        }

        public void GetProjection3D(out EnumProjection projection, out double positionInMeter, FrameTable frametable = null)
        {
            projection = default;
            positionInMeter = 0;
            string prefix = null, suffix = null;

            switch (Map.Plane)
            {
                case ImageMappingPlane.X:
                    projection = EnumProjection.XY;
                    // With no frame table the position stays 0, and the X-plane text is never
                    // parsed as a plain number here.
                    frametable?.TryEvaluateXPosString(Map.Position, out prefix, out positionInMeter, out suffix);
                    positionInMeter = positionInMeter / 1000;
                    break;
                case ImageMappingPlane.Y:
                    projection = EnumProjection.XZ;
                    positionInMeter = ToMeter(Map.Position);
                    break;
                case ImageMappingPlane.Z:
                    projection = EnumProjection.YZ;
                    positionInMeter = ToMeter(Map.Position);
                    break;
                default:
                    // On an unknown plane, projection keeps its default and the position stays 0.
                    return;
            }
        }
    }
}
