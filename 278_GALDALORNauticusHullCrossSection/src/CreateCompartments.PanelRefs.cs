using GALDALOR.Nauticus.Hull.CsisModel;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    public partial class CreateCompartments : GeometryBase
    {
        // Side codes of the two end panels of a 3D cell; they take no part in matching a 2D cell.
        private const int SternSide = 3;
        private const int BowSide = 4;

        /// <summary>
        /// Stores a panel bounding a cell: under the 3D cell (cellRow) or the 2D cell (cell2DRow).
        /// pos is "Mirror" for the mirrored side, else empty; extentID names the cross section or
        /// extent the reference belongs to.
        /// </summary>
        private CompAndLoadsDS.CPanelRow CreatePanelRef(CompAndLoadsDS.CCellRow cellRow, CompAndLoadsDS.CCell2DRow cell2DRow,
            string scriptId, string name, string pos, int side, string extentID)
        {
            CompAndLoadsDS.CPanelRow row = _CompartmentsDS.CPanel.NewCPanelRow();
            row.m_ScriptId = scriptId;
            row.mName = name;
            if (!string.IsNullOrEmpty(pos))
            {
                row.mPos = pos;
            }
            row.mSide = side;
            row.CCell_Id = cellRow != null ? cellRow.CCell_Id : 0;
            row.CCell2D_Id = cell2DRow != null ? cell2DRow.CCell2D_Id : 0;
            row.mExtentID = extentID;
            _CompartmentsDS.CPanel.AddCPanelRow(row);
            return row;
        }

        /// <summary>
        /// The stored 2D cell of the extent in the given plane whose side panels (mirrored ones when
        /// mirror is set) are exactly the given panel references, or null. The callers' flag is left as it is.
        /// </summary>
        private CompAndLoadsDS.CCell2DRow GetCSCellByPanelRef(IEnumerable<MPanelReference> panelRefs, string plane,
            MCrossSectionExtent extent, bool mirror, ref bool flag)
        {
            HashSet<string> wanted = new HashSet<string>(panelRefs
                .Where(r => (int)r.Side != SternSide && (int)r.Side != BowSide)
                .Select(r => r.ScriptId + "|" + (int)r.Side));
            foreach (CompAndLoadsDS.CCell2DRow cellRow in _CompartmentsDS.CCell2D)
            {
                if (cellRow.RowState == DataRowState.Deleted || cellRow.RowState == DataRowState.Detached)
                {
                    continue;
                }
                if ((cellRow.IsmExtentIDNull() ? null : cellRow.mExtentID) != extent.ScriptId
                    || (cellRow.IsmPlaneDefNull() ? null : cellRow.mPlaneDef) != plane)
                {
                    continue;
                }
                HashSet<string> stored = new HashSet<string>();
                foreach (CompAndLoadsDS.CPanelRow panelRow in _CompartmentsDS.CPanel)
                {
                    if (panelRow.RowState == DataRowState.Deleted || panelRow.RowState == DataRowState.Detached
                        || panelRow.IsCCell2D_IdNull() || panelRow.CCell2D_Id != cellRow.CCell2D_Id
                        || panelRow.Ism_ScriptIdNull() || panelRow.mSide == SternSide || panelRow.mSide == BowSide)
                    {
                        continue;
                    }
                    bool mirrored = !panelRow.IsmPosNull() && panelRow.mPos == "Mirror";
                    if (mirrored == mirror)
                    {
                        stored.Add(panelRow.m_ScriptId + "|" + panelRow.mSide);
                    }
                }
                if (stored.Count > 0 && stored.SetEquals(wanted))
                {
                    return cellRow;
                }
            }
            return null;
        }

        /// <summary>
        /// A new compartment record (new id) with the given rule code, name, CIBS codes and bounding box.
        /// </summary>
        private CompAndLoadsDS.CCompartment CreateCompartment(int ruleCode, string name, string cibsFunctionCode, string cibsComponentCode,
            double minX, double minY, double minZ, double maxX, double maxY, double maxZ)
        {
            System.Guid id = System.Guid.NewGuid();
            CompAndLoadsDS.CCompartment row = csisCompAndLoadsDSF.UpdateCompartment(_CompartmentsDS, id, name, ruleCode, cibsFunctionCode, cibsComponentCode, Ship.VesselID);
            csisCompAndLoadsDSF.UpdateCompBoundingBox(_CompartmentsDS, id, minX, minY, minZ, maxX, maxY, maxZ);
            return row;
        }

        /// <summary>
        /// The stored compartment whose bounding box holds the compartment's centre of gravity, or null.
        /// </summary>
        private static CompAndLoadsDS.CCompartment GetOldCSISCompByBoundingBox(CompAndLoadsDS ds, MCompartment3D compartment)
        {
            foreach (CompAndLoadsDS.CCompartment row in ds.CCompartmentTable)
            {
                if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached)
                {
                    continue;
                }
                foreach (CompAndLoadsDS.CBoundingBox box in row.GetCBoundingBoxRows())
                {
                    if (!box.IsmBBoxMinXNull() && !box.IsmBBoxMaxXNull() && !box.IsmBBoxMinYNull() && !box.IsmBBoxMaxYNull()
                        && !box.IsmBBoxMinZNull() && !box.IsmBBoxMaxZNull()
                        && compartment.XCG >= box.mBBoxMinX && compartment.XCG <= box.mBBoxMaxX
                        && compartment.YCG >= box.mBBoxMinY && compartment.YCG <= box.mBBoxMaxY
                        && compartment.ZCG >= box.mBBoxMinZ && compartment.ZCG <= box.mBBoxMaxZ)
                    {
                        return row;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Writes the model compartment into its record: name, hold number, and the attributes of its
        /// kind (category, CSR type, the cargo it may carry).
        /// </summary>
        private void UpdateCompartment(CompAndLoadsDS.CCompartment compRow, MCompartment3D compartment, ShipDataDS.CCrossSectPositionsRow crossSectionRow)
        {
            compRow.mName = compartment.Name;
            compRow.mHoldNo = compartment.HoldNr;
            if (compRow.IsC_OIDNull())
            {
                return;
            }
            bool waterBallast = false, oilCargo = false, liquidCargo = false, heavyLiquidCargo = false, bulkCargo = false;
            MCompartment3D.GetRelevantCargo((int)compartment.Category, ref waterBallast, ref oilCargo, ref liquidCargo, ref heavyLiquidCargo, ref bulkCargo);
            CompAndLoadsDS.CCompAttr attr = csisCompAndLoadsDSF.UpdateCompAttr(_CompartmentsDS, new System.Guid(compRow.C_OID), compartment.GroupText,
                compartment.HoldNr.ToString(), (int)compartment.Category, 0, 0, waterBallast, oilCargo, liquidCargo, heavyLiquidCargo, bulkCargo, false, 0, 0);
            if (attr != null)
            {
                attr.mCSRCompartmentType = (int)compartment.CSRCompType;
            }
        }

        /// <summary>
        /// The 3D cell of the extent (mirrored ones when mirror is set) stored on the given 2D cell
        /// and bounded by the given end panels, or null.
        /// </summary>
        private MCell3D Get3DCellByCSCellAndPanelRef(CompAndLoadsDS.CCell2DRow cell2DRow, List<MPanelReference> endPanelRefs, bool mirror, MCrossSectionExtent extent)
        {
            HashSet<string> wanted = new HashSet<string>(endPanelRefs.Select(r => r.ScriptId + "|" + r.FrameNo));
            foreach (MCompartment3D compartment in extent.Compartments3D)
            {
                foreach (MCell3D cell3D in compartment.Cells3D)
                {
                    if (cell3D.IsMirrorObject != mirror)
                    {
                        continue;
                    }
                    CompAndLoadsDS.CCellRow cellRow = _CompartmentsDS.CCell.FindByCCell_Id(cell3D.CSISCell3DID);
                    if (cellRow == null || cellRow.IsCCell2D_IdNull() || cellRow.CCell2D_Id != cell2DRow.CCell2D_Id)
                    {
                        continue;
                    }
                    if (wanted.SetEquals(cell3D.PanelReferences.Select(r => r.ScriptId + "|" + r.FrameNo)))
                    {
                        return cell3D;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Inserts a transverse bulkhead section into the tank plan the way the tank plan command does;
        /// the cell and its two boundary references are already laid down in the plan by the caller.
        /// </summary>
        private void InsertTransverseBulkHeadCrossSectionInTankPlan(MCrossSection plan, MPanelReference panelRef, double xPosition, MCrossSection tBhdCrossSection,
            MCrossSection currentCrossSection, MCell cell, double intPos1, double intPos2, MPanelReference boundary1, MPanelReference boundary2, MEnumLineDirection dir)
        {
            CreateTankPlan tankPlan = new CreateTankPlan();
            tankPlan.Ship = Ship;
            tankPlan.CsComponent = CsComponent;
            tankPlan.CrossSection = CrossSection;
            tankPlan.InsertTransverseBulkHeadCrossSectionInTankPlan(plan, panelRef, xPosition, tBhdCrossSection, currentCrossSection, intPos1, intPos2, dir);
        }
    }
}
