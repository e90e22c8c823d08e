/*
 * Checks model panels against their OCX source panels and records failing ones in the vessel's
 * FailingPanels list. Validators are switched on with the fluent With methods before
 * MarkPanelsForReconversion is called.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.StructuralModel.Model;
using OcxReader.OcxConceptModel;
using OcxImport.ExtensionMethods;
using Panel = GALDALOR.Commons.StructuralModel.Model.Panel;

namespace OcxImport.Tools
{
    internal class ReconversionHelper
    {
        private bool FaceValidator { get; set; }

        private bool DryWeightValidator { get; set; }

        private double TolerancePercentage { get; set; }

        private double MinimumPlateAreInM2 { get; set; }

        private Vessel Vessel { get; }

        public ReconversionHelper(Vessel vessel)
        {
            Vessel = vessel;
        }

        /// <summary>
        /// Enables the plate check. Any plate of a checked panel with an area below this minimum
        /// fails the panel.
        /// </summary>
        public ReconversionHelper WithFaceValidator(double minimumPlateAreInM2)
        {
            FaceValidator = true;
            MinimumPlateAreInM2 = minimumPlateAreInM2;
            return this;
        }

        public ReconversionHelper WithDryWeightValidator(double toleranceAsPercentage)
        {
            DryWeightValidator = true;
            TolerancePercentage = toleranceAsPercentage;
            return this;
        }

        /// <summary>
        /// Only panels that pass every precondition below are validated. These are planar OCX
        /// panels with plates and no edge reinforcements. A panel that is not a single 3D plane
        /// passes only when all its model reference surfaces are planes.
        /// </summary>
        public void MarkPanelsForReconversion(List<Panel> modelPanels)
        {
            foreach (Panel modelPanel in modelPanels)
            {
                if (modelPanel is null)
                    continue;
                // The first OCX panel referenced by the model panel's external reference is used.
                // Model panels with no match are ignored.
                var ocxPanel = Vessel.Panels.FirstOrDefault(x => x.IsReferencedBy(modelPanel.ExternalReference));
                if (ocxPanel is null)
                    continue;
                if (ocxPanel.UnboundedGeometry.IsNonPlanar())
                    continue;
                if (!ocxPanel.UnboundedGeometry.IsSinglePlane3D() && modelPanel.RefSurfaces.Any(x => !x.Surface.IsPlane()))
                    continue;
                if (ocxPanel.Plates?.Any() != true)
                    continue;
                if (ocxPanel.StiffenedBy?.EdgeReinforcements?.Any() == true)
                    continue;

                bool hasRecoveredPassedValidations = true;
                int numberOfChecksPassed = 1;

                if (FaceValidator)
                {
                    var plates = modelPanel?.PlateGroups?.SelectMany(x => x.Plates).ToArray();

                    // The check fails when the model panel has no plate groups, or when its plate
                    // count differs from the OCX panel's plate count, e.g. 3 model plates against
                    // 4 OCX plates. It also fails when any single plate is under the minimum area.
                    if (plates is null || plates.Length != ocxPanel.Plates.Count || plates.Any(x => x.GetArea() < MinimumPlateAreInM2))
                        hasRecoveredPassedValidations = false;
                }

                // Without WithFaceValidator no panel reaches this branch as failing, so nothing is
                // added.
                if (numberOfChecksPassed == 0 || !hasRecoveredPassedValidations)
                {
                    Vessel.FailingPanels.Add(modelPanel.ExternalReference);
                }


            }
        }
    }



}
