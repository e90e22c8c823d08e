/*
 * Creates, finds, reads, writes and deletes compartment rows of the typed CompAndLoadsDS dataset,
 * together with each compartment's one-per-compartment child rows (attributes, geometry
 * attributes, bounding box, location) and its points. Most getters reach a child row through the
 * dataset relation and take its first row. They fall back to 0, false or an empty string when the
 * row or column is missing, and divide stored lengths by 1000; the matching setters multiply by
 * 1000 and usually round to whole units. The geometric lookups compare a caller's box, section or
 * point with the stored bounding boxes and points using small fixed tolerances, and the join,
 * explode and mirror operations link compartments through the parent OID column. The only mutable
 * static state is the cached overlap fraction, which is read lazily from the settings file.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using System.Linq;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.CsisModel
{
    /// <summary>
    /// This class provides support for access to the CompartmentsDS schema.
    /// </summary>
    /// <remarks>
    /// Additional methods for dynamic attributes.
    /// </remarks>
    public class CompartmentsDSF
    {
        #region Compartment class methods
        /// <summary>
        /// Returned by CSISCompartmentSeaChestBlowOutPress when the compartment is null, deleted or
        /// detached, has no attribute row, or has no stored pressure.
        /// </summary>
        public const double DefaultSeaChestBlowOutPress = 2.0;

        /// <summary>
        /// Fixed OID of the placeholder compartment. Add_NOCOMPARTMENT writes it to both C_OID and
        /// mId, and Get_NOCOMPARTMENT and Remove_NOCOMPARTMENT look the row up by C_OID through
        /// this same value.
        /// </summary>
        public const string NO_COMPARTMENT_OID = "B711F553-7183-4CE2-9967-15157876A330";

        /// <summary>
        /// Creates a new compartment together with its attribute rows.
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static CompAndLoadsDS.CCompartment NewCompartment(CompAndLoadsDS ds, string name)
        {
            // The row is added to its table before its fields and child rows are filled in, so the
            // child rows created below are linked to a compartment that already belongs to the
            // dataset.
            CompAndLoadsDS.CCompartment newRow = ds.CCompartmentTable.NewCCompartment();
            ds.CCompartmentTable.AddCCompartment(newRow);

            // New rows are stamped with data version 2; GetLong and SetLong expose the same column
            // through IDAL_COMP_DATAVERSION.
            newRow.mDataVersion = 2;
            // A fresh GUID string is used on every call, so two compartments with the same name
            // still get distinct OIDs. Guid.ToString() gives the lowercase hyphenated form.
            newRow.C_OID        = Guid.NewGuid().ToString();
            newRow.mName        = name;

            // Exactly one geometry attribute, bounding box, attribute and location row are
            // created. The single-row accessors below assert this, and JoinCompartments relies on
            // it when it indexes [0] on the new compartment.
            CompAndLoadsDS.CCompGeometryAttr cCompGeometryAttr = NewCCompGeometryAttr(newRow);
            CompAndLoadsDS.CBoundingBox cBoundingBox           = NewCBoundingBox(newRow);

            NewCCompAttr(newRow);
            NewCMOLocation(newRow);

            // The three wash-bulkhead text fields start as "none" instead of being left null.
            cCompGeometryAttr.mSloshingDataLngWashBhds = "none";
            cCompGeometryAttr.mSloshingDataTrvWashBhds = "none";
            cCompGeometryAttr.mSloshingDataTrvWashBhdsHSLC = "none";
            // Only the X extent of the new box is zeroed; the Y and Z columns keep whatever
            // defaults the schema gives them.
            cBoundingBox.mBBoxMinX                         = 0;
            cBoundingBox.mBBoxMaxX                         = 0;

            return newRow;
        }

        /// <summary>
        /// Creates an empty point for the compartment with a new OID and no coordinates or name.
        /// Unlike the overload below, it does not check for an existing point first.
        /// </summary>
        public static CompAndLoadsDS.CPointInTank NewCPointInTank(CompAndLoadsDS.CCompartment comp)
        {
            // The point table is reached through the dataset that owns the compartment, so the
            // compartment must already belong to a table of a CompAndLoadsDS.
            CompAndLoadsDS.CPointInTankDataTable pointInTankTable = 
                ((CompAndLoadsDS)comp.Table.DataSet).CPointInTankTable;
            CompAndLoadsDS.CPointInTank newRow = pointInTankTable.NewCPointInTank();
            newRow.CCompartment = comp;
            newRow.C_OID        = Guid.NewGuid().ToString();
            pointInTankTable.AddCPointInTank(newRow);

            return newRow;
        }

        /// <summary>
        /// Adds a point unless the compartment already has one within 0.001 on every axis that
        /// passes the name rule of GetPointInTank(comp, x, y, z, name). An empty name matches a
        /// point of any name at that spot: asking for (1.0, 2.0, 3.0, "") when a point exists at
        /// (1.0004, 2.0, 3.0) returns that point and adds nothing.
        /// </summary>
        public static CompAndLoadsDS.CPointInTank NewCPointInTank(CompAndLoadsDS.CCompartment comp, double x, double y, double z, string name)
        {
            CompAndLoadsDS.CPointInTank existingPoint = GetPointInTank(comp, x, y, z, name);
            if (existingPoint != null)
                return existingPoint;

            CompAndLoadsDS.CPointInTankDataTable pointInTankTable =
                ((CompAndLoadsDS)comp.Table.DataSet).CPointInTankTable;
            CompAndLoadsDS.CPointInTank newRow = pointInTankTable.NewCPointInTank();
            newRow.CCompartment = comp;
            newRow.C_OID = Guid.NewGuid().ToString();
            newRow.mX = x;
            newRow.mY = y;
            newRow.mZ = z;
            newRow.mName = name;
            
            // The row is added only after every field is set, so it enters the table complete.
            pointInTankTable.AddCPointInTank(newRow);

            return newRow;
        }

        /// <summary>
        /// Creates and links a new attribute row without looking for an existing one.
        /// CCompAttr(comp, true) calls this only when the compartment has none, which keeps the
        /// one-row rule.
        /// </summary>
        public static CompAndLoadsDS.CCompAttr NewCCompAttr(CompAndLoadsDS.CCompartment comp)
        {
            CompAndLoadsDS.CCompAttrDataTable cCompAttrTable =
                ((CompAndLoadsDS)comp.Table.DataSet).CCompAttrTable;
            CompAndLoadsDS.CCompAttr newRow = cCompAttrTable.NewCCompAttr();
            newRow.CCompartment = comp;
            cCompAttrTable.AddCCompAttr(newRow);

            return newRow;
        }

        /// <summary>
        /// Same pattern as NewCCompAttr, for the geometry attribute table. CCompGeometryAttr(comp,
        /// true) calls it only when the compartment has no such row.
        /// </summary>
        public static CompAndLoadsDS.CCompGeometryAttr NewCCompGeometryAttr(CompAndLoadsDS.CCompartment comp)
        {
            CompAndLoadsDS.CCompGeometryAttrDataTable cCompGeometryAttrTable =
                ((CompAndLoadsDS)comp.Table.DataSet).CCompGeometryAttrTable;
            CompAndLoadsDS.CCompGeometryAttr newRow = cCompGeometryAttrTable.NewCCompGeometryAttr();
            newRow.CCompartment = comp;
            cCompGeometryAttrTable.AddCCompGeometryAttr(newRow);

            return newRow;
        }

        /// <summary>
        /// Same pattern for the bounding box table. CBoundingBox(comp, true) and SetEnclosingBox
        /// reach it only when the compartment has no box.
        /// </summary>
        public static CompAndLoadsDS.CBoundingBox NewCBoundingBox(CompAndLoadsDS.CCompartment comp)
        {
            CompAndLoadsDS.CBoundingBoxDataTable cBoundingBoxTable =
                ((CompAndLoadsDS)comp.Table.DataSet).CBoundingBoxTable;
            CompAndLoadsDS.CBoundingBox newRow = cBoundingBoxTable.NewCBoundingBox();
            newRow.CCompartment = comp;
            cBoundingBoxTable.AddCBoundingBox(newRow);

            return newRow;
        }

        /// <summary>
        /// Same pattern for the location table, which holds the frame numbers read and written by
        /// GetString, SetString and the frame-number helpers.
        /// </summary>
        public static CompAndLoadsDS.CMOLocation NewCMOLocation(CompAndLoadsDS.CCompartment comp)
        {
            CompAndLoadsDS.CMOLocationDataTable cMOLocationTable =
                ((CompAndLoadsDS)comp.Table.DataSet).CMOLocationTable;
            CompAndLoadsDS.CMOLocation newRow = cMOLocationTable.NewCMOLocation();
            newRow.CCompartment = comp;
            cMOLocationTable.AddCMOLocation(newRow);

            return newRow;
        }

        /// <summary>
        /// Returns the existing geometry point that matches within 0.001 on each axis, or adds a
        /// new one. Repeated calls with the same coordinates, such as the copy loop in
        /// UpdateJoinCompartmentsFromChildren, therefore do not create duplicates.
        /// </summary>
        public static CompAndLoadsDS.CGeometryPointRow AddGeometryPoint(
            CompAndLoadsDS.CCompartment comp, double x, double y, double z)
        {
            CompAndLoadsDS.CGeometryPointRow newRow = GetGeometryPoint(comp, x, y, z);

            if (newRow == null)
            {
                // Geometry points get no OID, unlike points in tank; a point is identified only by
                // its compartment and its coordinates.
                newRow = ((CompAndLoadsDS)comp.Table.DataSet).CGeometryPoint.NewCGeometryPointRow();
                newRow.CCompartment = comp;
                newRow.mX = x;
                newRow.mY = y;
                newRow.mZ = z;
                ((CompAndLoadsDS)comp.Table.DataSet).CGeometryPoint.AddCGeometryPointRow(newRow);
            }

            return newRow;
        }

        /// <summary>
        /// Returns null, not an empty array, for a null or deleted compartment, so callers must
        /// check the result before iterating it.
        /// </summary>
        public static CompAndLoadsDS.CGeometryPointRow[] GetGeometryPoints(
            CompAndLoadsDS.CCompartment comp)
        {
            if (comp == null || comp.RowState == DataRowState.Deleted)
                return null;

            return comp.GetCGeometryPointRows();
        }

        /// <summary>
        /// Linear search over the compartment's geometry points. Points with any null coordinate
        /// are skipped, and a null or deleted compartment yields null through GetGeometryPoints.
        /// </summary>
        public static CompAndLoadsDS.CGeometryPointRow GetGeometryPoint(
            CompAndLoadsDS.CCompartment comp, double x, double y, double z)
        {
            CompAndLoadsDS.CGeometryPointRow[] points = GetGeometryPoints(comp);

            if (points == null || points.Length == 0)
                return null;

            CompAndLoadsDS.CGeometryPointRow cgp = null;

            // The loop stops at the first match, so when several points fall within the tolerance
            // the earliest one in relation order is returned.
            for (int i = 0; i < points.Length && cgp == null; i++)
            {
                CompAndLoadsDS.CGeometryPointRow crtPoint = points[i];
                // Example: a stored point (10.0004, 5.0, 2.0) matches a query (10.0, 5.0, 2.0),
                // because each difference is below 0.001.
                if (!crtPoint.IsmXNull() && !crtPoint.IsmYNull() && !crtPoint.IsmZNull() &&
                    Math.Abs(crtPoint.mX - x) < .001 &&
                    Math.Abs(crtPoint.mY - y) < .001 &&
                    Math.Abs(crtPoint.mZ - z) < .001)
                {
                    cgp = crtPoint;
                }
            }

            return cgp;
        }

        /// <summary>
        /// Marks every geometry point of the compartment as deleted. GetCGeometryPointRows returns
        /// an array, so deleting rows while looping over it does not disturb the loop.
        /// </summary>
        public static void DeleteGeometryPoints(CompAndLoadsDS.CCompartment comp)
        {
            foreach (CompAndLoadsDS.CGeometryPointRow crtPoint in
                comp.GetCGeometryPointRows())
            {
                crtPoint.Delete();
            }
        }

        /// <summary>
        /// Recursively deletes a compartment, its joined children and its loads. The state check at
        /// the top makes a second call on the same row a no-op, which also guards the recursion.
        /// </summary>
        public static void DeleteCompartment(CompAndLoadsDS ds, CompAndLoadsDS.CCompartment comp)
        {
            if (comp == null || comp.RowState == DataRowState.Deleted ||
                comp.RowState == DataRowState.Detached)
                return;

            // delete all child compartments
            foreach (CompAndLoadsDS.CCompartment child in GetCompartmentChildren(comp))
            {
                // Children are deleted first, each together with its own loads, before the parent
                // row itself.
                DeleteCompartment(ds, child);
            }

            // Loads are collected into a list first and deleted afterwards, because deleting rows
            // while the load table is being enumerated could change the collection being walked.
            List<CompAndLoadsDS.CCompLoad> childLoads = new List<CompAndLoadsDS.CCompLoad>();
            foreach (CompAndLoadsDS.CCompLoad crtCompLoad in ((CompAndLoadsDS)comp.Table.DataSet).CCompLoadTable)
            {
                // A load belongs to this compartment when its rCompartment holds the compartment's
                // OID; deleted, detached and unlinked loads are ignored.
                if (crtCompLoad.RowState != DataRowState.Deleted &&
                    crtCompLoad.RowState != DataRowState.Detached &&
                    !crtCompLoad.IsrCompartmentNull() &&
                    crtCompLoad.rCompartment == comp.C_OID)
                {
                    childLoads.Add(crtCompLoad);
                }
            }

            foreach (CompAndLoadsDS.CCompLoad crtCompLoad in childLoads)
            {
                // Each load is removed through CompartmentLoadsDSF, not by deleting the load row
                // directly.
                CompartmentLoadsDSF.DeleteCompartmentLoad(ds, crtCompLoad);
            }

            // The compartment row goes last, after everything that refers to it by OID has been
            // removed.
            comp.Delete();
        }

        /// <summary>
        /// Lists the compartments whose mCompParentC_OID equals comp's OID. Only a top-level
        /// compartment can have children here, so a compartment that has a parent always yields an
        /// empty list.
        /// </summary>
        public static List<CompAndLoadsDS.CCompartment> GetCompartmentChildren(CompAndLoadsDS.CCompartment comp)
        {
            List<CompAndLoadsDS.CCompartment> children = new List<CompAndLoadsDS.CCompartment>();

            // it is a child, not a parent
            if (!(comp.IsmCompParentC_OIDNull() || comp.mCompParentC_OID == ""))
                return children;
            
            // Full scan of the compartment table. Deleted and detached rows are skipped, and so is
            // comp itself, because its own C_OID value object is the one compared.
            foreach (CompAndLoadsDS.CCompartment crtComp in ((CompAndLoadsDS)comp.Table.DataSet)
                .CCompartmentTable.Rows)
            {
                if (crtComp.RowState != DataRowState.Detached &&
                    crtComp.RowState != DataRowState.Deleted &&
                    comp["C_OID"] != crtComp["C_OID"])
                {
                    // it is not deleted/detached
                    if (!crtComp.IsmCompParentC_OIDNull())
                    {
                        if (crtComp.mCompParentC_OID == comp.C_OID)
                            children.Add(crtComp);
                    }
                }
            }

            return children;
        }

        /// <summary>
        /// Shorthand that never creates a box; it returns null when the compartment has none.
        /// </summary>
        public static CompAndLoadsDS.CBoundingBox CBoundingBox(CompAndLoadsDS.CCompartment comp)
        {
            return CBoundingBox(comp, false);
        }

        /// <summary>
        /// Returns the compartment's single bounding box, creating one only when asked. A null
        /// compartment gives null even when creation is requested.
        /// </summary>
        public static CompAndLoadsDS.CBoundingBox CBoundingBox(CompAndLoadsDS.CCompartment comp,
            bool createNewIfNoneExist)
        {
            // This is a subtable created by the dataset relations
            if (comp != null)
            {
                CompAndLoadsDS.CBoundingBox[] bboxes = comp.GetCBoundingBoxRows();
                if (bboxes.Length != 0)
                {
                    // More than one box is reported through Trace.Assert, but the first row is
                    // still returned.
                    Trace.Assert(bboxes.Length == 1, "There are more than one CBoundingBox for compartment '"
                        + comp.mName + "'.");
                    return bboxes[0];
                }
                else if (createNewIfNoneExist)
                {
                    return CompartmentsDSF.NewCBoundingBox(comp);
                }
            }

            return null;
        }

        /// <summary>
        /// Shorthand that never creates the attribute row.
        /// </summary>
        public static CompAndLoadsDS.CCompAttr CCompAttr(CompAndLoadsDS.CCompartment comp)
        {
            return CCompAttr(comp, false);
        }
        
        /// <summary>
        /// Same one-row rule as CBoundingBox, for the attribute table. GetBool, SetBool and the
        /// other id-based accessors call this with creation on.
        /// </summary>
        public static CompAndLoadsDS.CCompAttr CCompAttr(CompAndLoadsDS.CCompartment comp,
            bool createNewIfNoneExist)
        {
            // This is a subtable created by the dataset relations
            if (comp != null)
            {
                CompAndLoadsDS.CCompAttr[] ccompAttrs = comp.GetCCompAttrRows();
                if (ccompAttrs.Length != 0)
                {
                    Trace.Assert(ccompAttrs.Length == 1, "There are more than one CCompAttr for compartment '"
                        + comp.mName + "'.");
                    return ccompAttrs[0];
                }
                else if (createNewIfNoneExist)
                {
                    return CompartmentsDSF.NewCCompAttr(comp);
                }
            }

            return null;
        }

        /// <summary>
        /// Shorthand that never creates the geometry attribute row.
        /// </summary>
        public static CompAndLoadsDS.CCompGeometryAttr CCompGeometryAttr(CompAndLoadsDS.CCompartment comp)
        {
            return CCompGeometryAttr(comp, false);
        }

        /// <summary>
        /// Same one-row rule for the geometry attribute table.
        /// </summary>
        public static CompAndLoadsDS.CCompGeometryAttr CCompGeometryAttr(CompAndLoadsDS.CCompartment comp,
            bool createNewIfNoneExist)
        {
            // This is a subtable created by the dataset relations
            if (comp != null)
            {
                CompAndLoadsDS.CCompGeometryAttr[] ccompGeometryAttrs = comp.GetCCompGeometryAttrRows();
                if (ccompGeometryAttrs.Length != 0)
                {
                    Trace.Assert(ccompGeometryAttrs.Length == 1, 
                        "There are more than one CCompGeometryAttr for compartment '" + comp.mName + "'.");
                    return ccompGeometryAttrs[0];
                }
                else if (createNewIfNoneExist)
                {
                    return CompartmentsDSF.NewCCompGeometryAttr(comp);
                }
            }

            return null;
        }

        /// <summary>
        /// Shorthand that never creates the location row.
        /// </summary>
        public static CompAndLoadsDS.CMOLocation CMOLocation(CompAndLoadsDS.CCompartment comp)
        {
            return CMOLocation(comp, false);
        }
        
        /// <summary>
        /// Same one-row rule for the location table.
        /// </summary>
        public static CompAndLoadsDS.CMOLocation CMOLocation(CompAndLoadsDS.CCompartment comp,
            bool createNewIfNoneExist)
        {
            // This is a subtable created by the dataset relations
            if (comp != null)
            {
                CompAndLoadsDS.CMOLocation[] cmoLocations = comp.GetCMOLocationRows();
                if (cmoLocations.Length != 0)
                {
                    Trace.Assert(cmoLocations.Length == 1, "There are more than one CMOLocation for compartment '"
                        + comp.mName + "'.");
                    return cmoLocations[0];
                }
                else if (createNewIfNoneExist)
                {
                    return CompartmentsDSF.NewCMOLocation(comp);
                }
            }

            return null;
        }

        /// <summary>
        /// Get an attribute for a compartment. Searches both standard and dynamic attributes.
        /// </summary>
        /// <param name="comp">the compartment</param>
        /// <param name="attributeId">attribute id numeric constant. It should be a member of the AttrComp constants.</param>
        /// <returns></returns>
        public static bool GetBool(CompAndLoadsDS.CCompartment comp, AttrComp attributeId)
        {
            bool returnVal = false;
            // Both child rows are fetched or created up front, so reading a flag can add rows to
            // the dataset and leave it with pending changes.
            CompAndLoadsDS.CCompAttr ccomp = CompartmentsDSF.CCompAttr(comp, true);
            CompAndLoadsDS.CCompGeometryAttr cGeomAttr = CompartmentsDSF.CCompGeometryAttr(comp, true);
            
            if (ccomp != null)
            {
                // Typed getters throw StrongTypingException when the column is DBNull. The
                // exception is caught, so an unset flag reads as false.
                try
                {
                    switch (attributeId)
                    {
                        case AttrComp.IDAB_COMP_BULK_CARGO:
                            returnVal = ccomp.mBulkCargo;
                            break;

                        case AttrComp.IDAB_COMP_HEAVY_LIQUID_CARGO:
                            returnVal = ccomp.mHeavyLiquidCargo;
                            break;

                        case AttrComp.IDAB_COMP_LIQUID_CARGO:
                            returnVal = ccomp.mLiquidCargo;
                            break;

                        case AttrComp.IDAB_COMP_OIL_CARGO:
                            returnVal = ccomp.mOilCargo;
                            break;

                        case AttrComp.IDAB_COMP_RESTRICTED_FILLING:
                            returnVal = ccomp.mRestrictedFilling;
                            break;

                        case AttrComp.IDAB_COMP_WATER_BALLAST:
                            returnVal = ccomp.mWaterBallast;
                            break;

                        case AttrComp.IDAB_COMP_BWE:
                            returnVal = ccomp.mBallastWaterExchange;
                            break;

                        case AttrComp.IDAB_COMP_HCP:
                            returnVal = ccomp.mHeatingCoil;
                            break;

                        case AttrComp.IDAB_COMP_USE_MAXPOINT_HEEL:
                            // The only flag in this switch that lives in the geometry attribute
                            // row rather than in the attribute row.
                            returnVal = cGeomAttr.mUseMaxPointHeel;
                            break;

                        default:
                            // An unknown id triggers Trace.Assert and returns false.
                            Trace.Assert(false, "CompAndLoads.GetBool failed. Unknown attribute [" + attributeId.ToString() + "].");
                            break;
                    }
                }
                catch (StrongTypingException) { }
            }

            return returnVal;
        }

        /// <summary>
        /// Set an attribute for a compartment. Searches both standard and dynamic attributes.
        /// </summary>
        /// <param name="comp">the compartment</param>
        /// <param name="attributeId">attribute id numeric constant. It should be a member of the AttrComp constants.</param>
        /// <param name="value">the value to be set</param>
        /// <returns>0 if everything went fine, 1 if there was an error.</returns>
        public static int SetBool(CompAndLoadsDS.CCompartment comp, AttrComp attributeId, bool value)
        {
            // Returns 0 when the value was written and 1 when the id is not recognised. A null
            // compartment also returns 0 without writing anything, because ccomp is then null.
            int returnVal = 0;

            CompAndLoadsDS.CCompAttr ccomp = CompartmentsDSF.CCompAttr(comp, true);
            CompAndLoadsDS.CCompGeometryAttr cGeomAttr = CompartmentsDSF.CCompGeometryAttr(comp, true);
            
            if (ccomp != null)
            {
                switch (attributeId)
                {
                    case AttrComp.IDAB_COMP_BULK_CARGO:
                        ccomp.mBulkCargo = value;
                        break;

                    case AttrComp.IDAB_COMP_HEAVY_LIQUID_CARGO:
                        ccomp.mHeavyLiquidCargo = value;
                        break;

                    case AttrComp.IDAB_COMP_LIQUID_CARGO:
                        ccomp.mLiquidCargo = value;
                        break;

                    case AttrComp.IDAB_COMP_OIL_CARGO:
                        ccomp.mOilCargo = value;
                        break;

                    case AttrComp.IDAB_COMP_RESTRICTED_FILLING:
                        ccomp.mRestrictedFilling = value;
                        break;

                    case AttrComp.IDAB_COMP_WATER_BALLAST:
                        ccomp.mWaterBallast = value;
                        break;

                    case AttrComp.IDAB_COMP_BWE:
                        ccomp.mBallastWaterExchange = value;
                        break;

                    case AttrComp.IDAB_COMP_HCP:
                        ccomp.mHeatingCoil = value;
                        break;

                    case AttrComp.IDAB_COMP_USE_MAXPOINT_HEEL:
                        cGeomAttr.mUseMaxPointHeel = value;
                        break;

                    default:
                        Trace.Assert(false, "CompAndLoads.SetBool failed. Unknown attribute [" + attributeId.ToString() + "]. ");
                        returnVal = 1;
                        break;
                }
            }

            return returnVal;
        }

        /// <summary>
        /// Get an attribute for a compartment. Searches both standard and dynamic attributes.
        /// </summary>
        /// <param name="comp">the compartment</param>
        /// <param name="attributeId">attribute id numeric constant. It should be a member of the AttrComp constants.</param>
        /// <returns></returns>
        public static double GetDouble(CompAndLoadsDS.CCompartment comp, AttrComp attributeId)
        {
            // All three child rows are fetched or created up front, whichever one the id needs, so
            // a read can add rows to the dataset.
            double returnVal = 0.0;
            CompAndLoadsDS.CCompAttr ccomp = CompartmentsDSF.CCompAttr(comp, true);
            CompAndLoadsDS.CBoundingBox cbbox = CompartmentsDSF.CBoundingBox(comp, true);
            CompAndLoadsDS.CCompGeometryAttr cGeomAttr = CompartmentsDSF.CCompGeometryAttr(comp, true);
            
            // A DBNull column makes the typed getter throw StrongTypingException, which is
            // swallowed so that 0.0 is returned.
            try
            {
                switch (attributeId)
                {
                    // Box ids 1 and 2 map to the stored minimum and maximum. Values come back as
                    // stored, without the division by 1000 that GetCSISCompartmentBoundingBox
                    // applies.
                    case AttrComp.IDAD_COMP_BOX_X1 :
                        returnVal = cbbox.mBBoxMinX;
                        break;

                    case AttrComp.IDAD_COMP_BOX_X2 :
                        returnVal = cbbox.mBBoxMaxX;
                        break;

                    case AttrComp.IDAD_COMP_BOX_Y1 :
                        returnVal = cbbox.mBBoxMinY;
                        break;

                    case AttrComp.IDAD_COMP_BOX_Y2 :
                        returnVal = cbbox.mBBoxMaxY;
                        break;

                    case AttrComp.IDAD_COMP_BOX_Z1 :
                        returnVal = cbbox.mBBoxMinZ;
                        break;

                    case AttrComp.IDAD_COMP_BOX_Z2 :
                        returnVal = cbbox.mBBoxMaxZ;
                        break;

                    // Mh, Mhd, the coating height and the two user coating values come from the
                    // attribute row; every other non-box id reads the geometry attribute row.
                    case AttrComp.IDAD_COMP_MH :
                        returnVal = ccomp.mMh;
                        break;

                    case AttrComp.IDAD_COMP_MHD:
                        returnVal = ccomp.mMhd;
                        break;

                    case AttrComp.IDAD_COMP_TANK_COATING_HEIGHT:
                        returnVal = ccomp.mCoatingHeight;
                        break;

                    case AttrComp.IDAD_COMP_BREADTH_OF_HATCH:
                        returnVal = cGeomAttr.mBreadthOfHatch;
                        break;

                    case AttrComp.IDAD_COMP_DAMAGE_HEIGHT:
                        returnVal = cGeomAttr.mDamageHeight;
                        break;

                    case AttrComp.IDAD_COMP_DPDYN:
                        returnVal = cGeomAttr.mDpDyn;
                        break;

                    case AttrComp.IDAD_COMP_LENGTH_OF_HATCH:
                        returnVal = cGeomAttr.mLengthOfHatch;
                        break;

                    case AttrComp.IDAD_COMP_OVERPRESSURE_PO:
                        returnVal = cGeomAttr.mOverPressurePO;
                        break;

                    case AttrComp.IDAD_COMP_REDUCED_VOLUME:
                        returnVal = cGeomAttr.mReducedVolume;
                        break;

                    case AttrComp.IDAD_COMP_SLOASHING_BREADTH:
                        returnVal = cGeomAttr.mSloshingBreadth;
                        break;

                    case AttrComp.IDAD_COMP_SLOASHING_LENGTH:
                        returnVal = cGeomAttr.mSloshingLength;
                        break;

                    case AttrComp.IDAD_COMP_TANK_BREADTH:
                        returnVal = cGeomAttr.mTankBreadth;
                        break;

                    case AttrComp.IDAD_COMP_TANK_HEIGHT:
                        returnVal = cGeomAttr.mTankHeight;
                        break;

                    case AttrComp.IDAD_COMP_TANK_LENGTH:
                        returnVal = cGeomAttr.mTankLength;
                        break;

                    case AttrComp.IDAD_COMP_TANK_TOP_X:
                        returnVal = cGeomAttr.mTankTopX;
                        break;

                    case AttrComp.IDAD_COMP_TANK_TOP_Y:
                        returnVal = cGeomAttr.mTankTopY;
                        break;

                    case AttrComp.IDAD_COMP_TANK_TOP_Z:
                        returnVal = cGeomAttr.mTankTopZ;
                        break;

                    case AttrComp.IDAD_COMP_TOP_OF_AIR_PIPE:
                        returnVal = cGeomAttr.mTopOfAirPipe;
                        break;

                    case AttrComp.IDAD_COMP_TOP_OF_HATCH:
                        returnVal = cGeomAttr.mTopOfHatch;
                        break;

                    case AttrComp.IDAD_COMP_VOLUME:
                        returnVal = cGeomAttr.mVolume;
                        break;

                    case AttrComp.IDAD_COMP_XCOG:
                        returnVal = cGeomAttr.mCompXcog;
                        break;

                    case AttrComp.IDAD_COMP_YCOG:
                        returnVal = cGeomAttr.mCompYcog;
                        break;

                    case AttrComp.IDAD_COMP_YFS:
                        returnVal = cGeomAttr.mCompYfs;
                        break;

                    case AttrComp.IDAD_COMP_ZCOG:
                        returnVal = cGeomAttr.mCompZcog;
                        break;

                    // IDAD_COMP_TANK_Z reads mTankTopZfromKeel, which is a different column from
                    // the mTankTopZ returned for IDAD_COMP_TANK_TOP_Z.
                    case AttrComp.IDAD_COMP_TANK_Z:
                        returnVal = cGeomAttr.mTankTopZfromKeel;
                        break;

                    case AttrComp.IDAD_COMPCOAT_ENV_USER:
                        returnVal = ccomp.mCoatEnvUser;
                        break;

                    case AttrComp.IDAD_COMPCOAT_PROT_USER:
                        returnVal = ccomp.mCoatProtUser;
                        break;

                    case AttrComp.IDAD_COMP_TEST_HEIGHT:
                        returnVal = cGeomAttr.mTestHeight;
                        break;

                    case AttrComp.IDAD_COMP_MAXPOINT_HEEL_STB_Y: 
                        returnVal = cGeomAttr.mMaxPointInHeelSB_Y;
                        break;

                    case AttrComp.IDAD_COMP_MAXPOINT_HEEL_STB_Z: 
                        returnVal = cGeomAttr.mMaxPointInHeelSB_Z;
                        break;

                    case AttrComp.IDAD_COMP_MAXPOINT_HEEL_PORT_Y: 
                        returnVal = cGeomAttr.mMaxPointInHeelPort_Y;
                        break;

                    case AttrComp.IDAD_COMP_MAXPOINT_HEEL_PORT_Z: 
                        returnVal = cGeomAttr.mMaxPointInHeelPort_Z;
                        break;

                    case AttrComp.IDAD_COMP_LOWER_STOOL_VOLUME:
                        returnVal = cGeomAttr.mLowerStoolVolume;
                        break;

                    default :
                        Trace.Assert(false, "CompAndLoads.GetDouble failed. Unknown attribute [" + attributeId.ToString() + "].");
                        break;
                }
            }
            catch (StrongTypingException) { }

            return returnVal;
        }

        /// <summary>
        /// Set an attribute for a compartment. Searches both standard and dynamic attributes.
        /// </summary>
        /// <param name="comp">the compartment</param>
        /// <param name="attributeId">attribute id numeric constant. It should be a member of the AttrComp constants.</param>
        /// <param name="value">the value to be set, as a double</param>
        /// <returns>0 if everything went fine, 1 if there was an error.</returns>
        public static int SetDouble(CompAndLoadsDS.CCompartment comp, AttrComp attributeId, double value)
        {
            // Values go straight into the typed columns without unit scaling, just as GetDouble
            // reads them, so a value read with GetDouble can be written back unchanged.
            int returnVal = 0;

            CompAndLoadsDS.CCompAttr ccomp = CompartmentsDSF.CCompAttr(comp, true);
            CompAndLoadsDS.CBoundingBox cbbox = CompartmentsDSF.CBoundingBox(comp, true);
            CompAndLoadsDS.CCompGeometryAttr cGeomAttr = CompartmentsDSF.CCompGeometryAttr(comp, true);
            
            try
            {
                switch (attributeId)
                {
                    case AttrComp.IDAD_COMP_BOX_X1:
                        cbbox.mBBoxMinX = value;
                        break;

                    case AttrComp.IDAD_COMP_BOX_X2:
                        cbbox.mBBoxMaxX = value;
                        break;

                    case AttrComp.IDAD_COMP_BOX_Y1:
                        cbbox.mBBoxMinY = value;
                        break;

                    case AttrComp.IDAD_COMP_BOX_Y2:
                        cbbox.mBBoxMaxY = value;
                        break;

                    case AttrComp.IDAD_COMP_BOX_Z1:
                        cbbox.mBBoxMinZ = value;
                        break;

                    case AttrComp.IDAD_COMP_BOX_Z2:
                        cbbox.mBBoxMaxZ = value;
                        break;

                    case AttrComp.IDAD_COMP_MH :
                        ccomp.mMh = value;
                        break;

                    case AttrComp.IDAD_COMP_MHD :
                        ccomp.mMhd = value;
                        break;

                    case AttrComp.IDAD_COMP_TANK_COATING_HEIGHT:
                        ccomp.mCoatingHeight = value;
                        break;

                    case AttrComp.IDAD_COMP_BREADTH_OF_HATCH:
                        cGeomAttr.mBreadthOfHatch = value;
                        break;

                    case AttrComp.IDAD_COMP_DAMAGE_HEIGHT:
                        cGeomAttr.mDamageHeight = value;
                        break;

                    case AttrComp.IDAD_COMP_DPDYN:
                        cGeomAttr.mDpDyn = value;
                        break;

                    case AttrComp.IDAD_COMP_LENGTH_OF_HATCH:
                        cGeomAttr.mLengthOfHatch = value;
                        break;

                    case AttrComp.IDAD_COMP_OVERPRESSURE_PO:
                        cGeomAttr.mOverPressurePO = value;
                        break;

                    case AttrComp.IDAD_COMP_REDUCED_VOLUME:
                        cGeomAttr.mReducedVolume = value;
                        break;

                    case AttrComp.IDAD_COMP_SLOASHING_BREADTH:
                        cGeomAttr.mSloshingBreadth = value;
                        break;

                    case AttrComp.IDAD_COMP_SLOASHING_LENGTH:
                        cGeomAttr.mSloshingLength = value;
                        break;

                    case AttrComp.IDAD_COMP_TANK_BREADTH:
                        cGeomAttr.mTankBreadth = value;
                        break;

                    case AttrComp.IDAD_COMP_TANK_HEIGHT:
                        cGeomAttr.mTankHeight = value;
                        break;

                    case AttrComp.IDAD_COMP_TANK_LENGTH:
                        cGeomAttr.mTankLength = value;
                        break;

                    case AttrComp.IDAD_COMP_TANK_TOP_X:
                        cGeomAttr.mTankTopX = value;
                        break;

                    case AttrComp.IDAD_COMP_TANK_TOP_Y:
                        cGeomAttr.mTankTopY = value;
                        break;

                    case AttrComp.IDAD_COMP_TANK_TOP_Z:
                        cGeomAttr.mTankTopZ = value;
                        break;

                    case AttrComp.IDAD_COMP_TOP_OF_AIR_PIPE:
                        cGeomAttr.mTopOfAirPipe = value;
                        break;

                    case AttrComp.IDAD_COMP_TOP_OF_HATCH:
                        cGeomAttr.mTopOfHatch = value;
                        break;

                    case AttrComp.IDAD_COMP_VOLUME:
                        cGeomAttr.mVolume = value;
                        break;

                    case AttrComp.IDAD_COMP_XCOG:
                        cGeomAttr.mCompXcog = value;
                        break;

                    case AttrComp.IDAD_COMP_YCOG:
                        cGeomAttr.mCompYcog = value;
                        break;

                    case AttrComp.IDAD_COMP_YFS:
                        cGeomAttr.mCompYfs = value;
                        break;

                    case AttrComp.IDAD_COMP_ZCOG:
                        cGeomAttr.mCompZcog = value;
                        break;

                    case AttrComp.IDAD_COMP_TANK_Z:
                        cGeomAttr.mTankTopZfromKeel = value;
                        break;

                    case AttrComp.IDAD_COMPCOAT_ENV_USER:
                        ccomp.mCoatEnvUser = value;
                        break;

                    case AttrComp.IDAD_COMPCOAT_PROT_USER:
                        ccomp.mCoatProtUser = value;
                        break;

                    case AttrComp.IDAD_COMP_TEST_HEIGHT:
                        cGeomAttr.mTestHeight = value;
                        break;

                    case AttrComp.IDAD_COMP_MAXPOINT_HEEL_STB_Y: 
                        cGeomAttr.mMaxPointInHeelSB_Y = value;
                        break;

                    case AttrComp.IDAD_COMP_MAXPOINT_HEEL_STB_Z: 
                        cGeomAttr.mMaxPointInHeelSB_Z = value;
                        break;

                    case AttrComp.IDAD_COMP_MAXPOINT_HEEL_PORT_Y: 
                        cGeomAttr.mMaxPointInHeelPort_Y = value;
                        break;

                    case AttrComp.IDAD_COMP_MAXPOINT_HEEL_PORT_Z: 
                        cGeomAttr.mMaxPointInHeelPort_Z = value;
                        break;

                    case AttrComp.IDAD_COMP_LOWER_STOOL_VOLUME:
                        cGeomAttr.mLowerStoolVolume = value;
                        break;

                    default :
                        Trace.Assert(false, "CompAndLoads.SetDouble failed. Unknown attribute [" + attributeId.ToString() + "]. ");

                        // Only an unknown id sets the error code. The catch below covers typed
                        // column access and leaves the code at 0.
                        returnVal = 1;
                        break;
                }
            }
            catch (StrongTypingException) { }

            return returnVal;
        }

        /// <summary>
        /// Get an attribute for a compartment. Searches both standard and dynamic attributes.
        /// </summary>
        /// <param name="comp">the compartment</param>
        /// <param name="attributeId">attribute id numeric constant. It should be a member of the AttrComp constants.</param>
        /// <returns></returns>
        public static int GetLong(CompAndLoadsDS.CCompartment comp, AttrComp attributeId)
        {
            // Integer attributes come from the attribute row, except the data version, which is a
            // column of the compartment row itself.
            int returnVal = 0;
            CompAndLoadsDS.CCompAttr ccomp = CompartmentsDSF.CCompAttr(comp, true);
            
            try
            {
                switch (attributeId)
                {
                    case AttrComp.IDAL_COMP_CATEGORY :
                        returnVal = ccomp.mCategory;
                        break;

                    case AttrComp.IDAL_COMP_TANK_COATING:
                        returnVal = ccomp.mCoating;
                        break;

                    case AttrComp.IDAL_COMP_DATAVERSION :
                        returnVal = comp.mDataVersion;
                        break;

                    case AttrComp.IDAL_COMP_CSR_COMP_TYPE:
                        returnVal = ccomp.mCSRCompartmentType;
                        break;

                    case AttrComp.IDAL_COMPCOAT_ENV_TYPE:
                        returnVal = ccomp.mCoatEnvType;
                        break;

                    case AttrComp.IDAL_COMPCOAT_PROT_TYPE:
                        returnVal = ccomp.mCoatProtType;
                        break;

                    default :
                        Trace.Assert(false, "CompAndLoads.GetLong failed. Unknown attribute [" + attributeId.ToString() + "].");
                        break;
                }
            }
            catch (StrongTypingException) { }

            return returnVal;
        }

        /// <summary>
        /// Set an attribute for a compartment. Searches both standard and dynamic attributes.
        /// </summary>
        /// <param name="comp">the compartment</param>
        /// <param name="attributeId">attribute id numeric constant. It should be a member of the AttrComp constants.</param>
        /// <param name="value">the value to be set</param>
        /// <returns>0 if everything went fine, 1 if there was an error.</returns>
        public static int SetLong(CompAndLoadsDS.CCompartment comp, AttrComp attributeId, int value)
        {
            // Returns 1 only for an unrecognised id; every known id writes its typed column
            // directly.
            int returnVal = 0;
            CompAndLoadsDS.CCompAttr ccomp = CompartmentsDSF.CCompAttr(comp, true);
            
            switch (attributeId)
            {
                case AttrComp.IDAL_COMP_CATEGORY :
                    ccomp.mCategory = value;
                    break;

                case AttrComp.IDAL_COMP_TANK_COATING:
                    ccomp.mCoating = value;
                    break;

                case AttrComp.IDAL_COMP_DATAVERSION :
                    comp.mDataVersion = value;
                    break;

                case AttrComp.IDAL_COMP_CSR_COMP_TYPE:
                    ccomp.mCSRCompartmentType = value;
                    break;

                case AttrComp.IDAL_COMPCOAT_ENV_TYPE:
                    ccomp.mCoatEnvType = value;
                    break;

                case AttrComp.IDAL_COMPCOAT_PROT_TYPE:
                    ccomp.mCoatProtType = value;
                    break;

                default :
                    Trace.Assert(false, "CompAndLoads.SetLong as dynamic attribute failed. [" + attributeId.ToString() + "]. ");
                    returnVal = 1;
                    break;
            }

            return returnVal;
        }

        /// <summary>
        /// Get an attribute for a compartment. Searches both standard and dynamic attributes.
        /// </summary>
        /// <param name="comp">the compartment</param>
        /// <param name="attributeId">attribute id numeric constant. It should be a member of the AttrComp constants.</param>
        /// <returns></returns>
        public static string GetString(CompAndLoadsDS.CCompartment comp, AttrComp attributeId)
        {
            // Strings default to empty, and each case tests its column for DBNull itself before
            // reading it.
            string returnVal = "";
            CompAndLoadsDS.CCompAttr ccomp = CompartmentsDSF.CCompAttr(comp, true);
            // The location row is created on demand like the attribute row, because the
            // frame-number cases read from it.
            CompAndLoadsDS.CMOLocation cmo = CompartmentsDSF.CMOLocation(comp, true);
            
            try
            {
                switch (attributeId)
                {
					// The CIBS codes and the model id (mAssemblyId) are columns of the compartment
					// row itself, not of a child row.
					case AttrComp.IDAS_CIBS_COMP_CODE:
						returnVal = comp.IsmCibsComponentCodeNull() ? "" : comp.mCibsComponentCode;
						break;

					case AttrComp.IDAS_CIBS_FUNC_CODE:
						returnVal = comp.IsmCibsFunctionCodeNull() ? "" : comp.mCibsFunctionCode;
						break;

					case AttrComp.IDAS_COMP_FRAMENO_AFTEND :
                        returnVal = cmo.IsmFrameNoAftEndNull() ? "" : cmo.mFrameNoAftEnd;
                        break;

					case AttrComp.IDAS_COMP_FRAMENO_FWDEND :
                        returnVal = cmo.IsmFrameNoFwdEndNull() ? "" : cmo.mFrameNoFwdEnd;
                        break;

					// IDAS_COMP_GROUP reads the compartment name, the same column that
					// IDAS_COMP_NAME returns.
					case AttrComp.IDAS_COMP_GROUP :
                        returnVal = comp.IsmNameNull() ? "" : comp.mName;
                        break;

                    // IDAS_COMP_GROUP_NO always reads as an empty string.
                    case AttrComp.IDAS_COMP_GROUP_NO:
						returnVal = "";
						break;

                    case AttrComp.IDAS_COMP_MODELID:
						returnVal = comp.IsmAssemblyIdNull() ? "" : comp.mAssemblyId;
						break;

                    case AttrComp.IDAS_COMP_NAME:
						returnVal = comp.IsmNameNull() ? "" : comp.mName;
						break;

                    // IDAS_DBID returns the OID, while IDAS_COMP_ID returns the separate mId
                    // column.
                    case AttrComp.IDAS_DBID :
                        returnVal = comp.IsC_OIDNull() ? "" : comp.C_OID;
                        break;

                    case AttrComp.IDAS_COMP_ID :
                        returnVal = comp.IsmIdNull() ? "" : comp.mId;
                        break;

                    // Both NPS ids are dynamic attributes held outside the compartment row and
                    // looked up by compartment name through csisCompAndLoadsDSF. Convert.ToString
                    // turns the returned object into text.
                    case AttrComp.IDAS_COMP_NPSID :
                    case AttrComp.IDAS_COMP_NPSNAME :
                        returnVal = Convert.ToString(
                            csisCompAndLoadsDSF.GetDynamicAttribute((CompAndLoadsDS)comp.Table.DataSet,
                            comp.mName,
                            attributeId));
                        break;

                    default :
                        Trace.Assert(false, "CompAndLoads.GetString failed. Unknown attribute [" + attributeId.ToString() + "].");
                        break;
                }
            }
            catch (StrongTypingException) { }

            return returnVal;
        }

        /// <summary>
        /// Set an attribute for a compartment. Searches both standard and dynamic attributes.
        /// </summary>
        /// <param name="comp">the compartment</param>
        /// <param name="attributeId">attribute id numeric constant. It should be a member of the AttrComp constants.</param>
        /// <param name="value">the value to be set</param>
        /// <returns>0 if everything went fine, 1 if there was an error.</returns>
        public static int SetString(CompAndLoadsDS.CCompartment comp, AttrComp attributeId, string value)
        {
            // Values go into the typed columns directly. Only the dynamic NPS attributes and
            // unknown ids can produce error code 1.
            int returnVal = 0;
            CompAndLoadsDS.CCompAttr ccomp = CompartmentsDSF.CCompAttr(comp, true);
            CompAndLoadsDS.CMOLocation cmo = CompartmentsDSF.CMOLocation(comp, true);

            switch (attributeId)
            {
				case AttrComp.IDAS_CIBS_COMP_CODE:
					comp.mCibsComponentCode = value;
					break;

				case AttrComp.IDAS_CIBS_FUNC_CODE:
					comp.mCibsFunctionCode = value;
					break;

				case AttrComp.IDAS_COMP_FRAMENO_AFTEND :
                    cmo.mFrameNoAftEnd = value;
                    break;

				case AttrComp.IDAS_COMP_FRAMENO_FWDEND :
                    cmo.mFrameNoFwdEnd = value;
                    break;

				// IDAS_COMP_GROUP and IDAS_COMP_GROUP_NO write the attribute row's mGroup and
				// mGroupNo columns.
				case AttrComp.IDAS_COMP_GROUP :
                    ccomp.mGroup = value;
                    break;

				case AttrComp.IDAS_COMP_GROUP_NO :
                    ccomp.mGroupNo = value;
                    break;

				case AttrComp.IDAS_COMP_MODELID:
					comp.mAssemblyId = value;
					break;

				case AttrComp.IDAS_COMP_NAME:
					comp.mName = value;
					break;

				// Overwrites the OID. Children are found through mCompParentC_OID and loads
				// through rCompartment equal to this value, so after a change those lookups no
				// longer find rows that still hold the old OID.
				case AttrComp.IDAS_DBID :
                    comp.C_OID = value;
                    break;

                case AttrComp.IDAS_COMP_ID :
                    comp.mId = value;
                    break;

                case AttrComp.IDAS_COMP_NPSID :
                case AttrComp.IDAS_COMP_NPSNAME :
                    // The dynamic attribute is keyed by comp.mName as it stands at the time of the
                    // call; a false return from the store becomes error code 1.
                    if (!csisCompAndLoadsDSF.SetDynamicAttribute((CompAndLoadsDS)comp.Table.DataSet,
                        comp.mName,
                        attributeId,
                        value))
                    {
                        returnVal = 1;
                    }
                    break;

                default :
                    Trace.Assert(false, "CompAndLoads.SetString failed. Unknown attribute [" + attributeId.ToString() + "]. ");
                    returnVal = 1;
                    break;
            }

            return returnVal;
        }

        /// <summary>
        /// Volume of the compartment's box as computed by MUTGeometry.MUTVolume from the six stored
        /// coordinates. It is 0 when there is no box, or when any coordinate is null, because the
        /// typed getter then throws and the catch returns 0.
        /// </summary>
        public static double GetBoxVolume(CompAndLoadsDS.CCompartment comp)
        {
            CompAndLoadsDS.CBoundingBox bbox = CBoundingBox(comp);
            if (bbox == null)
                return 0.0;
            
            try
            {
                return MUTGeometry.MUTVolume(
                    bbox.mBBoxMinX,
                    bbox.mBBoxMinY,
                    bbox.mBBoxMinZ,
                    bbox.mBBoxMaxX,
                    bbox.mBBoxMaxY,
                    bbox.mBBoxMaxZ);
            }
            catch (StrongTypingException)
            {
                return 0;
            }
        }

        /// <summary>
        /// Area of the box face in the Y-Z plane, used as the reference area for longitudinal
        /// section matching. It is 0 when there is no box or any of the four coordinates is null.
        /// </summary>
        public static double GetRectangleArea(CompAndLoadsDS.CCompartment comp)
        {
            CompAndLoadsDS.CBoundingBox bbox = CBoundingBox(comp);
            if (bbox == null)
                return 0.0;

            try
            {
                return MUTGeometry.MUTArea(
                    bbox.mBBoxMinY,
                    bbox.mBBoxMinZ,
                    bbox.mBBoxMaxY,
                    bbox.mBBoxMaxZ);
            }
            catch (StrongTypingException)
            {
                return 0;
            }
        }

        /// <summary>
        /// Same as GetRectangleArea, but in the X-Z plane, for transverse section matching.
        /// </summary>
        public static double GetRectangleAreaTransverse(CompAndLoadsDS.CCompartment comp)
        {
            CompAndLoadsDS.CBoundingBox bbox = CBoundingBox(comp);
            if (bbox == null)
                return 0.0;

            try
            {
                return MUTGeometry.MUTArea(
                    bbox.mBBoxMinX,
                    bbox.mBBoxMinZ,
                    bbox.mBBoxMaxX,
                    bbox.mBBoxMaxZ);
            }
            catch (StrongTypingException)
            {
                return 0;
            }
        }

        /// <summary>
        /// Deviation between the stored box and a given box as computed by
        /// MUTGeometry.MUT3DDeviation. It is Double.MaxValue when the compartment has no box or a
        /// box coordinate is null, so such a compartment never wins a minimum search.
        /// </summary>
        public static double GetBoxDeviation(CompAndLoadsDS.CCompartment comp,
            double actBoxX1, double actBoxY1, double actBoxZ1, double actBoxX2, double actBoxY2, double actBoxZ2)
        {
            double dev = Double.MaxValue;

            // The given corners may come in either order; for example X1 = 30 and X2 = 10 are
            // treated as the range 10 to 30.
            double actMinX = Math.Min(actBoxX1, actBoxX2);
            double actMinY = Math.Min(actBoxY1, actBoxY2);
            double actMinZ = Math.Min(actBoxZ1, actBoxZ2);

            double actMaxX = Math.Max(actBoxX1, actBoxX2);
            double actMaxY = Math.Max(actBoxY1, actBoxY2);
            double actMaxZ = Math.Max(actBoxZ1, actBoxZ2);

            try
            {
                CompAndLoadsDS.CBoundingBox bbox = CBoundingBox(comp);
                if (bbox != null)
                {
                    dev = MUTGeometry.MUT3DDeviation(
                        bbox.mBBoxMinX, bbox.mBBoxMinY, bbox.mBBoxMinZ,
                        bbox.mBBoxMaxX, bbox.mBBoxMaxY, bbox.mBBoxMaxZ,
                        actMinX, actMinY, actMinZ, actMaxX, actMaxY, actMaxZ);
                }
            }
            catch (ApplicationException e)
            {
                // Geometry errors are rethrown with the compartment name in the message and the
                // original exception kept as the inner exception.
                throw new ApplicationException("Boundary definition for compartment '" + comp.mName.ToString() +
                    "' is incorrect.", e);
            }
            catch (StrongTypingException) { }

            return dev;
        }

        /// <summary>
        /// Section version of GetBoxDeviation at longitudinal position actBoxX; only the Y-Z
        /// extents are compared.
        /// </summary>
        public static double GetRectangleDeviation(CompAndLoadsDS.CCompartment comp,
            double actBoxY1, double actBoxZ1, double actBoxY2, double actBoxZ2, double actBoxX)
        {
            double dev = Double.MaxValue;

            double actMinY = Math.Min(actBoxY1, actBoxY2);
            double actMinZ = Math.Min(actBoxZ1, actBoxZ2);

            double actMaxY = Math.Max(actBoxY1, actBoxY2);
            double actMaxZ = Math.Max(actBoxZ1, actBoxZ2);

            try
            {
                CompAndLoadsDS.CBoundingBox bbox = CBoundingBox(comp);
                if (bbox != null)
                {
                    // When actBoxX lies inside the box's X range, ends included, the section cuts
                    // the compartment and the 2D deviation is used.
                    if (bbox.mBBoxMinX <= actBoxX && actBoxX <= bbox.mBBoxMaxX)
                    {
                        dev = MUTGeometry.MUT2DDeviation(
                            bbox.mBBoxMinY, bbox.mBBoxMinZ,
                            bbox.mBBoxMaxY, bbox.mBBoxMaxZ,
                            actMinY, actMinZ, actMaxY, actMaxZ);
                    }
                    else
                    {
                        // Otherwise the deviation is the sum of both areas. For example, a 6 by 1
                        // box face and a 4 by 1 section give 10, which
                        // GetCompartmentBestFitRectangle then rejects because 6 - 10 is below any
                        // positive share of 6.
                        dev = MUTGeometry.MUTArea(bbox.mBBoxMinY, bbox.mBBoxMinZ,
                            bbox.mBBoxMaxY, bbox.mBBoxMaxZ) +
                            MUTGeometry.MUTArea(actMinY, actMinZ, actMaxY, actMaxZ);
                    }
                }
            }
            catch (ApplicationException e)
            {
                throw new ApplicationException("Boundary definition for compartment '" + comp.mName.ToString() +
                    "' is incorrect.", e);
            }
            catch (StrongTypingException) { }

            return dev;
        }

        /// <summary>
        /// Transverse counterpart of GetRectangleDeviation: the section lies at Y position actBoxY
        /// and the X-Z extents are compared.
        /// </summary>
        public static double GetRectangleDeviationTransverse(CompAndLoadsDS.CCompartment comp,
            double actBoxX1, double actBoxZ1, double actBoxX2, double actBoxZ2, double actBoxY)
        {
            double dev = Double.MaxValue;

            double actMinX = Math.Min(actBoxX1, actBoxX2);
            double actMinZ = Math.Min(actBoxZ1, actBoxZ2);

            double actMaxX = Math.Max(actBoxX1, actBoxX2);
            double actMaxZ = Math.Max(actBoxZ1, actBoxZ2);

            try
            {
                CompAndLoadsDS.CBoundingBox bbox = CBoundingBox(comp);
                if (bbox != null)
                {
                    // Same inside-the-range test on Y as the longitudinal version applies on X,
                    // ends included.
                    if (bbox.mBBoxMinY <= actBoxY && actBoxY <= bbox.mBBoxMaxY)
                    {
                        dev = MUTGeometry.MUT2DDeviation(
                            bbox.mBBoxMinX, bbox.mBBoxMinZ,
                            bbox.mBBoxMaxX, bbox.mBBoxMaxZ,
                            actMinX, actMinZ, actMaxX, actMaxZ);
                    }
                    else
                    {
                        dev = MUTGeometry.MUTArea(bbox.mBBoxMinX, bbox.mBBoxMinZ,
                            bbox.mBBoxMaxX, bbox.mBBoxMaxZ) +
                            MUTGeometry.MUTArea(actMinX, actMinZ, actMaxX, actMaxZ);
                    }
                }
            }
            catch (ApplicationException e)
            {
                throw new ApplicationException("Boundary definition for compartment '" + comp.mName.ToString() +
                    "' is incorrect.", e);
            }
            catch (StrongTypingException) { }

            return dev;
        }

        /// <summary>
        /// Writes a normalised box in the caller's units with no scaling or rounding, creating the
        /// box row if it is missing. Compare SetCSISCompartmentBoundingBox, which multiplies by
        /// 1000 and rounds.
        /// </summary>
        public static void SetEnclosingBox(CompAndLoadsDS.CCompartment comp,
            double actBoxX1, double actBoxY1, double actBoxZ1, double actBoxX2, double actBoxY2, double actBoxZ2)
        {
            CompAndLoadsDS.CBoundingBox bbox = CBoundingBox(comp, true);

            // Each stored minimum is the smaller of the two given values, so corners may be passed
            // in either order.
            bbox.mBBoxMinX = Math.Min(actBoxX1, actBoxX2);
            bbox.mBBoxMinY = Math.Min(actBoxY1, actBoxY2);
            bbox.mBBoxMinZ = Math.Min(actBoxZ1, actBoxZ2);

            bbox.mBBoxMaxX = Math.Max(actBoxX1, actBoxX2);
            bbox.mBBoxMaxY = Math.Max(actBoxY1, actBoxY2);
            bbox.mBBoxMaxZ = Math.Max(actBoxZ1, actBoxZ2);
        }

        /// <summary>
        /// Deletes the first point of the compartment that passes both the name rule and the
        /// coordinate test, and reports whether one was found. At most one row is removed per call.
        /// </summary>
        public static bool DeletePointInTank(CompAndLoadsDS.CCompartment comp, double x, double y, double z, string name)
        {
            foreach (CompAndLoadsDS.CPointInTank crtRow in comp.GetCPointInTankRows())
            {
                // if the name is empty, then only use the points with name not set or empty 
                if ((string.IsNullOrWhiteSpace(name) && (crtRow.IsmNameNull() || string.IsNullOrWhiteSpace(crtRow.mName))) ||
                    (!string.IsNullOrWhiteSpace(name) && !crtRow.IsmNameNull() && crtRow.mName == name)
                    )
                {
                    // Example: deleting (5.0, 1.0, 2.0, "") removes an unnamed point stored at
                    // (5.0008, 1.0, 2.0), but leaves a point named "A" at the same spot.
                    if ((Math.Abs(crtRow.mX - x) < .001) &&
                        (Math.Abs(crtRow.mY - y) < .001) &&
                        (Math.Abs(crtRow.mZ - z) < .001)
                        )
                    {
                        crtRow.Delete();

                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Tells if the user has entered data (mDataFromUser set or at least one mMemberInfoTag set).
        /// </summary>
        /// <param name="comp"></param>
        /// <returns></returns>
        public static bool HasUserData(CompAndLoadsDS.CCompartment comp)
        {
            // Each test returns as soon as it finds user data. Only the first row of each child
            // table is inspected.
            if (!comp.IsmDataFromUserNull() && comp.mDataFromUser)
                return true;

            if (!comp.IsmMemberInfoTagNull() && comp.mMemberInfoTag != "")
                return true;

            CompAndLoadsDS.CBoundingBox[] bbox = comp.GetCBoundingBoxRows();
            if (bbox.Length != 0)
            {
                CompAndLoadsDS.CBoundingBox box = bbox[0];
                if (!box.IsmMemberInfoTagNull() && box.mMemberInfoTag != "")
                    return true;
            }

            CompAndLoadsDS.CCompAttr[] attrs = comp.GetCCompAttrRows();
            if (attrs.Length != 0)
            {
                CompAndLoadsDS.CCompAttr attr = attrs[0];
                if (!attr.IsmMemberInfoTagNull() && attr.mMemberInfoTag != "")
                    return true;
            }

            CompAndLoadsDS.CCompGeometryAttr[] geoAttrs = comp.GetCCompGeometryAttrRows();
            if (geoAttrs.Length != 0)
            {
                CompAndLoadsDS.CCompGeometryAttr geoAttr = geoAttrs[0];
                if (!geoAttr.IsmMemberInfoTagNull() && geoAttr.mMemberInfoTag != "")
                    return true;
            }


            return false;
        }

        /// <summary>
        /// Clears every marker that HasUserData inspects, so HasUserData returns false afterwards.
        /// Only the first row of each child table is touched, and the result is always true.
        /// </summary>
        public static bool SetNoUserData(CompAndLoadsDS.CCompartment comp)
        {
            if (!comp.IsmDataFromUserNull() && comp.mDataFromUser)
                comp.mDataFromUser = false;

            if (!comp.IsmMemberInfoTagNull() && comp.mMemberInfoTag != "")
                comp.mMemberInfoTag = "";

            CompAndLoadsDS.CBoundingBox[] bbox = comp.GetCBoundingBoxRows();
            if (bbox.Length != 0)
            {
                CompAndLoadsDS.CBoundingBox box = bbox[0];
                if (!box.IsmMemberInfoTagNull() && box.mMemberInfoTag != "")
                    box.mMemberInfoTag = "";
            }

            CompAndLoadsDS.CCompAttr[] attrs = comp.GetCCompAttrRows();
            if (attrs.Length != 0)
            {
                CompAndLoadsDS.CCompAttr attr = attrs[0];
                if (!attr.IsmMemberInfoTagNull() && attr.mMemberInfoTag != "")
                    attr.mMemberInfoTag = "";
            }

            CompAndLoadsDS.CCompGeometryAttr[] geoAttrs = comp.GetCCompGeometryAttrRows();
            if (geoAttrs.Length != 0)
            {
                CompAndLoadsDS.CCompGeometryAttr geoAttr = geoAttrs[0];
                if (!geoAttr.IsmMemberInfoTagNull() && geoAttr.mMemberInfoTag != "")
                    geoAttr.mMemberInfoTag = "";
            }


            return true;
        }

        /// <summary>
        /// Table overload: returns an empty list for a null or empty table; otherwise every current
        /// row is scored through the enumerable overload.
        /// </summary>
        public static List<Tuple<CompAndLoadsDS.CCompartment, double>> GetCompartmentsBestFitBox(
            CompAndLoadsDS.CCompartmentDataTable table,
            double actBoxX1, double actBoxY1, double actBoxZ1, double actBoxX2, double actBoxY2, double actBoxZ2)
        {
            if (table == null || table.Count <= 0)
                return new List<Tuple<CompAndLoadsDS.CCompartment, double>>();

            // Select() with no arguments returns the current rows, so deleted compartments are not
            // scored; OfType keeps only typed compartment rows.
            return GetCompartmentsBestFitBox(table.Select().OfType<CompAndLoadsDS.CCompartment>(),
                actBoxX1, actBoxY1, actBoxZ1, actBoxX2, actBoxY2, actBoxZ2);
        }

        /// <summary>
        /// Returns the compartments overlapping the given box, sorted by descending overlap percentage.
        /// </summary>
        public static List<Tuple<CompAndLoadsDS.CCompartment, double>> GetCompartmentsBestFitBox(
            IEnumerable<CompAndLoadsDS.CCompartment> possibleCompartments,
            double actBoxX1, double actBoxY1, double actBoxZ1, double actBoxX2, double actBoxY2, double actBoxZ2)
        {
            // Each candidate is scored with GetBoxOverlap and kept only if the score is positive.
            // This also drops NaN scores from zero-length intervals, because NaN > 0 is false.
            var fits = new List<Tuple<CompAndLoadsDS.CCompartment, double>>();

            if (possibleCompartments != null)
            {
                foreach (CompAndLoadsDS.CCompartment crtCompartment in possibleCompartments)
                {
                    double overlap = GetBoxOverlap(crtCompartment,
                        actBoxX1, actBoxY1, actBoxZ1, actBoxX2, actBoxY2, actBoxZ2);

                    if (overlap > 0)
                        fits.Add(new Tuple<CompAndLoadsDS.CCompartment, double>(crtCompartment, overlap));
                }
            }

            // OrderByDescending is a stable sort, so compartments with equal overlap keep their
            // input order.
            if (fits.Any())
                fits = fits.OrderByDescending(tuple => tuple.Item2).ToList();

            return fits;
        }

        /// <summary>
        /// Table overload of the section search; it returns an empty list for a null or empty table
        /// and otherwise scores the current rows.
        /// </summary>
        public static List<Tuple<CompAndLoadsDS.CCompartment, double>> GetCompartmentsBestFitRectangle(
            CompAndLoadsDS.CCompartmentDataTable table,
            double actBoxY1, double actBoxZ1, double actBoxY2, double actBoxZ2, double actBoxX)
        {
            if (table == null || table.Count <= 0)
                return new List<Tuple<CompAndLoadsDS.CCompartment, double>>();

            return GetCompartmentsBestFitRectangle(table.Select().OfType<CompAndLoadsDS.CCompartment>(),
                actBoxY1, actBoxZ1, actBoxY2, actBoxZ2, actBoxX);
        }

        /// <summary>
        /// Returns the compartments overlapping the given rectangle at position X, sorted by descending overlap percentage.
        /// </summary>
        public static List<Tuple<CompAndLoadsDS.CCompartment, double>> GetCompartmentsBestFitRectangle(
            IEnumerable<CompAndLoadsDS.CCompartment> possibleCompartments,
            double actBoxY1, double actBoxZ1, double actBoxY2, double actBoxZ2, double actBoxX)
        {
            // Same collect, filter and sort steps as GetCompartmentsBestFitBox, scored with
            // GetRectangleOverlap at X position actBoxX.
            var fits = new List<Tuple<CompAndLoadsDS.CCompartment, double>>();

            if (possibleCompartments != null)
            {
                foreach (CompAndLoadsDS.CCompartment crtCompartment in possibleCompartments)
                {
                    double overlap = GetRectangleOverlap(crtCompartment,
                        actBoxY1, actBoxZ1, actBoxY2, actBoxZ2, actBoxX);

                    if (overlap > 0)
                        fits.Add(new Tuple<CompAndLoadsDS.CCompartment, double>(crtCompartment, overlap));
                }
            }

            if (fits.Any())
                fits = fits.OrderByDescending(tuple => tuple.Item2).ToList();

            return fits;
        }

        /// <summary>
        /// Overlap of the compartment bounding box with the given box, in percent.
        /// </summary>
        public static double GetBoxOverlap(CompAndLoadsDS.CCompartment comp,
            double actBoxX1, double actBoxY1, double actBoxZ1, double actBoxX2, double actBoxY2, double actBoxZ2)
        {
            // Returns 0 for a missing compartment or box; the box row is never created here.
            if (comp == null)
                return 0;

            CompAndLoadsDS.CBoundingBox bbox = CBoundingBox(comp, false);
            if (bbox == null)
                return 0;

            // The given edges go straight into GetRelativeOverlap, which orders each pair itself.
            // They must be in the same units as the stored box, since nothing is scaled here.
            double overlapX = GetRelativeOverlap(bbox.mBBoxMinX, bbox.mBBoxMaxX, actBoxX1, actBoxX2);
            double overlapY = GetRelativeOverlap(bbox.mBBoxMinY, bbox.mBBoxMaxY, actBoxY1, actBoxY2);
            double overlapZ = GetRelativeOverlap(bbox.mBBoxMinZ, bbox.mBBoxMaxZ, actBoxZ1, actBoxZ2);

            // The three per-axis shares are multiplied into a percentage; for example, shares of
            // 0.5, 1.0 and 0.8 give 40. A box that misses the compartment on any one axis scores
            // 0.
            return overlapX * overlapY * overlapZ * 100.0;
        }

        /// <summary>
        /// Overlap of the compartment bounding box with the given rectangle at position X, in percent.
        /// </summary>
        public static double GetRectangleOverlap(CompAndLoadsDS.CCompartment comp,
            double actBoxY1, double actBoxZ1, double actBoxY2, double actBoxZ2, double actBoxX)
        {
            // Returns 0 for a missing compartment or box, without creating a box.
            if (comp == null)
                return 0;

            CompAndLoadsDS.CBoundingBox bbox = CBoundingBox(comp, false);
            if (bbox == null)
                return 0;

            // A section outside the compartment's X range scores 0 before any Y-Z comparison; ends
            // are included.
            if (actBoxX < bbox.mBBoxMinX || actBoxX > bbox.mBBoxMaxX)
                return 0;

            double overlapY = GetRelativeOverlap(bbox.mBBoxMinY, bbox.mBBoxMaxY, actBoxY1, actBoxY2);
            double overlapZ = GetRelativeOverlap(bbox.mBBoxMinZ, bbox.mBBoxMaxZ, actBoxZ1, actBoxZ2);

            // The percentage comes from Y and Z only; for example, shares of 0.75 and 0.5 give
            // 37.5.
            return overlapY * overlapZ * 100.0;
        }

        /// <summary>
        /// Returns the overlap of two intervals relative to the length of the longer one.
        /// </summary>
        public static double GetRelativeOverlap(double s1, double e1, double s2, double e2)
        {
            // Each interval is ordered first, so reversed ends such as (10, 0) behave like (0,
            // 10).
            double min1 = Math.Min(s1, e1);
            double max1 = Math.Max(s1, e1);
            double min2 = Math.Min(s2, e2);
            double max2 = Math.Max(s2, e2);

            double minAll = Math.Min(min1, min2);
            double maxAll = Math.Max(max1, max2);

            // The overlap length is the sum of both lengths minus the span of their union, clamped
            // at 0, then divided by the longer length. [0, 10] and [5, 20] give (10 + 15 - 20) /
            // 15 = 0.333; the disjoint [0, 2] and [5, 8] give max(-3, 0) / 3 = 0; two zero-length
            // intervals give 0 / 0, which is NaN.
            return Math.Max((max1 - min1) + (max2 - min2) - (maxAll - minAll), 0) /
                Math.Max(max1 - min1, max2 - min2);
        }

        /// <summary>
        /// Picks the compartment with the smallest box deviation and accepts it only if the
        /// deviation leaves at least acceptedDeviation of its box volume. Returns null otherwise.
        /// </summary>
        public static CompAndLoadsDS.CCompartment GetCompartmentBestFitBox(
            CompAndLoadsDS.CCompartmentDataTable table,
            double actBoxX1, double actBoxY1, double actBoxZ1, double actBoxX2, double actBoxY2, double actBoxZ2,
            double acceptedDeviation = 0.8)
        {
            CompAndLoadsDS.CCompartment foundComp = null;
            CompAndLoadsDS.CCompartment bestFit = null;
            double deviation = 0.0;
            double minDeviation = double.MaxValue;
            double vol = 0;

            if (table.Count > 0)
            {
                // Only current rows are scanned, and the strict less-than keeps the earlier
                // compartment when two deviations are equal.
                foreach (CompAndLoadsDS.CCompartment crtCompartment in table.Select("", "", DataViewRowState.CurrentRows))
                {
                    GetString(crtCompartment, AttrComp.IDAS_COMP_MODELID);

                    deviation = CompartmentsDSF.GetBoxDeviation(crtCompartment,
                        actBoxX1, actBoxY1, actBoxZ1, actBoxX2, actBoxY2, actBoxZ2);

                    if (deviation < minDeviation)
                    {
                        bestFit = crtCompartment;
                        minDeviation = deviation;
                    }
                }

                if (bestFit != null)
                {
                    vol = GetBoxVolume(bestFit);
                    // Acceptance test: vol - minDeviation >= acceptedDeviation * vol. With vol =
                    // 1000 and the default 0.8, a deviation of 150 is accepted (850 >= 800) and a
                    // deviation of 250 is not (750 < 800).
                    if ((vol - minDeviation) >= (acceptedDeviation * vol))
                    {
                        foundComp = bestFit;
                    }
                }
            }

            return foundComp;
        }

        /// <summary>
        /// Looks for compartments with the same model ID and bounding box closest to the limits and returns it.
        /// </summary>
        /// <param name="table"> the table with the compartments defined in the CSIS model.</param>
        /// <param name="actBoxX1"></param>
        /// <param name="actBoxY1"></param>
        /// <param name="actBoxZ1"></param>
        /// <param name="actBoxX2"></param>
        /// <param name="actBoxY2"></param>
        /// <param name="actBoxZ2"></param>
        /// <param name="modelId"></param>
        /// <returns> a compartment with data entered by the user and same model ID and bounding box closest to the limits or null. </returns>
        public static CompAndLoadsDS.CCompartment GetCompartmentBestFitBox(
            CompAndLoadsDS.CCompartmentDataTable table,
            double actBoxX1, double actBoxY1, double actBoxZ1,
            double actBoxX2, double actBoxY2, double actBoxZ2,
            string modelId)
        {
            // Same best-fit search, limited to compartments that carry user data and, when modelId
            // is not empty, that have the same model id. The threshold comes from
            // GetRequiredOverlap instead of a parameter.
            CompAndLoadsDS.CCompartment foundComp = null;
            CompAndLoadsDS.CCompartment bestFit = null;
            double deviation = 0.0;
            double minDeviation = Double.MaxValue;
            double vol = 0;

            string crtModelId = "";

            string bestFitModel = ""; // model of the best fit compartment to skip assigning values from another model
            if (table.Count > 0)
            {
                foreach (CompAndLoadsDS.CCompartment crtCompartment in
                    table.Select("", "", DataViewRowState.CurrentRows))
                {
                    // The model id is read through GetString, which creates missing attribute and
                    // location rows as a side effect.
                    crtModelId = GetString(crtCompartment, AttrComp.IDAS_COMP_MODELID);

                    if (modelId.Length == 0 || modelId == crtModelId)
                    {
                        // Compartments without user data are never candidates here, even when
                        // their box fits better.
                        if (HasUserData(crtCompartment))
                        {
                            deviation = CompartmentsDSF.GetBoxDeviation(crtCompartment,
                                actBoxX1, actBoxY1, actBoxZ1, actBoxX2, actBoxY2, actBoxZ2);

                            if (deviation < minDeviation)
                            {
                                bestFit = crtCompartment;
                                minDeviation = deviation;

                                bestFitModel = crtModelId;
                            }
                        }
                    }
                }

                if (bestFit != null)
                {
                    if (modelId.Length == 0 || bestFitModel == modelId)
                    {
                        vol = GetBoxVolume(bestFit);
                        // Same acceptance rule, using the configured fraction: with the default
                        // 0.8 and a box volume of 500, the deviation must not exceed 100.
                        if ((vol - minDeviation) >= (GetRequiredOverlap() * vol))
                        {
                            foundComp = bestFit;
                        }
                    }
                }
            }

            return foundComp;
        }

        /// <summary>
        /// Finds the compartment whose box best matches a Y-Z section at X position actBoxX. When
        /// deviations are within 0.1 of each other it prefers compartments with user data, and the
        /// winner must still pass an area-based acceptance test.
        /// </summary>
        public static CompAndLoadsDS.CCompartment GetCompartmentBestFitRectangle(
            CompAndLoadsDS.CCompartmentDataTable table,
            double actBoxY1, double actBoxZ1, double actBoxY2, double actBoxZ2, double actBoxX)
        {
            CompAndLoadsDS.CCompartment foundComp = null;
            CompAndLoadsDS.CCompartment bestFit = null;
            double deviation = 0.0;
            double minDeviation = Double.MaxValue;
            double area = 0;

            if (table.Count > 0)
            {
                foreach (CompAndLoadsDS.CCompartment crtCompartment in
                    table.Select("", "", DataViewRowState.CurrentRows))
                {
                    deviation = CompartmentsDSF.GetRectangleDeviation(crtCompartment,
                        actBoxY1, actBoxZ1, actBoxY2, actBoxZ2, actBoxX);

                    // A deviation within 0.1 of the current minimum counts as a tie. For the first
                    // candidate, minDeviation is still Double.MaxValue and MaxValue ± 0.1 rounds
                    // back to MaxValue, so the first branch below takes it. A candidate whose
                    // deviation is MaxValue (no box, or a missing coordinate) is never taken.
                    if (deviation < minDeviation + 0.1)
                    {
                        // Better by more than 0.1: the candidate replaces the current best whether
                        // or not either has user data.
                        if (deviation < minDeviation - 0.1)
                        {
                            bestFit = crtCompartment;
                            minDeviation = deviation;
                        }
                        else
                        {
                            // The new deviations are about the same. Check if the current best is already a user defined compartment.
                            // If it is, then we will keep it. 
                            if (HasUserData(crtCompartment) && !HasUserData(bestFit))
                            {
                                bestFit = crtCompartment;
                                minDeviation = deviation;
                            }
                            else
                            {
                                // either current best is user defined or none of them.
                                if (!HasUserData(crtCompartment) && HasUserData(bestFit))
                                {
                                    // do nothing - the current best is already a user defined one.
                                }
                                else
                                {
                                    // Both or neither have user data, so the plain smaller
                                    // deviation decides. A best of 5.00 without user data is
                                    // replaced by a candidate at 5.05 with user data; a candidate
                                    // at 4.95 without user data is ignored when the best at 5.00
                                    // has user data.
                                    if (deviation < minDeviation)
                                    {
                                        bestFit = crtCompartment;
                                        minDeviation = deviation;
                                    }
                                }
                            }
                        }
                    }
                }

                if (bestFit != null)
                {
                    area = GetRectangleArea(bestFit);
                    // Accepted when the best deviation is at most (1 - required fraction) of the
                    // compartment's Y-Z box area; with an area of 20 and a fraction of 0.8, the
                    // deviation must not exceed 4.
                    if ((area - minDeviation) >= (GetRequiredOverlap() * area))
                    {
                        foundComp = bestFit;
                    }
                }
            }

            return foundComp;
        }

        /// <summary>
        /// Gets a compartment by its position given as boundaries given as panel SCRIPT IDs.
        /// </summary>
        /// <param name="compDS">dataset with compartments.</param>
        /// <param name="frameTableDS">dataset with frame table.</param>
        /// <param name="xposMM">position in X.</param>
        /// <param name="surroundingPanels">panel references in the form id;Left/Right;id;Left/Right;etc.</param>
        /// <param name="errMsg">returns an error message if something went wrong.</param>
        /// <returns></returns>
        public static CompAndLoadsDS.CCompartment GetCompartmentByPanels(
            CompAndLoadsDS compDS,
            FrameTableDS.CFrametable frameTableDS,
            double xposMM,
            string surroundingPanels,
            out string errMsg)
        {
            // errMsg is always assigned. It stays empty on success, and also when a matching cell
            // is found but no live compartment has its CCompartment_Id.
            errMsg = "";
            // Trailing separators and spaces are removed first, so "P1;Left;P2;Right;" parses the
            // same as "P1;Left;P2;Right".
            surroundingPanels = surroundingPanels?.TrimEnd(';', ' ');
            CompAndLoadsDS.CCompartment returnVal = null;
            CompAndLoadsDS.CCompartmentDataTable compTable = compDS.CCompartmentTable;

            if (surroundingPanels == null || surroundingPanels == "")
            {
                errMsg = "No surrounding panels given";
                return null;
            }

            List<string> panelScriptIds = new List<string>();

            List<int> panelSides = new List<int>();

            char[] semicomma = { ';' };
            
            try
            {
                string[] panelReferences = surroundingPanels.Split(semicomma);

                // At least one id and one side are needed, so a single token is rejected here.
                if (panelReferences.GetLength(0) < 2)
                {
                    errMsg = "Error in surrounding panel references";
                    return null;
                }

                // Tokens alternate between id and side. Left is stored as 1 and Right as 2, and
                // these numbers are later cast to CompartmentSide for the panel match; any other
                // side text aborts the search.
                bool nextIsSide = false;

                foreach (string crtRef in panelReferences)
                {
                    if (nextIsSide)
                    {
                        if (crtRef == "Left")
                            panelSides.Add(1);
                        else if (crtRef == "Right")
                            panelSides.Add(2);
                        else
                        {
                            errMsg = "Error in side reference";
                            return null;
                        }
                        nextIsSide = false;
                    }
                    else
                    {
                        panelScriptIds.Add(crtRef);
                        nextIsSide = true;
                    }
                }

                // An odd token count leaves the last id without a side; "P1;Left;P2" gives two ids
                // and one side and is rejected.
                if (panelScriptIds.Count != panelSides.Count)
                {
                    errMsg = "Number of panel references is different from number of side references";
                    return null;
                }

                // prepare datatables

                CompAndLoadsDS.CCellDataTable CCellTbl = compDS.CCell;

                // Side codes used in the 2D panel filter below: panels whose mSide equals either
                // value are left out of the side matching.
                string TPS = "4";
                string BPS = "3";

                List<CompAndLoadsDS.CCellRow> possibleCCellRows = new List<CompAndLoadsDS.CCellRow>();
                // First pass: keep every cell whose first two positioned top or bottom panels,
                // converted to longitudinal positions, enclose xposMM.
                foreach (CompAndLoadsDS.CCellRow crtRow in CCellTbl)
                {
                    // look for those cells whose top/bottom panels enclose the X position 
                    int CCellId = crtRow.CCell_Id;
                    string CCellIdStr = CCellId.ToString();
                    CompAndLoadsDS.CPanelRow[] panels = null;

                    panels = (CompAndLoadsDS.CPanelRow[])compDS.CPanel.Select("CCell_Id=" + CCellIdStr);

                        string posStart = "";
                        string posEnd = "";

                    // Only panels with a script id and with side Bottom or Top count, and only the
                    // first two of those that have a position are used; a third such panel is
                    // ignored.
                    for (int i = 0; i < panels.GetLength(0); i++)
                    {
                        if (!panels[i].Ism_ScriptIdNull() && (panels[i].mSide == (int)CompartmentSide.Bottom || panels[i].mSide == (int)CompartmentSide.Top))
                        {
                            if (!panels[i].IsmPosNull())
                            { 
                                if (posStart == "")
                                {
                                    posStart = panels[i].mPos;
                                }
                                else if (posEnd == "")
                                {
                                    posEnd = panels[i].mPos;
                                }
                            }
                        }
                    }

                    if((posEnd != "") && (posStart != ""))
                    {
                        // A leading '#' is stripped before the frame lookup. UInt32.MaxValue from
                        // GetPosOfFrameNo is treated as an invalid frame and aborts the whole
                        // search, not just this cell.
                        double posStartD = frameTableDS.GetPosOfFrameNo(posStart.TrimStart('#'));
                        if (posStartD == UInt32.MaxValue)
                        {
                            errMsg = "Ivalid panel position input";
                            return null;
                        }
                        double posEndD = frameTableDS.GetPosOfFrameNo(posEnd.TrimStart('#'));
                        if (posEndD == UInt32.MaxValue)
                        {
                            errMsg = "Ivalid panel position input";
                            return null;
                        }
                        // The two positions are put in ascending order, so the enclosing test
                        // works whichever panel came first; 24000 and 12000 become the range 12000
                        // to 24000, and x = 12000 lies inside because the ends are included.
                        if (posStartD > posEndD)
                        {
                            double temp = posStartD;
                            posStartD = posEndD;
                            posEndD = temp;
                        }

                        if ((xposMM <= posEndD) && (xposMM >= posStartD))
                        {
                            possibleCCellRows.Add(crtRow);
                        }
                    }
                }

                // No enclosing cell ends the search with an error message.
                if (possibleCCellRows.Count == 0)
                {
                    errMsg = "No compartments at the given position";
                    return null;
                }

                // Second pass: the first candidate cell whose 2D cell carries every requested
                // panel with its requested side wins.
                CompAndLoadsDS.CCellRow foundCCell = null;

                CompAndLoadsDS.CCell2DDataTable CCell2DTbl = compDS.CCell2D;

                foreach (CompAndLoadsDS.CCellRow crtRow in possibleCCellRows)
                {
                    int CCellId = crtRow.CCell2D_Id;
                    string CCellIdStr = CCellId.ToString();

                    // The cell's CCell2D_Id selects its 2D cell rows.
                    CompAndLoadsDS.CCell2DRow[] panels2D = (CompAndLoadsDS.CCell2DRow[])CCell2DTbl.Select("CCell2D_Id=" + CCellIdStr);

                    foreach (CompAndLoadsDS.CCell2DRow crtRowCCell2D in panels2D)
                    {
                        // Selects panels of the 2D cell that have no position and whose side is
                        // neither BPS nor TPS. ISNULL makes a null mPos compare like an empty one.
                        string filter = "CCell2D_Id=" + CCellIdStr + " AND ISNULL(mPos,'')=''" + " AND NOT mSide=" + BPS + " AND NOT mSide=" + TPS;
                        CompAndLoadsDS.CPanelRow[] panels = (CompAndLoadsDS.CPanelRow[])compDS.CPanel.Select(filter);
                        bool allPanelsFound = true;

                        int cnt = 0;
                        // Every requested id must be found with exactly its requested side; the
                        // first missing one stops the check for this 2D cell.
                        foreach (string crtScriptId in panelScriptIds)
                        {
                            CompartmentSide requiredSide = (CompartmentSide)panelSides[cnt];
                            cnt++;

                            bool found = false;
                            for (int i = 0; i < panels.GetLength(0); i++)
                            {
                                if (!panels[i].Ism_ScriptIdNull()  && panels[i].m_ScriptId == crtScriptId && panels[i].mSide == (int)requiredSide)
                                {
                                    found = true;
                                    break;
                                }
                            }
                            if (!found)
                            {
                                allPanelsFound = false;
                                break;
                            }
                        }

                        if (allPanelsFound)
                        {
                            foundCCell = crtRow;
                            break;
                        }
                    }
                    if (foundCCell != null)
                        break;
                }

                if (foundCCell == null)
                {
                    errMsg = "Compartment cell not found";
                    return null;
                }

                // The compartment is matched through the cell's CCompartment_Id, skipping deleted
                // and detached rows.
                foreach (CompAndLoadsDS.CCompartment crtRow in compTable)
                {
                    if (crtRow.RowState == DataRowState.Deleted || crtRow.RowState == DataRowState.Detached)
                        continue;

                    if (crtRow.CCompartment_Id == foundCCell.CCompartment_Id)
                    {
                        returnVal = crtRow;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from the frame table, is rethrown as a plain
                // Exception that carries only the original message text.
                throw new Exception("Error in GetCompartmentByPanels " + ex.Message);
            }
            return returnVal;
        }

        /// <summary>
        /// Transverse counterpart of GetCompartmentBestFitRectangle: sections at Y position
        /// actBoxY, X-Z deviations, the same 0.1 tie band with preference for user data, and
        /// acceptance against the X-Z box area.
        /// </summary>
        public static CompAndLoadsDS.CCompartment GetCompartmentBestFitRectangleTransverse(CompAndLoadsDS.CCompartmentDataTable table,
            double actBoxX1, double actBoxZ1, double actBoxX2, double actBoxZ2, double actBoxY)
        {
            CompAndLoadsDS.CCompartment foundComp = null;
            CompAndLoadsDS.CCompartment bestFit = null;
            double deviation = 0.0;
            double minDeviation = Double.MaxValue;
            double area = 0;

            if (table.Count > 0)
            {
                foreach (CompAndLoadsDS.CCompartment crtCompartment in
                    table.Select("", "", DataViewRowState.CurrentRows))
                {
                    deviation = CompartmentsDSF.GetRectangleDeviationTransverse(crtCompartment,
                        actBoxX1, actBoxZ1, actBoxX2, actBoxZ2, actBoxY);

                    // Same tie logic as the longitudinal search; the first candidate with a finite
                    // deviation always becomes the initial best.
                    if (deviation < minDeviation + 0.1)
                    {
                        if (deviation < minDeviation - 0.1)
                        {
                            bestFit = crtCompartment;
                            minDeviation = deviation;
                        }
                        else
                        {
                            // The new deviations are about the same. Check if the current best is already a user defined compartment.
                            // If it is, then we will keep it. 
                            if (HasUserData(crtCompartment) && !HasUserData(bestFit))
                            {
                                bestFit = crtCompartment;
                                minDeviation = deviation;
                            }
                            else
                            {
                                // either current best is user defined or none of them.
                                if (!HasUserData(crtCompartment) && HasUserData(bestFit))
                                {
                                    // do nothing - the current best is already a user defined one.
                                }
                                else
                                {
                                    if (deviation < minDeviation)
                                    {
                                        bestFit = crtCompartment;
                                        minDeviation = deviation;
                                    }
                                }
                            }
                        }
                    }
                }

                if (bestFit != null)
                {
                    // The acceptance area is the X-Z face of the box, which matches the plane of
                    // the section.
                    area = GetRectangleAreaTransverse(bestFit);
                    if ((area - minDeviation) >= (GetRequiredOverlap() * area))
                    {
                        foundComp = bestFit;
                    }
                }
            }

            return foundComp;
        }

        /// <summary>
        /// Delegates to Misc.FindSingleRow on the name column; any message it produces is passed
        /// back in warning.
        /// </summary>
        public static CompAndLoadsDS.CCompartment GetCompartmentByName(
            CompAndLoadsDS.CCompartmentDataTable table, string compName, out string warning)
        {
            return (CompAndLoadsDS.CCompartment)Misc.FindSingleRow(table, table.mNameColumn.ColumnName, compName, out warning);
        }

        /// <summary> Get unique Compartment: in: Compartment ID, out: pointer to the compartment. </summary>
        public static CompAndLoadsDS.CCompartment GetCompartmentById(
            CompAndLoadsDS.CCompartmentDataTable table, string compId)
        {
            // Looks up by the mId column, not by the OID.
            return (CompAndLoadsDS.CCompartment)(Misc.FindSingleRow(table, table.mIdColumn.ColumnName, compId));
        }

        /// <summary>
        /// Same mId lookup, reached through the dataset instead of the table.
        /// </summary>
        public static CompAndLoadsDS.CCompartment GetCompartmentById(
            CompAndLoadsDS ds, string compId)
        {
            return (CompAndLoadsDS.CCompartment)(Misc.FindSingleRow(ds.CCompartmentTable,
                ds.CCompartmentTable.mIdColumn.ColumnName,
                compId));
        }

        /// <summary> Get unique Compartment. </summary>
        [Obsolete("This is slooooooow. Use compId as int!")]
        public static CompAndLoadsDS.CCompartment GetCompartmentByCCompartment_Id(
            CompAndLoadsDS ds, string compId)
        {
            // String lookup on the numeric key column through Misc.FindSingleRow; the int overload
            // below goes through the primary key instead.
            return (CompAndLoadsDS.CCompartment)(Misc.FindSingleRow(ds.CCompartmentTable,
                ds.CCompartmentTable.CCompartment_IdColumn.ColumnName,
                compId));
        }

        /// <summary> Get unique Compartment. </summary>
        public static CompAndLoadsDS.CCompartment GetCompartmentByCCompartment_Id(
            CompAndLoadsDS ds, int compId)
        {
            // Uses the table's primary key through Rows.Find, which returns null when no row has
            // that key.
            return (CompAndLoadsDS.CCompartment)(ds.CCompartmentTable.Rows.Find(compId));
        }

        public static CompAndLoadsDS.CCompartment GetCompartmentByOID(
            CompAndLoadsDS ds, Guid oid)
        {
            // Guid.ToString() yields the lowercase hyphenated form, the same form NewCompartment
            // stores in C_OID.
            return GetCompartmentByOID(ds, oid.ToString());
        }

        public static CompAndLoadsDS.CCompartment GetCompartmentByOID(
            CompAndLoadsDS ds, string oid)
        {
            // Single-row lookup on the C_OID column through Misc.FindSingleRow.
            return (CompAndLoadsDS.CCompartment)(
                Misc.FindSingleRow(ds.CCompartmentTable,
                ds.CCompartmentTable.C_OIDColumn.ColumnName,
                oid));
        }

        public static CompAndLoadsDS.CCompartment GetCompartmentParent(
            CompAndLoadsDS.CCompartment comp)
        {
            // A null or empty parent OID means the compartment is top-level, so null is returned.
            if (comp != null && !comp.IsmCompParentC_OIDNull() && comp.mCompParentC_OID != "")
            {
                CompAndLoadsDS ds = (CompAndLoadsDS)comp.Table.DataSet;
                return GetCompartmentByOID(ds, comp.mCompParentC_OID);
            }

            return null;
        }

        /// <summary>
        /// Finds the compartments that own a point in tank near (x, y, z). A first pass uses a
        /// tolerance of 0.004 on each axis; if nothing matches, a second pass uses straight-line
        /// distance and accepts points closer than 0.1, with the compartment of the nearest point
        /// first.
        /// </summary>
        public static List<CompAndLoadsDS.CCompartment> GetCompartmentByPointInTank(
            CompAndLoadsDS ds, double x, double y, double z)
        {
            List<CompAndLoadsDS.CCompartment> comps = new List<CompAndLoadsDS.CCompartment>();
            // Select() yields only current rows, so deleted points are skipped, and each
            // compartment is added at most once in this pass.
            foreach (CompAndLoadsDS.CPointInTank crtRow in ds.CPointInTankTable.Select())
            {
                if (!crtRow.IsCCompartment_IdNull() && !comps.Contains(crtRow.CCompartment) &&
                    !crtRow.IsmXNull() && !crtRow.IsmYNull() && !crtRow.IsmZNull() &&
                    (Math.Abs(x - crtRow.mX) < .004) &&
                    (Math.Abs(y - crtRow.mY) < .004) &&
                    (Math.Abs(z - crtRow.mZ) < .004)
                    )
                {
                    comps.Add(crtRow.CCompartment);
                }
            }
            // check if we found any compartment by precise coordinates, if not we will return the closest point
            if (comps.Count == 0)
            {
                // Second pass over all fully set points: it tracks the single nearest compartment
                // and, separately, every compartment with a point within 0.1.
                double distance;
                double distanceMin = Double.MaxValue;
                CompAndLoadsDS.CCompartment nearest = null;
                Point3D refPoint = new Point3D(x, y, z);
                List<CompAndLoadsDS.CCompartment> nearest2 = new List<CompAndLoadsDS.CCompartment>();
                foreach (CompAndLoadsDS.CPointInTank crtRow in ds.CPointInTankTable.Select())
                {
                    if (!crtRow.IsCCompartment_IdNull() && !comps.Contains(crtRow.CCompartment) &&
                        !crtRow.IsmXNull() && !crtRow.IsmYNull() && !crtRow.IsmZNull() )
                    {
                        distance = refPoint.Dist(crtRow.mX, crtRow.mY, crtRow.mZ);
                        if(distance < distanceMin)
                        {
                            distanceMin = distance;
                            nearest = crtRow.CCompartment;
                        }
                        // A point closer than 0.1 is never farther than the running minimum, so
                        // whenever nearest2 is not empty, the nearest compartment is one of its
                        // entries.
                        if (distance < .1)
                        {
                            nearest2.Add(crtRow.CCompartment);
                        }
                    }
                }

                // Example: points at distances 0.03 (compartment A) and 0.07 (compartment B) give
                // [A, B]; if the closest point is 0.2 away, the list stays empty.
                if(nearest2.Count > 0)
                {
                    comps.Add(nearest);
                    foreach (CompAndLoadsDS.CCompartment crtComp in nearest2.Where(c => c != nearest))
                    {
                        comps.Add(crtComp);
                    }
                }
            }

            return comps;
        }

        /// <summary>
        /// When several compartments match, this prefers the first one whose point at these
        /// coordinates, within 0.001, also passes the name rule of GetPointInTank; an empty name
        /// accepts any point. If no candidate passes that stricter test, the first candidate is
        /// returned, or null when there are none.
        /// </summary>
        public static CompAndLoadsDS.CCompartment GetCompartmentByPointInTank(
            CompAndLoadsDS ds, double x, double y, double z, string name)
        {
            List<CompAndLoadsDS.CCompartment> comps = GetCompartmentByPointInTank(ds, x, y, z);
            if(comps.Count > 1)
            {
                // The filter is lazy; Any and First each run it over the candidates in order.
                var filtered = comps.Where(c => GetPointInTank(c, x, y, z, name) != null);
                if(filtered.Any())
                {
                    return filtered.First();
                }
            }

            return comps.FirstOrDefault();
        }

        /// <summary>
        /// Finds compartments for a point whose x may differ from the stored point. The first pass
        /// accepts stored points that agree in y and z within 0.001 when x lies inside the
        /// compartment's X range, widened by 0.001 at each end.
        /// </summary>
        private static List<CompAndLoadsDS.CCompartment> GetCompartmentByPointInTankYZ(
            CompAndLoadsDS ds, double x, double y, double z, double xMin, double xMax)
        {
            // x is in the caller's units, while box X values are stored 1000 times larger; x =
            // 12.5 is compared as 12500.
            double xmm = x * 1000;
            List<CompAndLoadsDS.CCompartment> comps = new List<CompAndLoadsDS.CCompartment>();
            // look for a compartment that has the point defined and is applicable on X
            foreach (CompAndLoadsDS.CPointInTank crtRow in ds.CPointInTankTable.Select())
            {
                // The box is read without creating one; compartments without a box are skipped in
                // this first pass.
                var bb = CBoundingBox(crtRow.CCompartment, false);
                if (!crtRow.IsCCompartment_IdNull() && !comps.Contains(crtRow.CCompartment) &&
                    !crtRow.IsmXNull() && !crtRow.IsmYNull() && !crtRow.IsmZNull() && 
                    bb != null && (xmm > (bb.mBBoxMinX - .001)) && (xmm < (bb.mBBoxMaxX + .001)) && 
                    (Math.Abs(y - crtRow.mY) < .001) &&
                    (Math.Abs(z - crtRow.mZ) < .001)
                    )
                {
                    comps.Add(crtRow.CCompartment);
                }
            }
            
            // if nothing applicable, then look for the exact point in compartments applicable on the X interval
            if (comps.Count == 0)
            {
                // Second pass, used only when the first found nothing: an exact match on all three
                // coordinates, limited to compartments whose X range overlaps [xMin, xMax].
                foreach (CompAndLoadsDS.CPointInTank crtRow in ds.CPointInTankTable.Select())
                {
                    if (!crtRow.IsCCompartment_IdNull() && !comps.Contains(crtRow.CCompartment) &&
                        IsCompartentApplicableOnXInterval(crtRow.CCompartment, xMin, xMax) &&
                        !crtRow.IsmXNull() && !crtRow.IsmYNull() && !crtRow.IsmZNull() &&
                        (Math.Abs(x - crtRow.mX) < .001) &&
                        (Math.Abs(y - crtRow.mY) < .001) &&
                        (Math.Abs(z - crtRow.mZ) < .001)
                        )
                    {
                        comps.Add(crtRow.CCompartment);
                    }
                }
            }

            return comps;
        }

        /// <summary>
        /// Public wrapper with the same name preference as GetCompartmentByPointInTank; the full x,
        /// y and z are used for the name check.
        /// </summary>
        public static CompAndLoadsDS.CCompartment GetCompartmentByPointInTankYZ(
            CompAndLoadsDS ds, double x, double y, double z, double xMin, double xMax, string name)
        {
            List<CompAndLoadsDS.CCompartment> comps = GetCompartmentByPointInTankYZ(
                ds, x, y, z, xMin, xMax);

            if (comps.Count > 1)
            {
                var filtered = comps.Where(c => GetPointInTank(c, x, y, z, name) != null);

                if (filtered.Any())
                {
                    return filtered.First();
                }
            }

            return comps.FirstOrDefault();
        }

        /// <summary>
        /// Reads the compartment's box, divided by 1000, into the ref arguments and reports whether
        /// its X range overlaps the interval by more than 0.0001 of the longer length. If the
        /// compartment or its box is missing, the ref values keep what the caller passed.
        /// </summary>
        public static bool IsCompartentApplicableOnXInterval(CompAndLoadsDS.CCompartment comp,
            double xIntervalMin, double xIntervalMax,
            ref double xmin, ref double ymin, ref double zmin, ref double xmax, ref double ymax, ref double zmax)
        {
            CompartmentsDSF.GetCSISCompartmentBoundingBox(comp,
                    ref xmin, ref ymin, ref zmin,
                    ref xmax, ref ymax, ref zmax);
                
            // Example: a box X range of 10 to 30 and an interval of 25 to 40 overlap by 5 over a
            // longer length of 20, giving 0.25, which passes. The placeholder compartment spans
            // 19998 in these units, so an interval inside it passes only if it is longer than
            // about 2.
            return CompartmentsDSF.GetRelativeOverlap(
                xmin, xmax,
                xIntervalMin, xIntervalMax) > .0001;
        }

        public static bool IsCompartentApplicableOnXInterval(CompAndLoadsDS.CCompartment comp,
            double xIntervalMin, double xIntervalMax)
        {
            // The defaults are zeros, so a compartment without a box is treated as the interval
            // [0, 0]. That gives an overlap of 0, or NaN against a zero-length interval, and the
            // compartment counts as not applicable.
            double xmin = 0;
            double ymin = 0;
            double zmin = 0;
            double xmax = 0;
            double ymax = 0;
            double zmax = 0;

            return IsCompartentApplicableOnXInterval(comp, xIntervalMin, xIntervalMax, 
                ref xmin, ref ymin, ref zmin, ref xmax, ref ymax, ref zmax);
        }

        /// <summary>
        /// Returns every point of the compartment within 0.001 on each axis, whatever its name;
        /// points with null coordinates are skipped.
        /// </summary>
        public static List<CompAndLoadsDS.CPointInTank> GetPointInTank(
            CompAndLoadsDS.CCompartment comp, double x, double y, double z)
        {
            var rows = new List<CompAndLoadsDS.CPointInTank>();
            CompAndLoadsDS.CPointInTank[] allRows = comp.GetCPointInTankRows();
            for (int i = 0; i < allRows.Length; i++)
            {
                if (!allRows[i].IsmXNull() && !allRows[i].IsmYNull() && !allRows[i].IsmZNull() &&
                    (Math.Abs(x - allRows[i].mX) < .001) &&
                    (Math.Abs(y - allRows[i].mY) < .001) &&
                    (Math.Abs(z - allRows[i].mZ) < .001)
                    )
                {
                    rows.Add(allRows[i]);
                }
            }

            return rows;
        }

        public static CompAndLoadsDS.CPointInTank GetPointInTank(
            CompAndLoadsDS.CCompartment comp, double x, double y, double z, string name)
        {
            // An empty or null name searches all points of the compartment, while a non-empty name
            // first narrows the search to points with exactly that name. GetPointInTank(comp,
            // name) differs here: for an empty name it returns only unnamed points.
            var points = string.IsNullOrEmpty(name) ? comp.GetCPointInTankRows() : GetPointInTank(comp, name);

            // Returns the first match in relation order, or null.
            return points.FirstOrDefault(
                        p => (!p.IsmXNull() && !p.IsmYNull() && !p.IsmZNull() &&
                        (Math.Abs(x - p.mX) < .001) &&
                        (Math.Abs(y - p.mY) < .001) &&
                        (Math.Abs(z - p.mZ) < .001))
                    );
        }

        /// <summary>
        /// Get the list of points with the indicated name. If name is empty, returns the points with empty name
        /// </summary>
        /// <param name="comp"></param>
        /// <param name="name">the name; may be empty or null.</param>
        /// <returns></returns>
        public static IEnumerable<CompAndLoadsDS.CPointInTank> GetPointInTank(CompAndLoadsDS.CCompartment comp, string name)
        {
            // A null compartment yields an empty sequence rather than null.
            if (comp == null)
                return new CompAndLoadsDS.CPointInTank[] { };

            var allRows = comp.GetCPointInTankRows();

            // The result is a lazy LINQ query over the fetched array, so it is evaluated again
            // each time it is enumerated.
            return
                (
                    string.IsNullOrEmpty(name) ? 
                    allRows.Where(p => p.IsmNameNull() || string.IsNullOrEmpty(p.mName)) :
                    allRows.Where(p => !p.IsmNameNull() && p.mName == name)
                );
        }

        public static CompAndLoadsDS.CComp2DRow GetCompartment2DById(
            CompAndLoadsDS ds, string comp2DId)
        {
            // Single-row lookup by the 2D compartment id column through Misc.FindSingleRow.
            return (CompAndLoadsDS.CComp2DRow)(
                Misc.FindSingleRow(ds.CComp2D,
                ds.CComp2D.CComp2D_IdColumn.ColumnName,
                comp2DId));
        }

        public static CompAndLoadsDS.CCell2DRow GetCell2DById(
            CompAndLoadsDS ds, string cell2DId)
        {
            // Single-row lookup by the 2D cell id column through Misc.FindSingleRow.
            return (CompAndLoadsDS.CCell2DRow)(
                Misc.FindSingleRow(ds.CCell2D,
                ds.CCell2D.CCell2D_IdColumn.ColumnName,
                cell2DId));
        }
        #endregion


        #region Global functions, not class derived

        /// <summary>
        /// Cached required overlap fraction. -1 marks it as not yet read, and any value at or below
        /// 0 makes GetRequiredOverlap read the setting again.
        /// </summary>
        private static double _reqOverlapFact = -1;

        /// <summary>
        /// Get the required overlapping fraction, read once from the settings. The default is 80% (0.8).
        /// </summary>
        /// <returns></returns>
        private static double GetRequiredOverlap()
        {
            // Reads key "CompartmentOverlapReq" in section "Ship Info" as a whole percentage, and
            // an empty value means 80; "75", for example, gives 0.75. A non-numeric value makes
            // Convert.ToInt32 throw, and a setting of 0 or less is read again on every call.
            if (_reqOverlapFact <= 0)
            {
                string str = NauticusIniFile.ReadValue("Ship Info", "CompartmentOverlapReq");
                int overlapPerc = str == "" ? 80 : Convert.ToInt32(str);
                _reqOverlapFact = ((double)overlapPerc / 100);
            }

            return _reqOverlapFact;
        }
        #endregion

        #region Compartment add-in support
        /// <summary>
        /// Returns the compartment name, or an empty string for a null, deleted or unnamed
        /// compartment.
        /// </summary>
        public static string GetCSISCompartmentName(CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return "";

            // using the name instead of group no, because group no is no longer used
            if (csisComp.IsmNameNull())
                return "";
            else
                return csisComp.mName;
        }

        /// <summary>
        /// Returns the compartment MELVENIXType code if csisComp is valid. If not, it returns compTypeUnspecified = 0.
        /// </summary>
        /// <param name="csisComp">The Compartment we are querying.</param>
        /// <returns>Compartment MELVENIX type or compTypeUnspecified.</returns>
        public static int GetCSISCompartmentMELVENIXType(CompAndLoadsDS.CCompartment csisComp)
        {
            // Category code from the first attribute row, or 0 when the compartment is null or
            // deleted, has no attribute row, or has no category.
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0;

            int returnVal = 0;
            CompAndLoadsDS.CCompAttr[] attrRows = null;
            attrRows = csisComp.GetCCompAttrRows();
            if ((attrRows != null) && (attrRows.Length != 0))
            {
                if (!attrRows[0].IsmCategoryNull())
                    returnVal = attrRows[0].mCategory;
            }

            return returnVal;
        }

        /// <summary>
        /// Returns the compartment CSR type code if csisComp is valid. If not, it returns compTypeUnspecified = 0.
        /// </summary>
        /// <param name="csisComp">The Compartment we are querying.</param>
        /// <returns>Compartment CSR type or compTypeUnspecified.</returns>
        public static int GetCSISCompartmentCSRType(CompAndLoadsDS.CCompartment csisComp)
        {
            // CSR type code from the first attribute row, or 0 under the same conditions as the
            // category getter.
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0;

            int returnVal = 0;
            CompAndLoadsDS.CCompAttr[] attrRows = null;
            attrRows = csisComp.GetCCompAttrRows();
            if ((attrRows != null) && (attrRows.Length != 0))
            {
                if (!attrRows[0].IsmCSRCompartmentTypeNull())
                    returnVal = attrRows[0].mCSRCompartmentType;
            }

            return returnVal;
        }

        /// <summary>
        /// Writes the enum's integer value. Nothing happens when the compartment has no attribute
        /// row; these setters never create one.
        /// </summary>
        public static void SetCSISCompartmentCSRType(CompAndLoadsDS.CCompartment csisComp, CSRCompartmentTypeEnum type)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return;

            CompAndLoadsDS.CCompAttr[] attrRows = null;
            attrRows = csisComp.GetCCompAttrRows();
            if ((attrRows != null) && (attrRows.Length != 0))
            {
                attrRows[0].mCSRCompartmentType = (int)type;
            }
        }

        /// <summary>
        /// Reads the water ballast flag from the first attribute row; false when the compartment is
        /// null or deleted or has no attribute row.
        /// </summary>
        public static bool GetCSISCompartmentWaterBallast(CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return false;

            bool returnVal = false;
            CompAndLoadsDS.CCompAttr[] attrRows = null;
            attrRows = csisComp.GetCCompAttrRows();
            if ((attrRows != null) && (attrRows.Length != 0))
            {
                returnVal = attrRows[0].mWaterBallast;
            }

            return returnVal;
        }

        /// <summary>
        /// Same pattern for the bulk cargo flag.
        /// </summary>
        public static bool GetCSISCompartmentBulkCargo(CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return false;

            bool returnVal = false;
            CompAndLoadsDS.CCompAttr[] attrRows = null;
            attrRows = csisComp.GetCCompAttrRows();
            if ((attrRows != null) && (attrRows.Length != 0))
            {
                returnVal = attrRows[0].mBulkCargo;
            }

            return returnVal;
        }

        public static bool GetCSISCompartmentHeavyLiquidCargo(CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return false;

            bool returnVal = false;
            CompAndLoadsDS.CCompAttr[] attrRows = null;
            attrRows = csisComp.GetCCompAttrRows();
            if ((attrRows != null) && (attrRows.Length != 0))
            {
                returnVal = attrRows[0].mHeavyLiquidCargo;
            }

            return returnVal;
        }

        public static bool GetCSISCompartmentLiquidCargo(CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return false;

            bool returnVal = false;
            CompAndLoadsDS.CCompAttr[] attrRows = null;
            attrRows = csisComp.GetCCompAttrRows();
            if ((attrRows != null) && (attrRows.Length != 0))
            {
                returnVal = attrRows[0].mLiquidCargo;
            }

            return returnVal;
        }

        public static bool GetCSISCompartmentOilCargo(CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return false;

            bool returnVal = false;
            CompAndLoadsDS.CCompAttr[] attrRows = null;
            attrRows = csisComp.GetCCompAttrRows();
            if ((attrRows != null) && (attrRows.Length != 0))
            {
                returnVal = attrRows[0].mOilCargo;
            }

            return returnVal;
        }

        /// <summary>
        /// Same as the other flag getters, but the column is also checked for null before it is
        /// read.
        /// </summary>
        public static bool GetCSISCompartmentBallastWaterExchangeByFlowThrough(CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return false;

            bool returnVal = false;
            CompAndLoadsDS.CCompAttr[] attrRows = null;
            attrRows = csisComp.GetCCompAttrRows();
            if ((attrRows != null) && (attrRows.Length != 0) && !attrRows[0].IsmBallastWaterExchangeNull())
            {
                returnVal = attrRows[0].mBallastWaterExchange;
            }

            return returnVal;
        }

        public static void SetCSISCompartmentBallastWaterExchangeByFlowThrough(CompAndLoadsDS.CCompartment csisComp,
            bool ballastWaterExchangeByFlowThrough)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return;

            CompAndLoadsDS.CCompAttr[] attrRows = null;
            attrRows = csisComp.GetCCompAttrRows();
            if ((attrRows != null) && (attrRows.Length != 0))
            {
                attrRows[0].mBallastWaterExchange = ballastWaterExchangeByFlowThrough;
            }
        }

        /// <summary>
        /// Heating coil flag, with the same null check on the column.
        /// </summary>
        public static bool GetCSISCompartmentHeatingCoils(CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return false;

            bool returnVal = false;
            CompAndLoadsDS.CCompAttr[] attrRows = null;
            attrRows = csisComp.GetCCompAttrRows();
            if ((attrRows != null) && (attrRows.Length != 0) && !attrRows[0].IsmHeatingCoilNull())
            {
                returnVal = attrRows[0].mHeatingCoil;
            }

            return returnVal;
        }

        /// <summary>
        /// Aft-end frame number text from the first location row; empty when the row or value is
        /// missing.
        /// </summary>
        public static string GetCSISCompartmentFrameNoAftEnd(CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return "";

            string returnVal = "";
            CompAndLoadsDS.CMOLocation[] moLocRows = null;

            moLocRows = csisComp.GetCMOLocationRows();
            if ((moLocRows != null) && (moLocRows.Length != 0))
            {
                CompAndLoadsDS.CMOLocation crtMOLocRow = moLocRows[0];
                if (!crtMOLocRow.IsmFrameNoAftEndNull())
                    returnVal = crtMOLocRow.mFrameNoAftEnd;
            }

            return returnVal;
        }

        public static string GetCSISCompartmentFrameNoFwdEnd(CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return "";

            string returnVal = "";
            CompAndLoadsDS.CMOLocation[] moLocRows = null;

            moLocRows = csisComp.GetCMOLocationRows();
            if ((moLocRows != null) && (moLocRows.Length != 0))
            {
                CompAndLoadsDS.CMOLocation crtMOLocRow = moLocRows[0];
                if (!crtMOLocRow.IsmFrameNoFwdEndNull())
                    returnVal = crtMOLocRow.mFrameNoFwdEnd;
            }

            return returnVal;
        }

        /// <summary>
        /// Writes only into an existing location row and never creates one.
        /// </summary>
        public static void SetCSISCompartmentFrameNoAftEnd(CompAndLoadsDS.CCompartment csisComp, string pos)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return;

            CompAndLoadsDS.CMOLocation[] moLocRows = null;

            moLocRows = csisComp.GetCMOLocationRows();
            if ((moLocRows != null) && (moLocRows.Length != 0))
            {
                moLocRows[0].mFrameNoAftEnd = pos;
            }
        }

        public static void SetCSISCompartmentFrameNoFwdEnd(CompAndLoadsDS.CCompartment csisComp, string pos)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return;

            CompAndLoadsDS.CMOLocation[] moLocRows = null;

            moLocRows = csisComp.GetCMOLocationRows();
            if ((moLocRows != null) && (moLocRows.Length != 0))
            {
                moLocRows[0].mFrameNoFwdEnd = pos;
            }
        }

        /// <summary>
        /// Stored tank length divided by 1000; 12500 stored returns 12.5, and a missing row or
        /// value returns 0.
        /// </summary>
        public static double GetCSISCompartmentLength(CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0;

            double returnVal = 0;
            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];
                if (!crtGeometryAttr.IsmTankLengthNull())
                    returnVal = crtGeometryAttr.mTankLength;
            }
            returnVal /= 1000.0;

            return returnVal;
        }

        /// <summary>
        /// Multiplies by 1000 without rounding, so 12.5 is stored as 12500.
        /// </summary>
        public static void SetCSISCompartmentLength(CompAndLoadsDS.CCompartment csisComp, double length)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return;

            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                geomAttrRows[0].mTankLength = length * 1000.0;
            }
        }

        /// <summary>
        /// Top of air pipe divided by 1000, or 0 when missing.
        /// </summary>
        public static double GetCSISCompartmentTopOfAirPipe(CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0;

            double returnVal = 0;
            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];
                if (!crtGeometryAttr.IsmTopOfAirPipeNull())
                    returnVal = crtGeometryAttr.mTopOfAirPipe;
            }
            returnVal /= 1000.0;

            return returnVal;
        }

        /// <summary>
        /// Stores the value multiplied by 1000, unrounded; JoinCompartments computes it from D and
        /// the top Z.
        /// </summary>
        public static void SetCSISCompartmentTopOfAirPipe(CompAndLoadsDS.CCompartment csisComp, double topOfAirPipe)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return;

            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                geomAttrRows[0].mTopOfAirPipe = topOfAirPipe * 1000.0;
            }
        }

        /// <summary>
        /// mMaxOverflowHeight divided by 1000, or 0 when missing.
        /// </summary>
        public static double GetCSISCompartmentTopOfFlowThroughBWE(CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0;

            double returnVal = 0;
            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];
                if (!crtGeometryAttr.IsmMaxOverflowHeightNull())
                    returnVal = crtGeometryAttr.mMaxOverflowHeight;
            }
            returnVal /= 1000.0;

            return returnVal;
        }

        /// <summary>
        /// Damage height divided by 1000; a missing value reads as 0, which the IsDefined check
        /// below lets callers tell apart from a stored 0.
        /// </summary>
        public static double GetCSISCompartmentWLHeightDamagedCondition(
            CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0;

            double returnVal = 0;
            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];
                if (!crtGeometryAttr.IsmDamageHeightNull())
                    returnVal = crtGeometryAttr.mDamageHeight;
            }

            returnVal /= 1000.0;

            return returnVal;
        }

        /// <summary>
        /// True only when a geometry row exists and its damage height column is set.
        /// </summary>
        public static bool GetCSISCompartmentWLHeightDamagedConditionIsDefined(
            CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return false;

            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();

            return geomAttrRows != null && geomAttrRows.Length != 0 && !geomAttrRows[0].IsmDamageHeightNull();
        }

        /// <summary>
        /// Returns mDpDyn unscaled, unlike the length getters; JoinCompartments keeps the largest
        /// of these values among the joined compartments.
        /// </summary>
        public static double GetCSISCompartmentOverpumpingPressure(CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0;

            double returnVal = 0;
            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];
                if (!crtGeometryAttr.IsmDpDynNull())
                    returnVal = crtGeometryAttr.mDpDyn;
            }

            return returnVal;
        }

        public static void SetCSISCompartmentOverpumpingPressure(CompAndLoadsDS.CCompartment csisComp,
            double overpumpingPressure)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return;

            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                geomAttrRows[0].mDpDyn = overpumpingPressure;
            }
        }

        /// <summary>
        /// Overpressure is returned as stored, without scaling.
        /// </summary>
        public static double GetCSISCompartmentOverpressure(CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0;

            double returnVal = 0;
            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];
                if (!crtGeometryAttr.IsmOverPressurePONull())
                    returnVal = crtGeometryAttr.mOverPressurePO;
            }

            return returnVal;
        }

        /// <summary>
        /// Same unscaled read for the flow-through overpressure.
        /// </summary>
        public static double GetCSISCompartmentOverpressureFlowThroughBWE(CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0;

            double returnVal = 0;
            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];
                if (!crtGeometryAttr.IsmOverpressureFlowThroughBWENull())
                    returnVal = crtGeometryAttr.mOverpressureFlowThroughBWE;
            }

            return returnVal;
        }

        public static void SetCSISCompartmentOverpressureFlowThroughBWE(CompAndLoadsDS.CCompartment csisComp,
            double overpressureFlowThroughBWE)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return;

            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                geomAttrRows[0].mOverpressureFlowThroughBWE = overpressureFlowThroughBWE;
            }
        }

        /// <summary>
        /// Reads the pressure valve flag from the first attribute row, or false without one.
        /// </summary>
        public static bool CSISCompartmentPressureValveEnabled(CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return false;

            bool returnVal = false;
            CompAndLoadsDS.CCompAttr[] attrRows = null;

            attrRows = csisComp.GetCCompAttrRows();
            if ((attrRows != null) && (attrRows.Length != 0))
            {
                returnVal = attrRows[0].mPressureValveFitted;
            }

            return returnVal;
        }

        /// <summary>
        /// Returns the stored pressure, or DefaultSeaChestBlowOutPress when the compartment is
        /// null, deleted or detached, has no attribute row, or has no value. This getter alone also
        /// treats detached rows as missing.
        /// </summary>
        public static double CSISCompartmentSeaChestBlowOutPress(
            CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted ||
                csisComp.RowState == DataRowState.Detached)
                return CompartmentsDSF.DefaultSeaChestBlowOutPress;

            CompAndLoadsDS.CCompAttr[] attrRows = csisComp.GetCCompAttrRows();
            if (attrRows != null && attrRows.Length != 0 && !attrRows[0].IsmSeaChestBlowOutPressNull())
                return attrRows[0].mSeaChestBlowOutPress;

            return CompartmentsDSF.DefaultSeaChestBlowOutPress;
        }

        /// <summary>
        /// Reads the air overpressure emptying flag, false when it is null or missing.
        /// </summary>
        public static bool CSISCompartmentIsTankDesignedForEmptyingWithAirOverpressure(
            CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return false;

            bool returnVal = false;
            CompAndLoadsDS.CCompAttr[] attrRows = null;

            attrRows = csisComp.GetCCompAttrRows();
            if ((attrRows != null) && (attrRows.Length != 0))
            {
                
                CompAndLoadsDS.CCompAttr crtAttr = attrRows[0];
                if(!crtAttr.IsmIsTankEmptyingOverpressureNull())
                    returnVal = crtAttr.mIsTankEmptyingOverpressure;
            }

            return returnVal;
        }

        /// <summary>
        /// Pressure for the air overpressure emptying case, returned as stored; 0 when missing.
        /// </summary>
        public static double CSISCompartmentP0ForTankDesignedForEmptyingWithAirOverpressure(
            CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0;

            double returnVal = 0;
            CompAndLoadsDS.CCompAttr[] attrRows = null;

            attrRows = csisComp.GetCCompAttrRows();
            if ((attrRows != null) && (attrRows.Length != 0))
            {

                CompAndLoadsDS.CCompAttr crtAttr = attrRows[0];
                if (!crtAttr.IsmP0TankEmptyingOverpressureNull())
                    returnVal = crtAttr.mP0TankEmptyingOverpressure;
            }

            return returnVal;
        }

        /// <summary>
        /// Returns mRestrictedFilling, read only when the attribute row's mMh column is set;
        /// otherwise false.
        /// </summary>
        public static bool GetCSISCompartmentRestrictedFillingHeight(CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return false;

            bool returnVal = false;
            CompAndLoadsDS.CCompAttr[] attrRows = null;
            attrRows = csisComp.GetCCompAttrRows();
            if ((attrRows != null) && (attrRows.Length != 0))
            {
                if (!attrRows[0].IsmMhNull())
                    returnVal = attrRows[0].mRestrictedFilling;
            }

            return returnVal;
        }

        /// <summary>
        /// Volume is stored and returned without the 1000 scaling used for lengths.
        /// </summary>
        public static double GetCSISCompartmentVolume(CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0;

            double returnVal = 0;
            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];
                if (!crtGeometryAttr.IsmVolumeNull())
                    returnVal = crtGeometryAttr.mVolume;
            }

            return returnVal;
        }

        /// <summary>
        /// Rounded to three decimals with midpoints away from zero, so 12.34567 becomes 12.346.
        /// </summary>
        public static void SetCSISCompartmentVolume(CompAndLoadsDS.CCompartment csisComp, double volume)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return;

            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                geomAttrRows[0].mVolume = Math.Round(volume, 3, MidpointRounding.AwayFromZero);
            }
        }
        
        /// <summary>
        /// Lower stool volume, returned as stored, or 0.0 when missing.
        /// </summary>
        public static double GetCSISCompartmentLowerStoolVolume(CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0.0;

            double returnVal = 0;
            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];
                if (!crtGeometryAttr.IsmLowerStoolVolumeNull())
                    returnVal = crtGeometryAttr.mLowerStoolVolume;
            }

            return returnVal;
        }

        /// <summary>
        /// Reads the three centre-of-gravity coordinates divided by 1000. A null or deleted
        /// compartment returns the inputs untouched.
        /// </summary>
        public static void GetCSISCompartmentCentreOfGravity(
            CompAndLoadsDS.CCompartment csisComp,
            ref double xCOG, ref double yCOG, ref double zCOG)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return;

            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];
                if (!crtGeometryAttr.IsmCompXcogNull())
                    xCOG = crtGeometryAttr.mCompXcog;
                if (!crtGeometryAttr.IsmCompYcogNull())
                    yCOG = crtGeometryAttr.mCompYcog;
                if (!crtGeometryAttr.IsmCompZcogNull())
                    zCOG = crtGeometryAttr.mCompZcog;
            }

            // The division runs even when the geometry row or a column was missing, so the value
            // passed in is scaled as well; passing zeros yields zeros.
            xCOG /= 1000.0;
            yCOG /= 1000.0;
            zCOG /= 1000.0;
        }

        /// <summary>
        /// Stored X centre of gravity divided by 1000, or 0 when missing.
        /// </summary>
        public static double GetCSISCompartmentCentreOfGravityX(CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0;

            double returnVal = 0;
            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];
                if (!crtGeometryAttr.IsmCompXcogNull())
                    returnVal = crtGeometryAttr.mCompXcog;
            }

            returnVal /= 1000.0;

            return returnVal;
        }

        public static double GetCSISCompartmentCentreOfGravityY(CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0;

            double returnVal = 0;
            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];
                if (!crtGeometryAttr.IsmCompYcogNull())
                    returnVal = crtGeometryAttr.mCompYcog;
            }

            returnVal /= 1000.0;

            return returnVal;
        }

        public static double GetCSISCompartmentCentreOfGravityZ(CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0;

            double returnVal = 0;
            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];
                if (!crtGeometryAttr.IsmCompZcogNull())
                    returnVal = crtGeometryAttr.mCompZcog;
            }

            returnVal /= 1000.0;

            return returnVal;
        }

        /// <summary>
        /// Each coordinate is multiplied by 1000 and rounded to a whole number with midpoints away
        /// from zero; 12.3456 is stored as 12346.
        /// </summary>
        public static void SetCSISCompartmentCentreOfGravity(
            CompAndLoadsDS.CCompartment csisComp, double xCOG, double yCOG, double zCOG)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return;

            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];

                crtGeometryAttr.mCompXcog = Math.Round(xCOG * 1000.0, 0, MidpointRounding.AwayFromZero);
                crtGeometryAttr.mCompYcog = Math.Round(yCOG * 1000.0, 0, MidpointRounding.AwayFromZero);
                crtGeometryAttr.mCompZcog = Math.Round(zCOG * 1000.0, 0, MidpointRounding.AwayFromZero);
            }
        }

        /// <summary>
        /// Single-coordinate setters use the same multiply-and-round rule and write only into an
        /// existing geometry row.
        /// </summary>
        public static void SetCSISCompartmentCentreOfGravityX(CompAndLoadsDS.CCompartment csisComp, double xCOG)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return;

            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];

                crtGeometryAttr.mCompXcog = Math.Round(xCOG * 1000.0, 0, MidpointRounding.AwayFromZero);
            }
        }

        public static void SetCSISCompartmentCentreOfGravityY(CompAndLoadsDS.CCompartment csisComp, double yCOG)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return;

            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];

                crtGeometryAttr.mCompYcog = Math.Round(yCOG * 1000.0, 0, MidpointRounding.AwayFromZero);
            }
        }

        public static void SetCSISCompartmentCentreOfGravityZ(CompAndLoadsDS.CCompartment csisComp, double zCOG)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return;

            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];

                crtGeometryAttr.mCompZcog = Math.Round(zCOG * 1000.0, 0, MidpointRounding.AwayFromZero);
            }
        }

        /// <summary>
        /// Reads the box into the ref arguments; without a box row they are left as passed.
        /// </summary>
        public static void GetCSISCompartmentBoundingBox(
            CompAndLoadsDS.CCompartment csisComp,
            ref double xmin, ref double ymin, ref double zmin, ref double xmax, ref double ymax, ref double zmax)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return;

            CompAndLoadsDS.CBoundingBox[] bboxRows = null;

            bboxRows = csisComp.GetCBoundingBoxRows();
            if ((bboxRows != null) && (bboxRows.Length != 0))
            {
                CompAndLoadsDS.CBoundingBox crtBBoxRow = bboxRows[0];
                double xv1 = 0;
                double yv1 = 0;
                double zv1 = 0;
                double xv2 = 0;
                double yv2 = 0;
                double zv2 = 0;
                if (!crtBBoxRow.IsmBBoxMinXNull()) xv1 = crtBBoxRow.mBBoxMinX;
                if (!crtBBoxRow.IsmBBoxMinYNull()) yv1 = crtBBoxRow.mBBoxMinY;
                if (!crtBBoxRow.IsmBBoxMinZNull()) zv1 = crtBBoxRow.mBBoxMinZ;
                if (!crtBBoxRow.IsmBBoxMaxXNull()) xv2 = crtBBoxRow.mBBoxMaxX;
                if (!crtBBoxRow.IsmBBoxMaxYNull()) yv2 = crtBBoxRow.mBBoxMaxY;
                if (!crtBBoxRow.IsmBBoxMaxZNull()) zv2 = crtBBoxRow.mBBoxMaxZ;

                // Null coordinates count as 0, each axis is ordered so that min <= max, and the
                // values are divided by 1000. A stored MinX of 5000 and MaxX of 2000 give xmin 2.0
                // and xmax 5.0.
                xmin = Math.Min(xv1, xv2) / 1000.0;
                ymin = Math.Min(yv1, yv2) / 1000.0;
                zmin = Math.Min(zv1, zv2) / 1000.0;
                xmax = Math.Max(xv1, xv2) / 1000.0;
                ymax = Math.Max(yv1, yv2) / 1000.0;
                zmax = Math.Max(zv1, zv2) / 1000.0;
            }
        }

        /// <summary>
        /// Multiplies by 1000 and rounds to whole units, but writes min and max as given without
        /// reordering them. Nothing is written when the box row is missing.
        /// </summary>
        public static void SetCSISCompartmentBoundingBox(CompAndLoadsDS.CCompartment csisComp,
            double xmin, double ymin, double zmin, double xmax, double ymax, double zmax)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return;

            CompAndLoadsDS.CBoundingBox[] bboxRows = null;

            bboxRows = csisComp.GetCBoundingBoxRows();
            if ((bboxRows != null) && (bboxRows.Length != 0))
            {
                CompAndLoadsDS.CBoundingBox crtBBoxRow = bboxRows[0];

                crtBBoxRow.mBBoxMinX = Math.Round(xmin * 1000.0, 0, MidpointRounding.AwayFromZero);
                crtBBoxRow.mBBoxMinY = Math.Round(ymin * 1000.0, 0, MidpointRounding.AwayFromZero);
                crtBBoxRow.mBBoxMinZ = Math.Round(zmin * 1000.0, 0, MidpointRounding.AwayFromZero);
                crtBBoxRow.mBBoxMaxX = Math.Round(xmax * 1000.0, 0, MidpointRounding.AwayFromZero);
                crtBBoxRow.mBBoxMaxY = Math.Round(ymax * 1000.0, 0, MidpointRounding.AwayFromZero);
                crtBBoxRow.mBBoxMaxZ = Math.Round(zmax * 1000.0, 0, MidpointRounding.AwayFromZero);
            }
        }

        /// <summary>
        /// Per-edge setters share the multiply-by-1000, round-away-from-zero rule and touch only an
        /// existing box row.
        /// </summary>
        public static void SetCSISCompartmentBoundingBoxMinX(CompAndLoadsDS.CCompartment csisComp, double xmin)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return;

            CompAndLoadsDS.CBoundingBox[] bboxRows = null;

            bboxRows = csisComp.GetCBoundingBoxRows();
            if ((bboxRows != null) && (bboxRows.Length != 0))
            {
                CompAndLoadsDS.CBoundingBox crtBBoxRow = bboxRows[0];

                crtBBoxRow.mBBoxMinX = Math.Round(xmin * 1000.0, 0, MidpointRounding.AwayFromZero);
            }
        }

        public static void SetCSISCompartmentBoundingBoxMinY(CompAndLoadsDS.CCompartment csisComp, double ymin)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return;

            CompAndLoadsDS.CBoundingBox[] bboxRows = null;

            bboxRows = csisComp.GetCBoundingBoxRows();
            if ((bboxRows != null) && (bboxRows.Length != 0))
            {
                CompAndLoadsDS.CBoundingBox crtBBoxRow = bboxRows[0];

                crtBBoxRow.mBBoxMinY = Math.Round(ymin * 1000.0, 0, MidpointRounding.AwayFromZero);
            }
        }

        public static void SetCSISCompartmentBoundingBoxMinZ(CompAndLoadsDS.CCompartment csisComp, double zmin)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return;

            CompAndLoadsDS.CBoundingBox[] bboxRows = null;

            bboxRows = csisComp.GetCBoundingBoxRows();
            if ((bboxRows != null) && (bboxRows.Length != 0))
            {
                CompAndLoadsDS.CBoundingBox crtBBoxRow = bboxRows[0];

                crtBBoxRow.mBBoxMinZ = Math.Round(zmin * 1000.0, 0, MidpointRounding.AwayFromZero);
            }
        }

        public static void SetCSISCompartmentBoundingBoxMaxX(CompAndLoadsDS.CCompartment csisComp, double xmax)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return;

            CompAndLoadsDS.CBoundingBox[] bboxRows = null;

            bboxRows = csisComp.GetCBoundingBoxRows();
            if ((bboxRows != null) && (bboxRows.Length != 0))
            {
                CompAndLoadsDS.CBoundingBox crtBBoxRow = bboxRows[0];

                crtBBoxRow.mBBoxMaxX = Math.Round(xmax * 1000.0, 0, MidpointRounding.AwayFromZero);
            }
        }

        public static void SetCSISCompartmentBoundingBoxMaxY(CompAndLoadsDS.CCompartment csisComp, double ymax)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return;

            CompAndLoadsDS.CBoundingBox[] bboxRows = null;

            bboxRows = csisComp.GetCBoundingBoxRows();
            if ((bboxRows != null) && (bboxRows.Length != 0))
            {
                CompAndLoadsDS.CBoundingBox crtBBoxRow = bboxRows[0];

                crtBBoxRow.mBBoxMaxY = Math.Round(ymax * 1000.0, 0, MidpointRounding.AwayFromZero);
            }
        }

        public static void SetCSISCompartmentBoundingBoxMaxZ(CompAndLoadsDS.CCompartment csisComp, double zmax)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return;

            CompAndLoadsDS.CBoundingBox[] bboxRows = null;

            bboxRows = csisComp.GetCBoundingBoxRows();
            if ((bboxRows != null) && (bboxRows.Length != 0))
            {
                CompAndLoadsDS.CBoundingBox crtBBoxRow = bboxRows[0];

                crtBBoxRow.mBBoxMaxZ = Math.Round(zmax * 1000.0, 0, MidpointRounding.AwayFromZero);
            }
        }

        /// <summary>
        /// Top of hatch divided by 1000; the length and breadth of hatch getters below follow the
        /// same rule.
        /// </summary>
        public static double GetCSISCompartmentTopOfHatch(CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0;

            double returnVal = 0;
            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];
                if (!crtGeometryAttr.IsmTopOfHatchNull())
                    returnVal = crtGeometryAttr.mTopOfHatch;
            }
            returnVal /= 1000.0;

            return returnVal;
        }

        public static double GetCSISCompartmentLengthOfHatch(CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0;

            double returnVal = 0;
            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];
                if (!crtGeometryAttr.IsmLengthOfHatchNull())
                    returnVal = crtGeometryAttr.mLengthOfHatch;
            }
            returnVal /= 1000.0;

            return returnVal;
        }

        public static double GetCSISCompartmentBreadthOfHatch(CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0;

            double returnVal = 0;
            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];
                if (!crtGeometryAttr.IsmBreadthOfHatchNull())
                    returnVal = crtGeometryAttr.mBreadthOfHatch;
            }
            returnVal /= 1000.0;

            return returnVal;
        }

        /// <summary>
        /// The hold number is a column of the compartment row itself, and 0 when null.
        /// </summary>
        public static int GetCSISCompartmentHoldNo(CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0;

            int returnVal = 0;

            if (!csisComp.IsmHoldNoNull())
            {
                returnVal = csisComp.mHoldNo;
            }

            return returnVal;
        }

        /// <summary>
        /// Writes directly to the compartment row, so no child row is needed.
        /// </summary>
        public static void SetCSISCompartmentHoldNo(CompAndLoadsDS.CCompartment csisComp, int holdNo)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return;

            csisComp.mHoldNo = holdNo;
        }

        /// <summary>
        /// Mh is returned as stored from the first attribute row, or 0 when missing; Mhd below
        /// follows the same rule.
        /// </summary>
        public static double GetCSISCompartmentMh(CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0;

            double returnVal = 0;

            CompAndLoadsDS.CCompAttr[] attrRows = null;
            attrRows = csisComp.GetCCompAttrRows();
            if ((attrRows != null) && (attrRows.Length != 0))
            {
                if (!attrRows[0].IsmMhNull())
                    returnVal = attrRows[0].mMh;
            }

            return returnVal;
        }

        public static double GetCSISCompartmentMhd(CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0;

            double returnVal = 0;

            CompAndLoadsDS.CCompAttr[] attrRows = null;
            attrRows = csisComp.GetCCompAttrRows();
            if ((attrRows != null) && (attrRows.Length != 0))
            {
                if (!attrRows[0].IsmMhdNull())
                    returnVal = attrRows[0].mMhd;
            }

            return returnVal;
        }

        /// <summary>
        /// Returns the user flag mUseMaxPointHeel, or false when the compartment, its geometry row
        /// or the flag is missing; the column is tested by name with IsNull.
        /// </summary>
        public static bool GetCSISCompartmentUserSpecifiedMaxPointsInHeel(
            CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return false;

            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows == null) || (geomAttrRows.Length == 0))
                return false;

            CompAndLoadsDS.CCompGeometryAttr crtRow = geomAttrRows[0];
            if (crtRow.IsNull("mUseMaxPointHeel"))
                return false;

            return crtRow.mUseMaxPointHeel;
        }

        /// <summary>
        /// Returns false and leaves the refs unchanged unless the user flag is set. Otherwise it
        /// fills the port and starboard Y and Z values, each divided by 1000, with 0 for a null
        /// column.
        /// </summary>
        public static bool GetCSISCompartmentMaxPointsInHeel(
            CompAndLoadsDS.CCompartment csisComp,
            ref double yPo, ref double zPo, ref double ySb, ref double zSb)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return false;

            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows == null) || (geomAttrRows.Length == 0))
                return false;

            CompAndLoadsDS.CCompGeometryAttr crtRow = geomAttrRows[0];
            if (crtRow.IsNull("mUseMaxPointHeel") || (!crtRow.mUseMaxPointHeel))
                return false;

            yPo = 0;
            if (!crtRow.IsmMaxPointInHeelPort_YNull())
                yPo = crtRow.mMaxPointInHeelPort_Y / 1000.0;
            zPo = 0;
            if (!crtRow.IsmMaxPointInHeelPort_ZNull())
                zPo = crtRow.mMaxPointInHeelPort_Z / 1000.0;
            ySb = 0;
            if (!crtRow.IsmMaxPointInHeelSB_YNull())
                ySb = crtRow.mMaxPointInHeelSB_Y / 1000.0;
            zSb = 0;
            if (!crtRow.IsmMaxPointInHeelSB_ZNull())
                zSb = crtRow.mMaxPointInHeelSB_Z / 1000.0;

            return true;
        }

        /// <summary>
        /// Extended read of both aft and forward max heel points. Each output is its column divided
        /// by 1000, or 0 when null.
        /// </summary>
        public static bool GetCSISCompartmentMaxPointsInHeelEx(
            CompAndLoadsDS.CCompartment csisComp,
            ref double xAft, ref double yPoAft, ref double zPoAft,
            ref double ySbAft, ref double zSbAft,
            ref double xFwd, ref double yPoFwd, ref double zPoFwd,
            ref double ySbFwd, ref double zSbFwd,
            bool checkUserInput = true)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return false;

            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows == null) || (geomAttrRows.Length == 0))
                return false;

            CompAndLoadsDS.CCompGeometryAttr crtRow = geomAttrRows[0];
            // With checkUserInput false the flag is ignored, so values written by
            // SetCSISCompartmentMaxPointsInHeelEx can be read back even when the user flag is off.
            if (checkUserInput)
            {
                if (crtRow.IsNull("mUseMaxPointHeel") || (!crtRow.mUseMaxPointHeel))
                    return false;
            }

            // compute the new values
            xAft = 0;
            if (!crtRow.IsmMaxPointInHeelAft_XNull())
                xAft = crtRow.mMaxPointInHeelAft_X / 1000.0;

            yPoAft = 0;
            if (!crtRow.IsmMaxPointInHeelPort_YNull())
                yPoAft = crtRow.mMaxPointInHeelPort_Y / 1000.0;

            zPoAft = 0;
            if (!crtRow.IsmMaxPointInHeelPort_ZNull())
                zPoAft = crtRow.mMaxPointInHeelPort_Z / 1000.0;

            ySbAft = 0;
            if (!crtRow.IsmMaxPointInHeelSB_YNull())
                ySbAft = crtRow.mMaxPointInHeelSB_Y / 1000.0;

            zSbAft = 0;
            if (!crtRow.IsmMaxPointInHeelSB_ZNull())
                zSbAft = crtRow.mMaxPointInHeelSB_Z / 1000.0;



            // The forward set reads its own Fwd columns, while the aft set reuses the port and
            // starboard columns that GetCSISCompartmentMaxPointsInHeel reads.
            xFwd = 0;
            if (!crtRow.IsmMaxPointInHeelFwd_XNull())
                xFwd = crtRow.mMaxPointInHeelFwd_X / 1000.0;

            yPoFwd = 0;
            if (!crtRow.IsmMaxPointInHeelPortFwd_YNull())
                yPoFwd = crtRow.mMaxPointInHeelPortFwd_Y / 1000.0;

            zPoFwd = 0;
            if (!crtRow.IsmMaxPointInHeelPortFwd_ZNull())
                zPoFwd = crtRow.mMaxPointInHeelPortFwd_Z / 1000.0;

            ySbFwd = 0;
            if (!crtRow.IsmMaxPointInHeelSBFwd_YNull())
                ySbFwd = crtRow.mMaxPointInHeelSBFwd_Y / 1000.0;

            zSbFwd = 0;
            if (!crtRow.IsmMaxPointInHeelSBFwd_ZNull())
                zSbFwd = crtRow.mMaxPointInHeelSBFwd_Z / 1000.0;

            return true;
        }

        /// <summary>
        /// Stores computed max heel points multiplied by 1000 and rounded to whole units, and only
        /// into an existing geometry row.
        /// </summary>
        public static void SetCSISCompartmentMaxPointsInHeelEx(
            CompAndLoadsDS.CCompartment csisComp,
            double xAft, double yPoAft, double zPoAft,
            double ySbAft, double zSbAft,
            double xFwd, double yPoFwd, double zPoFwd,
            double ySbFwd, double zSbFwd)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return;

            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows == null) || (geomAttrRows.Length == 0))
                return;

            CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];
            // Computed points never overwrite points entered by the user. A null flag counts as
            // not set.
            if (crtGeometryAttr.IsNull("mUseMaxPointHeel") || !crtGeometryAttr.mUseMaxPointHeel) // if the flag is not set, we will assign the values computed from geometry.
            {
                // Example: yPoAft = 8.2504 is stored as 8250.
                crtGeometryAttr.mMaxPointInHeelAft_X = Math.Round(xAft * 1000.0, 0, MidpointRounding.AwayFromZero);
                crtGeometryAttr.mMaxPointInHeelPort_Y = Math.Round(yPoAft * 1000.0, 0, MidpointRounding.AwayFromZero);
                crtGeometryAttr.mMaxPointInHeelPort_Z = Math.Round(zPoAft * 1000.0, 0, MidpointRounding.AwayFromZero);
                crtGeometryAttr.mMaxPointInHeelSB_Y = Math.Round(ySbAft * 1000.0, 0, MidpointRounding.AwayFromZero);
                crtGeometryAttr.mMaxPointInHeelSB_Z = Math.Round(zSbAft * 1000.0, 0, MidpointRounding.AwayFromZero);

                crtGeometryAttr.mMaxPointInHeelFwd_X = Math.Round(xFwd * 1000.0, 0, MidpointRounding.AwayFromZero);
                crtGeometryAttr.mMaxPointInHeelPortFwd_Y = Math.Round(yPoFwd * 1000.0, 0, MidpointRounding.AwayFromZero);
                crtGeometryAttr.mMaxPointInHeelPortFwd_Z = Math.Round(zPoFwd * 1000.0, 0, MidpointRounding.AwayFromZero);
                crtGeometryAttr.mMaxPointInHeelSBFwd_Y = Math.Round(ySbFwd * 1000.0, 0, MidpointRounding.AwayFromZero);
                crtGeometryAttr.mMaxPointInHeelSBFwd_Z = Math.Round(zSbFwd * 1000.0, 0, MidpointRounding.AwayFromZero);
            }
        }

        /// <summary>
        /// Free surface centre Y divided by 1000, or 0 when missing.
        /// </summary>
        public static double GetCSISCompartmentFreeSurfaceCentreY(
            CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0;

            double returnVal = 0;
            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];
                if (!crtGeometryAttr.IsmCompYfsNull())
                    returnVal = crtGeometryAttr.mCompYfs;
            }

            returnVal /= 1000.0;

            return returnVal;
        }

        /// <summary>
        /// Prismatic hold flag from the first attribute row, false when null or missing;
        /// JoinCompartments sets it to true for 2D joins.
        /// </summary>
        public static bool GetCSISCompartmentPrismaticHold(CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return false;

            bool returnVal = false;
            CompAndLoadsDS.CCompAttr[] attrRows = null;

            attrRows = csisComp.GetCCompAttrRows();
            if ((attrRows != null) && (attrRows.Length != 0))
            {
                if (!attrRows[0].IsmPrismaticHoldNull())
                    returnVal = attrRows[0].mPrismaticHold;
            }

            return returnVal;
        }

        public static void SetCSISCompartmentPrismaticHold(CompAndLoadsDS.CCompartment csisComp, bool prismatic)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return;

            CompAndLoadsDS.CCompAttr[] attrRows = null;

            attrRows = csisComp.GetCCompAttrRows();
            if ((attrRows != null) && (attrRows.Length != 0))
            {
                attrRows[0].mPrismaticHold = prismatic;
            }
        }

        /// <summary>
        /// Test height divided by 1000.
        /// </summary>
        public static double GetCSISCompartmentTestingLoadHeight(CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0;

            double returnVal = 0;
            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];
                if (!crtGeometryAttr.IsmTestHeightNull())
                    returnVal = crtGeometryAttr.mTestHeight;
            }

            returnVal /= 1000.0;

            return returnVal;
        }

        /// <summary>
        /// Environment type code from the attribute row, or 0 when missing.
        /// </summary>
        public static int GetCSISCompartmentEnvironment(CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0;

            int returnVal = 0;
            CompAndLoadsDS.CCompAttr[] attrRows = null;

            attrRows = csisComp.GetCCompAttrRows();
            if ((attrRows != null) && (attrRows.Length != 0))
            {
                if (!attrRows[0].IsmCoatEnvTypeNull())
                    returnVal = attrRows[0].mCoatEnvType;
            }

            return returnVal;
        }

        /// <summary>
        /// User value for the non-corrosive environment, returned as stored, or 0.0 when missing.
        /// </summary>
        public static double GetCSISCompartmentFractionOfNonCorrosiveEnvironment(
            CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0.0;

            double returnVal = 0.0;
            CompAndLoadsDS.CCompAttr[] attrRows = null;

            attrRows = csisComp.GetCCompAttrRows();
            if ((attrRows != null) && (attrRows.Length != 0))
            {
                if (!attrRows[0].IsmCoatEnvUserNull())
                    returnVal = attrRows[0].mCoatEnvUser;
            }

            return returnVal;
        }

        /// <summary>
        /// Newbuild protection type code, or 0 when missing; the conversion variant below reads a
        /// separate column.
        /// </summary>
        public static int GetCSISCompartmentCoatingProtectionPeriodTypeNewbuild(
            CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0;

            int returnVal = 0;
            CompAndLoadsDS.CCompAttr[] attrRows = null;

            attrRows = csisComp.GetCCompAttrRows();
            if ((attrRows != null) && (attrRows.Length != 0))
            {
                if (!attrRows[0].IsmCoatProtTypeNull())
                    returnVal = attrRows[0].mCoatProtType;
            }

            return returnVal;
        }

        /// <summary>
        /// Conversion protection type code from mCoatProtTypeConv, or 0 when missing.
        /// </summary>
        public static int GetCSISCompartmentCoatingProtectionPeriodTypeConversion(
            CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0;

            int returnVal = 0;
            CompAndLoadsDS.CCompAttr[] attrRows = null;

            attrRows = csisComp.GetCCompAttrRows();
            if ((attrRows != null) && (attrRows.Length != 0))
            {
                if (!attrRows[0].IsmCoatProtTypeConvNull())
                    returnVal = attrRows[0].mCoatProtTypeConv;
            }

            return returnVal;
        }

        /// <summary>
        /// User-specified newbuild protection period, returned as stored.
        /// </summary>
        public static double GetCSISCompartmentUserSpecifiedCoatingProtectionPeriodNewbuild(
            CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0.0;

            double returnVal = 0.0;
            CompAndLoadsDS.CCompAttr[] attrRows = null;

            attrRows = csisComp.GetCCompAttrRows();
            if ((attrRows != null) && (attrRows.Length != 0))
            {
                if (!attrRows[0].IsmCoatProtUserNull())
                    returnVal = attrRows[0].mCoatProtUser;
            }

            return returnVal;
        }

        public static double GetCSISCompartmentUserSpecifiedCoatingProtectionPeriodConversion(
            CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0.0;

            double returnVal = 0.0;
            CompAndLoadsDS.CCompAttr[] attrRows = null;

            attrRows = csisComp.GetCCompAttrRows();
            if ((attrRows != null) && (attrRows.Length != 0))
            {
                if (!attrRows[0].IsmCoatProtUserConvNull())
                    returnVal = attrRows[0].mCoatProtUserConv;
            }

            return returnVal;
        }

        /// <summary>
        /// Recoated-at-conversion flag, false when null or missing.
        /// </summary>
        public static bool GetCSISCompartmentRecoatedAtConversion(
            CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return false;

            bool returnVal = false;
            CompAndLoadsDS.CCompAttr[] attrRows = null;

            attrRows = csisComp.GetCCompAttrRows();
            if ((attrRows != null) && (attrRows.Length != 0))
            {
                if (!attrRows[0].IsmRecoatedAtConvNull())
                    returnVal = attrRows[0].mRecoatedAtConv;
            }

            return returnVal;
        }

        /// <summary>
        /// Vessel area code from the attribute row, or 0 when missing.
        /// </summary>
        public static int GetCSISCompartmentVesselArea(CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0;

            int returnVal = 0;
            CompAndLoadsDS.CCompAttr[] attrRows = null;

            attrRows = csisComp.GetCCompAttrRows();
            if ((attrRows != null) && (attrRows.Length != 0))
            {
                if (!attrRows[0].IsmVesselAreaNull())
                    returnVal = attrRows[0].mVesselArea;
            }

            return returnVal;
        }

        /// <summary>
        /// Stores the enum's integer value in an existing attribute row only; JoinCompartments uses
        /// it to copy the first compartment's area.
        /// </summary>
        public static void SetCSISCompartmentVesselArea(CompAndLoadsDS.CCompartment csisComp,
            Enums.VesselAreaEnum vesselArea)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return;

            CompAndLoadsDS.CCompAttr[] attrRows = null;

            attrRows = csisComp.GetCCompAttrRows();
            if ((attrRows != null) && (attrRows.Length != 0))
            {
                attrRows[0].mVesselArea = (int)vesselArea;
            }
        }

        /// <summary>
        /// A missing or non-positive sloshing length falls back to
        /// GetDefaultSloshingLengthIfNotSpecified, and the result is divided by 1000. Without a
        /// geometry row the result is 0.
        /// </summary>
        public static double GetCSISCompartmentSloshingLength(CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0;

            double returnVal = 0;
            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];
                if (!crtGeometryAttr.IsmSloshingLengthNull())
                    returnVal = crtGeometryAttr.mSloshingLength;

                // The fallback applies to a stored 0 as well as to a null, so an explicit 0 cannot
                // be kept.
                if (returnVal <= 0)
                    returnVal = GetDefaultSloshingLengthIfNotSpecified(crtGeometryAttr);
            }

            return returnVal / 1000.0;
        }

        /// <summary>
        /// Returns the sloshing length aft end. If it isn't specified, it will return the default sloshing length.
        /// </summary>
        /// <param name="csisComp"></param>
        /// <returns></returns>
        public static double GetCSISCompartmentSloshingLengthAft(CompAndLoadsDS.CCompartment csisComp)
        {
            // The aft length uses the same fallback as the overall length when its own column is
            // missing or not positive.
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0;

            double returnVal = 0;
            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];
                if (!crtGeometryAttr.IsmSloshingLengthAftNull())
                    returnVal = crtGeometryAttr.mSloshingLengthAft;

                if (returnVal <= 0)
                    returnVal = GetDefaultSloshingLengthIfNotSpecified(crtGeometryAttr);
            }

            return returnVal / 1000.0;
        }

        /// <summary>
        /// Returns the sloshing length forward end. If it isn't specified, it will return the default sloshing length.
        /// </summary>
        /// <param name="csisComp"></param>
        /// <returns></returns>
        public static double GetCSISCompartmentSloshingLengthFwd(CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0;

            double returnVal = 0;
            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];
                if (!crtGeometryAttr.IsmSloshingLengthFwdNull())
                    returnVal = crtGeometryAttr.mSloshingLengthFwd;

                if (returnVal <= 0)
                    returnVal = GetDefaultSloshingLengthIfNotSpecified(crtGeometryAttr);
            }

            return returnVal / 1000.0;
        }

        /// <summary>
        /// Fallback: the tank length when positive, otherwise the X distance between the forward
        /// and aft max heel points when both are set, otherwise 0. Example: tank length 0, aft X
        /// 10000 and forward X 35000 give 25000, which the caller returns as 25.
        /// </summary>
        private static double GetDefaultSloshingLengthIfNotSpecified(CompAndLoadsDS.CCompGeometryAttr compGeometryAttr)
        {
            double returnVal = 0;
            if(!compGeometryAttr.IsmTankLengthNull() && compGeometryAttr.mTankLength > 0) 
                returnVal = compGeometryAttr.mTankLength;
            else if (!compGeometryAttr.IsmMaxPointInHeelAft_XNull() && !compGeometryAttr.IsmMaxPointInHeelFwd_XNull())
                returnVal = Math.Abs(compGeometryAttr.mMaxPointInHeelFwd_X -  compGeometryAttr.mMaxPointInHeelAft_X);

            return returnVal;
        }

        /// <summary>
        /// Breadth version of the sloshing getters, with its own fallback and the same division by
        /// 1000.
        /// </summary>
        public static double GetCSISCompartmentSloshingBreadth(CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0;

            double returnVal = 0;
            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];
                if (!crtGeometryAttr.IsmSloshingBreadthNull())
                    returnVal = crtGeometryAttr.mSloshingBreadth;

                if (returnVal <= 0)
                    returnVal = GetDefaultSloshingBreadthIfNotSpecified(crtGeometryAttr);
            }
            return returnVal / 1000.0;
        }

        /// <summary>
        /// Returns the starboard sloshing breadth. The default is the full sloshing breadth.
        /// </summary>
        /// <param name="csisComp"></param>
        /// <returns></returns>
        public static double GetCSISCompartmentSloshingBreadthSb(CompAndLoadsDS.CCompartment csisComp)
        {
            // The starboard breadth falls back to the same default as the full breadth.
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0;

            double returnVal = 0;
            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];
                if (!crtGeometryAttr.IsmSloshingBreadthSbNull())
                    returnVal = crtGeometryAttr.mSloshingBreadthSb;

                if (returnVal <= 0)
                    returnVal = GetDefaultSloshingBreadthIfNotSpecified(crtGeometryAttr);
            }

            return returnVal /1000.0;
        }

        /// <summary>
        /// Returns the port sloshing breadth. The default is the full sloshing breadth.
        /// </summary>
        /// <param name="csisComp"></param>
        /// <returns></returns>
        public static double GetCSISCompartmentSloshingBreadthPo(CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0;

            double returnVal = 0;
            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];
                if (!crtGeometryAttr.IsmSloshingBreadthPoNull())
                    returnVal = crtGeometryAttr.mSloshingBreadthPo;

                if (returnVal <= 0)
                    returnVal = GetDefaultSloshingBreadthIfNotSpecified(crtGeometryAttr);
            }

            return returnVal / 1000.0;
        }

        /// <summary>
        /// Fallback: the tank breadth when positive. Otherwise port Y is the larger of the aft and
        /// forward port points, and starboard Y the smaller of the two starboard points, each
        /// starting at 0 when its aft value is null.
        /// </summary>
        private static double GetDefaultSloshingBreadthIfNotSpecified(CompAndLoadsDS.CCompGeometryAttr compGeometryAttr)
        {
            double returnVal = 0;

            if (!compGeometryAttr.IsmTankBreadthNull() && compGeometryAttr.mTankBreadth > 0)
                returnVal = compGeometryAttr.mTankBreadth;
            else
            {
                double po = 0;
                double sb = 0;

                if (!compGeometryAttr.IsmMaxPointInHeelPort_YNull())
                    po = compGeometryAttr.mMaxPointInHeelPort_Y;
                if (!compGeometryAttr.IsmMaxPointInHeelSB_YNull())
                    sb = compGeometryAttr.mMaxPointInHeelSB_Y;

                // Example: port values 8000 and 9000 with starboard values -8000 and -7000 give
                // |9000 - (-8000)| = 17000, which the caller returns as 17.
                if (!compGeometryAttr.IsmMaxPointInHeelPortFwd_YNull() && 
                    (compGeometryAttr.mMaxPointInHeelPortFwd_Y > po))
                    po = compGeometryAttr.mMaxPointInHeelPortFwd_Y;
                if (!compGeometryAttr.IsmMaxPointInHeelSBFwd_YNull() &&
                    (compGeometryAttr.mMaxPointInHeelSBFwd_Y < sb))
                    sb = compGeometryAttr.mMaxPointInHeelSBFwd_Y;

                returnVal = Math.Abs(po - sb);
            }

            return returnVal;
        }

        /// <summary>
        /// Filling height for sloshing divided by 1000.
        /// </summary>
        public static double GetCSISCompartmentFillingHeightSloshing(CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0;

            double returnVal = 0;
            CompAndLoadsDS.CCompAttr[] attrRows = null;

            attrRows = csisComp.GetCCompAttrRows();
            if ((attrRows != null) && (attrRows.Length != 0))
            {
                if (!attrRows[0].IsmFillingHeightSloshingNull())
                    returnVal = attrRows[0].mFillingHeightSloshing;
            }

            return returnVal / 1000.0;
        }

        /// <summary>
        /// Stored multiplied by 1000 and rounded to whole units; JoinCompartments passes 70% of the
        /// top Z.
        /// </summary>
        public static void SetCSISCompartmentFillingHeightSloshing(CompAndLoadsDS.CCompartment csisComp, double fillingHeight)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return;

            CompAndLoadsDS.CCompAttr[] attrRows = null;

            attrRows = csisComp.GetCCompAttrRows();
            if ((attrRows != null) && (attrRows.Length != 0))
            {
                attrRows[0].mFillingHeightSloshing = Math.Round(fillingHeight * 1000.0, 0, MidpointRounding.AwayFromZero);
            }
        }

        /// <summary>
        /// Density is stored and returned without scaling.
        /// </summary>
        public static double GetCSISCompartmentDensitySloshing(CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0;

            double returnVal = 0;
            CompAndLoadsDS.CCompAttr[] attrRows = null;

            attrRows = csisComp.GetCCompAttrRows();
            if ((attrRows != null) && (attrRows.Length != 0))
            {
                if (!attrRows[0].IsmDensitySloshingNull())
                    returnVal = attrRows[0].mDensitySloshing;
            }

            return returnVal;
        }

        public static void SetCSISCompartmentDensitySloshing(CompAndLoadsDS.CCompartment csisComp, double density)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return;

            CompAndLoadsDS.CCompAttr[] attrRows = null;

            attrRows = csisComp.GetCCompAttrRows();
            if ((attrRows != null) && (attrRows.Length != 0))
            {
                attrRows[0].mDensitySloshing = density;
            }
        }

        /// <summary>
        /// Number of floors from the geometry row, or 0 when missing.
        /// </summary>
        public static int GetCSISCompartmentNumberOfFloors(CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0;

            int returnVal = 0;
            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];
                if (!crtGeometryAttr.IsmNumberOfFloorsNull())
                    returnVal = crtGeometryAttr.mNumberOfFloors;
            }

            return returnVal;
        }

        /// <summary>
        /// Returned as stored, without the division by 1000 that the sloshing and hatch getters
        /// apply.
        /// </summary>
        public static double GetCSISCompartmentFloorSpacing(CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0;

            double returnVal = 0;
            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];
                if (!crtGeometryAttr.IsmDistanceBetweenFloorsNull())
                    returnVal = crtGeometryAttr.mDistanceBetweenFloors;
            }

            return returnVal;
        }

        /// <summary>
        /// Wash bulkhead count, or 0 when missing.
        /// </summary>
        public static int GetCSISCompartmentNumberOfWashBulkheads(CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0;

            int returnVal = 0;

            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];
                if (!crtGeometryAttr.IsmNumberOfWashBulkheadsNull())
                    returnVal = crtGeometryAttr.mNumberOfWashBulkheads;
            }

            return returnVal;
        }

        /// <summary>
        /// Net shear area, returned as stored; the transverse and moment-of-inertia getters below
        /// follow the same pattern.
        /// </summary>
        public static double GetCSISCompartmentNetShearAreaWashBulkhead(
            CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0;

            double returnVal = 0;
            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];
                if (!crtGeometryAttr.IsmNetShearAreaWashBulkheadNull())
                    returnVal = crtGeometryAttr.mNetShearAreaWashBulkhead;
            }

            return returnVal;
        }

        public static double GetCSISCompartmentNetShearAreaTransversePSM(
            CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0;

            double returnVal = 0;
            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];
                if (!crtGeometryAttr.IsmNetShearAreaTransversePSMNull())
                    returnVal = crtGeometryAttr.mNetShearAreaTransversePSM;
            }

            return returnVal;
        }

        public static double GetCSISCompartmentNetMomentOfInertiaTransversePSM(
            CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0;

            double returnVal = 0;
            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];
                if (!crtGeometryAttr.IsmNetMomentOfInertiaPSMNull())
                    returnVal = crtGeometryAttr.mNetMomentOfInertiaPSM;
            }

            return returnVal;
        }

        public static double GetCSISCompartmentMeanSpanTransversePSM(
            CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0;

            double returnVal = 0;

            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];
                if (!crtGeometryAttr.IsmMeanSpanTransversePSMNull())
                    returnVal = crtGeometryAttr.mMeanSpanTransversePSM;
            }

            return returnVal;
        }

        /// <summary>
        /// Longitudinal girder count, or 0 when missing.
        /// </summary>
        public static int GetCSISCompartmentNumberOfLongitudinalGirders(
            CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0;

            int returnVal = 0;
            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];
                if (!crtGeometryAttr.IsmNumberOfLongitudinalGirdersNull())
                    returnVal = crtGeometryAttr.mNumberOfLongitudinalGirders;
            }

            return returnVal;
        }

        public static double GetCSISCompartmentMeanBreadthCargoHold(
            CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0;

            double returnVal = 0;
            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];
                if (!crtGeometryAttr.IsmMeanBreadthOfCargoHoldNull())
                    returnVal = crtGeometryAttr.mMeanBreadthOfCargoHold;
            }

            return returnVal;
        }

        /// <summary>
        /// The Tmin and Tmax values are returned as stored, or 0 when missing.
        /// </summary>
        public static double GetCSISCompartmentTminFullSea(CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0;

            double returnVal = 0;
            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];
                if (!crtGeometryAttr.IsmTminFullSeaNull())
                    returnVal = crtGeometryAttr.mTminFullSea;
            }

            return returnVal;
        }

        public static double GetCSISCompartmentTmaxEmptySea(CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0;

            double returnVal = 0;
            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];
                if (!crtGeometryAttr.IsmTmaxEmptySeaNull())
                    returnVal = crtGeometryAttr.mTmaxEmptySea;
            }

            return returnVal;
        }

        public static double GetCSISCompartmentTminFullHar(CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0;

            double returnVal = 0;
            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];
                if (!crtGeometryAttr.IsmTminFullHarNull())
                    returnVal = crtGeometryAttr.mTminFullHar;
            }

            return returnVal;
        }

        public static double GetCSISCompartmentTmaxEmptyHar(CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return 0;

            double returnVal = 0;
            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];
                if (!crtGeometryAttr.IsmTmaxEmptyHarNull())
                    returnVal = crtGeometryAttr.mTmaxEmptyHar;
            }

            return returnVal;
        }

        /// <summary>
        /// Reads the hopper and hold dimensions and reports whether they describe a usable
        /// geometry.
        /// </summary>
        public static bool GetCSISCompartmentHopperGeometry(
            CompAndLoadsDS.CCompartment csisComp,
            out double yHopperBot,
            out double zHopperBot,
            out double yHopperTop,
            out double zHopperTop,
            out double breadthOfHoldBH,
            out double lengthOfFlatIBl0,
            out double lengthOfHoldlH
            )
        {
            // Every output starts at 0, so callers get zeros whenever the method returns early.
            yHopperBot = 0.0;
            zHopperBot = 0.0;
            yHopperTop = 0.0;
            zHopperTop = 0.0;
            breadthOfHoldBH = 0.0;
            lengthOfFlatIBl0 = 0.0;
            lengthOfHoldlH = 0.0;

            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return false;

            bool returnVal = false;
            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];
                // The four hopper coordinates are read only when all are set. The result is true
                // only if zHopperBot, yHopperTop and zHopperTop are positive; yHopperBot may be 0
                // or negative.
                if (!crtGeometryAttr.IsmYHopperBotNull() &&
                    !crtGeometryAttr.IsmZHopperBotNull() &&
                    !crtGeometryAttr.IsmYHopperTopNull() &&
                    !crtGeometryAttr.IsmZHopperTopNull())
                {
                    yHopperBot = crtGeometryAttr.mYHopperBot;
                    zHopperBot = crtGeometryAttr.mZHopperBot;
                    yHopperTop = crtGeometryAttr.mYHopperTop;
                    zHopperTop = crtGeometryAttr.mZHopperTop;

                    returnVal = (zHopperBot > 0) && (yHopperTop > 0) && (zHopperTop > 0);
                }

                // The hold dimensions can keep a true result but never create one, since each must
                // be 0 or more. If any is missing they stay 0 and the hopper result stands.
                if (!crtGeometryAttr.IsmBreadthOfHoldBHNull() &&
                    !crtGeometryAttr.IsmLengthOfFlatIBl0Null() &&
                    !crtGeometryAttr.IsmLengthOfHoldlHNull())
                {
                    breadthOfHoldBH = crtGeometryAttr.mBreadthOfHoldBH;
                    lengthOfFlatIBl0 = crtGeometryAttr.mLengthOfFlatIBl0;
                    lengthOfHoldlH = crtGeometryAttr.mLengthOfHoldlH;

                    returnVal = returnVal && (breadthOfHoldBH >= 0) &&
                        (lengthOfFlatIBl0 >= 0) && (lengthOfHoldlH >= 0);
                }
                else
                {
                    breadthOfHoldBH = 0;
                    lengthOfFlatIBl0 = 0;
                    lengthOfHoldlH = 0;
                }
            }

            return returnVal;
        }

        /// <summary>
        /// True only when BH, l0 and lH are all set and greater than 1.
        /// </summary>
        public static bool GetCSISCompartmentShearForceCorrrectionGeometry(
           CompAndLoadsDS.CCompartment csisComp,
            out double breadthOfFlatIBb0,
            out double breadthOfHoldBH,
            out double lengthOfFlatIBl0,
            out double lengthOfHoldlH
            )
        {
            breadthOfFlatIBb0 = 0.0;
            breadthOfHoldBH = 0.0;
            lengthOfFlatIBl0 = 0.0;
            lengthOfHoldlH = 0.0;

            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return false;

            bool returnVal = false;
            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];

                if (!crtGeometryAttr.IsmBreadthOfHoldBHNull() &&
                    !crtGeometryAttr.IsmLengthOfFlatIBl0Null() &&
                    !crtGeometryAttr.IsmLengthOfHoldlHNull())
                {
                    breadthOfHoldBH = crtGeometryAttr.mBreadthOfHoldBH;
                    lengthOfFlatIBl0 = crtGeometryAttr.mLengthOfFlatIBl0;
                    lengthOfHoldlH = crtGeometryAttr.mLengthOfHoldlH;

                    returnVal = (breadthOfHoldBH > 1) && 
                        (lengthOfFlatIBl0 > 1) && (lengthOfHoldlH > 1);

                    // When mYHopperBot is set, b0 is twice its value and must also exceed 1;
                    // mYHopperBot 0.4 gives b0 0.8 and a false result. When it is not set, b0
                    // stays 0 and the other three values decide.
                    if (returnVal && !crtGeometryAttr.IsmYHopperBotNull())
                    {
                        breadthOfFlatIBb0 = crtGeometryAttr.mYHopperBot * 2;
                        returnVal = breadthOfFlatIBb0 > 1;
                    }
                }
            }

            return returnVal;
        }
        /// <summary>
        /// Writes all seven values unscaled into an existing geometry row.
        /// </summary>
        public static void SetCSISCompartmentHopperGeometry(
            CompAndLoadsDS.CCompartment csisComp,
            double yHopperBot,
            double zHopperBot,
            double yHopperTop,
            double zHopperTop,
            double breadthOfHoldBH,
            double lengthOfFlatIBl0,
            double lengthOfHoldlH
            )
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return;

            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];
                crtGeometryAttr.mYHopperBot = yHopperBot;
                crtGeometryAttr.mZHopperBot = zHopperBot;
                crtGeometryAttr.mYHopperTop = yHopperTop;
                crtGeometryAttr.mZHopperTop = zHopperTop;
                crtGeometryAttr.mBreadthOfHoldBH = breadthOfHoldBH;
                crtGeometryAttr.mLengthOfFlatIBl0 = lengthOfFlatIBl0;
                crtGeometryAttr.mLengthOfHoldlH = lengthOfHoldlH;
            }
        }

        /// <summary>
        /// Reads the top side tank points and reports whether the six main values are usable.
        /// </summary>
        public static bool GetCSISCompartmentTopSideTankGeometry(
            CompAndLoadsDS.CCompartment csisComp,
            out double yTopSideBottomOuter,
            out double zTopSideBottomOuter,
            out double yTopSideBottomFlatInner,
            out double zTopSideBottomFlatInner,
            out double yTopSideBottomInner,
            out double zTopSideBottomInner,
            out double yTopSideTopInner,
            out double zTopSideTopInner
            )
        {
            // Every output starts at 0 for the early returns.
            yTopSideBottomOuter = 0;
            zTopSideBottomOuter = 0;
            yTopSideBottomFlatInner = 0;
            zTopSideBottomFlatInner = 0;
            yTopSideBottomInner = 0;
            zTopSideBottomInner = 0;
            yTopSideTopInner = 0;
            zTopSideTopInner = 0;

            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return false;

            bool returnVal = false;
            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];
                if (!crtGeometryAttr.IsmYTopSideBottomOuterNull() &&
                    !crtGeometryAttr.IsmZTopSideBottomOuterNull() &&
                    !crtGeometryAttr.IsmYTopSideBottomInnerNull() &&
                    !crtGeometryAttr.IsmZTopSideBottomInnerNull() &&
                    !crtGeometryAttr.IsmYTopSideTopInnerNull() &&
                    !crtGeometryAttr.IsmZTopSideTopInnerNull())
                {
                    // backwards compatibility
                    yTopSideBottomOuter = yTopSideBottomFlatInner = crtGeometryAttr.mYTopSideBottomOuter;
                    zTopSideBottomOuter = zTopSideBottomFlatInner = crtGeometryAttr.mZTopSideBottomOuter;
                    yTopSideBottomInner = crtGeometryAttr.mYTopSideBottomInner;
                    zTopSideBottomInner = crtGeometryAttr.mZTopSideBottomInner;
                    yTopSideTopInner = crtGeometryAttr.mYTopSideTopInner;
                    zTopSideTopInner = crtGeometryAttr.mZTopSideTopInner;

                    // True only when all six values are positive; the flat inner point plays no
                    // part in the result.
                    returnVal = (yTopSideBottomOuter > 0) && (zTopSideBottomOuter > 0) && 
                        (yTopSideBottomInner > 0) && (zTopSideBottomInner > 0) && 
                        (yTopSideTopInner > 0) && (zTopSideTopInner > 0);
                }

                // When both of its columns are set, the flat inner point replaces the copy of the
                // bottom outer point.
                if (!crtGeometryAttr.IsmYTopSideBottomFlatInnerNull() &&
                    !crtGeometryAttr.IsmZTopSideBottomFlatInnerNull())
                {
                    yTopSideBottomFlatInner = crtGeometryAttr.mYTopSideBottomFlatInner;
                    zTopSideBottomFlatInner = crtGeometryAttr.mZTopSideBottomFlatInner;
                }
            }

            return returnVal;
        }

        /// <summary>
        /// Writes all eight values unscaled into an existing geometry row.
        /// </summary>
        public static void SetCSISCompartmentTopSideTankGeometry(
            CompAndLoadsDS.CCompartment csisComp,
            double yTopSideBottomOuter,
            double zTopSideBottomOuter,
            double yTopSideBottomFlatInner,
            double zTopSideBottomFlatInner,
            double yTopSideBottomInner,
            double zTopSideBottomInner,
            double yTopSideTopInner,
            double zTopSideTopInner
            )
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return;

            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];
                crtGeometryAttr.mYTopSideBottomOuter = yTopSideBottomOuter;
                crtGeometryAttr.mZTopSideBottomOuter = zTopSideBottomOuter;
                crtGeometryAttr.mYTopSideBottomFlatInner = yTopSideBottomFlatInner;
                crtGeometryAttr.mZTopSideBottomFlatInner = zTopSideBottomFlatInner;
                crtGeometryAttr.mYTopSideBottomInner = yTopSideBottomInner;
                crtGeometryAttr.mZTopSideBottomInner = zTopSideBottomInner;
                crtGeometryAttr.mYTopSideTopInner = yTopSideTopInner;
                crtGeometryAttr.mZTopSideTopInner = zTopSideTopInner;
            }
        }

        /// <summary>
        /// Returns the sentinel -9.999e100 when the compartment, its geometry row or the value is
        /// missing, so callers can tell an unset position from 0.
        /// </summary>
        public static double GetCSISCompartmentCSPosClosestToMidShip(
            CompAndLoadsDS.CCompartment csisComp)
        {
            double returnPos = -9.999e100;
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return returnPos;

            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];
                if (!crtGeometryAttr.IsmCSPosClosestToMidShipNull())
                    returnPos = crtGeometryAttr.mCSPosClosestToMidShip;
            }

            return returnPos;
        }

        /// <summary>
        /// Same sentinel rule for the mid-length position.
        /// </summary>
        public static double GetCSISCompartmentCSPosClosestToMidLength(
            CompAndLoadsDS.CCompartment csisComp)
        {
            double returnPos = -9.999e100;
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return returnPos;

            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];
                if (!crtGeometryAttr.IsmCSPosClosestToMidLengthNull())
                    returnPos = crtGeometryAttr.mCSPosClosestToMidLength;
            }

            return returnPos;
        }

        /// <summary>
        /// Writes the position unscaled into an existing geometry row.
        /// </summary>
        public static void SetCSISCompartmentCSPosClosestToMidShip(
            CompAndLoadsDS.CCompartment csisComp, double pos)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return;

            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];
                crtGeometryAttr.mCSPosClosestToMidShip = pos;
            }
        }

        public static void SetCSISCompartmentCSPosClosestToMidLength(
            CompAndLoadsDS.CCompartment csisComp, double pos)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return;

            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];
                crtGeometryAttr.mCSPosClosestToMidLength = pos;
            }
        }

        /// <summary>
        /// Cellular flag, false when null or missing.
        /// </summary>
        public static bool GetCSISCompartmentIsCellular(
            CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return false;

            bool returnVal = false;
            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];
                if (!crtGeometryAttr.IsmIsCellularNull())
                    returnVal = crtGeometryAttr.mIsCellular;
            }

            return returnVal;
        }

        public static void SetCSISCompartmentIsCellular(CompAndLoadsDS.CCompartment csisComp, bool isCellular)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return;

            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                geomAttrRows[0].mIsCellular = isCellular;
            }
        }

        /// <summary>
        /// No-boundary-to-sea flag, false when null or missing.
        /// </summary>
        public static bool GetCSISCompartmentNoBoundaryToSea(
            CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return false;

            bool returnVal = false;
            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                CompAndLoadsDS.CCompGeometryAttr crtGeometryAttr = geomAttrRows[0];
                if (!crtGeometryAttr.IsmNoBoundaryToSeaNull())
                    returnVal = crtGeometryAttr.mNoBoundaryToSea;
            }

            return returnVal;
        }

        public static void SetCSISCompartmentNoBoundaryToSea(CompAndLoadsDS.CCompartment csisComp, bool noBoundaryToSea)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return;

            CompAndLoadsDS.CCompGeometryAttr[] geomAttrRows = null;

            geomAttrRows = csisComp.GetCCompGeometryAttrRows();
            if ((geomAttrRows != null) && (geomAttrRows.Length != 0))
            {
                geomAttrRows[0].mNoBoundaryToSea = noBoundaryToSea;
            }
        }

        /// <summary>
        /// Maps a MELVENIX category code to a CSR type code. Codes without a case, and those listed
        /// explicitly under 0, give 0. This is not the inverse of
        /// GetMELVENIXCompartmentTypeFromCSRType: 10 maps to CSR 2, but CSR 2 maps back to 9.
        /// </summary>
        public static int GetCSRCompartmentTypeFromMELVENIXType(int melvenixType)
        {
            int csrType = 0;

            // Only set if there is a unique mapping, since most cargo
            // tanks can either be cargo hold or double bottom.
            switch (melvenixType)
            {
                case 9:
                case 10:
                case 18:
                    csrType = 2;
                    break;

                case 8:
                    csrType = 12;
                    break;

                case 1:
                case 2:
                case 3:
                    csrType = 3;
                    break;

                case 4:
                case 5:
                case 6:
                case 12:
                case 13:
                    csrType = 1;
                    break;

                case 101:
                case 103:
                    csrType = 7;
                    break;

                case 21:
                    csrType = 5;
                    break;

                case 19:
                case 20:
                    csrType = 4;
                    break;

                case 14:
                case 15:
                case 16:
                case 17:
                    csrType = 6;
                    break;

                case 22:
                    csrType = 9;
                    break;

                case 100:
                    csrType = 6;
                    break;

                case 104:
                    csrType = 8;
                    break;

                case 105:
                    csrType = 10;
                    break;

                case 7:
                case 11:
                case 23:
                case 102:
                    csrType = 0;
                    break;
            }

            return csrType;
        }

        /// <summary>
        /// Converts CSR Compartment Type to MELVENIX Compartment Type
        /// </summary>
        /// <param name="csrType">CSR Compartment Type</param>
        /// <returns></returns>
        public static int GetMELVENIXCompartmentTypeFromCSRType(int csrType)
        {
            // Maps a CSR type code to a MELVENIX code, and unlisted codes give 0. Several CSR
            // codes share a target; for example, 7, 13, 14 and 21 all give 101.
            int melvenixType = 0;
            switch (csrType)
            {
                case 1:
                    melvenixType = 12;
                    break;

                case 2:
                    melvenixType = 9;
                    break;

                case 7:
                    melvenixType = 101;
                    break;

                case 5:
                    melvenixType = 21;
                    break;

                case 4:
                    melvenixType = 19;
                    break;

                case 9:
                    melvenixType = 22;
                    break;

                case 3:
                    melvenixType = 3;
                    break;

                case 8:
                    melvenixType = 104;
                    break;

                case 6:
                    melvenixType = 100;
                    break;

                case 10:
                    melvenixType = 105;
                    break;

                case 12:
                    melvenixType = 8;
                    break;

                case 13:
                case 14:
                    melvenixType = 101;
                    break;

                case 15:
                case 16:
                case 17:
                case 18:
                case 19:
                    melvenixType = 3;
                    break;

                case 20:
                    melvenixType = 8;
                    break;

                case 21:
                    melvenixType = 101;
                    break;
            }

            return melvenixType;
        }

        /// <summary>
        /// Decides whether automatic updates may overwrite a column, using the per-column flags in
        /// mProgramAllowedToUpdate; a column with no saved flag is allowed. With
        /// "mVolume,0;mCompXcog,1", mVolume is refused, while mCompXcog and mTankLength are both
        /// allowed.
        /// </summary>
        public static bool GetIfProgramAllowedToUpdateColumn(DataRow csisComp, string columnName)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return false;

            // allowing if there is no data in the flag. That would happen only for old models loaded (compatibility) or for comp reconstructed for visualiation in another dataset
            if (csisComp.IsNull("mProgramAllowedToUpdate"))
                return true;

            // The dictionary is rebuilt from the stored text on every call, so repeated checks on
            // one row parse the text repeatedly.
            bool allowed;
            var dict = GetAllowedUpdateData(csisComp);

            if (!dict.TryGetValue(columnName, out allowed))
                allowed = true; // if nothing saved, we will allow the update

            return allowed;
        }

        /// <summary>
        /// Replaces any earlier flag for the column and writes the whole set back as text. When the
        /// row's flag column is null, the first call stores only this entry, and other columns
        /// still default to allowed.
        /// </summary>
        public static void SetIfProgramAllowedToUpdateColumn(DataRow csisComp, string columnName, bool updateAllowed)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return;

            var dict = GetAllowedUpdateData(csisComp);

            if (dict.ContainsKey(columnName))
                dict.Remove(columnName);

            dict.Add(columnName, updateAllowed);

            SetAllowedUpdateData(csisComp, dict);
        }

        /// <summary>
        /// Parses "name,1;name,0" text into a dictionary. Any value other than "1" reads as false.
        /// </summary>
        private static Dictionary<string, bool> GetAllowedUpdateData(DataRow csisComp)
        {
            var dict = new Dictionary<string, bool>();

            if (csisComp != null && !csisComp.IsNull("mProgramAllowedToUpdate") &&
                !string.IsNullOrEmpty(csisComp["mProgramAllowedToUpdate"].ToString()))
            {
                var text = csisComp["mProgramAllowedToUpdate"].ToString();
                // array will have pairs of column name and a comma followed by 1 or 0
                var flags = text.Split(';');
                // we will create a dictionary to easy access the data
                foreach (var crtFlag in flags)
                {
                    var statusArray = crtFlag.Split(',');
                    // Entries that do not split into exactly two parts, such as an empty piece
                    // left by ";;", are skipped.
                    if(statusArray.Length == 2)
                        dict.Add(statusArray[0], statusArray[1] == "1");
                }
            }

            return dict;
        }

        /// <summary>
        /// Writes the dictionary back in the same text form; {mVolume: false, mDpDyn: true} becomes
        /// "mVolume,0;mDpDyn,1" in enumeration order.
        /// </summary>
        private static void SetAllowedUpdateData(DataRow csisComp, Dictionary<string, bool> dict)
        {
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return;

            if (dict == null)
                return;

            string dataString = "";
            foreach (var pair in dict)
            {
                if (dataString.Length > 0)
                    dataString += ";";
                dataString += pair.Key + ",";
                if (pair.Value)
                    dataString += "1";
                else
                    dataString += "0";
            }

            csisComp["mProgramAllowedToUpdate"] = dataString;
        }

        /// <summary>
        /// Order of checking:
        ///   - bounding boxes must mirror each other exactly (same user-defined state)
        ///   - then check if they have a user defined point in it that match (passed name is used to make sure the better match is chosen)
        ///   - then check the name similarity assuming they use the same mirroring scheme
        ///   - then take the first mirrored one 
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="csisComp"></param>
        /// <returns></returns>
        public static CompAndLoadsDS.CCompartment GetMirroredCSISCompartment(CompAndLoadsDS ds, 
            CompAndLoadsDS.CCompartment csisComp)
        {
            // A null dataset or a missing compartment gives null.
            if (ds == null)
                return null;

            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
                return null;

            // Only compartments with the same user-defined state can be mirrors; a null flag
            // counts as not user defined.
            bool origUserDefined = false;
            if (!csisComp.IsmDataFromUserNull() && csisComp.mDataFromUser)
                origUserDefined = true;

            double orig_xmin = 0;
            double orig_ymin = 0;
            double orig_zmin = 0;
            double orig_xmax = 0;
            double orig_ymax = 0;
            double orig_zmax = 0;
            CompartmentsDSF.GetCSISCompartmentBoundingBox(csisComp, ref orig_xmin, ref orig_ymin, ref orig_zmin,
                ref orig_xmax, ref orig_ymax, ref orig_zmax);

            // A box centred on Y = 0, meaning ymin + ymax within 0.001 of 0, is its own mirror
            // image, so null is returned; Y from -5 to 5 is such a case.
            if (Math.Abs(orig_ymin + orig_ymax) < 0.001)
                return null;

            List<CompAndLoadsDS.CCompartment> mirrored = new List<CompAndLoadsDS.CCompartment>();
            foreach (CompAndLoadsDS.CCompartment ccomp in ds.CCompartmentTable.Select())
            {
                // Reference comparison skips the compartment itself.
                if (ccomp == csisComp)
                    continue;

                bool crtUserDefined = false;
                if (!ccomp.IsmDataFromUserNull() && ccomp.mDataFromUser)
                    crtUserDefined = true;

                if (crtUserDefined == origUserDefined)
                {
                    double xmin = 0;
                    double ymin = 0;
                    double zmin = 0;
                    double xmax = 0;
                    double ymax = 0;
                    double zmax = 0;
                    CompartmentsDSF.GetCSISCompartmentBoundingBox(ccomp, ref xmin, ref ymin, ref zmin,
                        ref xmax, ref ymax, ref zmax);

                    // if they mirror each other their ymin are the same and the ymax's are opposite.
                    // if having different mirroring options per frame, this won't work anymore ...
                    if ((Math.Abs(orig_xmin - xmin) < .001) &&
                        (Math.Abs(orig_ymin + ymax) < .001) &&
                        (Math.Abs(orig_zmin - zmin) < .001) &&
                        (Math.Abs(orig_zmax - zmax) < .001) &&
                        (Math.Abs(orig_ymax + ymin) < .001) &&
                        (Math.Abs(orig_xmax - xmax) < .001))
                    {
                        // Example: an original Y range of 2 to 8 matches a candidate with Y range
                        // -8 to -2, provided the X and Z ranges are equal within 0.001.
                        mirrored.Add(ccomp);
                    }
                }
            }

            // try to pick points in the compartments and see if the indicated compartments are left ones
            // the goal is to pick the parent one for compartments that are already joined
            if(mirrored.Count > 1)
            {
                // With several candidates, each fully set point of the original is mirrored by
                // negating Y and looked up in the dataset. The compartments found, other than the
                // original, are each collected once.
                CompAndLoadsDS.CPointInTank[] points = csisComp.GetCPointInTankRows();
                List<CompAndLoadsDS.CCompartment> mirrorPoints = new List<CompAndLoadsDS.CCompartment>();
                foreach(var p in points)
                {
                    if (!p.IsmXNull() && !p.IsmYNull() && !p.IsmZNull())
                    {
                        // The point's own name is passed so that, when several compartments hold a
                        // point at the mirrored spot, one with a point of the same name is
                        // preferred.
                        CompAndLoadsDS.CCompartment crtComp = CompartmentsDSF.GetCompartmentByPointInTank(ds, p.mX, -p.mY, p.mZ,
                            p.IsmNameNull() ? "" : p.mName);
                        if (crtComp != null && crtComp != csisComp && !mirrorPoints.Contains(crtComp))
                        {
                            // point must be defined exactly (regardless of name) or the point name must be also available in the left compartment
                            if(p.IsmNameNull() || GetPointInTank(crtComp, p.mName).Any())
                                mirrorPoints.Add(crtComp);
                        }
                    }
                }
                // A single compartment found through points is returned if it is also a box
                // mirror; otherwise the search moves on to names.
                if (mirrorPoints.Count == 1) // only one point found, which is supposed to be unique in the whole compartment
                {
                    if (mirrored.Contains(mirrorPoints[0]))
                        return mirrorPoints[0];
                }
                else if(mirrorPoints.Count > 0) // just look for those where the mirrored points can be found
                {
                    // With several point matches, a unique box mirror among them wins; an empty or
                    // ambiguous intersection moves on to names.
                    var intersection = mirrored.Intersect(mirrorPoints);
                    if (intersection.Count() == 1)
                        return intersection.First();
                }

                // if there are still more possible compartments, check the name
                {
                    // Name fallback: the candidate whose name shares the longest leading run of
                    // characters with the original's name wins, and on equal length the earlier
                    // candidate stays. If no name shares even one leading character, the first box
                    // mirror is returned below.
                    int maxCommon = 0;
                    CompAndLoadsDS.CCompartment bestMatchingName = null;
                    if (!csisComp.IsmNameNull())
                    {
                        foreach (var c in mirrored)
                        {
                            if(!c.IsmNameNull())
                            {
                                int common = NumberOfSameCharacters(csisComp.mName, c.mName);
                                if (common > maxCommon)
                                {
                                    maxCommon = common;
                                    bestMatchingName = c;
                                }
                            }
                        }
                        
                        if (bestMatchingName != null)
                            return bestMatchingName;
                    }
                }
            }


            // Reached with a single candidate, or when the point and name checks settled nothing;
            // the first box mirror in table order is returned.
            if (mirrored.Count > 0)
                return mirrored.FirstOrDefault();

            return null;
        }

        /// <summary>
        /// Counts how many common characters are on the left of the 2 strings. The extra characters of the longer string are ignored.
        /// </summary>
        /// <param name="s1"></param>
        /// <param name="s2"></param>
        /// <returns></returns>
        private static int NumberOfSameCharacters(string s1, string s2)
        {
            // Returns -1 for a null string, which never beats the caller's starting maximum of 0.
            if (s1 == null || s2 == null)
                return -1;

            int i = 0;
            for (; i < s1.Length && i < s2.Length; i++)
            {
                if (s1[i] != s2[i])
                    break;
            }

            // Returns the length of the common prefix; "ABC1P" and "ABC1S" give 4, and "X" and "Y"
            // give 0.
            return i;
        }

        /// <summary>
        /// Looks the compartment up by its integer key and then searches for its mirror; a missing
        /// id gives null.
        /// </summary>
        public static CompAndLoadsDS.CCompartment GetMirroredCSISCompartment(
            CompAndLoadsDS ds, int id)
        {
            if (ds == null)
                return null;

            CompAndLoadsDS.CCompartment csisComp = GetCompartmentByCCompartment_Id(ds, id);

            return GetMirroredCSISCompartment(ds, csisComp);
        }

        /// <summary>
        /// Sets the side letter at the end of a name from the sign of the Y centre: a negative Y
        /// ends in S, a zero or positive Y ends in P, and lowercase stays lowercase. "T12P" with cy
        /// = -3 gives "T12S", "T12s" with cy = 3 gives "T12p", and "T12" with cy = 3 gives "T12P".
        /// </summary>
        public static string MirrorCompartmentName(string name, double cy)
        {
            // put a P or S at the end of the name of this compartment
            string newname = name;
            if (cy < 0)
            {
                if (newname.EndsWith("P"))
                {
                    newname = newname.Substring(0, newname.Length - 1);
                    newname += "S";
                }
                else if (newname.EndsWith("p"))
                {
                    newname = newname.Substring(0, newname.Length - 1);
                    newname += "s";
                }
                else
                {
                    newname += "S";
                }
            }
            else
            {
                if (newname.EndsWith("S"))
                {
                    newname = newname.Substring(0, newname.Length - 1);
                    newname += "P";
                }
                else if (newname.EndsWith("s"))
                {
                    newname = newname.Substring(0, newname.Length - 1);
                    newname += "p";
                }
                else
                {
                    newname += "P";
                }
            }

            return newname;
        }

        /// <summary>
        /// Joining needs at least two compartments, all 2D or all 3D. The reason for a refusal goes
        /// into whyNot, which is empty on success.
        /// </summary>
        public static bool CanJoinCompartments(System.Collections.ArrayList selectedCompartments, bool isSymetricModel, out string whyNot)
        {
            if (selectedCompartments.Count < 2)
            {
                whyNot = "Can't join less than two compartments";
                return false;
            }

            // The first compartment's Is3DCompartment value is the reference that every other
            // selection must match.
            bool isThreeD = ((CompAndLoadsDS.CCompartment)selectedCompartments[0]).Is3DCompartment;
            for (int i = 1; i < selectedCompartments.Count; i++)
            {
                if (isThreeD != ((CompAndLoadsDS.CCompartment)selectedCompartments[i]).Is3DCompartment)
                {
                    whyNot = "Can't join 2D and 3D compartments";
                    return false;
                }
            }

            whyNot = string.Empty;
            return true;
        }

        /// <summary>
        /// Creates a new compartment that stands for the selected ones; the selections become its
        /// children through mCompParentC_OID. It gets their combined box, volume-weighted centre of
        /// gravity, largest overpumping pressure and shared category, and the loads of the
        /// selections are then deleted. Null inputs, an empty compartment table, fewer than two
        /// selections or a 2D/3D mix make it return without change.
        /// </summary>
        public static void JoinCompartments(CompAndLoadsDS ds,
                 CsisFrameTable frameTable,
                 System.Collections.ArrayList selectedCompartments,
                 double D,
                 string name)
        {
            if (ds == null)
                return;

            if (frameTable == null)
                return;

            if (ds.CCompartmentTable.Rows.Count <= 0)
                return;

            if (selectedCompartments.Count < 2)
                return;

            bool isThreeD = ((CompAndLoadsDS.CCompartment)selectedCompartments[0]).Is3DCompartment;
            for (int i = 1; i < selectedCompartments.Count; i++)
            {
                if (isThreeD != ((CompAndLoadsDS.CCompartment)selectedCompartments[i]).Is3DCompartment)
                    return;
            }

            double xmin = 0;
            double ymin = 0;
            double zmin = 0;
            double xmax = 0;
            double ymax = 0;
            double zmax = 0;
            double crtXmin = 0;
            double crtYmin = 0;
            double crtZmin = 0;
            double crtXmax = 0;
            double crtYmax = 0;
            double crtZmax = 0;
            double vol = 0;
            double xg = 0;
            double yg = 0;
            double zg = 0;
            double new_vol = 0;
            double new_xg = 0;
            double new_yg = 0;
            double new_zg = 0;

            double new_maxRefHeadSs = 0;
            bool updateCategories = true;
            bool isUserDefined = false;
            CompAndLoadsDS.CCompartment crtComp = null;

            // The first selection seeds the box, volume, moments and attribute values; it is used
            // without the row-state checks that the other selections get.
            crtComp = (CompAndLoadsDS.CCompartment)selectedCompartments[0];

            // compute boundary box and take the limits as the first of the compartments
            CompartmentsDSF.GetCSISCompartmentBoundingBox(crtComp, ref xmin, ref ymin, ref zmin, ref xmax, ref ymax, ref zmax);

            // GetCSISCompartmentBoundingBox returns values divided by 1000, so they are multiplied
            // back to the stored scale before they are combined and written.
            xmin *= 1000.0;
            ymin *= 1000.0;
            zmin *= 1000.0;
            xmax *= 1000.0;
            ymax *= 1000.0;
            zmax *= 1000.0;

            // reset the volume, cog
            vol = CompartmentsDSF.GetCSISCompartmentVolume(crtComp);
            xg = CompartmentsDSF.GetCSISCompartmentCentreOfGravityX(crtComp) * 1000.0;
            yg = CompartmentsDSF.GetCSISCompartmentCentreOfGravityY(crtComp) * 1000.0;
            zg = CompartmentsDSF.GetCSISCompartmentCentreOfGravityZ(crtComp) * 1000.0;

            new_maxRefHeadSs = CompartmentsDSF.GetCSISCompartmentOverpumpingPressure(crtComp);

            // initialize accumulator variables
            new_vol = vol;
            // Moments are volume times coordinate; they are summed over all selections and divided
            // by the total volume at the end.
            new_xg = vol * xg;
            new_yg = vol * yg;
            new_zg = vol * zg;

            if (!crtComp.IsmDataFromUserNull() && crtComp.mDataFromUser)
                isUserDefined = true;

            int category;
            int CSRCompartmentType;

            // The first selection's category and CSR type become the reference that the others
            // must match.
            GetCompAttributes(crtComp, out category, out CSRCompartmentType);

            // we will create a new compartment and chain the others under it
            CompAndLoadsDS.CCompartment newComp = NewCompartment(ds, name);
            // hold no is set from the first one. That's where the mirroring matters to be the same
            newComp.mHoldNo = crtComp.mHoldNo;
            // The new compartment's mId is set to its freshly generated OID.
            newComp.mId = newComp.C_OID;
            SetCSISCompartmentVesselArea(newComp, (VesselAreaEnum)GetCSISCompartmentVesselArea(crtComp));

            // Linking happens only after NewCompartment has given the parent its OID.
            crtComp.mCompParentC_OID = newComp.C_OID;

            int curCategory;
            int curCSRCompartmentType;

            for (int i = 1; i < selectedCompartments.Count; i++)
            {
                crtComp = (CompAndLoadsDS.CCompartment)selectedCompartments[i];
                // A null, deleted, detached or OID-less selection is skipped entirely and
                // contributes nothing to the box or the totals.
                if (crtComp == null || crtComp.RowState == DataRowState.Deleted ||
                    crtComp.RowState == DataRowState.Detached || crtComp.IsC_OIDNull())
                    continue;
                
                // The joined compartment counts as user defined if any one selection is.
                if (!crtComp.IsmDataFromUserNull() && crtComp.mDataFromUser)
                    isUserDefined = true;

                // chain the other compartments to the new one
                crtComp.mCompParentC_OID = newComp.C_OID;

                // compute bbox
                CompartmentsDSF.GetCSISCompartmentBoundingBox(crtComp, ref crtXmin, ref crtYmin, ref crtZmin, ref crtXmax, ref crtYmax, ref crtZmax);

                crtXmin *= 1000.0;
                crtYmin *= 1000.0;
                crtZmin *= 1000.0;
                crtXmax *= 1000.0;
                crtYmax *= 1000.0;
                crtZmax *= 1000.0;

                // The combined box is the union of the boxes; X ranges of 10000 to 20000 and 15000
                // to 30000 give 10000 to 30000.
                if (crtXmin < xmin)
                    xmin = crtXmin;

                if (crtXmax > xmax)
                    xmax = crtXmax;

                if (crtYmin < ymin)
                    ymin = crtYmin;

                if (crtYmax > ymax)
                    ymax = crtYmax;

                if (crtZmin < zmin)
                    zmin = crtZmin;

                if (crtZmax > zmax)
                    zmax = crtZmax;

                // compute combined volume (this is not going to work if the compartments do not have exactly the same volume on opposite sides.
                vol = CompartmentsDSF.GetCSISCompartmentVolume(crtComp);
                xg = CompartmentsDSF.GetCSISCompartmentCentreOfGravityX(crtComp) * 1000.0;
                yg = CompartmentsDSF.GetCSISCompartmentCentreOfGravityY(crtComp) * 1000.0;
                zg = CompartmentsDSF.GetCSISCompartmentCentreOfGravityZ(crtComp) * 1000.0;
                // The largest overpumping pressure among the selections is kept.
                new_maxRefHeadSs = Math.Max(new_maxRefHeadSs, CompartmentsDSF.GetCSISCompartmentOverpumpingPressure(crtComp));

                new_vol += vol;
                new_xg += (vol * xg);
                new_yg += (vol * yg);
                new_zg += (vol * zg);

                // allocate CSR and MELVENIX types
                GetCompAttributes(crtComp, out curCategory, out curCSRCompartmentType);

                // A single differing category or CSR type stops the shared values from being
                // copied.
                if ((curCategory != category) || (curCSRCompartmentType != CSRCompartmentType))
                {
                    updateCategories = false;
                }
            }

            // set new bounding box values
            CompAndLoadsDS.CBoundingBox bbox = newComp.GetCBoundingBoxRows()[0];

            if (bbox != null)
            {
                bbox.mBBoxMinX = xmin;
                bbox.mBBoxMaxX = xmax;
                bbox.mBBoxMinY = ymin;
                bbox.mBBoxMaxY = ymax;
                bbox.mBBoxMinZ = zmin;
                bbox.mBBoxMaxZ = zmax;
            }

            // set new geom attribute values
            CompAndLoadsDS.CCompGeometryAttr geometryAttr = newComp.GetCCompGeometryAttrRows()[0];

            if (geometryAttr != null)
            {
                // Volume and centre of gravity are written only when the total volume exceeds
                // 0.001; otherwise they stay unset. Volumes of 100 and 300 with X centres of 10000
                // and 20000 give (1000000 + 6000000) / 400 = 17500.
                if (new_vol > 0.001)
                {
                    geometryAttr.mVolume = new_vol;
                    geometryAttr.mCompXcog = Math.Round(new_xg / new_vol, 0, MidpointRounding.AwayFromZero);
                    geometryAttr.mCompYcog = Math.Round(new_yg / new_vol, 0, MidpointRounding.AwayFromZero);
                    geometryAttr.mCompZcog = Math.Round(new_zg / new_vol, 0, MidpointRounding.AwayFromZero);
                }
            }

            // set attr addin values

            CompAndLoadsDS.CCompAttr compAttr = newComp.GetCCompAttrRows()[0];

            if (compAttr != null)
            {
                // When the attributes match, both values are copied; otherwise the CSR type is set
                // to 0 and the category keeps its default.
                if (updateCategories)
                {
                    compAttr.mCategory = category;
                    compAttr.mCSRCompartmentType = CSRCompartmentType;
                }
                else
                {
                    compAttr.mCSRCompartmentType = 0;
                }

                compAttr.mPrismaticHold = !isThreeD; // 2D compartments are prismatic
            }

            newComp.mDataFromUser = isUserDefined;
            
            // The length is the X extent converted back to caller units, so (30000 - 10000) / 1000
            // = 20.
            SetCSISCompartmentLength(newComp, (xmax - xmin) / 1000.0);

            // The top of the air pipe is the larger of D and the top Z in caller units, plus 0.76;
            // D = 18 and zmax = 20000 give 20.76.
            SetCSISCompartmentTopOfAirPipe(newComp, Math.Max(D, zmax / 1000.0) + 0.76);

            // The filling height for sloshing is 70% of the top Z, so zmax = 20000 gives 14.
            SetCSISCompartmentFillingHeightSloshing(newComp, 0.7 * zmax / 1000.0);

            // Frame numbers are looked up at the box ends, in stored units.
            SetCSISCompartmentFrameNoAftEnd(newComp, frameTable.GetFrameNoAtPos(xmin));

            SetCSISCompartmentFrameNoFwdEnd(newComp, frameTable.GetFrameNoAtPos(xmax));

            SetCSISCompartmentOverpumpingPressure(newComp, new_maxRefHeadSs);

            // remove the loads from the initially defined compartments.
            foreach (CompAndLoadsDS.CCompartment comp in selectedCompartments)
            {
                if (comp == null || comp.RowState == DataRowState.Deleted ||
                    comp.RowState == DataRowState.Detached || comp.IsC_OIDNull())
                    continue;

                // Loads are deleted from every valid selection, the first one included. The
                // selections themselves remain, now as children of the new compartment.
                CompartmentLoadsDSF.DeleteCompartmentLoads(ds, comp);
            }
        }

        /// <summary>
        /// Updates a joined compartment based on it's children (connected by mCompParentC_OID)
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="frameTable"></param>
        /// <param name="D"></param>
        public static void UpdateJoinCompartmentsFromChildren(CompAndLoadsDS.CCompartment parent,
                 CsisFrameTable frameTable, double D)
        {
            // Returns without change for a missing parent or frame table.
            if (parent == null || parent.RowState == DataRowState.Deleted ||
                parent.RowState == DataRowState.Detached)
                return;

            if (frameTable == null)
                return;

            // find the children - look for compartments refering this one as parent
            var allChildren = ((CompAndLoadsDS)parent.Table.DataSet).CCompartmentTable.Select("mCompParentC_OID ='" + parent.C_OID.Replace("'", "''") + "'")
                .OfType<CompAndLoadsDS.CCompartment>();
            // Children are found with a filter on mCompParentC_OID, and single quotes in the OID
            // are doubled as the DataTable filter syntax requires. Select returns current rows
            // only, and nothing happens when none match.
            if (allChildren.Any())
            {
                double xmin = 0;
                double ymin = 0;
                double zmin = 0;
                double xmax = 0;
                double ymax = 0;
                double zmax = 0;
                double crtXmin = 0;
                double crtYmin = 0;
                double crtZmin = 0;
                double crtXmax = 0;
                double crtYmax = 0;
                double crtZmax = 0;
                double vol = 0;
                double xg = 0;
                double yg = 0;
                double zg = 0;
                double new_vol = 0;
                double new_xg = 0;
                double new_yg = 0;
                double new_zg = 0;

                double new_maxRefHeadSs = 0;

                // The first child seeds the totals, exactly as the first selection does in
                // JoinCompartments.
                var firstComp = allChildren.First();

                // compute boundary box and take the limits as the first of the compartments
                CompartmentsDSF.GetCSISCompartmentBoundingBox(firstComp, ref xmin, ref ymin, ref zmin, ref xmax, ref ymax, ref zmax);

                xmin *= 1000.0;
                ymin *= 1000.0;
                zmin *= 1000.0;
                xmax *= 1000.0;
                ymax *= 1000.0;
                zmax *= 1000.0;

                // reset the volume, cog
                vol = CompartmentsDSF.GetCSISCompartmentVolume(firstComp);
                xg = CompartmentsDSF.GetCSISCompartmentCentreOfGravityX(firstComp) * 1000.0;
                yg = CompartmentsDSF.GetCSISCompartmentCentreOfGravityY(firstComp) * 1000.0;
                zg = CompartmentsDSF.GetCSISCompartmentCentreOfGravityZ(firstComp) * 1000.0;

                new_maxRefHeadSs = CompartmentsDSF.GetCSISCompartmentOverpumpingPressure(firstComp);

                // initialize accumulator variables
                new_vol = vol;
                new_xg = vol * xg;
                new_yg = vol * yg;
                new_zg = vol * zg;


                int curCategory;
                int curCSRCompartmentType;

                // The remaining children go through the same union, volume and moment sums as in
                // JoinCompartments, skipping any row that is no longer live.
                foreach (var crtComp in allChildren.Skip(1))
                {
                    if (crtComp == null || crtComp.RowState == DataRowState.Deleted ||
                        crtComp.RowState == DataRowState.Detached || crtComp.IsC_OIDNull())
                        continue;

                    // chain the other compartments to the parent
                    crtComp.mCompParentC_OID = parent.C_OID;

                    // compute bbox
                    CompartmentsDSF.GetCSISCompartmentBoundingBox(crtComp, ref crtXmin, ref crtYmin, ref crtZmin, ref crtXmax, ref crtYmax, ref crtZmax);

                    crtXmin *= 1000.0;
                    crtYmin *= 1000.0;
                    crtZmin *= 1000.0;
                    crtXmax *= 1000.0;
                    crtYmax *= 1000.0;
                    crtZmax *= 1000.0;

                    if (crtXmin < xmin)
                        xmin = crtXmin;

                    if (crtXmax > xmax)
                        xmax = crtXmax;

                    if (crtYmin < ymin)
                        ymin = crtYmin;

                    if (crtYmax > ymax)
                        ymax = crtYmax;

                    if (crtZmin < zmin)
                        zmin = crtZmin;

                    if (crtZmax > zmax)
                        zmax = crtZmax;

                    // compute combined volume (this is not going to work if the compartments do not have exactly the same volume on opposite sides.
                    vol = CompartmentsDSF.GetCSISCompartmentVolume(crtComp);
                    xg = CompartmentsDSF.GetCSISCompartmentCentreOfGravityX(crtComp) * 1000.0;
                    yg = CompartmentsDSF.GetCSISCompartmentCentreOfGravityY(crtComp) * 1000.0;
                    zg = CompartmentsDSF.GetCSISCompartmentCentreOfGravityZ(crtComp) * 1000.0;
                    new_maxRefHeadSs = Math.Max(new_maxRefHeadSs, CompartmentsDSF.GetCSISCompartmentOverpumpingPressure(crtComp));

                    new_vol += vol;
                    new_xg += (vol * xg);
                    new_yg += (vol * yg);
                    new_zg += (vol * zg);

                    // allocate CSR and MELVENIX types
                    GetCompAttributes(crtComp, out curCategory, out curCSRCompartmentType);
                }

                // set new bounding box values
                CompAndLoadsDS.CBoundingBox bbox = parent.GetCBoundingBoxRows().FirstOrDefault();

                if (bbox != null)
                {
                    // Every box, volume, centre-of-gravity, length, air pipe, sloshing and
                    // pressure write is gated by GetIfProgramAllowedToUpdateColumn, so a column
                    // flagged "0" in mProgramAllowedToUpdate keeps its value.
                    if (CompartmentsDSF.GetIfProgramAllowedToUpdateColumn(parent, "mBBoxMinX"))
                        bbox.mBBoxMinX = xmin;

                    if (CompartmentsDSF.GetIfProgramAllowedToUpdateColumn(parent, "mBBoxMaxX"))
                        bbox.mBBoxMaxX = xmax;

                    if (CompartmentsDSF.GetIfProgramAllowedToUpdateColumn(parent, "mBBoxMinY"))
                        bbox.mBBoxMinY = ymin;

                    if (CompartmentsDSF.GetIfProgramAllowedToUpdateColumn(parent, "mBBoxMaxY"))
                        bbox.mBBoxMaxY = ymax;

                    if (CompartmentsDSF.GetIfProgramAllowedToUpdateColumn(parent, "mBBoxMinZ"))
                        bbox.mBBoxMinZ = zmin;

                    if (CompartmentsDSF.GetIfProgramAllowedToUpdateColumn(parent, "mBBoxMaxZ"))
                        bbox.mBBoxMaxZ = zmax;
                }

                // set new geom attribute values
                CompAndLoadsDS.CCompGeometryAttr geometryAttr = parent.GetCCompGeometryAttrRows().FirstOrDefault();

                if (geometryAttr != null)
                {
                    if (new_vol > 0.001)
                    {
                        if (CompartmentsDSF.GetIfProgramAllowedToUpdateColumn(parent, "mVolume"))
                            geometryAttr.mVolume = new_vol;

                        if (CompartmentsDSF.GetIfProgramAllowedToUpdateColumn(parent, "mCompXcog"))
                            geometryAttr.mCompXcog = Math.Round(new_xg / new_vol, 0, MidpointRounding.AwayFromZero);

                        if (CompartmentsDSF.GetIfProgramAllowedToUpdateColumn(parent, "mCompYcog"))
                            geometryAttr.mCompYcog = Math.Round(new_yg / new_vol, 0, MidpointRounding.AwayFromZero);

                        if (CompartmentsDSF.GetIfProgramAllowedToUpdateColumn(parent, "mCompZcog"))
                            geometryAttr.mCompZcog = Math.Round(new_zg / new_vol, 0, MidpointRounding.AwayFromZero);
                    }
                }


                if (CompartmentsDSF.GetIfProgramAllowedToUpdateColumn(parent, "mTankLength"))
                    CompartmentsDSF.SetCSISCompartmentLength(parent, (xmax - xmin) / 1000.0);

                if (CompartmentsDSF.GetIfProgramAllowedToUpdateColumn(parent, "mTopOfAirPipe"))
                    CompartmentsDSF.SetCSISCompartmentTopOfAirPipe(parent, Math.Max(D, zmax / 1000.0) + 0.76);

                if (CompartmentsDSF.GetIfProgramAllowedToUpdateColumn(parent, "mFillingHeightSloshing"))
                    CompartmentsDSF.SetCSISCompartmentFillingHeightSloshing(parent, 0.7 * zmax / 1000.0);

                // The frame numbers at both ends are always refreshed, with no update flag check.
                CompartmentsDSF.SetCSISCompartmentFrameNoAftEnd(parent, frameTable.GetFrameNoAtPos(xmin));
                CompartmentsDSF.SetCSISCompartmentFrameNoFwdEnd(parent, frameTable.GetFrameNoAtPos(xmax));


                if (CompartmentsDSF.GetIfProgramAllowedToUpdateColumn(parent, "mDpDyn"))
                    CompartmentsDSF.SetCSISCompartmentOverpumpingPressure(parent, new_maxRefHeadSs);

                // copy geometry points from the children
                DeleteGeometryPoints(parent);
                // The parent's geometry points are cleared and rebuilt from every child.
                // AddGeometryPoint merges points within 0.001, so a point shared by two children
                // appears once.
                foreach (var child in allChildren)
                {
                    foreach (var p in GetGeometryPoints(child))
                    {
                        if (!p.IsmXNull() && !p.IsmYNull() && !p.IsmZNull())
                            CompartmentsDSF.AddGeometryPoint(parent, p.mX, p.mY, p.mZ);
                    }
                }
            }
        }

        /// <summary>
        /// Gets true if the given compartment is a parent for other joined compartments
        /// </summary>
        /// <param name="comp"></param>
        /// <returns></returns>
        public static bool IsParentOfJoined(CompAndLoadsDS.CCompartment comp)
        {
            // True when the compartment is live, has an OID, and at least one current compartment
            // row names it in mCompParentC_OID.
            return comp != null && comp.RowState != DataRowState.Deleted &&
                comp.RowState != DataRowState.Detached && !comp.IsC_OIDNull() &&
                                ((CompAndLoadsDS)comp.Table.DataSet).CCompartmentTable
                .Select("mCompParentC_OID ='" + comp.C_OID.Replace("'", "''") + "'").Any();
        }

        /// <summary>
        /// Reads the category and CSR type from the first attribute row, giving 0 for a missing row
        /// or value.
        /// </summary>
        private static void GetCompAttributes(CompAndLoadsDS.CCompartment comp, out int category, out int CSRCompartmentType)
        {
            // get CSR compartment type and category
            category = 0;
            CSRCompartmentType = 0;

            var crtAttrRows = comp.GetCCompAttrRows();
            if (crtAttrRows != null && crtAttrRows.Length != 0)
            {
                var crtAttrRow = crtAttrRows[0];
                if (crtAttrRow != null)
                {
                    if (!crtAttrRow.IsmCategoryNull())
                        category = crtAttrRow.mCategory;
                    if (!crtAttrRow.IsmCSRCompartmentTypeNull())
                        CSRCompartmentType = crtAttrRow.mCSRCompartmentType;
                }
            }
        }

        /// <summary>
        /// Undoes joins. Each selected compartment first releases its children by clearing their
        /// parent OID and is then deleted. The order matters because DeleteCompartment also deletes
        /// children found through mCompParentC_OID.
        /// </summary>
        public static void ExplodeCompartments(CompAndLoadsDS ds, System.Collections.ArrayList selectedCompartments)
        {
            if (ds == null)
                return;

            if (selectedCompartments.Count < 1)
                return;

            foreach (CompAndLoadsDS.CCompartment exploded in selectedCompartments)
            {
                // release the joined children from this compartment before deleting it
                foreach (CompAndLoadsDS.CCompartment crtRow in ds.CCompartmentTable.Select())
                {
                    if (crtRow["C_OID"] != exploded["C_OID"] &&
                        !crtRow.IsmCompParentC_OIDNull() &&
                        crtRow.mCompParentC_OID == exploded.C_OID)
                    {
                        // An empty parent OID makes the child top-level again, the state that
                        // GetCompartmentChildren and GetCompartmentParent treat as having no
                        // parent.
                        crtRow.mCompParentC_OID = "";
                    }
                }
                // The selected compartment is deleted with its loads, while its former children,
                // no longer linked, survive.
                CompartmentsDSF.DeleteCompartment(ds, exploded);
            }
        }

        /// <summary>
        /// Renames the mirror of every changed compartment so that the mirror's side letter matches
        /// its own Y position, and records the new name as user input. Any exception is swallowed,
        /// so the pass can stop silently partway through.
        /// </summary>
        public static void UpdateMirroredCompartmentNames(CompAndLoadsDS ds)
        {
            if (ds == null)
                return;

            try
            {
                // check the changed compartments to see if they have a mirrored 
                DataTable modifiedCompartments = ds.CCompartmentTable.GetChanges();
                // GetChanges returns a separate table with copies of the added, modified and
                // deleted rows, or null when nothing has changed.
                if (modifiedCompartments != null && modifiedCompartments.Rows.Count > 0)
                {
                    foreach (CompAndLoadsDS.CCompartment origCCompRow in modifiedCompartments.Rows)
                    {
                        CompAndLoadsDS.CCompartment realCompartment = null;

                        // Each copied row is mapped back to the live row through its
                        // CCompartment_Id, and deleted copies are skipped.
                        if (origCCompRow.RowState != DataRowState.Deleted &&
                            origCCompRow.RowState != DataRowState.Detached)
                            realCompartment =
                                CompartmentsDSF.GetCompartmentByCCompartment_Id(ds, origCCompRow.CCompartment_Id);

                        if (realCompartment != null)
                        {
                            // search for a CCOMPArtment with the same space bounds but on the opposite Y axis
                            if (realCompartment.RowState != DataRowState.Deleted &&
                                realCompartment.RowState != DataRowState.Detached &&
                                !realCompartment.IsmNameNull())
                            {
                                // The mirror is found by the mirrored-box rules of
                                // GetMirroredCSISCompartment; compartments on the centreline have
                                // none.
                                CompAndLoadsDS.CCompartment csisComp =
                                    CompartmentsDSF.GetMirroredCSISCompartment(ds, realCompartment);

                                if (csisComp != null)
                                {
                                    double xmin = 0;
                                    double ymin = 0;
                                    double zmin = 0;
                                    double xmax = 0;
                                    double ymax = 0;
                                    double zmax = 0;

                                    CompartmentsDSF.GetCSISCompartmentBoundingBox(
                                        csisComp, ref xmin, ref ymin, ref zmin, ref xmax, ref ymax, ref zmax);

                                    // The mirror takes the changed compartment's name with its
                                    // side letter set from the mirror's own Y centre. A changed
                                    // "T5P" whose mirror spans Y -8 to -2 gives the mirror the
                                    // name "T5S".
                                    csisComp.mName = CompartmentsDSF.MirrorCompartmentName(realCompartment.mName,
                                        (ymin + ymax) / 2.0);

                                    // The rename is recorded through MemberInfoDSF as NHUserInput
                                    // for the mName column.
                                    MemberInfoDSF.SetMemberInfo(csisComp, "mName", MemberInfoEnum.NHUserInput);
                                }
                            }
                        }
                    }
                }
            }
            catch { }
        }

        #region NOCOMPARTMENT

        /// <summary>
        /// Finds the placeholder compartment by its fixed OID.
        /// </summary>
        public static CompAndLoadsDS.CCompartment Get_NOCOMPARTMENT(CompAndLoadsDS comp)
        {
            return GetCompartmentByOID(comp, CompartmentsDSF.NO_COMPARTMENT_OID);
        }

        /// <summary>
        /// Adds the NOCOMPARTMENT to the dataset, if it doesn't exist.
        /// </summary>
        /// <param name="comp">the dataset</param>
        public static void Add_NOCOMPARTMENT(CompAndLoadsDS comp)
        {
            // Adds the placeholder only once; a later call finds it and does nothing.
            if (Get_NOCOMPARTMENT(comp) == null)
            {
                CompAndLoadsDS.CCompartment newRow = comp.CCompartmentTable.NewCCompartment();
                // BeginEdit keeps the row in edit mode while its fields are set; the matching
                // EndEdit calls come after all four rows are added.
                newRow.BeginEdit();
                // The fixed value is used as both OID and id, so lookups on either column find the
                // placeholder.
                newRow.C_OID = NO_COMPARTMENT_OID;
                newRow.mId = NO_COMPARTMENT_OID;
                newRow.mName = "No compartment";
                newRow.mDataVersion = 2;
                newRow.mDataFromUser = true;
                newRow.mHoldNo = 0;
                comp.CCompartmentTable.AddCCompartment(newRow);

                // syncronized datatables - these are subtables accessed from the main CCompartment table
                CompAndLoadsDS.CCompAttr compAttr = comp.CCompAttrTable.NewCCompAttr();
                compAttr.BeginEdit();
                compAttr.CCompartment = newRow;
                compAttr.mGroup = string.Empty;
                compAttr.mCategory = 14;
                compAttr.mCSRCompartmentType = 14;
                compAttr.mPosCode = 0;
                compAttr.mMh = 0.0;
                compAttr.mMhd = 0.0;
                compAttr.mWaterBallast = false;
                compAttr.mOilCargo = false;
                compAttr.mLiquidCargo = false;
                compAttr.mHeavyLiquidCargo = false;
                compAttr.mBulkCargo = false;
                compAttr.mRestrictedFilling = false;
                compAttr.mCoating = 0;
                compAttr.mCoatingHeight = 0.0;
                compAttr.mBallastWaterExchange = false;
                compAttr.mHeatingCoil = false;
                compAttr.mCoatEnvUser = 0.0;
                compAttr.mCoatProtUser = 0.0;
                compAttr.mCoatEnvType = 0;
                compAttr.mCoatProtType = 0;
                compAttr.mRecoatedAtConv = false;
                compAttr.mCoatProtTypeConv = 0;
                compAttr.mCoatProtUserConv = 0.0;
                compAttr.mPrismaticHold = true;
                compAttr.mVesselArea = 0;
                compAttr.mFillingHeightSloshing = 0.0;
                compAttr.mPressureValveFitted = false;
                compAttr.mDensitySloshing = 0.0;
                compAttr.mIsTankEmptyingOverpressure = false;
                compAttr.mP0TankEmptyingOverpressure = 0.0;
                comp.CCompAttrTable.AddCCompAttr(compAttr);

                CompAndLoadsDS.CBoundingBox bbox = comp.CBoundingBoxTable.NewCBoundingBox();
                bbox.BeginEdit();
                bbox.CCompartment = newRow;
                // The box spans X from -9.999e6 to 9.999e6 with zero Y and Z extent, so any X
                // position falls inside it. In GetRectangleOverlap the zero-length Y and Z
                // intervals give a relative overlap of 0, so the placeholder never scores as a
                // best fit there.
                bbox.mBBoxMinX = -9.999e+006;
                bbox.mBBoxMinY = 0.0;
                bbox.mBBoxMinZ = 0.0;
                bbox.mBBoxMaxX = 9.999e+006;
                bbox.mBBoxMaxY = 0.0;
                bbox.mBBoxMaxZ = 0.0;
                comp.CBoundingBoxTable.AddCBoundingBox(bbox);

                CompAndLoadsDS.CCompGeometryAttr geometryAttr = comp.CCompGeometryAttrTable.NewCCompGeometryAttr();
                geometryAttr.BeginEdit();
                geometryAttr.CCompartment = newRow;
                // Every geometry value starts at 0 and the user max-heel flag is off.
                geometryAttr.mTankLength = 0.0;
                geometryAttr.mTankHeight = 0.0;
                geometryAttr.mTankBreadth = 0.0;
                geometryAttr.mTankMinBreadth = 0.0;
                geometryAttr.mTankTopX = 0.0;
                geometryAttr.mTankTopY = 0.0;
                geometryAttr.mTankTopZ = 0.0;
                geometryAttr.mSloshingLength = 0.0;
                geometryAttr.mSloshingBreadth = 0.0;
                geometryAttr.mTopOfAirPipe = 0.0;
                geometryAttr.mOverPressurePO = 0.0;
                geometryAttr.mDamageHeight = 0.0;
                geometryAttr.mTopOfHatch = 0.0;
                geometryAttr.mLengthOfHatch = 0.0;
                geometryAttr.mBreadthOfHatch = 0.0;
                geometryAttr.mVolume = 0.0;
                geometryAttr.mReducedVolume = 0.0;
                geometryAttr.mLowerStoolVolume = 0.0;
                geometryAttr.mCompXcog = 0.0;
                geometryAttr.mCompYcog = 0.0;
                geometryAttr.mCompZcog = 0.0;
                geometryAttr.mCompYfs = 0.0;
                geometryAttr.mTestHeight = 0.0;
                geometryAttr.mMaxPointInHeelSB_Y = 0.0;
                geometryAttr.mMaxPointInHeelSB_Z = 0.0;
                geometryAttr.mMaxPointInHeelPort_Y = 0.0;
                geometryAttr.mMaxPointInHeelPort_Z = 0.0;
                geometryAttr.mUseMaxPointHeel = false;
                geometryAttr.mMaxPointInHeelAft_X = 0.0;
                geometryAttr.mMaxPointInHeelFwd_X = 0.0;
                geometryAttr.mMaxPointInHeelSBFwd_Y = 0.0;
                geometryAttr.mMaxPointInHeelSBFwd_Z = 0.0;
                geometryAttr.mMaxPointInHeelPortFwd_Y = 0.0;
                geometryAttr.mMaxPointInHeelPortFwd_Z = 0.0;
                geometryAttr.mNumberOfFloors = 0;
                geometryAttr.mNumberOfWashBulkheads = 0;
                geometryAttr.mNetShearAreaWashBulkhead = 0.0;
                geometryAttr.mNetShearAreaTransversePSM = 0.0;
                geometryAttr.mNetMomentOfInertiaPSM = 0.0;
                geometryAttr.mDistanceBetweenFloors = 0.0;
                geometryAttr.mMidLengthB = 0.0;
                geometryAttr.mInboardVol = 0.0;
                geometryAttr.mNoBoundaryToSea = false;
                comp.CCompGeometryAttrTable.AddCCompGeometryAttr(geometryAttr);

                // Edits end on the child rows first and on the compartment row last.
                bbox.EndEdit();
                compAttr.EndEdit();
                geometryAttr.EndEdit();
                newRow.EndEdit();
            }
        }

        /// <summary>
        /// Deletes the placeholder row if present and does nothing otherwise.
        /// </summary>
        public static void Remove_NOCOMPARTMENT(CompAndLoadsDS comp)
        {
            CompAndLoadsDS.CCompartment noRow = Get_NOCOMPARTMENT(comp);
            if (noRow != null)
                noRow.Delete();
        }

        #endregion NOCOMPARTMENT

        #endregion
    }
}
