/*
 * Converts ship data between the CSIS model and the HMX exchange classes, in both directions. The
 * ToHMX methods read typed DataSet rows and build exchange objects: frame tables, compartments
 * with their general, geometry, hatch, RV5 and CSRH data, load conditions with their compartment
 * loads, notations, vessel type and material data. The FromHMX methods write exchange values back
 * into existing CSIS rows. Optional exchange values come in pairs with a *Specified flag, which is
 * set only when the source column is non-null and, for many values, positive. Several helpers
 * swallow exceptions while reading row values, so a compartment with incomplete columns still
 * exports whatever part could be read.
 */
using GALDALOR.Nauticus.Hull.ExportImportHMX;
using CompartmentType = GALDALOR.Nauticus.Hull.ExportImportHMX.CompartmentType;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.Tankers;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    /// <summary>
    /// Holds only static extension methods and keeps no state, so each result depends only on the
    /// arguments and the rows they reach.
    /// </summary>
    public static class CsisExtensions
    {
        // ------------- FRAMES ----------------
        public static HullModelFrameTable ToHMX(this CsisFrameTable frameTable)
        {
            // The sign of FrameOffset depends on both the reference end and the numbering
            // direction. With AP as the reference, forward numbering gives a positive offset and
            // aft numbering a negative one. With FP as the reference, the signs are swapped. For
            // example, an offset of 2.5 relative to FP with forward numbering is exported as -2.5.
            var ft = new HullModelFrameTable();
            if (frameTable.IsFrame0RelativToAP())
            {
                ft.FrameRef = HullModelFrameTableFrameRef.AP;
                if (frameTable.IsFrameNosFwd())
                {
                    ft.FrameOffset = frameTable.GetFrame0Offset();
                }
                else
                {
                    ft.FrameOffset = -frameTable.GetFrame0Offset();
                }
            }
            else
            {
                ft.FrameRef = HullModelFrameTableFrameRef.FP;
                if (frameTable.IsFrameNosFwd())
                {
                    ft.FrameOffset = -frameTable.GetFrame0Offset();
                }
                else
                {
                    ft.FrameOffset = frameTable.GetFrame0Offset();
                }
            }
            // The array is sized from the table's row count and then filled in the order in which
            // GetCFrameSectionRows returns the rows, with i as the running slot index.
            var nrows = frameTable.GetNumberOfRowsInTable();
            ft.Spacing = new HullModelFrameTableSpacing[nrows];
            var i = 0;
            foreach (var fs in frameTable.CFrametable.GetCFrameSectionRows())
            {
                // The CSIS spacing is divided by 1000 before the decimal conversion, which
                // reverses the * 1000 that FromHMX applies on import.
                var s = new HullModelFrameTableSpacing
                {
                    FrameNo = fs.mFrameNo,
                    Spacing = (decimal)(fs.mFrameSpacing/1000)
                };
                ft.Spacing[i++] = s;
            }

            return ft;
        }

        /// <summary>
        /// Writes the reference end, a direction flag and an unsigned offset into the existing
        /// frame table, then replaces all of its frame section rows. Any FrameRef other than FP
        /// falls to the AP branch.
        /// </summary>
        public static void FromHMX(this CsisFrameTable frameTable, HullModelFrameTable frmt)
        {
            if (frmt.FrameRef == HullModelFrameTableFrameRef.FP)
            {
                // mFrame0Offset always receives the magnitude, and the direction goes to
                // mFrame0Fwd. For example, FP with an offset of -3 becomes Fwd = true and offset
                // 3. An offset of zero takes the >= 0 branch.
                frameTable.CFrametable.mFrame0AP = false;
                
                // Positive offset means the origin is forward of FP
                if (frmt.FrameOffset >= 0)
                {
                    frameTable.CFrametable.mFrame0Fwd = false;
                    frameTable.CFrametable.mFrame0Offset = frmt.FrameOffset;
                }
                else
                {
                    frameTable.CFrametable.mFrame0Fwd = true;
                    frameTable.CFrametable.mFrame0Offset = -frmt.FrameOffset;
                }
            }
            else
            {
                frameTable.CFrametable.mFrame0AP = true;
                // Positive offset means the origin is aft of AP
                if (frmt.FrameOffset >= 0)
                {
                    frameTable.CFrametable.mFrame0Fwd = true;
                    frameTable.CFrametable.mFrame0Offset = frmt.FrameOffset;
                }
                else
                {
                    frameTable.CFrametable.mFrame0Fwd = false;
                    frameTable.CFrametable.mFrame0Offset = -frmt.FrameOffset;
                }
            }

            // The exchange format carries no lengthening, so a new frame table is not lengthened.
            if (frameTable.CFrametable.IsmIsLengthenedNull())
            {
                // These fields are reset only while the lengthening flag is null. A table that
                // already holds lengthening data keeps it.
                frameTable.CFrametable.mIsLengthened = false;
                frameTable.CFrametable.mExFrameFromFrame = string.Empty;
                frameTable.CFrametable.mExFrameFirstNo = string.Empty;
                frameTable.CFrametable.mExFrameLastNo = string.Empty;
                frameTable.CFrametable.mExFrameSpacing = 0.0;
            }

            // The existing sections are cleared first, so the import replaces the frame sections
            // instead of appending to them. When Spacing is null, the table ends up with no
            // sections at all.
            frameTable.DataSet.CFrameSectionTable.Clear();

            if (frmt.Spacing != null)
            {
                foreach (var s in frmt.Spacing)
                {
                    // Each section gets empty ids and an mIndex of 0. The sorted index is
                    // generated only after the loop, so that call sees the complete set of new
                    // rows, ordered according to mFrame0AP.
                    frameTable.DataSet.CFrameSectionTable
                        .AddCFrameSection(string.Empty,           // C_OID
                            string.Empty,                         // mMOID
                            string.Empty,                         // mShipID
                            string.Empty,                         // mName
                            0,                                    // mRuleCode
                            string.Empty,                         // rContainedIn
                            s.FrameNo,                            // mFrameNo
                            (double)s.Spacing * 1000,             // mFrameSpacing
                            0,                                    // mIndex
                            frameTable.CFrametable);              // parent frame table
                }
            }

            // Generate frame sections index
            GALDALOR.Nauticus.Hull.CsisModel.csisFrameTableDSF.GenerateSortedFrameSectionIndex(frameTable.CFrametable.GetCFrameSectionRows(), frameTable.CFrametable.mFrame0AP);
        }

        // ------- LOADS & COMPARTMENTS ------------
        public static Compartment[] ToHMXCompartments(this CsisCompAndLoads comps, CsisShip ship)
        {
            // Select() with no filter returns every compartment row, and each row produces one
            // Compartment. Type is always set, but General and Geometry are null when the
            // compartment lacks the attribute or geometry rows their helpers need.
            var res = new List<Compartment>();
            foreach (var cr in comps.DataSet.CCompartmentTable.Select())
            {
                var c = (CompAndLoadsDS.CCompartment) cr;
                var comp = new Compartment
                {
                    Id = c.mId,
                    Name = c.mName,
                    Type = c.CompartmentType(),
                    General = c.CompartmentGeneralData(),
                    Geometry = c.CompartmentGeometryData()
                };

                // Only the first attribute row is used. Here it is needed only for the bulk cargo
                // test below.
                var caRow = c.GetCCompAttrRows().FirstOrDefault();

                // Can be either hatch and/or rv5_compartmentdata and/or CSRH_CompartmentData 
                if (ship.ShipData.IsGALRETO())
                {
                    // GALRETO is tested first, so Item receives at most one kind of data. CSRH
                    // data is used only for ships that are not GALRETO, and a ship that is neither
                    // leaves Item unset.
                    comp.Item = c.CompartmentRV5Data();
                }
                else if (ship.ShipData.IsCSR_H())
                {
                    comp.Item = c.CompartmentCSRHData();
                }

                // Hatch data is independent of Item and is added only for bulk carriers whose
                // first attribute row flags bulk cargo.
                if (ship.ShipData.IsBulkCarrier() && caRow != null && caRow.mBulkCargo)
                {
                    comp.Hatch = c.CompartmentHatchData();
                }

                res.Add(comp);
            }

            return res.ToArray();
        }

        /// <summary>
        /// Returns null when the compartment, its first attribute row or its first geometry row is
        /// missing. Otherwise each nullable column is copied and its Specified flag set. The (int)
        /// casts drop any fraction, so a length of 1234.9 becomes 1234.
        /// </summary>
        public static CompartmentGeneral CompartmentGeneralData(this CompAndLoadsDS.CCompartment comp)
        {
            if (comp == null) return null;

            var attr = comp.GetCCompAttrRows().FirstOrDefault();
            var geo = comp.GetCCompGeometryAttrRows().FirstOrDefault();

            if (attr == null || geo == null) return null; 

            var general = new CompartmentGeneral();

            // Set dependent data CsisCheckHMX.Validate() is used to check the consistens of data
            if (!comp.IsmHoldNoNull()) {general.HoldNo = comp.mHoldNo; general.HoldNoSpecified = true;}
            if (!geo.IsmTankLengthNull()) {general.Length = (int)geo.mTankLength; general.LengthSpecified = true;}
            if (!geo.IsmTopOfAirPipeNull()){general.TopOfAirPipe = (int)geo.mTopOfAirPipe; general.TopOfAirPipeSpecified = true;}
            if (!geo.IsmVolumeNull()){general.Volume = geo.mVolume; general.VolumeSpecified = true;}

            // Center of gravity position
            if (!geo.IsmCompXcogNull()){general.CgX = (int)geo.mCompXcog; general.CgXSpecified = true;}
            // The three centre of gravity coordinates are checked separately, so one of them can
            // be specified while the others are not.
            if (!geo.IsmCompYcogNull()){general.CgY = (int)geo.mCompYcog; general.CgYSpecified = true;}
            if (!geo.IsmCompZcogNull()){general.CgZ = (int)geo.mCompZcog; general.CgZSpecified = true;}

            // Free surface position
            if (!geo.IsmCompYfsNull()){general.FreeSurfaceY = (int)geo.mCompYfs; general.FreeSurfaceYSpecified = true;}

            // mHeatingCoil is copied without a null check and has no Specified flag, so IsHeated
            // is always written.
            general.IsHeated = attr.mHeatingCoil;
            
            // CSRBulk
            if (!attr.IsmBallastWaterExchangeNull()) { general.BallastWaterExchangeByFlowThrough = attr.mBallastWaterExchange; general.BallastWaterExchangeByFlowThroughSpecified = true;}

            // Only codes 1 to 4 map to an area. Any other code leaves VesselAreaSpecified false,
            // just as a null column does.
            if (!attr.IsmVesselAreaNull())
            {
                switch (attr.mVesselArea)
                {
                    case 1: { general.VesselArea = CompartmentGeneralVesselArea.CargoArea; general.VesselAreaSpecified = true; break; }
                    case 2: { general.VesselArea = CompartmentGeneralVesselArea.MachinerySpace; general.VesselAreaSpecified = true; break; }
                    case 3: { general.VesselArea = CompartmentGeneralVesselArea.ForwardPart; general.VesselAreaSpecified = true; break; }
                    case 4: { general.VesselArea = CompartmentGeneralVesselArea.AftPart; general.VesselAreaSpecified = true; break; }
                }
            }

            return general;
        }

        /// <summary>
        /// Returns null when the compartment, its first bounding box row or its first geometry row
        /// is missing. Within the try, all six box values are read before BoundingBox is assigned,
        /// so if any read throws, BoundingBox stays unset rather than partly filled.
        /// </summary>
        public static CompartmentGeometry CompartmentGeometryData(this CompAndLoadsDS.CCompartment comp)
        {
            if (comp == null) return null;

            var bbox = comp.GetCBoundingBoxRows().FirstOrDefault();
            var geo = comp.GetCCompGeometryAttrRows().FirstOrDefault();

            if (bbox == null || geo == null) return null;

            var geometry = new CompartmentGeometry();
            
            try
            {
                var vbbox = new BoundaryData
                {
                    MinX = bbox.mBBoxMinX,
                    MinY = bbox.mBBoxMinY,
                    MinZ = bbox.mBBoxMinZ,
                    MaxX = bbox.mBBoxMaxX,
                    MaxY = bbox.mBBoxMaxY,
                    MaxZ = bbox.mBBoxMaxZ
                };
                geometry.BoundingBox = vbbox;
            }
            catch { /* intentionally ignored */ }

            // HighestPointsInHeel settings:
            if (geo.mUseMaxPointHeel)
            {
                // Each end is set in its own try, so a failure on one end does not prevent the
                // other from being written.
                geometry.HighestPointsInHeel = new HighestPointsInHeel();
                // The HighestPointsInHeel object exists whenever mUseMaxPointHeel is true, even if
                // both ends fail to read. In that case it is exported with neither end set.
                try
                {
                    var aftEnd = new HighestPointsInHeelAftEnd
                    {
                        X = (int)geo.mMaxPointInHeelAft_X,
                        PortY = (int)geo.mMaxPointInHeelPort_Y,
                        PortZ = (int)geo.mMaxPointInHeelPort_Z,
                        StbY = (int)geo.mMaxPointInHeelSB_Y,
                        StbZ = (int)geo.mMaxPointInHeelSB_Z
                    };
                    geometry.HighestPointsInHeel.AftEnd = aftEnd;
                }
                catch { /* intentionally ignored */ }

                try
                {
                    var fwdEnd = new HighestPointsInHeelFwdEnd
                    {
                        X = (int)geo.mMaxPointInHeelFwd_X,
                        PortY = (int)geo.mMaxPointInHeelPortFwd_Y,
                        PortZ = (int)geo.mMaxPointInHeelPortFwd_Z,
                        StbY = (int)geo.mMaxPointInHeelSBFwd_Y,
                        StbZ = (int)geo.mMaxPointInHeelSBFwd_Z
                    };
                    geometry.HighestPointsInHeel.FwdEnd = fwdEnd;
                }
                catch { /* intentionally ignored */ }
            }

            return geometry;
        }

        /// <summary>
        /// Returns null when the compartment or its first geometry row is missing. Inside the try,
        /// all three values are marked Specified together, and a failure reading any of them
        /// returns null instead of a partial hatch.
        /// </summary>
        public static HatchData CompartmentHatchData(this CompAndLoadsDS.CCompartment comp)
        {
            if (comp == null)  return null;
            var geo = comp.GetCCompGeometryAttrRows().FirstOrDefault();

            if (geo == null) return null;
            
            try
            {
                var hatch = new HatchData
                {
                    Breadth = geo.mBreadthOfHatch,
                    BreadthSpecified = true,
                    Length = geo.mLengthOfHatch,
                    LengthSpecified = true,
                    TopOfHatch = geo.mTopOfHatch,
                    TopOfHatchSpecified = true
                };
                return hatch;
            }
            catch { /* intentionally ignored */ }
            return null;
        }

        /// <summary>
        /// Each numeric value is exported only when it is non-null and greater than zero, so a
        /// stored 0 or a negative value is treated as absent. Boolean values have no such test.
        /// </summary>
        public static RV5_CompartmentData CompartmentRV5Data(this CompAndLoadsDS.CCompartment comp)
        {
            if (comp == null) return null;
            
            var attr = comp.GetCCompAttrRows().FirstOrDefault();
            var geo = comp.GetCCompGeometryAttrRows().FirstOrDefault();

            if (attr == null || geo == null) return null;

            var data = new RV5_CompartmentData();

            if (!geo.IsmOverPressurePONull() && geo.mOverPressurePO > 0)
            {
                data.OverPressure = geo.mOverPressurePO;
                data.OverPressureSpecified = true;
            }

            if (!geo.IsmOverpressureFlowThroughBWENull() && geo.mOverpressureFlowThroughBWE > 0)
            {
                data.OverPressureBWE = geo.mOverpressureFlowThroughBWE;
                data.OverPressureBWESpecified = true;
            }

            if (!geo.IsmNumberOfFloorsNull() && geo.mNumberOfFloors > 0)
            {
                data.NumberOfFloors = geo.mNumberOfFloors;
                data.NumberOfFloorsSpecified = true;
            }

            if (!geo.IsmNetShearAreaWashBulkheadNull() && geo.mNetShearAreaWashBulkhead > 0)
            {
                data.NetShearAreaWashBhd = geo.mNetShearAreaWashBulkhead;
                data.NetShearAreaWashBhdSpecified = true;
            }

            if (!geo.IsmNetShearAreaTransversePSMNull() && geo.mNetShearAreaTransversePSM > 0)
            {
                data.NetShearAreaTrvPSM = geo.mNetShearAreaTransversePSM;
                data.NetShearAreaTrvPSMSpecified = true;
            }

            if (!geo.IsmNetMomentOfInertiaPSMNull() && geo.mNetMomentOfInertiaPSM > 0)
            {
                data.NetMomentOfInertTrvPSM = geo.mNetMomentOfInertiaPSM;
                data.NetMomentOfInertTrvPSMSpecified = true;
            }
            // PressureValveFitted is read without a null check and is always marked Specified.
            data.PressureValveFitted = attr.mPressureValveFitted;
            data.PressureValveFittedSpecified = true;

            // Only the null check applies here, so a stored false is still exported as specified.
            if (!geo.IsmNoBoundaryToSeaNull())
            {
                data.NoBoundaryToSea = geo.mNoBoundaryToSea;
                data.NoBoundaryToSeaSpecified = true;
            }
            
            // Sloshing
            try
            {
                // The four sloshing values come from both the attribute row and the geometry row.
                // Sloshing is assigned only if all four can be read; otherwise it stays unset and
                // the rest of the data is still returned.
                var sloshing = new SloshingData
                {
                    FillingHeight = attr.mFillingHeightSloshing,
                    FillingHeightSpecified = true,

                    Density = attr.mDensitySloshing,
                    DensitySpecified = true,
                    
                    Breadth = geo.mSloshingBreadth,
                    BreadthSpecified = true,

                    Length = geo.mSloshingLength,
                    LengthSpecified = true
                };
                data.Sloshing = sloshing;
            }
            catch { /* intentionally ignored */ }

            return data;
        }

        /// <summary>
        /// Follows the same pattern as CompartmentRV5Data, but with CSRH values. Numeric values
        /// need to be non-null and positive, and IsPrismaticHold needs only a non-null column.
        /// Sloshing is filled the same way as for RV5.
        /// </summary>
        public static CSRH_CompartmentData CompartmentCSRHData(this CompAndLoadsDS.CCompartment comp)
        {
            if (comp == null) return null;

            var attr = comp.GetCCompAttrRows().FirstOrDefault();
            var geo = comp.GetCCompGeometryAttrRows().FirstOrDefault();

            if (attr == null || geo == null) return null;

            // From compartment table - directly
            var data = new CSRH_CompartmentData();

            if (!geo.IsmDpDynNull() && geo.mDpDyn > 0)
            {
                // mDpDyn is the column exported as OverPressure for CSRH. RV5 uses mOverPressurePO
                // for the same exchange value.
                data.OverPressure = geo.mDpDyn;
                data.OverPressureSpecified = true;
            }

            // CSR H 6.3.2 
            if (!attr.IsmMhNull() && attr.mMh > 0)
            {
                data.Mh = attr.mMh;
                data.MhSpecified = true;
            }

            if (!attr.IsmMhdNull() && attr.mMhd > 0)
            {
                data.Mhd = attr.mMhd;
                data.MhdSpecified = true;
            }

            if (!geo.IsmLowerStoolVolumeNull() && geo.mLowerStoolVolume > 0)
            {
                data.VolumeOfTransvStools = geo.mLowerStoolVolume;
                data.VolumeOfTransvStoolsSpecified = true;
            }

            if (!attr.IsmPrismaticHoldNull())
            {
                data.IsPrismaticHold = attr.mPrismaticHold;
                data.IsPrismaticHoldSpecified = true;
            }

            // Test load

            if (!geo.IsmTestHeightNull() && geo.mTestHeight > 0)
            {
                // The test height and the floor distance are truncated to int, so 2500.6 becomes
                // 2500.
                data.Zst = (int)geo.mTestHeight;
                data.ZstSpecified = true;
            }
            
            if (!geo.IsmDistanceBetweenFloorsNull() && geo.mDistanceBetweenFloors > 0)
            {
                data.DistBetweenFloors = (int)geo.mDistanceBetweenFloors;
                data.DistBetweenFloorsSpecified = true;
            }

            // Sloshing
            try
            {
                // If any of the four reads fails, Sloshing is left unset rather than partly
                // filled.
                var sloshing = new SloshingData
                {
                    FillingHeight = attr.mFillingHeightSloshing,
                    FillingHeightSpecified = true,

                    Density = attr.mDensitySloshing,
                    DensitySpecified = true,
                    
                    Breadth = geo.mSloshingBreadth,
                    BreadthSpecified = true,
                    
                    Length = geo.mSloshingLength,
                    LengthSpecified = true
                };
                data.Sloshing = sloshing;
            }
            catch { /* intentionally ignored */ }

            return data;
        }

        /// <summary>
        /// The CSR type is matched to the exchange enum by member name, using the case-sensitive
        /// TryParse. A CSR name that has no matching member makes the parse fail, and the result is
        /// Undefined.
        /// </summary>
        public static CompartmentType CompartmentType(this CompAndLoadsDS.CCompartment comp)
        {
            var ctype = (CSRCompartmentTypeEnum)CompartmentsDSF.GetCSISCompartmentCSRType(comp);
            if (Enum.TryParse(ctype.ToString(), out CompartmentType type))
                return type;
            return ExportImportHMX.CompartmentType.Undefined;
        }

        // LOADING CASE
        public static HullModelLoadCondition[] ToHMXLoads(this CsisCompAndLoads comps, CsisShip ship)
        {
            // Every load condition row is examined. Rows whose type code maps to Undefined are
            // skipped, as are Flooding rows with mApplication 1. For example, mType 24 with
            // mApplication 1 is skipped, while mType 22 is exported as Prescriptive.
            var res = new List<HullModelLoadCondition>();
            foreach (var comp in comps.DataSet.CLoadConditionTable.Select())
            {
                var load = (CompAndLoadsDS.CLoadCondition) comp;
                var ld = new HullModelLoadCondition
                {
                    Name = load.mName,
                    ConditionType = ConditionType(load.mType),
                    LoadingType = LoadingType(load.mLoadingType)
                };

                // this case must not be exported - application = 1 is for bulk transfer
                if (ld.ConditionType == HullModelLoadConditionConditionType.Undefined
                    || (ld.ConditionType == HullModelLoadConditionConditionType.Flooding && load.mApplication == 1))
                    continue;

                // A density type other than 1 or 2 clears the flag explicitly. A null density type
                // leaves FillingOfHolds at its default.
                if (!load.IsmDensityTypeNull())
                {
                    if (load.mDensityType == 2) // 2=PartlyFilled CsisEnumLoad.ConditionDensityType
                    {
                        ld.FillingOfHolds = HullModelLoadConditionFillingOfHolds.Partlyfilled;
                        ld.FillingOfHoldsSpecified = true;
                    }
                    else if (load.mDensityType == 1) // 1=FullyFilled
                    {
                        ld.FillingOfHolds = HullModelLoadConditionFillingOfHolds.Fullyfilled;
                        ld.FillingOfHoldsSpecified = true;
                    }
                    else
                    {
                        ld.FillingOfHoldsSpecified = false;
                    }
                }

                // Draught, Kr and GM have no Specified flags here. A null column just leaves the
                // property at its default value.
                if (!load.IsmTForwardNull())
                    ld.Draught = load.mTForward;

                if (!load.IsmRollRadiusOfGyrationNull())
                    ld.Kr = load.mRollRadiusOfGyration;

                if (!load.IsmGMNull())
                    ld.GM = load.mGM;

                var loadsList = new List<CompLoad>();
                foreach (var cl in load.GetCCompLoadRows())
                {
                    var l = new CompLoad();
                    // CompId first receives the raw compartment reference. If the lookup below
                    // finds no row, that reference is what gets exported.
                    l.CompId = cl.rCompartment;

                    // Single quotes are doubled so that the id can be used inside a
                    // DataTable.Select filter string.
                    // rCompartment holds the compartment's C_OID; the file names it by its Id.
                    var cdata = comps.DataSet.CCompartmentTable.Select($"C_OID = '{cl.rCompartment?.Replace("'", "''")}'")?.FirstOrDefault() as CompAndLoadsDS.CCompartment;
                    // On a match, the reference is replaced by the compartment's Id, and its name
                    // is carried along as Info.
                    if (cdata != null)
                    {
                        l.CompId = cdata.mId;
                        l.Info = cdata.mName;
                    }

                    // Item is null when the load has no attribute row or when its load type code
                    // is not mapped, yet the CompLoad is still added.
                    l.Item = mhxCompLoad(cl);

                    loadsList.Add(l);
                }
                ld.CompLoad = loadsList.ToArray();

                res.Add(ld);
            }
            return res.ToArray();
        }

        /// <summary>
        /// Builds the load object from the first attribute row only, choosing the class by
        /// mCompLoadType. Codes 16, 52 and 53 all produce a fuel oil load. Any code not listed
        /// returns null.
        /// </summary>
        private static object mhxCompLoad(CompAndLoadsDS.CCompLoad cl)
        {
            var attrs = cl.GetCCompLoadAttrRows().FirstOrDefault();
            if (attrs == null) return null;

            switch (attrs.mCompLoadType)
            {
                case 1: // WaterBallast
                    return new CompLoadWaterBallast
                    {
                        Density = attrs.mDensityStowageRate,
                        FillingHeight = attrs.mFillingHeightTopOfHatch,
                    };
                case 5: // BulkCargo
                    return new CompLoadBulkCargo
                    {
                        Density = attrs.mDensityStowageRate,
                        AngleOfResponse = attrs.mAngleOfRepose,
                        Permeability = attrs.mPermeability,
                        FillingHeight = attrs.mFillingHeightTopOfHatch
                    };
                case 18: // FreshWater
                    return new CompLoadFreshWater()
                    {
                        Density = attrs.mDensityStowageRate,
                        FillingHeight = attrs.mFillingHeightTopOfHatch
                    };
                case 16:
                case 52:
                case 53:
                    return new CompLoadFuelOil
                    {
                        Density = attrs.mDensityStowageRate,
                        FillingHeight = attrs.mFillingHeightTopOfHatch
                    };
                // Codes 8 and 7 build different classes from the same six attribute values.
                case 8:
                    return new CompLoadHBulkEmptyHolds
                    {
                        Density = attrs.mDensityStowageRate,
                        AngleOfResponse = attrs.mAngleOfRepose,
                        Permeability = attrs.mPermeability,
                        BulkCargoMass = attrs.mBulkCargoMass,
                        FillingHeight = attrs.mFillingHeightTopOfHatch
                    };
                case 7:
                    return new CompLoadHeavyBulk
                    {
                        Density = attrs.mDensityStowageRate,
                        AngleOfResponse = attrs.mAngleOfRepose,
                        Permeability = attrs.mPermeability,
                        BulkCargoMass = attrs.mBulkCargoMass,
                        FillingHeight = attrs.mFillingHeightTopOfHatch
                    };
                case 2: // OilCargo
                    return new CompLoadOilCargo
                    {
                        Density = attrs.mDensityStowageRate,
                        FillingHeight = attrs.mFillingHeightTopOfHatch
                    };
                case 3: // LiquidCargo
                    return new CompLoadLiquidCargo
                    {
                        Density = attrs.mDensityStowageRate,
                        FillingHeight = attrs.mFillingHeightTopOfHatch
                    };
                case 4: // Heavy liquid
                    return new CompLoadHeavyLiquid
                    {
                        Density = attrs.mDensityStowageRate,
                        FillingHeight = attrs.mFillingHeightTopOfHatch
                    };
                case 19:
                    return new CompLoadLubeOil
                    {
                        Density = attrs.mDensityStowageRate,
                        FillingHeight = attrs.mFillingHeightTopOfHatch
                    };
                case 17:
                    return new CompLoadHeavyFuelOil
                    {
                        Density = attrs.mDensityStowageRate,
                        FillingHeight = attrs.mFillingHeightTopOfHatch
                    };
                // KeyCoilIndex takes the hopper index only when mKeyCoil is true; otherwise it is
                // 0. A steel coil load carries no density or filling height.
                case 20:
                    return new CompLoadSteelCoil
                    {
                        ArrBetwFloors = attrs.mSteelCoilArrBetweenFloors,
                        CoilDiameter = attrs.mCoilDiameter,
                        CoilLength = attrs.mCoilLength,
                        CoilMass = attrs.mCoilMass,
                        DistOutmDunn = attrs.mDistanceBtwOutermostDunnages,
                        DunnageBreadth = attrs.mBreadthOfDunnage,
                        KeyCoilIndex = attrs.mKeyCoil ? attrs.mKeyCoilHopperIndex : 0,
                        NoOfDunnages = attrs.mNoOfDunnages,
                        NoOfTiers = attrs.mNoOfTiers,
                        Permeability = attrs.mPermeability
                    };
                // A flooded load carries only a density.
                case 43:
                    return new CompLoadFlooded()
                    {
                        Density = attrs.mDensityStowageRate
                    };
            }

            return null;
        }

        /// <summary>
        /// Two source codes map to each condition type, for example 23 and 28 both give Fatigue.
        /// Every other code gives Undefined, which makes ToHMXLoads skip that condition.
        /// </summary>
        private static HullModelLoadConditionConditionType ConditionType(int p)
        {
            switch (p)
            {
                case 22:
                case 27:
                    return HullModelLoadConditionConditionType.Prescriptive;
                case 23:
                case 28:
                    return HullModelLoadConditionConditionType.Fatigue;
                case 24:
                case 29:
                    return HullModelLoadConditionConditionType.Flooding;
                default:
                    return HullModelLoadConditionConditionType.Undefined;
            }
        }

        /// <summary>
        /// Unlisted codes, such as 3 or 7, map to Undefined like code 0. Unlike an Undefined
        /// condition type, this does not cause the load condition to be skipped.
        /// </summary>
        private static HullModelLoadConditionLoadingType LoadingType(int p)
        {
            switch (p)
            {
                case 1: /*bsFullLoad*/
                    return HullModelLoadConditionLoadingType.FullLoad;
                case 2: /*bsBallast*/
                    return HullModelLoadConditionLoadingType.Ballast;
                case 4: /*bsHomogeneous*/
                    return HullModelLoadConditionLoadingType.Homogeneous;
                case 5: /*bsAlternate*/
                    return HullModelLoadConditionLoadingType.Alternate;
                case 6: /*bsHeavyBallast*/
                    return HullModelLoadConditionLoadingType.Heavyballast;
                case 11: /*bsSteelCoil*/
                    return HullModelLoadConditionLoadingType.Steelcoil;
                case 0: /*bsNone*/
                default:
                    return HullModelLoadConditionLoadingType.Undefined;
            }
        }

        // ------ SHIPDATA ------
        internal static TankNotation TankNotationToHMX(this CsisShip ship)
        {
            // Any stored tanker type other than the four listed throws, including Types.none.
            // Callers therefore need the ship to have a tanker notation set before calling.
            var tankType = ship.ShipData.GetLong(AttrShip.IDAL_SHIP_TANKER);
            switch (tankType)
            {
                case (int) Types.Oil:
                    return TankNotation.oil;
                case (int) Types.OilProducts:
                    return TankNotation.oilproduct;
                case (int) Types.ChemicalsAndOil:
                    return TankNotation.chemicalsandoil;
                case (int) Types.Chemicals:
                    return TankNotation.chemicals;
                default:
                    throw new Exception("Unknown tank notation in csis: " + tankType);
            }
        }

        /// <summary>
        /// The reverse mapping never throws: any unknown notation becomes Types.none.
        /// </summary>
        internal static Types ToCsis(this TankNotation notation)
        {
            switch (notation)
            {
                case TankNotation.oil:
                    return Types.Oil;
                case TankNotation.oilproduct:
                    return Types.OilProducts;
                case TankNotation.chemicalsandoil:
                    return Types.ChemicalsAndOil;
                case TankNotation.chemicals:
                    return Types.Chemicals;
                default:
                    return Types.none;
            }
        }

        /// <summary>
        /// BULKCARRIER_BC_BE is exported as BCB1. Any other stored value throws, just as in
        /// TankNotationToHMX.
        /// </summary>
        internal static BulkNotation BulkNotationToHMX(this CsisShip ship)
        {
            var bulkType = ship.ShipData.GetLong(AttrShip.IDAL_SHIP_BULKCARRIER);
            switch (bulkType)
            {
                case (int) EnumClassNotationsBulk.BULKCARRIER_BC_A:
                    return BulkNotation.BCA;
                case (int) EnumClassNotationsBulk.BULKCARRIER_BC_B:
                    return BulkNotation.BCB;
                case (int) EnumClassNotationsBulk.BULKCARRIER_BC_BE:
                    return BulkNotation.BCB1;
                case (int) EnumClassNotationsBulk.BULKCARRIER_BC_C:
                    return BulkNotation.BCC;
                default:
                    throw new Exception("Unknown bulk notation in csis: " + bulkType);
            }
        }

        /// <summary>
        /// Maps BCB1 back to BC_BE, so the two methods are inverses for the four notations.
        /// Anything else becomes none instead of throwing.
        /// </summary>
        internal static EnumClassNotationsBulk ToCsis(this BulkNotation bulknot)
        {
            switch (bulknot)
            {
                case BulkNotation.BCA:
                    return EnumClassNotationsBulk.BULKCARRIER_BC_A;
                case BulkNotation.BCB:
                    return EnumClassNotationsBulk.BULKCARRIER_BC_B;
                case BulkNotation.BCB1:
                    return EnumClassNotationsBulk.BULKCARRIER_BC_BE;
                case BulkNotation.BCC:
                    return EnumClassNotationsBulk.BULKCARRIER_BC_C;
                default:
                    return EnumClassNotationsBulk.none;
            }
        }

        /// <summary>
        /// The first matching test wins, so the order matters. A container ship is never reported
        /// as an ore carrier. An offshore unit that is also a tanker becomes FPSO and never reaches
        /// the plain Tanker test. Ore counts only when its column is non-null and true.
        /// </summary>
        internal static VesselType VesselTypeToHMX(this CsisShip ship)
        {
            if (ship.ShipData.IsContainer())
                return VesselType.Containercarrier;
            if (!ship.ShipData.CVesselClassNotationsAttr.IsmOreNull()
                && ship.ShipData.CVesselClassNotationsAttr.mOre)
                return VesselType.Orecarrier;
            if (ship.ShipData.IsOffshoreUnit())
            {
                if (ship.ShipData.IsTanker())
                    return VesselType.FPSO;
                return VesselType.Offshoresupplyvessel;
            }
            if (ship.ShipData.IsTanker())
                return VesselType.Tanker;
            if (ship.ShipData.IsBulkCarrier())
                return VesselType.Bulkcarrier;
            if (ship.ShipData.IsHSLC())
                return VesselType.Highspeedlightcraft;
            return VesselType.Other;
        }

        /// <summary>
        /// Info and VesselId are always copied. Only Containercarrier and MPV change any flag, and
        /// every other ship type leaves the existing CSIS flags as they are.
        /// </summary>
        internal static void VesselTypeFromHMX(this CsisShip ship, HullModel hmx)
        {
            ship.ShipData.CVessel.mComment = hmx.ShipData.Info;
            ship.ShipData.CVessel.mShipID = hmx.ShipData.VesselId;
            switch (hmx.ShipData.ShipType)
            {
                case VesselType.Containercarrier:
                    ship.ShipData.SetBool(AttrShip.IDAB_SHIP_CONTAINER, true);
                    break;

                case VesselType.MPV:
                        ship.ShipData.CVesselClassNotationsAttr.mDryCargo = 1; // existing csis file only supports MPV as additional dry cargo
                    break;
            }
        }

        // ----- MATERIALS -------
        public static MaterialDataDataType ToHMX(this ShipDataDS.CVesselMaterialAttr matrAttr)
        {
            // All six values are always marked Specified, whatever they contain.
            MaterialDataDataType dt = new MaterialDataDataType();
            dt.E = matrAttr.mE;
            dt.SigmaFBott = matrAttr.mSigmaFBott;
            dt.SigmaFDeck = matrAttr.mSigmaFDeck;
            dt.SigmaFMid = matrAttr.mSigmaFMid;
            dt.HSSteelBottom = matrAttr.mHSSteelBottom;
            dt.HSSteelDeck = matrAttr.mHSSteelDeck;

            dt.ESpecified = true;
            dt.SigmaFBottSpecified = true;
            dt.SigmaFDeckSpecified = true;
            dt.SigmaFMidSpecified = true;
            dt.HSSteelBottomSpecified = true;
            dt.HSSteelDeckSpecified = true;

            // The frame limits for high strength steel are exported only when the entire-ship flag
            // is non-null and false, and each limit needs a non-blank string of its own.
            if (!matrAttr.IsmEntireShipHSNull() && !matrAttr.mEntireShipHS)
            {
                if (!matrAttr.IsmFrameStartHSNull() && !string.IsNullOrWhiteSpace(matrAttr.mFrameStartHS))
                    dt.LimHS_From = matrAttr.mFrameStartHS;
                if (!matrAttr.IsmFrameEndHSNull() && !string.IsNullOrWhiteSpace(matrAttr.mFrameEndHS))
                    dt.LimHS_To = matrAttr.mFrameEndHS;
            }
            return dt;
        }

        /// <summary>
        /// Unspecified values are written as 0. If either frame limit is present, both are written,
        /// with a blank limit stored as an empty string, and the entire-ship flag is cleared. If
        /// neither is present, the flag is set and the stored frame strings are left unchanged. The
        /// method returns the hmx argument itself.
        /// </summary>
        public static MaterialDataDataType FromHMX(
            this ShipDataDS.CVesselMaterialAttr matrAttr,
            MaterialDataDataType hmx)
        {
            matrAttr.mE = hmx.ESpecified ? hmx.E : 0;
            matrAttr.mSigmaFBott = hmx.SigmaFBottSpecified ? hmx.SigmaFBott : 0;
            matrAttr.mSigmaFDeck = hmx.SigmaFDeckSpecified ? hmx.SigmaFDeck : 0;
            matrAttr.mSigmaFMid = hmx.SigmaFMidSpecified ? hmx.SigmaFMid : 0;
            matrAttr.mHSSteelBottom = hmx.HSSteelBottomSpecified ? hmx.HSSteelBottom : 0;
            matrAttr.mHSSteelDeck = hmx.HSSteelDeckSpecified ? hmx.HSSteelDeck : 0;

            if (!string.IsNullOrWhiteSpace(hmx.LimHS_From) || !string.IsNullOrWhiteSpace(hmx.LimHS_To))
            {
                matrAttr.mFrameStartHS = !string.IsNullOrWhiteSpace(hmx.LimHS_From) ? hmx.LimHS_From : "";
                matrAttr.mFrameEndHS = !string.IsNullOrWhiteSpace(hmx.LimHS_To) ? hmx.LimHS_To : "";
                matrAttr.mEntireShipHS = false;
            }
            else
            {
                matrAttr.mEntireShipHS = true;
            }
            return hmx;
        }
    }
}
