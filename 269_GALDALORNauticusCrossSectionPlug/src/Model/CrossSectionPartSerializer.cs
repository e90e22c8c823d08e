/*
 * Persists a cross-section part in two ways. Deserialize reads a whole CrossSectionPart from XML,
 * while XML writing through Serialize is refused. For binary streams, GetObjectData flattens the
 * assigned CrossSectionPart into version-tagged entries: its 2D intersections, its geometry part's
 * compartments and its bounding box. The serialization constructor reads these back into
 * StoredCacheFromBinaryFile and a new GeometryPart rather than into CrossSectionPart.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Intersection2D;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Model
{
    /// <summary>
    ///     The cross section part serializer.
    /// </summary>
    [Serializable]
    public class CrossSectionPartSerializer : ISerializable, IConceptCategorySerializer
    {
        /// <summary>
        /// Gets or sets the stored 2d curve intersection list when c# deserialize from binary file.
        /// </summary>
        public List<GeometryConceptIntersection2D> StoredCacheFromBinaryFile { get; set; }

        private bool DoSaveCompartments { get; set; } = true;
        public GeometryPart GeometryPart { get; set; }
        /// <summary>
        /// Written as the format version. The reading constructor restores compartments only from
        /// 20170702 and the bounding box only from 20170703, so data written with this value
        /// restores both.
        /// </summary>
        private int _classVersion = 20170703;

        public CrossSectionPartSerializer()
        {
        }

        public IConceptCategory Deserialize(Stream stream)
        {
            var ser = new XmlSerializer(typeof(CrossSectionPart));
            var crossSectionPart = (CrossSectionPart)ser.Deserialize(stream);
            crossSectionPart.ModelState.ParentModel = crossSectionPart;
            return crossSectionPart;
        }

        public void Serialize(Stream stream, IConceptCategory conceptCategory)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        ///     Gets or sets the cross section part.
        /// </summary>
        public CrossSectionPart CrossSectionPart { get; set; }

        /// <summary>
        /// Requires CrossSectionPart to be set. The key names used here must match the reading
        /// constructor exactly, including the intersection list key, which is not the same as the
        /// property name it fills.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            var csPart = this.CrossSectionPart;
            info.AddValue("_classVersion", _classVersion);

            var iSects = csPart.GeometryIntersections2D;
            info.AddValue("StoredCasheFromBinaryFile", iSects, typeof(List<GeometryConceptIntersection2D>));
            var geometryPart = this.CrossSectionPart.GetGeometryPart();
            // When compartment saving is off, a count of 0 is still written, so the reader always
            // finds the key and builds no compartments.
            if (DoSaveCompartments)
                info.AddValue("numCompartments", geometryPart.Compartments.Count);
            else
                info.AddValue("numCompartments", 0);
            if (DoSaveCompartments)
            {
                int i = 0;
                // Each compartment's keys get its index appended. Two compartments give
                // IsOutside0, CgX0, CgY0 and CgZ0, then IsOutside1 through CgZ1.
                foreach (var comp in geometryPart.Compartments)
                {
                    info.AddValue("IsOutside" + i.ToString(), comp.IsOutside);
                    info.AddValue("CgX" + i.ToString(), comp.CgX);
                    info.AddValue("CgY" + i.ToString(), comp.CgY);
                    info.AddValue("CgZ" + i.ToString(), comp.CgZ);
                    ++i;
                }
            }
            info.AddValue("BoundingBox", geometryPart.BoundingBox);
        }

        public CrossSectionPartSerializer(SerializationInfo info, StreamingContext context)
        {
            int classVersion = (int) info.GetValue("_classVersion", typeof(int));

            StoredCacheFromBinaryFile =
                (List<GeometryConceptIntersection2D>)info.GetValue("StoredCasheFromBinaryFile",
                    typeof(List<GeometryConceptIntersection2D>));
            // Data older than 20170702 leaves GeometryPart null and restores only the intersection
            // list.
            if (classVersion >= 20170702)
            {
                GeometryPart = new GeometryPart();
                int numCompartments = (int) info.GetValue("numCompartments", typeof(int));
                if (numCompartments > 0)
                {
                    for (int i = 0; i < numCompartments; ++i)
                    {
                        // Rebuilt compartments hold only the outside flag and the centre of
                        // gravity, and they are marked as not simplified.
                        var comp = new Compartment(GeometryPart);
                        comp.Simplified = false;
                        comp.IsOutside = (bool) info.GetValue("IsOutside" + i.ToString(), typeof(bool));
                        comp.CgX = (double) info.GetValue("CgX" + i.ToString(), typeof(double));
                        comp.CgY = (double) info.GetValue("CgY" + i.ToString(), typeof(double));
                        comp.CgZ = (double) info.GetValue("CgZ" + i.ToString(), typeof(double));
                        GeometryPart.Compartments.Add(comp);
                    }
                }
            }

            if (classVersion >= 20170703)
            {
                var boundingBox = (BoundingBox) info.GetValue("BoundingBox", typeof(BoundingBox));
                GeometryPart?.SetBoundingBox(boundingBox);
            }
        }
    }
}
