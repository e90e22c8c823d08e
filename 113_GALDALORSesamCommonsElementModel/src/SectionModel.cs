/*
 * Holds a named section model as a list of section patches, each holding sections with points. The
 * name, the ApX and FpX values and the symmetry flag are fixed at construction. Patches are
 * appended through AddSectionPatch or the SectionPatches list, which share one backing list.
 * Loading is handed to a reader, and the bounding box spans every point of every section in every
 * patch.
 */
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Commons.ElementModel
{
    public class SectionModel
    {
        private List<SectionPatch> internalSectionPatches = null;

        public SectionModel(string name, double apX, double fpX, bool isSymmetric = true)
        {
            this.Name = name;
            this.ApX = apX;
            this.FpX = fpX;
            this.IsSymmetric = isSymmetric;
            this.internalSectionPatches = new List<SectionPatch>();
        }

        public string Name
        {
            get;
            private set;
        }

        public bool IsSymmetric
        {
            get;
            private set;
        }

        public double ApX
        {
            get;
            private set;
        }

        public double FpX
        {
            get;
            private set;
        }

        public IList<SectionPatch> SectionPatches
        {
            get { return this.internalSectionPatches ?? (this.internalSectionPatches = new List<SectionPatch>()); }
        }

        public void AddSectionPatch(SectionPatch sectionPatch)
        {
            // Unlike the SectionPatches getter, this does not re-create a null list; it relies on
            // the constructor having set one. Patches are appended in call order with no check for
            // null or duplicates.
            this.internalSectionPatches.Add(sectionPatch);
        }

        /// <summary>
        /// Reads a section model; null when the reader finds no valid model.
        /// </summary>
        public static SectionModel Load(ISectionModelReader reader)
        {
            return reader.Read();
        }

        /// <summary>
        /// The box around every section point of the model (empty when it has none).
        /// </summary>
        public Rect3D GetBoundingBox()
        {
            // Flattens patches into sections and sections into points before taking the union, so
            // patches and sections without points add nothing.
            return Rect3D.Union(SectionPatches.SelectMany(p => p.Sections).SelectMany(s => s.Points));
        }
    }
}
