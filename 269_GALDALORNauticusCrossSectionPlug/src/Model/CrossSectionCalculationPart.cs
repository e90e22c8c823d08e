/*
 * A cross-section part built from the global structural model rather than edited directly: it has
 * no 3D graphics, cannot be deleted, and reports itself as neither a normal nor a
 * section-scantlings cross section. Update clears the stored messages and then passes the part to
 * CrossSectionCommands to rebuild it from the global model. The Add methods record errors and
 * warnings, which HasErrors, HasWarnings and PrintWarnings read back as copies. Detaching the part
 * or clearing its children nulls the global-model references held by its surface concepts, panels,
 * stiffeners, plates and cutouts.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.StructuralModelConcept;
using OBBEBEX.One.Graphics;
using OBBEBEX.One.Geometry;
using System.Linq;
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Model
{
    public class CrossSectionCalculationPart : CrossSectionPart, ICrossSectionCalculationPart
    {
        /// <summary>
        /// Messages collected since the last Update; callers only ever receive copies of these
        /// lists.
        /// </summary>
        private List<string> _errorMessages { get; } = new List<string>();

        private List<string> _warningMessages { get; } = new List<string>();

        public CrossSectionCalculationPart()
        {
        }

        public CrossSectionCalculationPart(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }

        /// <summary>
        /// Runs the base detach first, then cuts this part's children loose from the global model.
        /// </summary>
        protected override void OnDetaching()
        {
            base.OnDetaching();
            ClearGlobalReferences();
        }

        /// <summary>
        /// Sets GlobalModelReference to null on each 3D surface concept and each panel from
        /// GetPanels. For every panel it does the same to its stiffeners, to the plates inside all
        /// its plate groups, and to its valid cutouts.
        /// </summary>
        private void ClearGlobalReferences()
        {
            var surfaceConcepts = GeneralPanel3Ds;
            foreach (var surfaceConcept in surfaceConcepts)
            {
                surfaceConcept.GlobalModelReference = null;
            }

            var panels = GetPanels();
            foreach (Panel p in panels)
            {
                p.GlobalModelReference = null;

                foreach (var stiffener in p.GetAllStiffeners())
                {
                    stiffener.GlobalModelReference = null;
                }

                var pgs = p.GetAllPlateGroups();
                foreach (Plate pg in pgs.SelectMany(pg => pg.Plates))
                {
                    pg.GlobalModelReference = null;
                }

                foreach (var ct in p.GetAllValidCutouts())
                {
                    ct.GlobalModelReference = null;
                }
            }
        }

        /// <summary>
        /// Applies the same reset as detaching, so children cleared here also lose their
        /// global-model links.
        /// </summary>
        protected override void ClearChildrenPreProcessing()
        {
            ClearGlobalReferences();
        }

        public override OBBEBEX.One.Graphics.Model Get3DGraphics(IDataFlowTarget target, IGraphicsFactory factory, ICollection<IViewCase> viewCases)
        {
            // This part does not need 3D representation
            return null;
        }

        public override bool CanDelete(object sender, object item)
        {
            return false;
        }

        public override bool IsNormalCrossSection => false;

        public void SetName(string name)
        {
            Name = name;
        }

        public void Update(out bool partWasRecreated)
        {
            // The out parameter gets a value before anything else runs. The command call below
            // then overwrites it.
            partWasRecreated = false;
            // Clearing first means the messages reflect only this update, not earlier runs.
            _warningMessages.Clear();
            _errorMessages.Clear();

            CrossSectionCommands.UpdateCrossSectionCalculationPartFromGlobalModel(this, out partWasRecreated);
        }

        public override string GetXStartExpressionForScript()
        {
            return XStart.Expression;
        }
        public override string GetXEndExpressionForScript()
        {
            return XEnd.Expression;
        }
        public override void AddSupportedMode(PanelViewModeEnum mode)
        {
            base.AddSupportedMode(mode);

            // Also adds the mode to the parent's SupportedModes, without duplicates. This happens
            // only when the parent is a StructuralPart and that collection is a List; otherwise
            // only the base call applies.
            if ((this.GetParent() as StructuralPart)?.SupportedModes is List<PanelViewModeEnum> list && !list.Contains(mode))
                list.Add(mode);
        }

        public bool HasErrors(out List<string> messages)
        {
            // ToList hands out a copy, so callers cannot change the stored errors. The method
            // returns true when there is at least one.
            messages = _errorMessages.ToList();
            return messages.Count > 0;
        }

        public bool HasWarnings(out List<string> messages)
        {
            messages = _warningMessages.ToList();
            return messages.Count > 0;
        }

        public void AddWaterTightTrvSurfaceError()
        {
            _errorMessages.Add("Cross section not created. Transverse watertight panel found at x position and the program will not be able to determine the correct compartment.");
        }

        public void AddTrvSeamAtXPosError()
        {
            _errorMessages.Add("Cross section not created. Transverse plate seam found at x position and the program will not be able to determine the correct scantlings.");
        }

        public void AddIntersectedTrvSurfaceWarning(IEnumerable<Panel> panels)
        {
            // Takes the first surface concept of each panel and skips panels that have none. A
            // null argument, or no concepts found, adds no warning.
            var surfaceConcepts = panels?.Select(p => p.GetSurfaceConceptsOnPanel().FirstOrDefault())
                .Where((s) => s != null).ToList();
            if (surfaceConcepts == null || !surfaceConcepts.Any()) return;
            var message = "The following panels are considered transverse due to their position code and all scantlings will be ignored: ";
            // Joins the names with ", ". For concepts named P1 and P2, the message ends with "P1,
            // P2".
            for (int i = 0; i < surfaceConcepts.Count; i++)
            {
                var panel = surfaceConcepts[i];
                message += panel.ScriptableName;
                if (i < surfaceConcepts.Count - 1)
                {
                    message += ", ";
                }
            }
            _warningMessages.Add(message);
        }

        public void PrintWarnings()
        {
            if (HasWarnings(out var warningMessages))
            {
                foreach (var warning in warningMessages)
                {
                    // Each stored warning is logged separately under the calculate category.
                    LogService.Warning(Constants.LogServiceCalculateCategory, warning);
                }
            }
        }

        public override bool IsSectionScantlingsCrossSection(out ICrossSectionPart cs)
        {
            cs = null;
            return false;
        }

        /// <summary>
        /// Does nothing for this part, so no default connections or spans are set on the panel.
        /// </summary>
        public override void SetDefaultLongitudinalStiffenerConnectionsAndSpans(IPanel iPanel)
        {
        }

        bool ICrossSectionPart.AreRoomsUpToDate()
        {
            return AreRoomsUpToDate();
        }
    }
}
