/*
 * Static helpers that turn patches and sections into renderer models. Patch colors come from the
 * patch's own color, or else from the section model's palette by the patch's 1-based Index. A
 * fixed orange mirror color replaces the port face, the starboard face or both, depending on
 * PatchType. RenderPatch and RenderSection copy section point coordinates into plain Point3D lists
 * before handing them to their renderers, and GetSegments delegates curve division to
 * LinearSplineInterpolator.
 */
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Graphics;
using GALDALOR.HydroD.Core;
using GALDALOR.HydroD.GraphicsModel;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using Color = GALDALOR.Commons.Graphics.Color;

namespace GALDALOR.HydroD.HydroModeling
{
    public static class SectionModelRenderHelper
    {
        /// <summary>
        /// Gets the patch colors for port and starboard sides.
        /// </summary>
        /// <returns>Tuple with port color (item1) and starboard color (item2).</returns>
        public static (Color PortColor, Color StarboardColor) GetPatchColors(SectionModelPatch patch)
        {
            Color patchcolor;
            if (patch.HasPatchColor)
            {
                patchcolor = (Color)patch.PatchColor;
            }
            else
            {
                // Index is 1-based, so the palette entry is Index - 1. Example: Index 3 reads
                // palette[2].
                patchcolor = patch.GetSectionModel().GetPatchColors()[patch.Index - 1];
            }

            // RGB 200, 100, 0 is the mirror color.
            var mirrorColor = Color.FromRgb(200, 100, 0);

            // Example: WetLeft gives (mirror, patch color), so only the port face uses the mirror
            // color. Submerged uses the patch color on both faces, and any other type uses the
            // mirror color on both.
            var patchtypecolor = patch.PatchType switch
            {
                PatchType.WetLeft or PatchType.WetLeftNoWaterline => (mirrorColor, patchcolor),
                PatchType.Submerged => (patchcolor, patchcolor),
                PatchType.WetRight or PatchType.WetRightNoWaterline => (patchcolor, mirrorColor),
                _ => (mirrorColor, mirrorColor)
            };
            return patchtypecolor;
        }

        public static void RenderPatch(IGraphicsFactory factory, RenderContext context, SectionModelPatch patch,
            int numberOfSegments, bool symmetryXz = false, int key = 1)
        {
            // The key is passed to context.Create along with the factory.
            var patchRenderer = context.Create<PatchRenderer>(factory, key);
            var (portColor, starboardColor) = GetPatchColors(patch);

            patchRenderer.Tag = patch;
            // Each section becomes its points as raw double coordinates plus its Active flag, in
            // section order.
            var patchSectionsData = patch.PatchSections.Select(
                ps => new PatchSectionData
                {
                    Points = ps.SectionPoints.Select(s => new Point3D(s.X.Value, s.Y.Value, s.Z.Value)).ToList(),
                    Active = ps.Active
                }).ToList();
            patchRenderer.PatchSections = patchSectionsData;
            patchRenderer.NumberOfSegments = numberOfSegments;
            // The port color is drawn on the front face and the starboard color on the back face.
            patchRenderer.PatchStyle = new PanelStyle { FaceColor = portColor, FaceBackColor = starboardColor };
            // Only the XZ symmetry is controlled by the caller, and the first flag is always
            // false.
            patchRenderer.AddSymmetryTransforms(false, symmetryXz);
            context.AddModel(patchRenderer);
        }

        public static void RenderSection(IGraphicsFactory factory, RenderContext context, RenderOptions options,
            PatchSection section,
            bool symmetryXz = false, int key = 1)
        {
            var sectionRenderer = context.Create<SectionRenderer>(factory, key);
            sectionRenderer.PointStyle = new PointMassStyle
            {
                Diameter = 0.25,
                Divisions = options.GetSphereDivisions(),
                Color = Colors.White
            };

            sectionRenderer.Points = section.SectionPoints.Select(sp => new Point3D(sp.X.Value, sp.Y.Value, sp.Z.Value)).ToList();
            // The point objects are kept in the same order as Points, so an index in one list
            // matches the other.
            sectionRenderer.SectionPoints = section.SectionPoints.Cast<object>().ToList();
            // Highlighting is set only when the render state carries a highlight collection. It is
            // copied into a new set, so the renderer does not hold the state's own collection.
            if (options.State?.HighlightedWorkspaceObjects != null)
            {
                sectionRenderer.HighlightedWorkspaceObjects = new HashSet<object>(options.State.HighlightedWorkspaceObjects);
            }
            sectionRenderer.AddSymmetryTransforms(false, symmetryXz);
            context.AddModel(sectionRenderer);
        }

        /// <summary>
        /// Divide a curve into segments.
        /// </summary>
        /// <param name="sectionPoints">The section points to divide.</param>
        /// <param name="nSegments">The number of segments to divide the curve into.</param>
        /// <returns>The Points that define the line-elements of the section patch.</returns>
        public static List<Point3D> GetSegments(List<Point3D> sectionPoints, int nSegments)
        {
            // The division itself is done by LinearSplineInterpolator.DivideCurve, whose result is
            // returned unchanged.
            var segmentPoints = LinearSplineInterpolator.DivideCurve(sectionPoints, nSegments);
            return segmentPoints;
        }
    }
}
