/*
 * Converts an array of imported HMX compartment records into rows of a CSIS ship's compartment
 * data set. The public array overload is the entry point. It accepts only an empty compartment
 * table. For each record it creates a compartment row with its attribute, geometry, bounding-box
 * and location child rows, then sets the compartment type and the flags derived from it. It then
 * passes the row to private overloads for general data, geometry, hatch and one rule-set-specific
 * block, chosen by the ship's rule set; each overload fetches the first child row of the kind it
 * needs and writes input values into it.
 */
using GALDALOR.Nauticus.Hull.Basis;
using System;
using System.Linq;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.ExportImportHMX;
using CompartmentType = GALDALOR.Nauticus.Hull.ExportImportHMX.CompartmentType;

namespace GALDALOR.Obrezo.Hull.CrossSection
{
    public static class HmxCompartmentExtensions
    {
        public static void ToCsis(this Compartment[] compartments, CsisShip ship)
        {
            // Every compartment is added to this one table, so the emptiness check below and the
            // inserts share the same row count.
            CCompartmentDataTable compTable = ship.CompAndLoads.DataSet.CCompartmentTable;

            // Import only fills an empty table: a second call on the same ship, or a call after
            // compartments were defined elsewhere, throws before anything is written.
            if (compTable.Count > 0)
            {
                throw new Exception("Compartments already defined.");
            }

            // A null array passes the emptiness check and adds nothing.
            if (compartments != null)
            foreach (var xcomp in compartments)
            {
                // The row is added to the table before any child rows are created from it.
                var comp = compTable.NewCCompartment();
                comp.mId = xcomp.Id;
                // Each compartment gets a fresh GUID string as its object id, so repeated imports
                // never reuse an id.
                comp.C_OID = Guid.NewGuid().ToString();
                comp.mName = xcomp.Name;
                compTable.AddCCompartment(comp);

                // The attribute and geometry rows made here are the ones the later overloads find
                // with FirstOrDefault; they exist before the General mapping below runs, so its
                // early return for missing rows does not fire on this path.
                var compAttr = CompartmentsDSF.NewCCompAttr(comp);
                var compGeometryAttr = CompartmentsDSF.NewCCompGeometryAttr(comp);
                var boundingBox = CompartmentsDSF.NewCBoundingBox(comp);
                var mole = CompartmentsDSF.NewCMOLocation(comp);

                // The three flags below follow from the mapped type, so an unmatched type maps to
                // Undefined and leaves all three false.
                compAttr.mCSRCompartmentType = (int)ToCsis(xcomp.Type);
                compAttr.mBulkCargo = compAttr.mCSRCompartmentType == (int)CSRCompartmentTypeEnum.DryBulkCargoHold;
                compAttr.mWaterBallast = compAttr.mCSRCompartmentType == (int)CSRCompartmentTypeEnum.BallastWaterTank;
                compAttr.mOilCargo = compAttr.mCSRCompartmentType == (int)CSRCompartmentTypeEnum.OilCargoTank;

                // General data goes first, then geometry, then hatch. Geometry and hatch both
                // write to the same geometry row, but to different fields.
                xcomp.General.ToCsis(comp);
                xcomp.Geometry.ToCsis(comp, ship);
                xcomp.Hatch.ToCsis(comp);
                // The `as` casts yield null when Item is of another type, and both rule-set
                // overloads then return without writing. A ship that is neither of the two rule
                // sets gets no rule-set data.
                if (ship.ShipData.IsGALRETO())
                    (xcomp.Item as RV5_CompartmentData).ToCsis(comp);
                else if (ship.ShipData.IsCSR_H())
                    (xcomp.Item as CSRH_CompartmentData).ToCsis(comp);
            }
        }

        /// <summary>
        /// Copies only the optional values whose Specified flag is set, so unset inputs keep
        /// whatever the rows already hold. IsHeated is the exception and is always copied. Returns
        /// without writing if either child row is missing; it never creates child rows.
        /// </summary>
        private static void ToCsis(this CompartmentGeneral xcompGeneral, CCompartment comp)
        {
            if (comp == null) return;

            var compAttr = comp.GetCCompAttrRows().FirstOrDefault();
            var compGeometry = comp.GetCCompGeometryAttrRows().FirstOrDefault();
            if (compAttr == null || compGeometry == null) return;

            if (xcompGeneral.HoldNoSpecified)
                comp.mHoldNo = xcompGeneral.HoldNo;

            if (xcompGeneral.LengthSpecified)
                compGeometry.mTankLength = xcompGeneral.Length;

            if (xcompGeneral.TopOfAirPipeSpecified)
                compGeometry.mTopOfAirPipe = xcompGeneral.TopOfAirPipe;

            if (xcompGeneral.TopOfFlowThroughBWESpecified)
                compGeometry.mMaxOverflowHeight = xcompGeneral.TopOfFlowThroughBWE;

            if (xcompGeneral.VolumeSpecified)
                compGeometry.mVolume = xcompGeneral.Volume;

            if (xcompGeneral.CgXSpecified)
                compGeometry.mCompXcog = xcompGeneral.CgX;

            if (xcompGeneral.CgYSpecified)
                compGeometry.mCompYcog = xcompGeneral.CgY;

            if (xcompGeneral.CgZSpecified)
                compGeometry.mCompZcog = xcompGeneral.CgZ;

            if (xcompGeneral.FreeSurfaceYSpecified)
                compGeometry.mCompYfs = xcompGeneral.FreeSurfaceY;

            compAttr.mHeatingCoil = xcompGeneral.IsHeated;

            if (xcompGeneral.BallastWaterExchangeByFlowThroughSpecified)
                compAttr.mBallastWaterExchange = xcompGeneral.BallastWaterExchangeByFlowThrough;

            // A VesselArea value that matches no case leaves mVesselArea unchanged.
            if (xcompGeneral.VesselAreaSpecified)
            {
                switch (xcompGeneral.VesselArea)
                {
                    case CompartmentGeneralVesselArea.CargoArea:
                        //Cargo =1,
                        compAttr.mVesselArea = (int)VesselAreaEnum.CargoArea;
                        break;
                    case CompartmentGeneralVesselArea.MachinerySpace:
                        //Machinery =2,
                        compAttr.mVesselArea = (int)VesselAreaEnum.MachinerySpace;
                        break;
                    case CompartmentGeneralVesselArea.ForwardPart:
                        //ForwardPart =3,
                        compAttr.mVesselArea = (int)VesselAreaEnum.ForePart;
                        break;
                    case CompartmentGeneralVesselArea.AftPart:
                        //AftPart =4,
                        compAttr.mVesselArea = (int)VesselAreaEnum.AftPart;
                        break;
                }
            }
        }

        /// <summary>
        /// Writes the bounding box and derives the aft and forward frame numbers from its X limits.
        /// It then writes the highest points in heel for each end that is present. Missing
        /// bounding-box or geometry rows are created rather than skipped.
        /// </summary>
        private static void ToCsis(this CompartmentGeometry xcompGeometry, CCompartment comp, CsisShip ship)
        {
            if (comp == null) return;

            var boundingBox = comp.GetCBoundingBoxRows().FirstOrDefault();
            if (boundingBox == null)
                boundingBox = CompartmentsDSF.NewCBoundingBox(comp);

            var compGeometry = comp.GetCCompGeometryAttrRows().FirstOrDefault();
            if (compGeometry == null)
                compGeometry = CompartmentsDSF.NewCCompGeometryAttr(comp);

            // Any failure while reading the bounding box or looking up frames is rethrown with the
            // compartment name, keeping the original as the inner exception.
            try
            {
                boundingBox.mBBoxMinX = xcompGeometry.BoundingBox.MinX;
                boundingBox.mBBoxMinY = xcompGeometry.BoundingBox.MinY;
                boundingBox.mBBoxMinZ = xcompGeometry.BoundingBox.MinZ;
                boundingBox.mBBoxMaxX = xcompGeometry.BoundingBox.MaxX;
                boundingBox.mBBoxMaxY = xcompGeometry.BoundingBox.MaxY;
                boundingBox.mBBoxMaxZ = xcompGeometry.BoundingBox.MaxZ;

                // The aft end is taken at MinX and the forward end at MaxX, so the box's X extent
                // must be ordered aft to forward for the frame numbers to land on the right ends.
                var aftFrame = ship.FrameTable.GetFrameNoAtPos(xcompGeometry.BoundingBox.MinX);
                var fwdFrame = ship.FrameTable.GetFrameNoAtPos(xcompGeometry.BoundingBox.MaxX);

                CompartmentsDSF.SetCSISCompartmentFrameNoAftEnd(comp, aftFrame);
                CompartmentsDSF.SetCSISCompartmentFrameNoFwdEnd(comp, fwdFrame);
            }
            catch (Exception ex)
            {
                throw new Exception("Fail to set bounding box for compartment " + comp.mName, ex);
            }

            // mUseMaxPointHeel ends true if either end is given and false if HighestPointsInHeel
            // is absent. If HighestPointsInHeel exists but both ends are null, the flag keeps its
            // earlier value.
            if (xcompGeometry.HighestPointsInHeel != null)
            {
                // Get max min info abt the compartment
                if (xcompGeometry.HighestPointsInHeel.AftEnd != null)
                {
                    try
                    {
                        compGeometry.mMaxPointInHeelAft_X = xcompGeometry.HighestPointsInHeel.AftEnd.X;
                        compGeometry.mMaxPointInHeelPort_Y = xcompGeometry.HighestPointsInHeel.AftEnd.PortY;
                        compGeometry.mMaxPointInHeelPort_Z = xcompGeometry.HighestPointsInHeel.AftEnd.PortZ;
                        compGeometry.mMaxPointInHeelSB_Y = xcompGeometry.HighestPointsInHeel.AftEnd.StbY;
                        compGeometry.mMaxPointInHeelSB_Z = xcompGeometry.HighestPointsInHeel.AftEnd.StbZ;
                        compGeometry.mUseMaxPointHeel = true;
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("Fail to set HighestPointsInHeel AftEnd for compartment " + comp.mName, ex);
                    }
                }

                if (xcompGeometry.HighestPointsInHeel.FwdEnd != null)
                {
                    try
                    {
                        compGeometry.mMaxPointInHeelFwd_X = xcompGeometry.HighestPointsInHeel.FwdEnd.X;
                        compGeometry.mMaxPointInHeelPortFwd_Y = xcompGeometry.HighestPointsInHeel.FwdEnd.PortY;
                        compGeometry.mMaxPointInHeelPortFwd_Z = xcompGeometry.HighestPointsInHeel.FwdEnd.PortZ;
                        compGeometry.mMaxPointInHeelSBFwd_Y = xcompGeometry.HighestPointsInHeel.FwdEnd.StbY;
                        compGeometry.mMaxPointInHeelSBFwd_Z = xcompGeometry.HighestPointsInHeel.FwdEnd.StbZ;
                        compGeometry.mUseMaxPointHeel = true;
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("Fail to set HighestPointsInHeel FwdEnd for compartment " + comp.mName, ex);
                    }
                }
            }
            else
            {
                compGeometry.mUseMaxPointHeel = false;
            }
        }

        /// <summary>
        /// A null hatch leaves the geometry row untouched. With a hatch present, each unspecified
        /// dimension is written as 0.0 rather than left as is. For example, a hatch with only
        /// Breadth = 12.0 gives breadth 12.0, length 0.0 and top 0.0.
        /// </summary>
        private static void ToCsis(this HatchData xhatch, CCompartment comp)
        {
            if (comp == null || xhatch == null) return;

            var compGeometry = comp.GetCCompGeometryAttrRows().FirstOrDefault();
            if (compGeometry == null)
                compGeometry = CompartmentsDSF.NewCCompGeometryAttr(comp);

            try
            {
                compGeometry.mBreadthOfHatch = xhatch.BreadthSpecified ? xhatch.Breadth : 0.0;
                compGeometry.mLengthOfHatch = xhatch.LengthSpecified ? xhatch.Length : 0.0;
                compGeometry.mTopOfHatch = xhatch.TopOfHatchSpecified ? xhatch.TopOfHatch : 0.0;
            }
            catch { }
        }

        /// <summary>
        /// Maps the rule-set block stored under RV5_CompartmentData. Numeric values are copied only
        /// when specified. The two boolean fields and the sloshing fields fall back to false or 0.0
        /// when unspecified, so they overwrite earlier values.
        /// </summary>
        private static void ToCsis(this RV5_CompartmentData compData, CCompartment comp)
        {
            if (comp == null || compData == null) return;

            var compGeometry = comp.GetCCompGeometryAttrRows().FirstOrDefault();
            if (compGeometry == null)
                compGeometry = CompartmentsDSF.NewCCompGeometryAttr(comp);
            var compAttr = comp.GetCCompAttrRows().FirstOrDefault();
            if (compAttr == null)
                compAttr = CompartmentsDSF.NewCCompAttr(comp);

            // Both overpressures are scaled by 100 on the way in, e.g. an input of 0.25 is stored
            // as 25.0.
            if (compData.OverPressureBWESpecified)
                compGeometry.mDpDyn = compData.OverPressureBWE * 100.0;

            if (compData.OverPressureSpecified)
                compGeometry.mOverpressureFlowThroughBWE = compData.OverPressure * 100.0;

            if (compData.NumberOfFloorsSpecified)
                compGeometry.mNumberOfFloors = compData.NumberOfFloors;
            
            if (compData.NetShearAreaWashBhdSpecified)
                compGeometry.mNetShearAreaWashBulkhead = compData.NetShearAreaWashBhd;

            if (compData.NetShearAreaTrvPSMSpecified)
                compGeometry.mNetShearAreaTransversePSM = compData.NetShearAreaTrvPSM;

            if (compData.NetMomentOfInertTrvPSMSpecified)
                compGeometry.mNetMomentOfInertiaPSM = compData.NetMomentOfInertTrvPSM;

            // An unspecified flag is written as false, not left at its previous value.
            if (compData.PressureValveFittedSpecified)
                compAttr.mPressureValveFitted = compData.PressureValveFitted;
            else
                compAttr.mPressureValveFitted = false;

            if (compData.NoBoundaryToSeaSpecified)
                compGeometry.mNoBoundaryToSea = compData.NoBoundaryToSea;
            else
                compGeometry.mNoBoundaryToSea = false;

            // Sloshing values are written only when the block exists; then each unspecified field
            // becomes 0.0.
            if (compData.Sloshing != null)
            {
                compAttr.mFillingHeightSloshing = compData.Sloshing.FillingHeightSpecified ? compData.Sloshing.FillingHeight : 0.0;
                compAttr.mDensitySloshing = compData.Sloshing.DensitySpecified ? compData.Sloshing.Density : 0.0;
                compGeometry.mSloshingBreadth = compData.Sloshing.BreadthSpecified ? compData.Sloshing.Breadth : 0.0;
                compGeometry.mSloshingLength = compData.Sloshing.LengthSpecified ? compData.Sloshing.Length : 0.0;
            }
        }

        /// <summary>
        /// Maps the CSRH_CompartmentData block onto the same geometry and attribute rows as the RV5
        /// overload. Values are copied only when specified, except the sloshing fields, which
        /// default to 0.0.
        /// </summary>
        private static void ToCsis(this CSRH_CompartmentData compData, CCompartment comp)
        {
            if (comp == null || compData == null) return;

            var compGeometry = comp.GetCCompGeometryAttrRows().FirstOrDefault();
            if (compGeometry == null)
                compGeometry = CompartmentsDSF.NewCCompGeometryAttr(comp);
            var compAttr = comp.GetCCompAttrRows().FirstOrDefault();
            if (compAttr == null)
                compAttr = CompartmentsDSF.NewCCompAttr(comp);

            // Unlike the RV5 path, OverPressure is stored in mDpDyn without the factor of 100.
            if (compData.OverPressureSpecified)
                compGeometry.mDpDyn = compData.OverPressure;
            
            if (compData.MhSpecified)
                compAttr.mMh = compData.Mh;
            
            if (compData.MhdSpecified)
                compAttr.mMhd = compData.Mhd;
            
            if (compData.VolumeOfTransvStoolsSpecified)
                compGeometry.mLowerStoolVolume = compData.VolumeOfTransvStools;
            
            if (compData.IsPrismaticHoldSpecified)
                compAttr.mPrismaticHold = compData.IsPrismaticHold;
            
            if (compData.ZstSpecified)
                compGeometry.mTestHeight = compData.Zst;
            
            if (compData.DistBetweenFloorsSpecified)
                compGeometry.mDistanceBetweenFloors = compData.DistBetweenFloors;

            // Same sloshing handling as the RV5 overload: present block, unspecified fields become
            // 0.0.
            if (compData.Sloshing != null)
            {
                compAttr.mFillingHeightSloshing = compData.Sloshing.FillingHeightSpecified ? compData.Sloshing.FillingHeight : 0.0;
                compAttr.mDensitySloshing = compData.Sloshing.DensitySpecified ? compData.Sloshing.Density : 0.0;
                compGeometry.mSloshingBreadth = compData.Sloshing.BreadthSpecified ? compData.Sloshing.Breadth : 0.0;
                compGeometry.mSloshingLength = compData.Sloshing.LengthSpecified ? compData.Sloshing.Length : 0.0;
            }
        }

        /// <summary>
        /// Types are matched by enum member name, not by numeric value. A name with no counterpart
        /// maps to Undefined.
        /// </summary>
        private static CSRCompartmentTypeEnum ToCsis(this CompartmentType xCompType)
        {
            // The default Enum.TryParse overload is case-sensitive, so a name differing only in
            // letter case does not match.
            if (Enum.TryParse(xCompType.ToString(), out CSRCompartmentTypeEnum csisEnum))
                return csisEnum;

            return CSRCompartmentTypeEnum.Undefined;
        }
    }
}
