/*
 * Adds list-level checks for a selection of UV segments. CanBeDeleted decides whether the
 * selection can be deleted and sets a message when it cannot. It handles the selection either as
 * part of a combined panel that forbids deleting sub-items or as segments of one panel.
 * GetApplicableFunctionTypes works out which surface function types can be assigned to the
 * selection. It starts from the first segment's list and adds a dummy-panel option when whole
 * panels are selected.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using Constants = GALDALOR.Commons.Plugin.Service.Model.Constants;

namespace GALDALOR.Commons.SurfaceConcepts.GeneralPanels
{
    public static class UVSegmentListExtensions
    {
        public static bool CanBeDeleted(this List<UVSegment> segments, out string errorMessage)
        {
            errorMessage = string.Empty;
            // A null or empty selection is refused with an empty message.
            if (segments == null || !segments.Any())
            {
                return false;
            }

            var combinedAncestor = segments[0].GetAncestor<MultiGeneralPanel3D>();
            // This branch applies only when every segment shares the first segment's combined
            // ancestor and that ancestor forbids deleting sub-panels or segments. The decision
            // then rests on whether the whole combined panel can be deleted.
            if (combinedAncestor != null &&
                combinedAncestor.CanDeleteSubPanelsOrSegments == false &&
                segments.All(s => s.GetAncestor<MultiGeneralPanel3D>() == combinedAncestor))
            {
                if (segments[0].ParentPanel3D?.ParentPart == null)
                {
                    errorMessage = "One or more of the segments are not anymore attached to the workspace.";
                    return false;
                }
                return segments[0].ParentPanel3D.ParentPart.CanDeletePanel(combinedAncestor, out errorMessage);
            }
            else
            {
                // Otherwise every segment must lie on the first segment's panel before the part is
                // asked.
                if (segments.Any(s => s.ParentPanel != segments[0].ParentPanel))
                {
                    errorMessage = "Selected segments are not on the same panel.";
                    return false;
                }
                return segments[0].ParentPanel.ParentPart.CanDeleteSegments(segments[0].ParentPanel, segments, out errorMessage);
            }
        }

        public static List<EnumSurfaceFunctionType> GetApplicableFunctionTypes(this IEnumerable<UVSegment> segments)
        {
            return segments.ToArray().GetApplicableFunctionTypes();
        }

        public static List<EnumSurfaceFunctionType> GetApplicableFunctionTypes(this ICollection<UVSegment> segments)
        {
            var uvs = segments.FirstOrDefault();
            if (uvs == null)
            {
                return new List<EnumSurfaceFunctionType>();
            }

            // Segments are grouped by parent panel. A group smaller than its panel's segment list
            // clears isWholePanel, and it counts as dummy if its panel is dummy. For example,
            // selecting 2 of 4 segments on one dummy panel gives one dummy panel out of one, which
            // returns only DUMMY_PANEL.
            var i = segments.GroupBy(a => a.ParentPanel);
            var isWholePanel = true;
            var countOfDummyPanels = 0;
            var countOfPanels = 0;
            foreach (var grp in i)
            {
                countOfPanels++;
                if (grp.Count() != grp.Key.UVSegments.Count)
                {
                    isWholePanel = false;

                    if (grp.Key.IsDummy)
                    {
                        countOfDummyPanels++;
                    }
                }
            }

            if (countOfDummyPanels == countOfPanels && countOfDummyPanels > 0)
            {
                return new List<EnumSurfaceFunctionType> { EnumSurfaceFunctionType.DUMMY_PANEL };
            }

            // Mixing partly selected dummy panels with other panels yields no types.
            if (countOfDummyPanels != countOfPanels && countOfDummyPanels > 0)
            {
                return new List<EnumSurfaceFunctionType>();
            }

            var result = new List<EnumSurfaceFunctionType>();
            foreach (var desc in uvs.FunctionTypeDescriptionList)
            {
                result.Add((EnumSurfaceFunctionType)EnumAttributeHelper<EnumSurfaceFunctionType>.GetTypeFromDescription(desc));
            }

            if (isWholePanel)
            {
                result.Add(EnumSurfaceFunctionType.DUMMY_PANEL);
            }

            return result;
        }
    }
}
