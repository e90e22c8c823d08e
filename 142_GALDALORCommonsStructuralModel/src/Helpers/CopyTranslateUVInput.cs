/*
 * Describes a copy or translate given as a 2D vector within a panel's projection plane. It
 * produces the script command for the chosen scantlings objects and gathers the panels a result
 * may land on. It also turns the 2D vector into a 3D surface copy input by setting the component
 * along the plane's constant axis to zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceConcepts.Surfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using Vector3D = OBBEBEX.One.Geometry.Vector3D;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    public class CopyTranslateUVInput : ICopyTranslate2DInput
    {
        public bool Copy { get; set; }

        public int NumberOfCopies { get; set; }

        public bool CopyGeometry { get; set; }

        public Vector2D TranslationVector { get; set; }

        /// <summary>
        /// A UV move is fully described by TranslationVector, so no absolute location value is
        /// supplied.
        /// </summary>
        public LengthParameter NewLocationValue => null;

        public string GetCopyTranslateScriptCommand(IReadOnlyCollection<IScantlingsObjectWithPathDefinition> scantlingsObjectsArray)
        {
            if (Copy)
            {
                // Copy passes the number of copies and the copy-geometry flag after the vector
                // components; the translate command passes only the two vector components.
                return GeometryScriptCommandsBase.GetScriptCommand("CopyAndTranslate", null, scantlingsObjectsArray, NumberOfCopies, TranslationVector.X, TranslationVector.Y, CopyGeometry);
            }

            return GeometryScriptCommandsBase.GetScriptCommand("Translate", null, scantlingsObjectsArray, TranslationVector.X, TranslationVector.Y);
        }

        /// <summary>
        /// Always returns either an empty list or exactly one entry, whose Position is null, so
        /// callers filter only by the possible panels and the fallback axis.
        /// </summary>
        public List<CopyTranslatePositionWithPossiblePanels> GetPossiblePanelsByPosition(IReadOnlyList<IScantlingsObjectWithPathDefinition> scantlingsObjectsList, IReadOnlyList<Panel> panelsToCopy)
        {
            Projection2D projection = null;
            // The projection is taken from the first object's path; panelsToCopy is consulted only
            // when that yields nothing.
            var path = scantlingsObjectsList?.FirstOrDefault()?.Path;
            if (path != null)
            {
                projection = path.GetProjection();
            }

            if (projection is null && panelsToCopy != null && panelsToCopy.FirstOrDefault()?.TryGetDefaultProjection(out var panelProjection) == true)
            {
                projection = panelProjection;
            }

            if (projection is null)
            {
                //In some cases, we can't decide on a projection. We return empty copy/translate position in that case.
                return new List<CopyTranslatePositionWithPossiblePanels>();
            }

            var copyTranslatePositions = new List<CopyTranslatePositionWithPossiblePanels>();
            var panelsInScantlingsSet = new HashSet<Panel>();

            if (scantlingsObjectsList != null && scantlingsObjectsList.Any())
            {
                // The panels that own the scantlings objects are always candidates, whatever their
                // projection.
                panelsInScantlingsSet.UnionWith(scantlingsObjectsList.Select(s => s.Panel));
            }

            if (panelsToCopy != null && panelsToCopy.Any())
            {
                panelsInScantlingsSet.UnionWith(panelsToCopy);
            }

            // The structural part comes from the first scantlings object's panel, or failing that
            // from the first panel to copy.
            var structuralPart = scantlingsObjectsList != null && scantlingsObjectsList.Any() ? scantlingsObjectsList[0].Panel.StructuralPart : panelsToCopy?.FirstOrDefault()?.StructuralPart;
            if (structuralPart != null)
            {
                // Other panels of that structural part are added only if they lie in the same
                // projection; the HashSet keeps each panel once.
                panelsInScantlingsSet.UnionWith(structuralPart.GetPanels().Where(p => !panelsInScantlingsSet.Contains(p) && p.IsInProjection(projection)));
            }

            // The boolean result is ignored; whatever axis it reports becomes the FallbackAxis.
            projection.IsCoordinatePlane(out var axis, out _);

            copyTranslatePositions.Add(new CopyTranslatePositionWithPossiblePanels
            {
                Position = null, //never set as it will also not apply position filter (based on user input)
                FallbackAxis = axis,
                PossiblePanels = panelsInScantlingsSet.ToList()
            });
            return copyTranslatePositions;
        }

        /// <summary>
        /// Only the first panel's default projection is used, and the result holds at most one
        /// input. An empty sequence, a panel without a projection, or a plane without a constant
        /// coordinate yields an empty list.
        /// </summary>
        public List<CopyTranslateGeometryInput> CreateCopySurfaceInput(IEnumerable<Panel> panels)
        {
            if (panels.FirstOrDefault()?.TryGetDefaultProjection(out var projection) == true)
            {
                if (!projection.GetPlaneObject().HasConstantCoordinateValue(out var axis, out _))
                {
                    //If it is not possible to resolve a plane, a copy surface with the given translation will not run, and we cant proceed.
                    return new List<CopyTranslateGeometryInput>();
                }

                Vector3D translationVector;
                // The 2D components fill the two free axes in order, and the constant axis gets
                // zero. For example, with a vector of (100, 50), an X-constant plane gives (0,
                // 100, 50), a Y-constant plane gives (100, 0, 50) and a Z-constant plane gives
                // (100, 50, 0).
                switch (axis)
                {
                    case EnumIntersectPlane.X:
                        translationVector = new Vector3D(0, TranslationVector.X, TranslationVector.Y);
                        break;
                    case EnumIntersectPlane.Y:
                        translationVector = new Vector3D(TranslationVector.X, 0, TranslationVector.Y);
                        break;
                    case EnumIntersectPlane.Z:
                        translationVector = new Vector3D(TranslationVector.X, TranslationVector.Y, 0);
                        break;
                    default:
                        //If non of the coordinates is constant, we cant perform the copy, and the program will fail, as such an empty list is returned
                        return new List<CopyTranslateGeometryInput>();
                }

                var copyInput = new CopyTranslateGeometryAlongVectorInput
                {
                    Copy = true,
                    TranslationVector = translationVector
                };

                return new List<CopyTranslateGeometryInput> { copyInput };
            }
            return new List<CopyTranslateGeometryInput>();
        }
    }
}
