/*
 * Builds a temporary cross-section model for the ship from the chosen longitudinal parts and saves
 * it through a CrossSectionComponent. It first requires the vessel folder, empties the existing
 * cross-section and report directories, and clears the ship's girder, stringer, stool, corrugation
 * and position tables. Each part's start and end are then turned into frame-based positions and
 * cut from the 3D hull as a named cross-section. DoWork runs this on a background worker and hands
 * the component back through the event result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using GALDALOR.Nauticus.Hull.CommonModels.Extensions;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;

namespace GALDALOR.Nauticus.Hull.CommonModels
{
    public class MakeCSAModel : IBackgroundProcess
    {
        public CsisShip CsisShip { get; set; }
        public IEnumerable<CrossSectionPart> IncludedModels { get; set; }

        private CrossSectionComponent _csc;
        public CrossSectionComponent MakeModel()
        {
            // The check runs before anything is deleted, so a missing vessel folder leaves the
            // disk and the ship data untouched.
            if (!HullPath.SpecialVesselFolder_IsDefined(CsisShip.VesselID))
            {
                throw new Exception("Vessel folder for CSA is not set. Can't make temporary CSA model.");
            }

            string CSPath = Path.Combine(HullPath.VesselDir(CsisShip.VesselID), "CrossSections");
            // An existing directory is wiped and recreated empty; a missing one is not created
            // here.
            if (Directory.Exists(CSPath))
            {
                Directory.Delete(CSPath, true);
                Directory.CreateDirectory(CSPath);
            }

            var reportPath = HullPath.ReportDir(CsisShip.VesselID);
            if (Directory.Exists(reportPath))
            {
                Directory.Delete(reportPath, true);
                Directory.CreateDirectory(reportPath);
            }
            
            HullModel3D modelHull = new HullModel3D(IncludedModels, IncludedModels);

            // The tables are cleared before the component is created and its extents are loaded,
            // so rows from an earlier run are not carried into this model.
            CsisShip.ShipData.DataSet.CGirders.Clear();
            CsisShip.ShipData.DataSet.CStringers.Clear();
            CsisShip.ShipData.DataSet.CLbhdLowerStool.Clear();
            CsisShip.ShipData.DataSet.CLbhdUpperStool.Clear();
            CsisShip.ShipData.DataSet.CCrossSectPositions.Clear();
            CsisShip.ShipData.DataSet.CLowerStool.Clear();
            CsisShip.ShipData.DataSet.CUpperStool.Clear();
            CsisShip.ShipData.DataSet.CCorrugations.Clear();
            CsisShip.ShipData.DataSet.CTransBulkPositions.Clear();

            _csc = new CrossSectionComponent { Ship = CsisShip };
            _csc.LoadCrossectionExtents();
            var ft = WorkspaceInfo.GetFrameTable();

            foreach (var psp in IncludedModels)
            {
                // Each millimetre position is paired with the frame number the frame table reports
                // at that position.
                LongitudinalPos posStart = new LongitudinalPos(ft.GetFrameNoAtPos(psp.XStart.ValueInMillimeter), psp.XStart.ValueInMillimeter);
                LongitudinalPos posEnd = new LongitudinalPos(ft.GetFrameNoAtPos(psp.XEnd.ValueInMillimeter), psp.XEnd.ValueInMillimeter);

                var cs = modelHull.AddXIntersection(posStart, posEnd, _csc);
                // AddXIntersection may return null, in which case that part gets no name.
                if (cs != null)
                    cs.Name = psp.Name;
            }

            _csc.Save();
            return _csc;
        }

        public void DoWork(System.ComponentModel.BackgroundWorker worker, System.ComponentModel.DoWorkEventArgs e)
        {
            // Any exception from MakeModel propagates out of DoWork, so the "Done" report and the
            // result are skipped.
            worker.ReportProgress(50, "Please wait.");
            var result = MakeModel();
            worker.ReportProgress(100, "Done");
            e.Result = result;
        }
    }
}
