/*
 * A Section child that points at a Plot and lets the user open that plot's document view through a
 * registered concept action.
 */
using System.Collections.Generic;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    [RequiredParent(typeof(Section))]
    public class PlotReference : ReferentialConcept<Plot>, IOpenable
    {
        private enum LocalizationKeys
        {
            OpenPlotView
        }

        static PlotReference()
        {
            // Registers the OpenPlotView action once for the type, with Open as the command and
            // CanOpen as its enablement check.
            ConceptAction.Register<PlotReference>(LocalizationKeys.OpenPlotView, (x) => x.Open(), (x) => x.CanOpen(), true, null, true);
        }

        public PlotReference()
        {
        }

        public PlotReference(CompositeConcept parent, string name) : base(parent, name)
        {
        }

        protected override IEnumerable<object> GetDependencies()
        {
            yield return Reference.Value;
        }

        public void Open()
        {
            EventAggregator.Publish(new OpenDocumentViewMessage(Reference.Value, null, null));
        }

        public bool CanOpen()
        {
            // Only a set reference can be opened; Open itself does not check.
            return Reference.HasValue;
        }
    }
}
