/*
 * Builds a compartment model from the transverse bulkhead positions given by the girders and
 * bulkheads plugin, over a 3D hull made from the named models. After clearing the ship's
 * structural tables, it walks the bulkheads in order. Corrugated bulkheads get their own
 * cross-section, and each plain bulkhead closes an intersection that starts at the previous plain
 * one. Every cross-section then gets its first extent reset around its X position, compartments
 * are created and tank-plan intersections are added. Saving is optional. With fewer than two
 * bulkheads, only a warning is logged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using GALDALOR.Nauticus.Hull.CommonModels.Extensions;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.Hull.CommonModels
{
    public class MakeCompartmentModel : IBackgroundProcess
    {
        public CsisShip CsisShip { get; set; }
        public List<string> IncludedModels { get; set; }

        private CrossSectionComponent _csc;
        public CrossSectionComponent MakeModel(bool save = true)
        {
            HullModel3D modelHull = new HullModel3D(IncludedModels);


            // The positions are fetched before the tables are cleared; the tables are cleared even
            // when too few positions come back.
            var tbhdContacts = WorkspaceInfo.GetTrvBhdPositionsFromGirdersAndBulkheadsPlugin();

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

            if (tbhdContacts.Count > 1)
            {
                // The first position is only ever used as a start and is never tested for
                // corrugation.
                var prevpos = tbhdContacts[0];
                for (int i = 1; i < tbhdContacts.Count; i++)
                {
                    LongitudinalPos pos = tbhdContacts[i];
                    if (modelHull.IsCorrugatedTrvBhd(pos))
                    {
                        // The id follows the current number of extents; with 3 extents it becomes
                        // "CrossSection4".
                        var csId = "CrossSection" + (_csc.CrossSectionExtents.Count + 1);
                        modelHull.AddTrvCorrBhdIntersection(pos, _csc, csId);
                    }
                    else
                    {
                        modelHull.AddXIntersection(prevpos, pos, _csc, false);
                        // Only plain bulkheads advance the start. For positions A, B (corrugated)
                        // and C, B gets its own section and a single intersection runs from A to
                        // C.
                        prevpos = pos;
                    }
                }

                foreach (var item in _csc.CrossSectionExtents)
                {
                    foreach (var item2 in item.CrossSections)
                    {
                        LongitudinalPos lp = _csc.Ship.GetLongitudinalPos(item2.XPos);
                        // The first extent must exist; it is reset to the frames at the position
                        // minus 10 and plus 10.
                        item2.Extents[0].FromFrameNo = (lp - 10d).Frame;
                        item2.Extents[0].ToFrameNo = (lp + 10d).Frame;
                    }
                }

                _csc.Commands.CreateCompartments();

                modelHull.AddVesselGeometryTankplanIntersections(_csc);
                if(save)
                    _csc.Save();
            }
            else
            {
                Utilities.Log.Warn("Can't make model when no transverse bulkheads are defined.");
                Console.WriteLine("Can't make model when no transverse bulkheads are defined.");
            }

            // In the fallback case the returned component holds the cleared data and loaded
            // extents, but nothing new is saved.
            return _csc;
        }

        public void DoWork(System.ComponentModel.BackgroundWorker worker, System.ComponentModel.DoWorkEventArgs e)
        {
            worker.ReportProgress(50, "Please wait.");
            var result = MakeModel();
            worker.ReportProgress(100, "Done");
            e.Result = result;
        }
    }
}
