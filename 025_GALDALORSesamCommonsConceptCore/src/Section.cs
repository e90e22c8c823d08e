/*
 * A report section under a Report that holds text, tables, plots, pictures, references and nested
 * Sections. A Section can go under another Section only while the target's Section ancestor count
 * plus the moved subtree's height stays at most three, and its heading style comes from its
 * Section ancestor count. A registered action runs the parent Report's generator with this
 * section.
 */
using System.Linq;
using System.Runtime.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    [RequiredParent(typeof(Report))]
    [ValidConceptChildTypes(typeof(Text), typeof(Table), typeof(Plot), typeof(Picture), typeof(Section), typeof(TableReference), typeof(PlotReference), typeof(PictureReference))]
    [ConceptHierarchyLevel(3)]
    [ReferentialConcept]
    public class Section : CompositeConcept
    {
        static Section()
        {
            ConceptAction.Register<Section>(LocalizationKeys.GenerateReportFromSection, (x) => x.GenerateReportFromSection(), (x) => x.CanGenerateReportFromSection());
        }

        public Section() : base()
        {
        }

        public Section(CompositeConcept parent, string name) : base(parent, name)
        {
        }

        public string GetHeader()
        {
            // A null Title falls back to Name; an empty Title is returned as empty.
            return Title ?? Name;
        }

        public string GetHeadingStyle()
        {
            // The count of Section ancestors becomes the style number, e.g. 2 gives "heading 2".
            var sectionLevel = CountAncestorsOfType(typeof(Section));
            return $"heading {sectionLevel}";
        }

        public override bool CanBeAddedTo(CompositeConcept target)
        {
            if (!(target is Section))
            {
                // Only Section targets are depth-checked.
                return true;
            }

            var sectionDepth = target.CountAncestorsOfType(typeof(Section));
            var myDepth = GetHeight();

            // Example: a Section with one nested Section has height 2; under a target with 1
            // Section ancestor the total is 3 and is allowed, with 2 it is 4 and rejected.
            return sectionDepth + myDepth <= 3;
        }

        public int GetHeight()
        {
            // A Section with no Section children counts as height 1; otherwise it is one more than
            // its tallest Section child.
            if (!GetChildren().Any(c => c is Section))
            {
                return 1;
            }

            int max = GetChildren().Where(c => c is Section).Select(c =>
            {
                var s = c as Section;
                return s?.GetHeight() ?? (0);

            }).Max();

            return max + 1;
        }

        public override bool CanAdd(System.Type childType, bool throwException = false, bool includeMultiplicityCheck = true)
        {
            if (FolderType.IsAssignableFrom(childType))
            {
                return false;
            }

            return base.CanAdd(childType, throwException, includeMultiplicityCheck);
        }

        public bool CanGenerateReportFromSection()
        {
            return true;
        }

        public void GenerateReportFromSection()
        {
            var report = FindParent<Report>();
            if (report == null)
            {
                // Throws when not placed under a Report, before any undo scope is opened.
                throw new System.InvalidOperationException("Cannot find the parent Report concept.");
            }

            using (var scope = BeginInvokeMethodUndoScope(null, this, nameof(GenerateReportFromSection)))
            {
                // Uses the Report's generator, passing the report plus this section instead of
                // null.
                report.GetReportGenerator().GenerateReport(report, this);
                scope.Complete();
            }
        }

        #region Properties
        [DataMember][Scriptable(true, true)] public string Title { get { return title; } set { SetValue(ref title, value); } }
        #endregion

        public enum LocalizationKeys
        {
            GenerateReportFromSection
        }

        private string title;
    }
}
