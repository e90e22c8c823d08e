/*
 * Gathers FEA materials, sections, thicknesses and plates for export, with an optional link to a
 * geometry model. Only the thickness list is filled here. SetUpThicknessList reads plate
 * thicknesses in millimetres from a cross-section part. It turns each distinct value into a
 * thickness entry and appends it to whatever the list already holds.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin.Model;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.FeaTopology
{
    public class FeaModel
    {
        public List<FeaMaterial> FeaMaterialList { get; set; } = new List<FeaMaterial>();

        public List<FeaSection> FeaSectionList { get; set; } = new List<FeaSection>();

        public List<FeaThickness> FeaThicknessList { get; set; } = new List<FeaThickness>();

        public List<FeaPlate> PlateList { get; set; } = new List<FeaPlate>();
 
        public FeaGeometryModel GeoModel { get; set; }

        /// <summary>
        /// Works in two passes, bulkhead plates first and then longitudinal plate strakes, so
        /// values keep the order in which they are first seen. A null part adds nothing. Example:
        /// plates of 12, 12 and 14 mm yield one entry for 12 and one for 14, each with an empty
        /// name.
        /// </summary>
        public void SetUpThicknessList(CrossSectionPart csPart)
        {
            var feaThicknessesValue = new List<double>();
            var tbPart = csPart as TransverseBulkheadPart;
            if (tbPart != null)
            {
                foreach (var panel in tbPart.TransverseBulkheadPanels)
                {
                    foreach (var plateGroup in panel.PlateGroups)
                    {
                        foreach (var plate in plateGroup.Plates)
                        {
                            var thicknessValue = plate.T.ValueInMillimeter;
                            if (!feaThicknessesValue.Contains(thicknessValue))
                            {
                                feaThicknessesValue.Add(thicknessValue);
                            }
                        }
                    }
                }
            }
            // With no longitudinal panels only the bulkhead thicknesses already collected are added.
            var cslpPart = csPart?.GetLongitudinalPanels();
            if (cslpPart != null && cslpPart.Any())
            {
                foreach (var part in cslpPart)
                {
                    foreach (var plateStrake in part.GetScantlingsPanel().GetAllPlateStrakes())
                    {
                        // Only the first plate of each strake supplies its thickness. Duplicates
                        // are dropped by exact double equality, so 12.0 and 12.0000001 are both
                        // kept.
                        var tVal = plateStrake.Plates[0].T.ValueInMillimeter;
                        if (!feaThicknessesValue.Contains(tVal))
                        {
                            feaThicknessesValue.Add(tVal);
                        }
                    }
                }
            }
            foreach (var t in feaThicknessesValue)
            {
                FeaThicknessList.Add(new FeaThickness(t, ""));
            }
            FeaThicknessList.Distinct();
        }
    }
}
