/*
 * Adds one named general cut-out to a model panel for every hole contour that cuts the panel,
 * unless the filter excludes cut-outs.
 */
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.StructuralModelConcept;
using OcxImport.Interfaces;
using OcxReader.OcxConceptModel;
using ModelPanel = GALDALOR.Commons.StructuralModel.Model.Panel;

namespace OcxImport.OcxGeometryConverter
{
    /// <summary>
    /// Converts the holes cutting a panel into general cut-outs of the model panel, one per hole contour.
    /// </summary>
    public class CutByConverter : DexConverterBase
    {
        public CutByConverter(StructuralPart model, IGeometryAsyncService geometryService, Vessel vessel, IOcxConverterFactory factory, CutBy cutBy, ModelPanel modelPanel)
            : base(model, geometryService, vessel, factory)
        {
            CutBy = cutBy;
            ModelPanel = modelPanel;
        }

        private CutBy CutBy { get; }
        private ModelPanel ModelPanel { get; }

        protected override void Validate()
        {
        }

        public void Convert()
        {
            var holes = CutBy?.Hole2DContours;
            // && binds before ||, so the filter test is its own third condition. With no filter,
            // only a missing hole list or a missing panel stops the cut-outs.
            if (holes == null || ModelPanel == null || FilteringHelper != null && !FilteringHelper.IncludeCutouts)
                return;

            foreach (var hole in holes.Where(x => x != null))
            {
                // Unnamed holes take the panel's name plus "_CutOut", so on panel P1 every unnamed
                // hole is named P1_CutOut.
                ModelPanel.CreateGeneralCutOut(string.IsNullOrEmpty(hole.Name) ? ModelPanel.Name + "_CutOut" : hole.Name);
            }
        }
    }
}
