/*
 * Builds the Genie script for one plate panel. Each full constructor stores its inputs, then calls
 * SetJsCode and then SetupStiffeners. The order matters because SetJsCode resets JsCode, so
 * calling it again later drops the stiffener script appended after it. SetupStiffeners also hands
 * this plate to every stiffener as its parent, and the stiffener's plane and snap helpers rely on
 * that. IsPointOnPlate lets a stiffener test whether its extended ends still lie on the panel.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry.FeaHelpers;
using GALDALOR.Nauticus.Hull.FEAPlugin.Commands;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.FeaTopology.FeaStructure
{
    public class FeaPlate : IFeaItem
    {
        public FeaPlate()
        {
        }

        /// <summary>
        /// The arguments replace the default empty lists, and this overload leaves NhUvsegments
        /// null.
        /// </summary>
        public FeaPlate(Panel nhPanel, string jsName, List<FeaFace> feaFaces, List<RefSurface> nhPanelRefSurfaces, List<FeaCurve> seams, List<FeaStiffener> stiffeners, List<FeaSegment> segments)
        {
            NhPanel = nhPanel;
            JsName = jsName;
            FeaSegments = segments;
            FeaSeams = seams;
            FeaStiffeners = stiffeners;
            NhPanelRefSurfaces = nhPanelRefSurfaces;
            FeaFaces = feaFaces;
            SetJsCode();
            SetupStiffeners();
        }

        public FeaPlate(Panel nhPanel, List<UVSegment> uvSegments, List<RefSurface> nhPanelRefSurfaces, string jsName,
            List<FeaFace> feaFaces, List<FeaCurve> seams, List<FeaStiffener> stiffeners, List<FeaSegment> segments)
        {
            NhPanel = nhPanel;
            JsName = jsName;
            NhUvsegments = uvSegments;
            FeaSegments = segments;
            FeaSeams = seams;
            FeaStiffeners = stiffeners;
            NhPanelRefSurfaces = nhPanelRefSurfaces;
            FeaFaces = feaFaces;
            SetJsCode();
            SetupStiffeners();
        }

        public Panel NhPanel { get; private set; }
        public List<UVSegment> NhUvsegments { get; private set; }
        public string JsCode { get; private set; }
        public string JsName { get; private set; }
        public List<FeaFace> FeaFaces { get; set; } = new List<FeaFace>();
        public List<FeaCurve> FeaSeams { get; set; } = new List<FeaCurve>();
        public List<FeaStiffener> FeaStiffeners { get; set; } = new List<FeaStiffener>();
        public List<FeaSegment> FeaSegments { get; set; } = new List<FeaSegment>();
        public List<RefSurface> NhPanelRefSurfaces { get; set; } = new List<RefSurface>();

        /// <summary>
        /// A plate with no faces whose name is neither the hull form nor its mirror gets only an
        /// error comment and returns early, skipping seams, scantlings and type. The hull form
        /// continues with no creation code. In both cases the constructor still appends stiffener
        /// code afterwards.
        /// </summary>
        public void SetJsCode()
        {
            JsCode = string.Empty;
            if (FeaFaces.Count == 0)
            {
                if (JsName != ExportFeaModelBase.ExportConstants.HullFormName && JsName != ExportFeaModelBase.ExportConstants.HullFormName + ExportFeaModelBase.ExportConstants.MirrorNameAffix)
                {
                    JsCode = "// Error: No genie plate mapped with pannel " + JsName + "\n";
                    return;
                }
            }
            else
            {
                JsCode += GenieJs.GetJsCodeJoinPlanarFaces(JsName, FeaFaces);
            }

            // Seams are written only when the plate carries more than one segment. Each seam is
            // lengthened at its ends by 0.1, then its points and its curve are emitted. All seam
            // names are attached to the plate in one call.
            if (FeaSeams.Count > 0 && FeaSegments.Count > 1)
            {
                var seamCurveNames = new List<string>();
                foreach (var seam in FeaSeams)
                {
                    FeaModelHelper.ExtendFeaCurveEndByDistance(seam, 0.1);
                    foreach (var pnt in seam.FeaPoints)
                    {
                        JsCode += pnt.FullJsCodeInclName + "\n";
                    }
                    JsCode += seam.JsCode;
                    seamCurveNames.Add(seam.JsName);
                }
                JsCode += GenieJs.AddSeamsToPlatePanel(seamCurveNames, JsName);
            }
            if (FeaSegments.Count > 1)
            {
                // Sorting by CoG X, then Y, then Z gives a stable output order. For CoGs (1,2,0)
                // and (1,0,0) the tie on X puts (1,0,0) first. Each segment yields one call
                // carrying the plate, its CoG, its material and its thickness.
                var tmpSegList = FeaSegments.OrderBy(x => x.CoG.X).ThenBy(x => x.CoG.Y).ThenBy(x => x.CoG.Z);
                foreach (var feaSegment in tmpSegList)
                {
                    JsCode += "AssignScantlingPropertiesToUVObject("
                              + JsName
                              + ", "
                              + feaSegment.CoG.JsCode
                              + ", "
                              + feaSegment.Material.JsName
                              + ", "
                              + feaSegment.Thickness.JsName
                              + ");\n";
                }
            }
            else if (FeaSegments.Count == 1)
            {
                // A single segment sets material and thickness on the whole plate directly.
                JsCode += JsName + ".Material = " + FeaSegments.First().Material.JsName + ";\n";
                JsCode += JsName + ".Thickness = " + FeaSegments.First().Thickness.JsName + ";\n";
            }
            else
            {
                // With no segments at all, the dummy material and thickness constants are
                // assigned.
                JsCode += JsName + ".Material = " + ExportFeaModelBase.ExportConstants.DummyMaterialName_NS + ";\n";
                JsCode += JsName + ".Thickness = " + ExportFeaModelBase.ExportConstants.Dummy10mmThicknessName + ";\n";
            }

            if (FeaModelHelper.IsPannelNonStrType(NhPanel))
            {
                JsCode += JsName + ".plateType = " + ExportFeaModelBase.ExportConstants.NonStrTypeName + ";\n";
            }
        }

        private void SetupStiffeners()
        {
            foreach (var feaStiffener in FeaStiffeners)
            {
                feaStiffener.SetJsCode(this);
                JsCode += feaStiffener.JsCode;
            }
        }

        /// <summary>
        /// True if the point lies on any of the panel's reference surfaces, with edges counted when
        /// includeEdges is set. An empty surface list gives false.
        /// </summary>
        public bool IsPointOnPlate(FeaPoint pnt, bool includeEdges)
        {
            return NhPanelRefSurfaces.Any(x => FeaGeometryHelper.IsPointOnPlaneRefSurface(pnt, x, includeEdges));
        }
    }
}
