/*
 * Turns each bracket that has unbounded geometry into a surface and a model panel, and records
 * which panel came from which bracket. ConvertStiffeners walks that record, so it must run after
 * Convert. Called before Convert, or when the filter excludes brackets, it does nothing.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.StructuralModelConcept;
using OcxImport.Interfaces;
using OcxReader.ExtensionMethods;
using OcxReader.OcxConceptModel;
using ModelPanel = GALDALOR.Commons.StructuralModel.Model.Panel;

namespace OcxImport.OcxGeometryConverter
{
    /// <summary>
    /// Converts brackets, each into a panel of its own on the bracket's plane; their stiffeners are converted
    /// later with the panels' stiffeners.
    /// </summary>
    public class BracketConverter : DexConverterBase
    {
        public BracketConverter(StructuralPart model, IGeometryAsyncService geometryService, Vessel vessel, IOcxConverterFactory factory, List<Bracket> brackets)
            : base(model, geometryService, vessel, factory)
        {
            Brackets = brackets ?? new List<Bracket>();
        }

        private List<Bracket> Brackets { get; }
        private Dictionary<Bracket, ModelPanel> ModelPanels { get; } = new Dictionary<Bracket, ModelPanel>();

        protected override void Validate()
        {
        }

        public void Convert(bool update)
        {
            if (FilteringHelper != null && !FilteringHelper.IncludeBrackets)
                return;

            // Null brackets and brackets without unbounded geometry are skipped, so they get no
            // panel and no stiffeners.
            foreach (var bracket in Brackets.Where(x => x?.UnboundedGeometry != null))
            {
                ConvertBase(() =>
                {
                    var surface = DexConverterFactory.Create<UnboundedGeometryConverter>(bracket.UnboundedGeometry).Convert(update, bracket.GetName());
                    var panel = CreatePanel(surface);
                    SetExternalReference(bracket, panel);
                    // A bracket listed twice makes this Add throw, since each bracket is a
                    // dictionary key.
                    ModelPanels.Add(bracket, panel);
                });
            }
        }

        public void ConvertStiffeners()
        {
            foreach (var pair in ModelPanels)
            {
                // Each bracket's stiffeners are converted onto the panel made from that bracket.
                DexConverterFactory.Create<StiffenedByConverter>(pair.Key, pair.Value).Convert();
            }
        }
    }
}
