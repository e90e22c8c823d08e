/*
 * Groups sections under a name and a SectionOrientation, both fixed at construction. Sections are
 * added through AddSection or the Sections list, which share one backing list created in the
 * constructor.
 */
using System.Collections.Generic;

namespace GALDALOR.Sesam.Commons.ElementModel
{
    public class SectionPatch
    {
        private List<Section> internalSections = null;

        public SectionPatch(string name, SectionOrientation orientation)
        {
            this.Name = name;
            this.Orientation = orientation;
            this.internalSections = new List<Section>();
        }

        public IList<Section> Sections
        {
            get { return this.internalSections ?? (this.internalSections = new List<Section>()); }
        }

        public string Name
        {
            get;
            private set;
        }

        public SectionOrientation Orientation
        {
            get;
            private set;
        }

        public void AddSection(Section section)
        {
            // Appends in call order; null and duplicate sections are not rejected.
            this.internalSections.Add(section);
        }
    }
}
