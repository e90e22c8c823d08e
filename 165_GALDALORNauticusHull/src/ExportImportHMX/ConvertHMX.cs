/*
 * Converts a ship's cross-section model (a CrossSectionComponent around a CsisShip) to and from a
 * HullModel exchange object. Export, in ConvertToHMXObject, fills the model from the ship's rule
 * data, frame table, compartments and loads, then flattens the cross sections of every extent into
 * one section array. Import runs MakeHullModelFromHMX, then ConvertFromHMXObject, then
 * MakeShipData, which replaces the component's ship with a new CsisShip and stops if that vessel
 * id already exists. The frame table, compartments, loads and sections are then written into that
 * new ship, so the ship must be replaced before any of them. MakeShipData also sets the static
 * csisFrameTableDSF.ShipLbp from the imported length.
 */
using System;
using System.Globalization;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Obrezo.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS;

namespace GALDALOR.Nauticus.Hull.ExportImportHMX
{
    /// <summary>
    /// Holds no state of its own; all results go into the HullModel or CrossSectionComponent passed
    /// in, and into the static ShipLbp set by MakeShipData.
    /// </summary>
    public static class ConvertHMX
    { 

        /// <summary>
        /// Create a HullModel from the given CrossSectionComponent.
        /// </summary>
        public static HullModel ConvertToHMXObject(CrossSectionComponent csc)
        {
            // ShipData.Item becomes an RV5Type, CSRHType or MELVENIXType, picked by
            // ConvertShipData from the ship's rules; Info stamps the current local date in the
            // short date format of the current culture.
            HullModel hmx = new HullModel
            {
                ShipData = new HullModelShipData
                {
                    ShipType = csc.Ship.VesselTypeToHMX(),
                    VesselId = csc.Ship.VesselID,
                    Info = "BETA Generated " + DateTime.Now.ToShortDateString(),                 
                    Item = ConvertShipData(csc.Ship),
                },
                FrameTable = csc.Ship.FrameTable.ToHMX(),
                Compartments = csc.Ship.CompAndLoads.ToHMXCompartments(csc.Ship),
                Loads = csc.Ship.CompAndLoads.ToHMXLoads(csc.Ship),
            };
            // The extent grouping is not kept in the export: every cross section of every extent
            // becomes one entry in a flat list, in extent order and then section order.
            MList<Section2DLX> list = new();
            foreach (MCrossSectionExtent ext in csc.CrossSectionExtents)
            {
                foreach (MCrossSection csx in ext.CrossSections)
                {
                    // Each section is converted against the ship so the converter can use
                    // ship-level data alongside the section's own geometry.
                    Section2DLX section = Converter2DLX.ConvertTo2dlxObject(csx, csc.Ship);
                    // Only the first extent's frame range is written; any further extents of the
                    // same cross section are not exported. On import, MakeOneCrossSection creates
                    // exactly one extent, so a round trip keeps this range.
                    section.POSITION.FromFrame = csx.Extents[0].FromFrameNo;
                    section.POSITION.ToFrame = csx.Extents[0].ToFrameNo;
                    list.Add(section);
                }
            }
            // The list is turned into an array because the HullModel holds its sections as an
            // array.
            hmx.CrossSections = list.ToArray();
            return hmx;
        }

        /// <summary>
        /// Modifies the basic CrossSectionComponent, ie. old CrossSectionGroup
        /// </summary>
        public static string[] ConvertFromHMXObject(HullModel hmx, CrossSectionComponent csc, string newVesselId)
        {
            // Vessel will be created or an exception be thrown if already present.
            MakeShipData(hmx, csc, newVesselId);
            // Process decks ass frametable
            csc.Ship.FrameTable.FromHMX( hmx.FrameTable);
            // Setup Compartments
            hmx.Compartments.ToCsis(csc.Ship);
            // Setup Loads
            hmx.Loads.ToCsis(csc.Ship);
            // Create Crosssections
            MakeCrossSections(hmx, csc);
            return null;
        }

        /// <summary>
        /// Sections are numbered from 1 in array order, so the third section is named CrossSection3
        /// before MakeOneCrossSection makes that name unique.
        /// </summary>
        public static void MakeCrossSections(HullModel hmx, CrossSectionComponent csc)
        {
            int index = 0;
            // With no section array nothing is created; an empty array ends the same way, because
            // the loop does not run.
            if (hmx.CrossSections == null)
            {
                return;
            }
            foreach (Section2DLX cs in hmx.CrossSections)
            {
                // The increment comes before the call, so the first section gets index 1, not 0.
                index++;
                // Each section is given the model-level GlobalData before conversion, so that data
                // travels into MakeOneCrossSection with it.
                cs.GlobalData = hmx.GlobalData;
                MakeOneCrossSection(csc, index, cs);
            }
        }

        /// <summary>
        /// Make MCrossSection from a 2DLX section.
        /// Updates CCrossSectPositions and CTransBulkPositions.
        /// </summary>
        public static MCrossSection MakeOneCrossSection(CrossSectionComponent csc, int index, Section2DLX csx)
        {
            // Make CrossSection Role
            CCrossSectPositionsRow sectRow = csc.Ship.ShipData.DataSet.CCrossSectPositions.NewCCrossSectPositionsRow();
            // The section row's script id is derived from this name, and the Aft and Fwd position
            // ids below are built from that script id.
            sectRow.mName = "CrossSection" + index.ToString();
            sectRow.mScriptID = MPilotObject.GetUniqueScriptID(sectRow.mName);

            // These ids are used only when no position row already exists at the matching frame.
            string positionAft = sectRow.mScriptID + "Aft";
            string positionFwd = sectRow.mScriptID + "Fwd";
            // Looks for an existing bulkhead position row at the section's start frame. Example:
            // section 1 spans frames 10 to 20 and section 2 spans 20 to 30; section 2's aft lookup
            // finds the row with mPos 20 that section 1 created as its Fwd, so both sections share
            // one position row.
            CTransBulkPositionsRow[] returnValAft = csc.Ship.ShipData.DataSet.CTransBulkPositions.
                Select("mPos = '" + csx.POSITION.FromFrame + "'") as CTransBulkPositionsRow[];
            if (returnValAft.Length != 0)
            {
                // When several rows share a position, the first match is used.
                CTransBulkPositionsRow posRow = returnValAft[0];
                positionAft = posRow.mScriptID;
            }
            else
            {
                // The new row is added to the table at once, so the forward lookup below and the
                // lookups of later sections can find it.
                CTransBulkPositionsRow posRow = csc.Ship.ShipData.DataSet.CTransBulkPositions.NewCTransBulkPositionsRow();
                posRow.mName = positionAft;
                posRow.mScriptID = positionAft;
                posRow.mPos = csx.POSITION.FromFrame;
                csc.Ship.ShipData.DataSet.CTransBulkPositions.AddCTransBulkPositionsRow(posRow);
            }

            // If ToFrame equals FromFrame, this lookup finds the aft row just added, and both ends
            // of the section point to the same position row.
            CTransBulkPositionsRow[] returnValFwd = csc.Ship.ShipData.DataSet.CTransBulkPositions.
                Select("mPos = '" + csx.POSITION.ToFrame + "'") as CTransBulkPositionsRow[];
            if (returnValFwd.Length != 0)
            {
                CTransBulkPositionsRow posRow = returnValFwd[0];
                positionFwd = posRow.mScriptID;
            }
            else
            {
                CTransBulkPositionsRow posRow = csc.Ship.ShipData.DataSet.CTransBulkPositions.NewCTransBulkPositionsRow();
                posRow.mName = positionFwd;
                posRow.mScriptID = positionFwd;
                posRow.mPos = csx.POSITION.ToFrame;
                csc.Ship.ShipData.DataSet.CTransBulkPositions.AddCTransBulkPositionsRow(posRow);
            }
            // The section row refers to its two ends by script id. It is added only after both
            // position rows exist.
            sectRow.mPosStart = positionAft;
            sectRow.mPosEnd = positionFwd;
            csc.Ship.ShipData.DataSet.CCrossSectPositions.AddCCrossSectPositionsRow(sectRow);

            // Make MCrossSection
            MCrossSection newCS = new()
            {
                ScriptId = csc.GetUniqueScantlingScriptId(),
            };
            // Fills the new cross section's geometry and data from the 2DLX section.
            Converter2DLX.ConvertFrom2dlxObject(csx, newCS, csc.Ship);
            // The UI extent uses the section row's script id as both its ScriptId and Name, which
            // ties the extent to its CCrossSectPositions row.
            MCrossSectionExtent cseUI = new()
            {
                ScriptId = sectRow.mScriptID,
                Name = sectRow.mScriptID,
                Extent =
                {
                    FromFrameNo = csx.POSITION.FromFrame,
                    ToFrameNo = csx.POSITION.ToFrame
                }
            };
            // Each imported section gets exactly one extent with a new GUID script id. This is the
            // Extents[0] that ConvertToHMXObject reads back on export.
            newCS.Extents.Add(new MExtent
            {
                FromFrameNo = csx.POSITION.FromFrame,
                ToFrameNo = csx.POSITION.ToFrame,
                ScriptId = Guid.NewGuid().ToString()
            });
            // The flag is set from the node positions produced by the converter, so it must follow
            // ConvertFrom2dlxObject.
            newCS.IsMirrored = HasStructureOnBothSidesOfTheCentreLine(newCS.Nodes);
            cseUI.CrossSections.Add(newCS);
            // Only here does the section become part of the component; the returned object is the
            // same one held in CrossSectionExtents.
            csc.CrossSectionExtents.Add(cseUI);
            return newCS;
        }

        /// <summary>
        /// Builds a typical transverse bulkhead at position xpos. Unlike MakeOneCrossSection, it
        /// goes into TransBulkheadExtents, and its position row is linked to an existing
        /// cross-section extent through csExtentScriptId.
        /// </summary>
        public static MCrossSection MakeOneTypTransBhd(CrossSectionComponent csc, 
            int index, Section2DLX csx, string xpos, string csExtentScriptId)
        {
            // Make Typ Trans Role
            CTypTransStructRow tbRow = csc.Ship.ShipData.DataSet.CTypTransStruct.NewCTypTransStructRow();
            // Example: xpos "12.5" gives the name TypCorrBulk12.5, which GetUniqueScriptID then
            // turns into a unique script id.
            tbRow.mName = "TypCorrBulk" + xpos;
            tbRow.mScriptID = MPilotObject.GetUniqueScriptID(tbRow.mName);
            // The reference point is fixed at 1 for every typical bulkhead made here.
            tbRow.mReferencePoint = 1;
            // Both values start as the structure row's script id; position is replaced below if a
            // position row already exists at xpos.
            string position = tbRow.mScriptID;
            string typTrans = tbRow.mScriptID;
            CTransBulkPositionsRow posRow;
            CTransBulkPositionsRow[] returnVal = csc.Ship.ShipData.DataSet.CTransBulkPositions.
                Select("mPos = '" + xpos?.Replace("'", "''") + "'") as CTransBulkPositionsRow[];
            if (returnVal.Length != 0)
            {
                posRow = returnVal[0];
                position = posRow.mScriptID;
                // An existing position row is updated in place, and any typical structure it
                // pointed to before is overwritten by this one.
                posRow.mTypTransStruct = typTrans;
            }
            else
            {
                posRow = csc.Ship.ShipData.DataSet.CTransBulkPositions.NewCTransBulkPositionsRow();
                // A new position row takes the structure row's script id as its own name and id.
                posRow.mName = position;
                posRow.mScriptID = position;
                posRow.mPos = xpos;
                posRow.mTypTransStruct = typTrans;
                csc.Ship.ShipData.DataSet.CTransBulkPositions.AddCTransBulkPositionsRow(posRow);
            }
            // Set link to CCrossSections.
            posRow.mCrossSectionScriptID = csExtentScriptId;

            // The structure row is added after the position row that refers to it.
            csc.Ship.ShipData.DataSet.CTypTransStruct.AddCTypTransStructRow(tbRow);

            // Make MCrossSection
            MCrossSection newCS = new MCrossSection();
            // The cross section shares its script id with the CTypTransStruct row, unlike
            // MakeOneCrossSection, which asks the component for a new scantling id.
            newCS.ScriptId = typTrans;
            Converter2DLX.ConvertFrom2dlxObject(csx, newCS, csc.Ship);
            // A transverse bulkhead extent has no frame range; it is marked as a bulkhead and
            // given YPos 0.0.
            MCrossSectionExtent cseUI = new()
            {
                ScriptId = tbRow.mScriptID,
                Name = tbRow.mScriptID,
                IsTransverseBulkhead = true,
                Extent =
                {
                    YPos = 0.0
                }
            };
            // Always mirrored, with no node check, unlike MakeOneCrossSection.
            newCS.IsMirrored = true;
            newCS.Parent = cseUI;
            cseUI.CrossSections.Add(newCS);
            // Stored with the bulkhead extents, not with CrossSectionExtents, so
            // ConvertToHMXObject does not export it.
            csc.TransBulkheadExtents.Add(cseUI);

            return newCS;
        }


        /// <summary>
        /// True only when at least one node has negative Y and at least one has positive Y. Nodes
        /// at Y = 0 count for neither side, so Y values {0, 3, 7} give false and {-4, 0, 4} give
        /// true. A null or empty list gives false.
        /// </summary>
        public static bool HasStructureOnBothSidesOfTheCentreLine(MList<MNode> nodes)
        {
            return nodes != null && nodes.Exists(node => node.Y < 0.0) && nodes.Exists(node => node.Y > 0.0);
        }

       /// <summary>
        /// Update CC ship with data from HMX. 
        /// </summary>
        public static void MakeShipData(HullModel hmx, CrossSectionComponent csc, string newVesselId)
        {
            // Replace with the imported vessel (or create new)..
            csc.Ship = new CsisShip();
            // The component's ship is replaced before this check, so if the import throws here,
            // csc already holds the new, empty ship.
            csc.Ship.LoadData(newVesselId);
            if (csc.Ship.IsDataLoadedFromFile)
            {
                // A vessel whose data came from a file already exists, so the import stops before
                // any HMX data is written.
                throw new System.Exception("Vessel '" + newVesselId + "' already exists.");
            }
            // set db info
            csc.Ship.VesselTypeFromHMX(hmx);
            // Adds the "From HMX." prefix to any existing comment; with no comment, the text is
            // just "From HMX.".
            csc.Ship.ShipData.CVessel.mComment = csc.Ship.ShipData.CVessel.IsmCommentNull() ? "From HMX." : "From HMX. " + csc.Ship.ShipData.CVessel.mComment;
            // The current time is stored with the invariant culture, so the text does not depend
            // on the machine's regional settings.
            csc.Ship.ShipData.CVessel.mDate = DateTime.Now.ToString(CultureInfo.InvariantCulture);

            // Only CSRHType and RV5Type items copy rule and dimension data. Any other item, such
            // as the MELVENIXType the exporter writes, leaves those fields as LoadData set them.
            if (hmx.ShipData.Item is CSRHType)
                MakeShipData(csc.Ship.ShipData, (hmx.ShipData.Item as CSRHType)!);
            else if (hmx.ShipData.Item is RV5Type)
                MakeShipData(csc.Ship.ShipData, (hmx.ShipData.Item as RV5Type)!);

            // The static frame-table length is taken from mLpp after the overloads above have set
            // it, so it reflects the imported ship. Being static, it is shared beyond this ship
            // instance.
            csisFrameTableDSF.ShipLbp = csc.Ship.ShipData.CVesselPrincipleDataAttr.mLpp;
        }

        /// <summary>
        /// Import from HullModel HMX.
        /// It will return a CrossSectionComponent, which is a wrapper around CsisShip.
        /// If called with vesselId, it will be used, otherwise the VesselId of the ShipData.
        /// </summary>
        public static CrossSectionComponent MakeHullModelFromHMX(HullModel hmx, string vesselId = "")
        {
            // An empty or whitespace-only argument falls back to the vessel id stored in the
            // model.
            if( string.IsNullOrWhiteSpace( vesselId)) // use vesselid if supplied
            {
                vesselId = hmx.ShipData.VesselId;
            }

            // The new component's ship is replaced inside ConvertFromHMXObject, so whatever ship
            // the constructor gives it is not kept.
            CrossSectionComponent csc = new CrossSectionComponent();
            ConvertFromHMXObject(hmx, csc, vesselId);
            return csc;
        }

        private static object ConvertShipData(CsisShip ship)
        {
            // The rule-set check order decides the exported type: RV5 first, then CSR-H, then
            // everything else as MELVENIXType.
            if (ship.ShipData.IsGALRETO() )
            {
                // The RV5 branch fills the rule set and edition here, then the options,
                // dimensions, general data and materials in ConvertShipDataRV5.
                RV5Type shiptype = new RV5Type();
                shiptype.ApplicableRules = new ApplicableRulesRV5Type();
                shiptype.ApplicableRules.RuleSet = RuleSet.RV5;
                shiptype.ApplicableRules.RuleEdition = ship.ShipData.CVesselPrincipleDataAttr.mRuleEdition;
                ConvertShipDataRV5(ship, shiptype);
                return shiptype;
            }
            else if (ship.ShipData.IsCSR_H())
            {
                // CSR-H export throws inside ConvertShipDataCSRH unless the ship is a bulk carrier
                // or a tanker.
                CSRHType shiptype = new CSRHType();
                shiptype.ApplicableRules = new ApplicableRulesCSRHType();
                shiptype.ApplicableRules.RuleSet = RuleSet.CSRHarmonized;
                shiptype.ApplicableRules.RuleEdition = ship.ShipData.CVesselPrincipleDataAttr.mRuleEdition;
                ConvertShipDataCSRH(ship, shiptype);
                return shiptype;
            }
            else
            {
                // Only ApplicableRules is filled for this type; no main dimensions, general data
                // or material data are attached.
                MELVENIXType shiptype = new MELVENIXType();
                shiptype.ApplicableRules = new ApplicableRulesMELVENIXType();
                // This rule set is a starting value; the branches below either replace it or
                // throw.
                shiptype.ApplicableRules.RuleSet = RuleSet.CSRHarmonized;
                shiptype.ApplicableRules.RuleEdition = ship.ShipData.CVesselPrincipleDataAttr.mRuleEdition;

                // CSR Tank and CSR Bulk ships cannot be exported; the exception ends
                // ConvertToHMXObject before any sections are written.
                if (ship.ShipData.IsCSRTank())
                {
                    throw new System.Exception("HMX do not support CSR Tank.");
                }
                else if (ship.ShipData.IsCSRBulk())
                {
                    throw new System.Exception("HMX do not support CSR Bulk.");
                }
                else if (ship.ShipData.Is1A1())
                {
                    // A 1A1 ship maps to MELVENIX1A1, and any ship that matches none of the checks
                    // maps to RuleSet.Other.
                    shiptype.ApplicableRules.RuleSet = RuleSet.MELVENIX1A1;
                }
                else
                {
                    shiptype.ApplicableRules.RuleSet = RuleSet.Other;
                }

                shiptype.ApplicableRules.RuleEdition = ship.ShipData.CVesselPrincipleDataAttr.mRuleEdition;
                return shiptype;
            }
        }

        /// <summary>
        /// Fills the CSR-H options, dimensions, general data and material data. Ships that are
        /// neither bulk carriers nor tankers are rejected.
        /// </summary>
        private static void ConvertShipDataCSRH(CsisShip ship, CSRHType shipdata)
        {
            if (ship.ShipData.IsBulkCarrier())
            {
                BulkOptionsType bulk = new BulkOptionsType();
                bulk.Notation = ship.BulkNotationToHMX();
                // Empty holds are written only when both values are present and the option flag is
                // true; otherwise EmptyHolds stays unset. On import, an unset value becomes ""
                // with the option off.
                if (!ship.ShipData.CVesselClassNotationsAttr.IsmEmptyHoldsNull() && !ship.ShipData.CVesselClassNotationsAttr.IsmEmptyHoldsOptNull() && ship.ShipData.CVesselClassNotationsAttr.mEmptyHoldsOpt)
                    bulk.EmptyHolds = ship.ShipData.CVesselClassNotationsAttr.mEmptyHolds;
                // Ballast holds has no Specified flag, so only its null check decides whether it
                // is set.
                if (!ship.ShipData.CVesselClassNotationsAttr.IsmWaterBallastHoldsSeaNull())
                    bulk.BallastHolds = ship.ShipData.CVesselClassNotationsAttr.mWaterBallastHoldsSea;
                if (!ship.ShipData.CVesselClassNotationsAttr.IsmMaxCargoDensityNull())
                {
                    // Optional value members are paired with a Specified flag; with XmlSerializer,
                    // such a value is written only when its flag is true.
                    bulk.MaxCargoDensity = ship.ShipData.CVesselClassNotationsAttr.mMaxCargoDensity;
                    bulk.MaxCargoDensitySpecified = true;
                }
                if (!ship.ShipData.CVesselClassNotationsAttr.IsmNoMPNull())
                {
                    bulk.NoMp = ship.ShipData.CVesselClassNotationsAttr.mNoMP;
                    bulk.NoMpSpecified = true;
                }
                if (!ship.ShipData.CVesselClassNotationsAttr.IsmGrabWeightNull())
                {
                    bulk.GRAB = ship.ShipData.CVesselClassNotationsAttr.mGrabWeight;
                    bulk.GRABSpecified = true;
                }
                shipdata.ApplicableRules.Item = bulk;
            }
            else if (ship.ShipData.IsTanker())
            {
                TankOptionsType tank = new TankOptionsType();
                tank.Notation = ship.TankNotationToHMX();
                shipdata.ApplicableRules.Item = tank;
            }
            else
            {
                throw new Exception("CSR-H ship must be tanker or bulk carrier.");
            }
            // Every main dimension is flagged as specified, including zero values. Dll and Cwb are
            // not exported, although the import reads them.
            shipdata.MainDimensions = new MainDimensionsType();
            shipdata.MainDimensions.Lbp = ship.ShipData.CVesselPrincipleDataAttr.mLpp;
            shipdata.MainDimensions.L = ship.ShipData.CVesselPrincipleDataAttr.mLrule;
            shipdata.MainDimensions.Lll = ship.ShipData.CVesselPrincipleDataAttr.mLll;
            shipdata.MainDimensions.LllForwardX = ship.ShipData.CVesselPrincipleDataAttr.mFwdXofLll;
            shipdata.MainDimensions.B = ship.ShipData.CVesselPrincipleDataAttr.mB;
            shipdata.MainDimensions.T = ship.ShipData.CVesselPrincipleDataAttr.mT;
            shipdata.MainDimensions.D = ship.ShipData.CVesselPrincipleDataAttr.mD;
            shipdata.MainDimensions.Cb = ship.ShipData.CVesselPrincipleDataAttr.mCb;
            shipdata.MainDimensions.LbpSpecified = true;
            shipdata.MainDimensions.LSpecified = true;
            shipdata.MainDimensions.LllSpecified = true;
            shipdata.MainDimensions.LllForwardXSpecified = true;
            shipdata.MainDimensions.BSpecified = true;
            shipdata.MainDimensions.TSpecified = true;
            shipdata.MainDimensions.DSpecified = true;
            shipdata.MainDimensions.CbSpecified = true;



            GeneralShipDataType general = new GeneralShipDataType();
            general.MaxServiceSpeed = ship.ShipData.CVesselShipDataAttr.mV;
            general.MinNormBalDraught = ship.ShipData.CVesselShipDataAttr.mTma;
            general.HeavyBalDraught = ship.ShipData.CVesselShipDataAttr.mThba;
            // The damaged waterline is copied only when present; the other general values are
            // copied as they are.
            if (!ship.ShipData.CVesselShipDataAttr.IsmDeepestEqWLDamagedNull())
                general.DeepestEqWLDamaged = ship.ShipData.CVesselShipDataAttr.mDeepestEqWLDamaged;
            general.SlammingDraughtEmpty = ship.ShipData.CVesselShipDataAttr.mT_Fe;
            general.SlammingDraughtFull = ship.ShipData.CVesselShipDataAttr.mT_Ff;
            general.DeadWeightLT50000 = ship.ShipData.CVesselShipDataAttr.mDWFreeboard;
            general.BilgKeel = ship.ShipData.CVesselShipDataAttr.mBilge;
            if (!ship.ShipData.CVesselShipDataAttr.IsmBFreeboardNull())
            {
                // Codes 1 to 4 map to A, B, B60 and B100; for example, 3 gives B60. Any other code
                // leaves FreeboardType at its default. The import maps these four back to the same
                // codes.
                switch (ship.ShipData.CVesselShipDataAttr.mBFreeboard)
                {
                    case 1:
                        general.FreeboardType = FreeboardType.A;
                        break;
                    case 2:
                        general.FreeboardType = FreeboardType.B;
                        break;
                    case 3:
                        general.FreeboardType = FreeboardType.B60;
                        break;
                    case 4:
                        general.FreeboardType = FreeboardType.B100;
                        break;
                }
            }
            shipdata.GeneralShipData = general;
            // Material data is converted by the material row's own ToHMX.
            shipdata.MaterialData = ship.ShipData.CVesselMaterialAttr.ToHMX();
        }


        /// <summary>
        /// Like ConvertShipDataCSRH, but it also accepts container ships. A ship that is none of
        /// the three types does not throw; ApplicableRules.Item is left unset.
        /// </summary>
        private static void ConvertShipDataRV5(CsisShip ship, RV5Type shipdata)
        {
            if (ship.ShipData.IsBulkCarrier())
            {
                BulkOptionsType bulk = new BulkOptionsType();
                bulk.Notation = ship.BulkNotationToHMX();
                if (!ship.ShipData.CVesselClassNotationsAttr.IsmEmptyHoldsNull() && !ship.ShipData.CVesselClassNotationsAttr.IsmEmptyHoldsOptNull() && ship.ShipData.CVesselClassNotationsAttr.mEmptyHoldsOpt)
                    bulk.EmptyHolds = ship.ShipData.CVesselClassNotationsAttr.mEmptyHolds;
                if (!ship.ShipData.CVesselClassNotationsAttr.IsmWaterBallastHoldsSeaNull())
                    bulk.BallastHolds = ship.ShipData.CVesselClassNotationsAttr.mWaterBallastHoldsSea;
                if (!ship.ShipData.CVesselClassNotationsAttr.IsmMaxCargoDensityNull())
                {
                    bulk.MaxCargoDensity = ship.ShipData.CVesselClassNotationsAttr.mMaxCargoDensity;
                    bulk.MaxCargoDensitySpecified = true;
                }
                if (!ship.ShipData.CVesselClassNotationsAttr.IsmNoMPNull())
                {
                    bulk.NoMp = ship.ShipData.CVesselClassNotationsAttr.mNoMP;
                    bulk.NoMpSpecified = true;
                }
                if (!ship.ShipData.CVesselClassNotationsAttr.IsmGrabWeightNull())
                {
                    bulk.GRAB = ship.ShipData.CVesselClassNotationsAttr.mGrabWeight;
                    bulk.GRABSpecified = true;
                }
                shipdata.ApplicableRules.Item = bulk;
            }
            else if (ship.ShipData.IsTanker())
            {
                TankOptionsType tank = new TankOptionsType();
                tank.Notation = ship.TankNotationToHMX();
                shipdata.ApplicableRules.Item = tank;
            }
            else if (ship.ShipData.IsContainer())
            {
                ContainerOptionsType container = new ContainerOptionsType();
                // Each container flag is copied only when its column is not null.
                if (!ship.ShipData.CVesselClassNotationsAttr.IsmLargeDeckOpeningsNull())
                {
                    container.LargeDeckOpeningsType = ship.ShipData.CVesselClassNotationsAttr.mLargeDeckOpenings;
                }
                if (!ship.ShipData.CVesselClassNotationsAttr.IsmCBLessThan07Null())
                {
                    container.SlenderShip = ship.ShipData.CVesselClassNotationsAttr.mCBLessThan07;
                }
                shipdata.ApplicableRules.Item = container;
            }
            // As in the CSR-H export, every dimension is flagged as specified, and Dll and Cwb are
            // not written.
            shipdata.MainDimensions = new MainDimensionsType();
            shipdata.MainDimensions.Lbp = ship.ShipData.CVesselPrincipleDataAttr.mLpp;
            shipdata.MainDimensions.L = ship.ShipData.CVesselPrincipleDataAttr.mLrule;
            shipdata.MainDimensions.Lll = ship.ShipData.CVesselPrincipleDataAttr.mLll;
            shipdata.MainDimensions.LllForwardX = ship.ShipData.CVesselPrincipleDataAttr.mFwdXofLll;
            shipdata.MainDimensions.B = ship.ShipData.CVesselPrincipleDataAttr.mB;
            shipdata.MainDimensions.T = ship.ShipData.CVesselPrincipleDataAttr.mT;
            shipdata.MainDimensions.D = ship.ShipData.CVesselPrincipleDataAttr.mD;
            shipdata.MainDimensions.Cb = ship.ShipData.CVesselPrincipleDataAttr.mCb;
            shipdata.MainDimensions.LbpSpecified = true;
            shipdata.MainDimensions.LSpecified = true;
            shipdata.MainDimensions.LllSpecified = true;
            shipdata.MainDimensions.LllForwardXSpecified = true;
            shipdata.MainDimensions.BSpecified = true;
            shipdata.MainDimensions.TSpecified = true;
            shipdata.MainDimensions.DSpecified = true;
            shipdata.MainDimensions.CbSpecified = true;


            // General data and freeboard mapping follow the same rules as the CSR-H export.
            GeneralShipDataType general = new GeneralShipDataType();
            general.MaxServiceSpeed = ship.ShipData.CVesselShipDataAttr.mV;
            general.MinNormBalDraught = ship.ShipData.CVesselShipDataAttr.mTma;
            general.HeavyBalDraught = ship.ShipData.CVesselShipDataAttr.mThba;
            if (!ship.ShipData.CVesselShipDataAttr.IsmDeepestEqWLDamagedNull())
                general.DeepestEqWLDamaged = ship.ShipData.CVesselShipDataAttr.mDeepestEqWLDamaged;
            general.SlammingDraughtEmpty = ship.ShipData.CVesselShipDataAttr.mT_Fe;
            general.SlammingDraughtFull = ship.ShipData.CVesselShipDataAttr.mT_Ff;
            general.DeadWeightLT50000 = ship.ShipData.CVesselShipDataAttr.mDWFreeboard;
            general.BilgKeel = ship.ShipData.CVesselShipDataAttr.mBilge;
            if (!ship.ShipData.CVesselShipDataAttr.IsmBFreeboardNull())
            {
                switch (ship.ShipData.CVesselShipDataAttr.mBFreeboard)
                {
                    case 1:
                        general.FreeboardType = FreeboardType.A;
                        break;
                    case 2:
                        general.FreeboardType = FreeboardType.B;
                        break;
                    case 3:
                        general.FreeboardType = FreeboardType.B60;
                        break;
                    case 4:
                        general.FreeboardType = FreeboardType.B100;
                        break;
                }
            }
            shipdata.GeneralShipData = general;
            shipdata.MaterialData = ship.ShipData.CVesselMaterialAttr.ToHMX();
        }

        /// <summary>
        /// Copies RV5 data into the ship's data rows. It sets rule category 60, where the CSR-H
        /// overload sets 50.
        /// </summary>
        private static void MakeShipData(CsisShipData csisShipData, RV5Type hmx)
        {
            csisShipData.CVesselClassNotationsAttr.mRuleCategory = 60;
            csisShipData.CVesselPrincipleDataAttr.mRuleEdition = hmx.ApplicableRules.RuleEdition;

            // The ice type enum is stored as its integer value.
            csisShipData.CVesselClassNotationsAttr.mIceCode = (int)hmx.ApplicableRules.IceType;
            if (hmx.ApplicableRules.Item is BulkOptionsType)
            {
                BulkOptionsType bulk = hmx.ApplicableRules.Item as BulkOptionsType;
                // Setting the bulk notation clears the tanker code, so the ship carries only one
                // of the two.
                csisShipData.CVesselClassNotationsAttr.mBulkCarrier = (int)bulk.Notation.ToCsis();
                csisShipData.CVesselClassNotationsAttr.mTanker = 0;
                // A missing empty-holds value becomes "", and the option flag follows from that:
                // "1,3" turns the option on, while null gives "" and turns it off.
                csisShipData.CVesselClassNotationsAttr.mEmptyHolds = bulk.EmptyHolds ?? "";
                csisShipData.CVesselClassNotationsAttr.mEmptyHoldsOpt = csisShipData.CVesselClassNotationsAttr.mEmptyHolds != "";
                csisShipData.CVesselClassNotationsAttr.mWaterBallastHoldsSea = bulk.BallastHolds;
                // An unspecified density stores 0.0 and turns off mUseMaxCargoDensity, so the zero
                // is not used as a real limit.
                csisShipData.CVesselClassNotationsAttr.mMaxCargoDensity = bulk.MaxCargoDensitySpecified ? bulk.MaxCargoDensity : 0.0;
                csisShipData.CVesselClassNotationsAttr.mUseMaxCargoDensity = bulk.MaxCargoDensitySpecified;
                csisShipData.CVesselClassNotationsAttr.mNoMP = bulk.NoMpSpecified ? bulk.NoMp : false;
                csisShipData.CVesselClassNotationsAttr.mGrabWeight = bulk.GRABSpecified ? bulk.GRAB : 0.0;
            }
            else if (hmx.ApplicableRules.Item is TankOptionsType)
            {
                // The tanker notation is converted to an int code, and the bulk code is cleared.
                csisShipData.CVesselClassNotationsAttr.mTanker = Convert.ToInt32((hmx.ApplicableRules.Item as TankOptionsType).Notation.ToCsis());
                csisShipData.CVesselClassNotationsAttr.mBulkCarrier = 0;
            }
            else if (hmx.ApplicableRules.Item is ContainerOptionsType)
            {
                ContainerOptionsType container = hmx.ApplicableRules.Item as ContainerOptionsType;
                // A container ship clears both the tanker and bulk codes. Unspecified container
                // flags become false.
                csisShipData.CVesselClassNotationsAttr.mContainer = true;
                csisShipData.CVesselClassNotationsAttr.mTanker = 0;
                csisShipData.CVesselClassNotationsAttr.mBulkCarrier = 0;
                csisShipData.CVesselClassNotationsAttr.mLargeDeckOpenings = container.LargeDeckOpeningsTypeSpecified ? container.LargeDeckOpeningsType : false;
                csisShipData.CVesselClassNotationsAttr.mCBLessThan07 = container.SlenderShipSpecified ? container.SlenderShip : false;
            }
            // Each class notation value is copied only when its Specified flag is set; any other
            // value keeps what LoadData gave it.
            if (hmx.ApplicableRules.ClassNotationOptions != null)
            {
                ClassNotationType cn = hmx.ApplicableRules.ClassNotationOptions;
                if (cn.GammaWH_VSpecified)
                    csisShipData.CVesselClassNotationsAttr.mGammaWH_V = cn.GammaWH_V;
                if (cn.GammaWH_AlphaSpecified)
                    csisShipData.CVesselClassNotationsAttr.mGammaWH_Alpha = cn.GammaWH_Alpha;
                if (cn.UseGammaDUSpecified)
                    csisShipData.CVesselClassNotationsAttr.mUseGammaDU = cn.UseGammaDU;
                if (cn.GammaDUSpecified)
                    csisShipData.CVesselClassNotationsAttr.mGammaDU = cn.GammaDU;
                if (cn.ServiceCodeSpecified)
                {
                    // R0 to R4 map to codes 10 to 14 and RE maps to 15; any other value stores 0.
                    switch (cn.ServiceCode)
                    {
                        case RestrictedServiceTypes.R0:
                            csisShipData.CVesselClassNotationsAttr.mServiceCode = 10;
                            break;
                        case RestrictedServiceTypes.R1:
                            csisShipData.CVesselClassNotationsAttr.mServiceCode = 11;
                            break;
                        case RestrictedServiceTypes.R2:
                            csisShipData.CVesselClassNotationsAttr.mServiceCode = 12;
                            break;
                        case RestrictedServiceTypes.R3:
                            csisShipData.CVesselClassNotationsAttr.mServiceCode = 13;
                            break;
                        case RestrictedServiceTypes.R4:
                            csisShipData.CVesselClassNotationsAttr.mServiceCode = 14;
                            break;
                        case RestrictedServiceTypes.RE:
                            csisShipData.CVesselClassNotationsAttr.mServiceCode = 15;
                            break;
                        default:
                            csisShipData.CVesselClassNotationsAttr.mServiceCode = 0;
                            break;
                    }
                }
                if (cn.EnhServiceProgramSpecified)
                    csisShipData.CVesselClassNotationsAttr.mEnhServiceProgram = cn.EnhServiceProgram;
                if (cn.SpecialOperationsApplicableSpecified)
                    csisShipData.CVesselClassNotationsAttr.mSpecialOperationsApplicable = cn.SpecialOperationsApplicable;
                if (cn.AllowIGCLoadsSpecified)
                    csisShipData.CVesselClassNotationsAttr.mAllowIGCLoads = cn.AllowIGCLoads;
                if (cn.HMONGSpecified)
                    csisShipData.CVesselClassNotationsAttr.mHMONG = cn.HMONG;
                if (cn.WIVSpecified)
                    csisShipData.CVesselClassNotationsAttr.mWIV = cn.WIV;
                // The long centre hold is applied only when mDryCargo is 1. This method never sets
                // mDryCargo, so the result depends on the value already in the row.
                if (csisShipData.CVesselClassNotationsAttr.mDryCargo == 1)
                {
                    if (cn.LongCentreCargoHoldSpecified)
                        csisShipData.CVesselClassNotationsAttr.mLongCentreCargoHold = cn.LongCentreCargoHold;
                }
            }
            // Unlike the class notations, unspecified dimensions overwrite the row with 0.0.
            csisShipData.CVesselPrincipleDataAttr.mLpp = hmx.MainDimensions.LbpSpecified ? hmx.MainDimensions.Lbp : 0.0;
            csisShipData.CVesselPrincipleDataAttr.mLrule = hmx.MainDimensions.LSpecified ? hmx.MainDimensions.L : 0.0;
            csisShipData.CVesselPrincipleDataAttr.mLll = hmx.MainDimensions.LllSpecified ? hmx.MainDimensions.Lll : 0.0;
            csisShipData.CVesselPrincipleDataAttr.mFwdXofLll = hmx.MainDimensions.LllForwardXSpecified ? hmx.MainDimensions.LllForwardX : 0.0;
            csisShipData.CVesselPrincipleDataAttr.mB = hmx.MainDimensions.BSpecified ? hmx.MainDimensions.B : 0.0;
            csisShipData.CVesselPrincipleDataAttr.mT = hmx.MainDimensions.TSpecified ? hmx.MainDimensions.T : 0.0;
            csisShipData.CVesselPrincipleDataAttr.mD = hmx.MainDimensions.DSpecified ? hmx.MainDimensions.D : 0.0;
            csisShipData.CVesselPrincipleDataAttr.mDll = hmx.MainDimensions.DllSpecified ? hmx.MainDimensions.Dll : 0.0;
            csisShipData.CVesselPrincipleDataAttr.mCb = hmx.MainDimensions.CbSpecified ? hmx.MainDimensions.Cb : 0.0;
            csisShipData.CVesselPrincipleDataAttr.mCwp = hmx.MainDimensions.CwbSpecified ? hmx.MainDimensions.Cwb : 0.0;

            // 2021.07: Set number of islands, if in rule 
            if (hmx.ApplicableRules.TwoIslandsSpecified && csisShipData.RuleEdition >= 202107 && csisShipData.CVesselClassNotationsAttr.mLargeDeckOpenings)
            {
                // TwoIslands true gives 2 islands and false gives 1. The check reads
                // mLargeDeckOpenings, which the container branch above sets, so it must come after
                // that branch.
                csisShipData.CVesselPrincipleDataAttr.mNumberOfIslands = hmx.ApplicableRules.TwoIslands ? 2 : 1;
            }

            // GeneralShipData is read here without a null check, so a model without it stops with
            // a NullReferenceException rather than the message the CSR-H overload throws.
            csisShipData.CVesselShipDataAttr.mV = hmx.GeneralShipData.MaxServiceSpeed;
            csisShipData.CVesselShipDataAttr.mTma = hmx.GeneralShipData.MinNormBalDraught;
            csisShipData.CVesselShipDataAttr.mThba = hmx.GeneralShipData.HeavyBalDraught;
            csisShipData.CVesselShipDataAttr.mDeepestEqWLDamaged = hmx.GeneralShipData.DeepestEqWLDamaged;
            csisShipData.CVesselShipDataAttr.mT_Fe = hmx.GeneralShipData.SlammingDraughtEmpty;
            csisShipData.CVesselShipDataAttr.mT_Ff = hmx.GeneralShipData.SlammingDraughtFull;
            csisShipData.CVesselShipDataAttr.mDWFreeboard = hmx.GeneralShipData.DeadWeightLT50000;
            csisShipData.CVesselShipDataAttr.mBilge = hmx.GeneralShipData.BilgKeel;
            // Unspecified deck count, bulkhead deck height and Td are stored as 0.
            csisShipData.CVesselShipDataAttr.mDecks = hmx.GeneralShipData.NumDecksAbove07DSpecified ? hmx.GeneralShipData.NumDecksAbove07D : 0;
            csisShipData.CVesselShipDataAttr.mZBulkheadDeck = hmx.GeneralShipData.ZBulkheadDeckSpecified ? hmx.GeneralShipData.ZBulkheadDeck : 0.0;
            csisShipData.CVesselShipDataAttr.mTd = hmx.GeneralShipData.TdSpecified ? hmx.GeneralShipData.Td : 0.0;
            // The reverse of the export mapping: A, B, B60 and B100 become 1 to 4, and anything
            // else becomes 0.
            switch (hmx.GeneralShipData.FreeboardType)
            {
                case FreeboardType.A:
                    csisShipData.CVesselShipDataAttr.mBFreeboard = 1;
                    break;
                case FreeboardType.B:
                    csisShipData.CVesselShipDataAttr.mBFreeboard = 2;
                    break;
                case FreeboardType.B60:
                    csisShipData.CVesselShipDataAttr.mBFreeboard = 3;
                    break;
                case FreeboardType.B100:
                    csisShipData.CVesselShipDataAttr.mBFreeboard = 4;
                    break;
                default:
                    csisShipData.CVesselShipDataAttr.mBFreeboard = 0;
                    break;
            }

            // Material data is written last, through the material row's FromHMX.
            csisShipData.CVesselMaterialAttr.FromHMX(hmx.MaterialData);
        }

        /// <summary>
        /// The CSR-H counterpart of the RV5 overload. It has no container branch, no long centre
        /// hold and no island count, and it requires GeneralShipData.
        /// </summary>
        private static void MakeShipData(CsisShipData csisShipData, CSRHType hmx)
        {
            // Rule category 50 separates CSR-H imports from the RV5 overload, which uses 60.
            csisShipData.CVesselClassNotationsAttr.mRuleCategory = 50;
            csisShipData.CVesselPrincipleDataAttr.mRuleEdition = hmx.ApplicableRules.RuleEdition;
            csisShipData.CVesselClassNotationsAttr.mIceCode = (int)hmx.ApplicableRules.IceType;
            if (hmx.ApplicableRules.Item is BulkOptionsType)
            {
                BulkOptionsType bulk = hmx.ApplicableRules.Item as BulkOptionsType;
                csisShipData.CVesselClassNotationsAttr.mBulkCarrier = (int)bulk.Notation.ToCsis();
                csisShipData.CVesselClassNotationsAttr.mTanker = 0;
                // As in the RV5 overload, a null empty-holds value becomes "" and turns the
                // empty-holds option off.
                csisShipData.CVesselClassNotationsAttr.mEmptyHolds = bulk.EmptyHolds??"" ;
                csisShipData.CVesselClassNotationsAttr.mEmptyHoldsOpt = csisShipData.CVesselClassNotationsAttr.mEmptyHolds != "";
                csisShipData.CVesselClassNotationsAttr.mWaterBallastHoldsSea = bulk.BallastHolds;
                csisShipData.CVesselClassNotationsAttr.mMaxCargoDensity = bulk.MaxCargoDensitySpecified ? bulk.MaxCargoDensity : 0.0;
                csisShipData.CVesselClassNotationsAttr.mUseMaxCargoDensity = bulk.MaxCargoDensitySpecified;
                csisShipData.CVesselClassNotationsAttr.mNoMP = bulk.NoMpSpecified ? bulk.NoMp : false;
                csisShipData.CVesselClassNotationsAttr.mGrabWeight = bulk.GRABSpecified ? bulk.GRAB : 0.0;
            }
            else if (hmx.ApplicableRules.Item is TankOptionsType)
            {
                // With neither bulk nor tank options, the bulk and tanker codes keep their loaded
                // values.
                csisShipData.CVesselClassNotationsAttr.mTanker = Convert.ToInt32((hmx.ApplicableRules.Item as TankOptionsType).Notation.ToCsis());
                csisShipData.CVesselClassNotationsAttr.mBulkCarrier = 0;
            }
           
            // Only specified class notation values are copied, and the service code mapping is the
            // same as for RV5.
            if (hmx.ApplicableRules.ClassNotationOptions != null)
            {
                ClassNotationType cn = hmx.ApplicableRules.ClassNotationOptions;
                if (cn.GammaWH_VSpecified)
                    csisShipData.CVesselClassNotationsAttr.mGammaWH_V = cn.GammaWH_V;
                if (cn.GammaWH_AlphaSpecified)
                    csisShipData.CVesselClassNotationsAttr.mGammaWH_Alpha = cn.GammaWH_Alpha;
                if (cn.UseGammaDUSpecified)
                    csisShipData.CVesselClassNotationsAttr.mUseGammaDU = cn.UseGammaDU;
                if (cn.GammaDUSpecified)
                    csisShipData.CVesselClassNotationsAttr.mGammaDU = cn.GammaDU;
                if (cn.ServiceCodeSpecified)
                {
                    switch (cn.ServiceCode)
                    {
                        case RestrictedServiceTypes.R0:
                            csisShipData.CVesselClassNotationsAttr.mServiceCode = 10;
                            break;
                        case RestrictedServiceTypes.R1:
                            csisShipData.CVesselClassNotationsAttr.mServiceCode = 11;
                            break;
                        case RestrictedServiceTypes.R2:
                            csisShipData.CVesselClassNotationsAttr.mServiceCode = 12;
                            break;
                        case RestrictedServiceTypes.R3:
                            csisShipData.CVesselClassNotationsAttr.mServiceCode = 13;
                            break;
                        case RestrictedServiceTypes.R4:
                            csisShipData.CVesselClassNotationsAttr.mServiceCode = 14;
                            break;
                        case RestrictedServiceTypes.RE:
                            csisShipData.CVesselClassNotationsAttr.mServiceCode = 15;
                            break;
                        default:
                            csisShipData.CVesselClassNotationsAttr.mServiceCode = 0;
                            break;
                    }
                }
                if (cn.EnhServiceProgramSpecified)
                    csisShipData.CVesselClassNotationsAttr.mEnhServiceProgram = cn.EnhServiceProgram;
                if (cn.SpecialOperationsApplicableSpecified)
                    csisShipData.CVesselClassNotationsAttr.mSpecialOperationsApplicable = cn.SpecialOperationsApplicable;
                if (cn.AllowIGCLoadsSpecified)
                    csisShipData.CVesselClassNotationsAttr.mAllowIGCLoads = cn.AllowIGCLoads;
                if (cn.HMONGSpecified)
                    csisShipData.CVesselClassNotationsAttr.mHMONG = cn.HMONG;
                if (cn.WIVSpecified)
                    csisShipData.CVesselClassNotationsAttr.mWIV = cn.WIV;
            }
            // Unspecified dimensions are stored as 0.0, as in the RV5 overload.
            csisShipData.CVesselPrincipleDataAttr.mLpp = hmx.MainDimensions.LbpSpecified ? hmx.MainDimensions.Lbp : 0.0;
            csisShipData.CVesselPrincipleDataAttr.mLrule = hmx.MainDimensions.LSpecified ? hmx.MainDimensions.L : 0.0;
            csisShipData.CVesselPrincipleDataAttr.mLll = hmx.MainDimensions.LllSpecified ? hmx.MainDimensions.Lll : 0.0;
            csisShipData.CVesselPrincipleDataAttr.mFwdXofLll = hmx.MainDimensions.LllForwardXSpecified ? hmx.MainDimensions.LllForwardX : 0.0;
            csisShipData.CVesselPrincipleDataAttr.mB = hmx.MainDimensions.BSpecified ? hmx.MainDimensions.B : 0.0;
            csisShipData.CVesselPrincipleDataAttr.mT = hmx.MainDimensions.TSpecified ? hmx.MainDimensions.T : 0.0;
            csisShipData.CVesselPrincipleDataAttr.mD = hmx.MainDimensions.DSpecified ? hmx.MainDimensions.D : 0.0;
            csisShipData.CVesselPrincipleDataAttr.mDll = hmx.MainDimensions.DllSpecified ? hmx.MainDimensions.Dll : 0.0;
            csisShipData.CVesselPrincipleDataAttr.mCb = hmx.MainDimensions.CbSpecified ? hmx.MainDimensions.Cb : 0.0;
            csisShipData.CVesselPrincipleDataAttr.mCwp = hmx.MainDimensions.CwbSpecified ? hmx.MainDimensions.Cwb : 0.0;
            // General ship data is required for CSR-H; its absence is reported with an explicit
            // exception.
            if (hmx.GeneralShipData != null)
            {
                csisShipData.CVesselShipDataAttr.mV = hmx.GeneralShipData.MaxServiceSpeed;
                csisShipData.CVesselShipDataAttr.mTma = hmx.GeneralShipData.MinNormBalDraught;
                csisShipData.CVesselShipDataAttr.mThba = hmx.GeneralShipData.HeavyBalDraught;
                csisShipData.CVesselShipDataAttr.mDeepestEqWLDamaged = hmx.GeneralShipData.DeepestEqWLDamaged;
                csisShipData.CVesselShipDataAttr.mT_Fe = hmx.GeneralShipData.SlammingDraughtEmpty;
                csisShipData.CVesselShipDataAttr.mT_Ff = hmx.GeneralShipData.SlammingDraughtFull;
                csisShipData.CVesselShipDataAttr.mDWFreeboard = hmx.GeneralShipData.DeadWeightLT50000;
                csisShipData.CVesselShipDataAttr.mBilge = hmx.GeneralShipData.BilgKeel;
                csisShipData.CVesselShipDataAttr.mDecks = hmx.GeneralShipData.NumDecksAbove07DSpecified ? hmx.GeneralShipData.NumDecksAbove07D : 0;
                csisShipData.CVesselShipDataAttr.mZBulkheadDeck = hmx.GeneralShipData.ZBulkheadDeckSpecified ? hmx.GeneralShipData.ZBulkheadDeck : 0.0;
                csisShipData.CVesselShipDataAttr.mTd = hmx.GeneralShipData.TdSpecified ? hmx.GeneralShipData.Td : 0.0;
                // Freeboard types map to codes 1 to 4, and any other value gives 0.
                switch (hmx.GeneralShipData.FreeboardType)
                {
                    case FreeboardType.A:
                        csisShipData.CVesselShipDataAttr.mBFreeboard = 1;
                        break;
                    case FreeboardType.B:
                        csisShipData.CVesselShipDataAttr.mBFreeboard = 2;
                        break;
                    case FreeboardType.B60:
                        csisShipData.CVesselShipDataAttr.mBFreeboard = 3;
                        break;
                    case FreeboardType.B100:
                        csisShipData.CVesselShipDataAttr.mBFreeboard = 4;
                        break;
                    default:
                        csisShipData.CVesselShipDataAttr.mBFreeboard = 0;
                        break;
                }
            }
            else
            {
                // By this point the rule, notation and dimension fields have already been written,
                // and csc.Ship was already replaced in MakeShipData.
                throw new System.Exception("General Ship Data is missing for CSR-H model.");
            }
            // Materials are written only when general data was present, since the missing case
            // throws above.
            csisShipData.CVesselMaterialAttr.FromHMX(hmx.MaterialData);
        }
    }



}
