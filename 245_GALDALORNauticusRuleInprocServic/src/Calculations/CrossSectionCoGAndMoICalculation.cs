/*
 * Computes the neutral axis and moment of inertia of one cross-section part and exposes the
 * resulting wrapper and hull girder cross section. The constructor pulls the rule calculation
 * service, its ship, the room service and the capacity model manager from the service container.
 * CalculateNAMOI builds compartments, a cross section at the part's midpoint, capacity models and
 * hull girder objects. It then runs a corrosion calculation against a temporary HDF5 file and
 * finally calculates hull girder properties. Results are read from CrossSectionWrapper and
 * HgCrossSection after the call.
 */
using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent.Tasks;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService.Clients;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Nauticus.RuleInprocService.TaskModel;
using GALDALOR.Nauticus.RuleCalculations;
using GALDALOR.BRIX.Rules.Tasks;
using Weldetec.TaskExecution;
using System.IO;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.RuleInprocService.Calculations {
    public sealed class CrossSectionCoGAndMoICalculation {
        private readonly RuleCalculations.RuleCalculationsInprocService _ruleCalcService;
        private readonly Ship _theShip;
        private readonly IGlobalGeometryAndRoomsService _roomService;
        
        public CapacityModelManager CapacityModelManager { get; }
        #region Results

        public CrossSectionWrapper CrossSectionWrapper { get; private set; }

        public HgCrossSection HgCrossSection { get; private set; }
        #endregion

        public CrossSectionCoGAndMoICalculation() {
            // If the resolved command provider is not a RuleCalculationsInprocService, the ship
            // and the capacity model manager stay null.
            _ruleCalcService = ServiceContainer.Current.Resolve<IRunAnalysesCommandProvider>() as RuleCalculations.RuleCalculationsInprocService;
            _theShip = _ruleCalcService?.ShipWrapper.Ship;
            _roomService = ServiceContainer.Current.Resolve<IGlobalGeometryAndRoomsService>();
            CapacityModelManager = _ruleCalcService?.CapacityModelManager;
        }

        public void CalculateNAMOI(ICrossSectionPart crossSectionPart) {
            // Parts that are not a CrossSectionPart are ignored, and any earlier results stay in
            // place.
            var csPart = crossSectionPart as CrossSectionPart;
            if (csPart == null) {
                return;
            }
            
            _roomService.CreateCompartments(crossSectionPart, false, false, false);

            var xStart = csPart.XStart.ValueInMillimeter;
            var xEnd = csPart.XEnd.ValueInMillimeter;
            // The section is taken at the part's midpoint: XStart 10000 mm and XEnd 14000 mm give
            // 12000 mm. That position also picks the frame name used for both frame arguments of
            // the wrapper.
            var xPosInMm = xStart + (xEnd - xStart) * 0.5;

            string framePos = _theShip.FrameTable.GetFrameAtXpos(xPosInMm);
            
            CrossSectionWrapper = new CrossSectionWrapper(csPart, _theShip, framePos, framePos);
            var cs = CrossSectionWrapper.CrossSection;

            GALDALOR.Commons.StructuralModel.StructuralObject so = csPart.CrossSectionStructuralObject;


            CapacityModelManager.CreateCapacityModels(_theShip, csPart, so, false);

            // The midpoint is written onto the cross section before the hull girder objects are
            // created from it.
            cs.XPos = xPosInMm;
            new GALDALOR.Nauticus.Hull.HullGirderCalcComponent.Tasks.CreateHgObjects_Generator().RunCreateHgObjects(cs, null, _theShip);
            
            var provider = new TaskModelRunnerProvider(new ClientProvider());

            // The runner is chosen by the ship's rule category and rule edition.
            var runner = provider.GetTaskModelRunner(_ruleCalcService.ShipWrapper.RuleCategory, _theShip.ApplicableRules.RuleEdition);
            // The corrosion task takes an HDF5 file path; the file is prepared in the temp folder,
            // used, and deleted right after, so nothing written to it is kept.
            var tmpHDF5File = GetTmpHDF5File();
            var msg = new Weldetec.TaskExecution.RuleErrorList();
            runner.TryInvokeCorrosionCalcTaskModel(
                    _theShip,
                    cs,
                    xPosInMm,
                    tmpHDF5File,
                    false,
                    msg);
            if (File.Exists(tmpHDF5File))
                File.Delete(tmpHDF5File);

            var namoi = new CalculateNeutralAxisAndMomentOfInertia_Generator();

            var percent = 0.0;
            // Percent is 100 for CSR rules and 0 otherwise, and is passed to the
            // bending-efficiency property calculation.
            if (_theShip.ApplicableRules.IsCSR)
            {
                percent = 100;
            }
            namoi.RunCalculateHullGirderProperties(
                _theShip,
                cs,
                MEnumEfficiencyType.Bending,
                true,
                percent,
                msg);

            // Null if the cross section carries no hull girder analysis object of type
            // HgCrossSection.
            HgCrossSection = cs.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgCrossSection;
        }

        /// <summary>
        /// Builds the path tempHDF5.h5 in the temp folder. It runs WriteRuleObjectsToHDF5 with an
        /// empty item list under the group "some/group", then returns that path.
        /// </summary>
        private string GetTmpHDF5File()
        {
            var file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "tempHDF5.h5");

            var taskContext = new GALDALOR.BRIX.Rules.Tasks.DualRuleTaskExecutionContext();
            taskContext["HDF5Path"] = file;
            taskContext["HDF5Group"] = "some/group";
            taskContext["ArrayName"] = new List<object>();

            var task = new WriteRuleObjectsToHDF5 {ItemArrayName = "ArrayName"};
            task.Execute(null, taskContext as IExecutionContext);
            return file;
        }
    }
}
