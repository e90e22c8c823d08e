/*
 * Converts hull-model load conditions into rows of a CsisShip's compartment-and-load dataset, and
 * provides helpers that read, write and build MCrossSection models. HmxLoadsExtensions.ToCsis
 * walks each load condition and adds a condition row. For each compartment load it then adds a
 * CCompLoad row plus an attribute row built by NewCCompLoadAttr, while two private ToCsis
 * overloads map the condition and loading enums. MCrossSection2dlxExtensions deserializes 2DLX XML
 * with XmlSerializer, passes it to Converter2DLX and checks the result; it also adds nodes,
 * panels, segments, stiffeners, transverse stiffener spans and cutouts. The builders place items
 * by asking the panel's curNewPoint for a point at a given distance, and return null instead of
 * throwing when it reports a failure code.
 */
namespace GALDALOR.Nauticus.Hull.CrossSection
{
    using CsisModel;
    using ExportImportHMX;
    using System;
    using System.IO;
    using System.Xml.Serialization;

    /// <summary>
    /// Load-data converters; only the array extension ToCsis is public, and the other members are
    /// helpers it calls.
    /// </summary>
    public static class HmxLoadsExtensions
    {
        /// <summary>
        /// Appends every load condition, with its compartment loads and their attribute rows, to
        /// the ship's dataset; rows are added one by one, so an exception part way leaves the rows
        /// already added in place.
        /// </summary>
        public static void ToCsis(this HullModelLoadCondition[] loadConditions, CsisShip ship)
        {
            // The import refuses a ship whose condition table already holds any row, so it can run
            // only once per dataset; with an empty table and a null array it does nothing.
            var loadConds = ship.CompAndLoads.DataSet.CLoadConditionTable;
            if (loadConds.Count > 0)

                throw new Exception("Loads already defined.");

            if (loadConditions != null)
            {
                foreach (var l in loadConditions)
                {
                    var loadCondition = loadConds.NewCLoadCondition();

                    // Each condition gets a new GUID string as C_OID; compartment-load rows below
                    // link to the condition by row reference through CLoadCondition, not by this
                    // string.
                    loadCondition.C_OID = Guid.NewGuid().ToString();
                    loadCondition.mName = l.Name;

                    // Aft and forward draught both come from the single Draught value, e.g.
                    // Draught 12.5 gives mTAft = mTForward = 12.5, so every imported condition has
                    // equal draughts fore and aft.
                    loadCondition.mTAft = l.Draught;
                    loadCondition.mTForward = l.Draught;

                    loadCondition.mHeelAngle = l.HeelAngle;
                    loadCondition.mGM = l.GM;
                    loadCondition.mRollRadiusOfGyration = l.Kr;
                    // The condition-type mapping depends on the ship's rule predicates and can
                    // throw NotImplementedException, after earlier conditions have already been
                    // stored.
                    loadCondition.mType = (int)l.ConditionType.ToCsis(ship);
                    loadCondition.mLoadingType = (int)l.LoadingType.ToCsis();

                    // These two fixed values are written to every imported condition row.
                    loadCondition.mDataVersion = 2;
                    loadCondition.mApplication = 0;

                    // mDensityType is 2 for Partlyfilled and 1 for Partlyempty; any other filling
                    // value, or a filling that is not specified, gives 0.
                    if (l.FillingOfHoldsSpecified)
                    {
                        if (l.FillingOfHolds == HullModelLoadConditionFillingOfHolds.Partlyfilled)
                        {
                            loadCondition.mDensityType = 2;
                        }
                        else if (l.FillingOfHolds == HullModelLoadConditionFillingOfHolds.Partlyempty)
                        {
                            loadCondition.mDensityType = 1;
                        }
                        else
                        {
                            loadCondition.mDensityType = 0;
                        }
                    }
                    else
                    {
                        loadCondition.mDensityType = 0;
                    }

                    // The condition row is stored before its compartment loads, which then point
                    // to it through CLoadCondition.
                    loadConds.AddCLoadCondition(loadCondition);

                    if (l.CompLoad != null)
                    {
                        foreach (var lc in l.CompLoad)
                        {
                            var compLoad = ship.CompAndLoads.DataSet.CCompLoadTable.NewCCompLoad();
                            // Compartment lookup by CompId; when nothing matches, rCompartment
                            // stays unset but the compartment-load row is still added.
                            var comp = CompartmentsDSF.GetCompartmentById(ship.CompAndLoads.DataSet, lc.CompId);

                            compLoad.CLoadCondition = loadCondition;
                            if (comp != null)
                            {
                                compLoad.rCompartment = comp.C_OID;
                            }

                            ship.CompAndLoads.DataSet.CCompLoadTable.AddCCompLoad(compLoad);

                            // The attribute row is built from lc.Item; an item type
                            // NewCCompLoadAttr does not handle throws NotImplementedException
                            // after compLoad is already in its table.
                            var compLoadAttr = NewCCompLoadAttr(lc.Item, ship);
                            compLoadAttr.CCompLoad = compLoad;

                            // The valve setting is copied only when the source marks Ppv as
                            // specified; otherwise the attribute field is left as the new row has
                            // it.
                            if (lc.PpvSpecified)
                            {
                                compLoadAttr.mPressureValveSettingS = lc.Ppv;
                            }

                            ship.CompAndLoads.DataSet.CCompLoadAttrTable.AddCCompLoadAttr(compLoadAttr);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates one attribute row from a compartment-load item by testing its runtime type in a
        /// fixed order, where the first matching branch wins, sets a numeric mCompLoadType code and
        /// copies the fields that type carries. Only the steel coil branch also touches ship-level
        /// data. The row is returned unattached; the caller links it to its CCompLoad and adds it
        /// to the table.
        /// </summary>
        private static CsisModel.CompAndLoadsDS.CCompLoadAttr NewCCompLoadAttr(object p, CsisShip ship)
        {
            var lc_Attr = ship.CompAndLoads.DataSet.CCompLoadAttrTable.NewCCompLoadAttr();

            // Liquid-style branches copy only density and filling height; bulk branches add angle
            // of repose and permeability, and the two heavy-bulk branches also copy BulkCargoMass.
            if (p is CompLoadWaterBallast)
            {
                var c = p as CompLoadWaterBallast;

                lc_Attr.mCompLoadType = 1;
                lc_Attr.mDensityStowageRate = c.Density;
                lc_Attr.mFillingHeightTopOfHatch = c.FillingHeight;

            }
            else if (p is CompLoadBulkCargo)
            {
                var c = p as CompLoadBulkCargo;

                lc_Attr.mCompLoadType = 5;
                lc_Attr.mDensityStowageRate = c.Density;
                lc_Attr.mAngleOfRepose = c.AngleOfResponse;
                lc_Attr.mPermeability = c.Permeability;
                lc_Attr.mFillingHeightTopOfHatch = c.FillingHeight;

            }
            else if (p is CompLoadFreshWater)
            {
                var c = p as CompLoadFreshWater;

                lc_Attr.mCompLoadType = 18;
                lc_Attr.mDensityStowageRate = c.Density;
                lc_Attr.mFillingHeightTopOfHatch = c.FillingHeight;

            }
            else if (p is CompLoadFuelOil)
            {
                var c = p as CompLoadFuelOil;

                lc_Attr.mCompLoadType = 16;
                lc_Attr.mDensityStowageRate = c.Density;
                lc_Attr.mFillingHeightTopOfHatch = c.FillingHeight;

            }
            else if (p is CompLoadHBulkEmptyHolds)
            {
                var c = p as CompLoadHBulkEmptyHolds;

                lc_Attr.mCompLoadType = 8;
                lc_Attr.mDensityStowageRate = c.Density;
                lc_Attr.mAngleOfRepose = c.AngleOfResponse;
                lc_Attr.mPermeability = c.Permeability;
                lc_Attr.mBulkCargoMass = c.BulkCargoMass;
                lc_Attr.mFillingHeightTopOfHatch = c.FillingHeight;
            }
            else if (p is CompLoadHeavyBulk)
            {
                var c = p as CompLoadHeavyBulk;

                lc_Attr.mCompLoadType = 7;
                lc_Attr.mDensityStowageRate = c.Density;
                lc_Attr.mAngleOfRepose = c.AngleOfResponse;
                lc_Attr.mPermeability = c.Permeability;
                lc_Attr.mBulkCargoMass = c.BulkCargoMass;
                lc_Attr.mFillingHeightTopOfHatch = c.FillingHeight;

            }
            else if (p is CompLoadOilCargo)
            {
                var c = p as CompLoadOilCargo;

                lc_Attr.mCompLoadType = 2;
                lc_Attr.mDensityStowageRate = c.Density;
                lc_Attr.mFillingHeightTopOfHatch = c.FillingHeight;

            }
            else if (p is CompLoadLiquidCargo)
            {
                var c = p as CompLoadLiquidCargo;

                lc_Attr.mCompLoadType = 3;
                lc_Attr.mDensityStowageRate = c.Density;
                lc_Attr.mFillingHeightTopOfHatch = c.FillingHeight;

            }
            else if (p is CompLoadHeavyLiquid)
            {
                var c = p as CompLoadHeavyLiquid;

                lc_Attr.mCompLoadType = 4;
                lc_Attr.mDensityStowageRate = c.Density;
                lc_Attr.mFillingHeightTopOfHatch = c.FillingHeight;
            }
            else if (p is CompLoadLubeOil)
            {
                var c = p as CompLoadLubeOil;

                lc_Attr.mCompLoadType = 19;
                lc_Attr.mDensityStowageRate = c.Density;
                lc_Attr.mFillingHeightTopOfHatch = c.FillingHeight;

            }
            else if (p is CompLoadHeavyFuelOil)
            {
                var c = p as CompLoadHeavyFuelOil;

                lc_Attr.mCompLoadType = 17;
                lc_Attr.mDensityStowageRate = c.Density;
                lc_Attr.mFillingHeightTopOfHatch = c.FillingHeight;

            }
            else if (p is CompLoadSteelCoil)
            {
                var c = p as CompLoadSteelCoil;

                // Steel coils carry coil and dunnage geometry instead of density and filling
                // height.
                lc_Attr.mCompLoadType = 20;
                lc_Attr.mSteelCoilArrBetweenFloors = c.ArrBetwFloors;
                lc_Attr.mCoilDiameter = c.CoilDiameter;
                lc_Attr.mCoilLength = c.CoilLength;
                lc_Attr.mCoilMass = c.CoilMass;
                lc_Attr.mDistanceBtwOutermostDunnages = c.DistOutmDunn;
                lc_Attr.mBreadthOfDunnage = c.DunnageBreadth;
                // The key-coil flag is derived from the index: KeyCoilIndex 0 gives mKeyCoil false
                // with hopper index 0, 3 gives true with hopper index 3, and a negative index also
                // gives false.
                lc_Attr.mKeyCoil = c.KeyCoilIndex > 0;
                lc_Attr.mKeyCoilHopperIndex = c.KeyCoilIndex;
                lc_Attr.mNoOfDunnages = c.NoOfDunnages;
                lc_Attr.mNoOfTiers = c.NoOfTiers;
                lc_Attr.mPermeability = c.Permeability;

                // When the ship's steel coil notation flag is null or false, it is switched on,
                // and each ship-level steel coil field is filled from this coil only where it is
                // still null, so existing values are kept. Once the flag is true, later steel coil
                // items leave the ship-level values unchanged, so the first such coil supplies the
                // defaults.
                if (ship.ShipData.CVesselClassNotationsAttr.IsmSteelCoilLoadActiveNull() ||
                    !ship.ShipData.CVesselClassNotationsAttr.mSteelCoilLoadActive)
                {
                    var n = ship.ShipData.CVesselClassNotationsAttr;
                    n.mSteelCoilLoadActive = true;

                    if (n.IsmSteelCoilArrBetweenFloorsNull())
                    {
                        n.mSteelCoilArrBetweenFloors = c.ArrBetwFloors;
                    }

                    if (n.IsmSteelCoilDiameter_mmNull())
                    {
                        n.mSteelCoilDiameter_mm = c.CoilDiameter;
                    }

                    if (n.IsmSteelCoilLength_mmNull())
                    {
                        n.mSteelCoilLength_mm = c.CoilLength;
                    }

                    if (n.IsmSteelCoilMass_tonnNull())
                    {
                        n.mSteelCoilMass_tonn = c.CoilMass;
                    }

                    if (n.IsmSteelCoilLlpDistOuterDunnages_mmNull())
                    {
                        n.mSteelCoilLlpDistOuterDunnages_mm = c.DistOutmDunn;
                    }

                    if (n.IsmSteelCoilBreadthOfDunnageNull())
                    {
                        n.mSteelCoilBreadthOfDunnage = c.DunnageBreadth;
                    }

                    if (n.IsmSteelCoilKeyLocNull())
                    {
                        n.mSteelCoilKeyLoc = c.KeyCoilIndex;
                    }

                    if (n.IsmSteelCoilNumDunnagesNull())
                    {
                        n.mSteelCoilNumDunnages = c.NoOfDunnages;
                    }

                    if (n.IsmSteelCoilNumTiersNull())
                    {
                        n.mSteelCoilNumTiers = c.NoOfTiers;
                    }
                }
            }
            else if (p is CompLoadFlooded)
            {
                var c = p as CompLoadFlooded;

                // Flooded compartments carry only a density; no filling height is copied.
                lc_Attr.mCompLoadType = 43;
                lc_Attr.mDensityStowageRate = c.Density;
            }
            else
            {
                // Any other item type, including a null item, ends the import with
                // NotImplementedException.
                throw new NotImplementedException();
            }

            return lc_Attr;
        }

        /// <summary>
        /// IsCSR_H is tested before IsGALRETO, so a ship for which both return true gets the HSR
        /// value. For Prescriptive, Fatigue and Flooding, a ship matching neither predicate throws
        /// NotImplementedException; any other condition type maps to Undefined without consulting
        /// the ship.
        /// </summary>
        private static CsisModel.Enums.LoadConditionTypeEnum ToCsis(this HullModelLoadConditionConditionType p, CsisShip ship)
        {
            switch (p)
            {
                case HullModelLoadConditionConditionType.Prescriptive:
                    {
                        if (ship.ShipData.IsCSR_H())
                        {
                            return CsisModel.Enums.LoadConditionTypeEnum.HSRPrescriptive;
                        }
                        else if (ship.ShipData.IsGALRETO())
                        {
                            return CsisModel.Enums.LoadConditionTypeEnum.DNVRV5Prescriptive;
                        }

                        throw new NotImplementedException();
                    }

                case HullModelLoadConditionConditionType.Fatigue:
                    {
                        if (ship.ShipData.IsCSR_H())
                        {
                            return CsisModel.Enums.LoadConditionTypeEnum.HSRFatigue;
                        }
                        else if (ship.ShipData.IsGALRETO())
                        {
                            return CsisModel.Enums.LoadConditionTypeEnum.DNVRV5Fatigue;
                        }

                        throw new NotImplementedException();
                    }

                case HullModelLoadConditionConditionType.Flooding:
                    {
                        if (ship.ShipData.IsCSR_H())
                        {
                            return CsisModel.Enums.LoadConditionTypeEnum.HSRFlooding;
                        }
                        else if (ship.ShipData.IsGALRETO())
                        {
                            return CsisModel.Enums.LoadConditionTypeEnum.DNVRV5Flooding;
                        }

                        throw new NotImplementedException();
                    }

                default:
                    {
                        return CsisModel.Enums.LoadConditionTypeEnum.Undefined;
                    }
            }
        }

        /// <summary>
        /// One-to-one mapping of the loading-type enum; Undefined and any value not listed both
        /// give Undefined, so it never throws.
        /// </summary>
        private static CsisModel.Enums.LoadingTypeEnum ToCsis(this HullModelLoadConditionLoadingType p)
        {
            switch (p)
            {
                case HullModelLoadConditionLoadingType.FullLoad: return CsisModel.Enums.LoadingTypeEnum.Full;
                case HullModelLoadConditionLoadingType.Ballast: return CsisModel.Enums.LoadingTypeEnum.Ballast;
                case HullModelLoadConditionLoadingType.Homogeneous: return CsisModel.Enums.LoadingTypeEnum.Homogenous;
                case HullModelLoadConditionLoadingType.Alternate: return CsisModel.Enums.LoadingTypeEnum.Alternate;
                case HullModelLoadConditionLoadingType.Heavyballast: return CsisModel.Enums.LoadingTypeEnum.HeavyBallast;
                case HullModelLoadConditionLoadingType.Steelcoil: return CsisModel.Enums.LoadingTypeEnum.SteelCoil;
                case HullModelLoadConditionLoadingType.Undefined:
                default: return CsisModel.Enums.LoadingTypeEnum.Undefined;
            }
        }
    }

    /// <summary>
    /// Extension helpers for 2DLX import and export and for building cross-section geometry item by
    /// item.
    /// </summary>
    public static class MCrossSection2dlxExtensions
    {
        /// <summary>
        /// Converts the cross section to a 2DLX object, passing null as the second argument, and
        /// writes it straight to fileName.
        /// </summary>
        public static void Save2DLX(this MCrossSection myCrossection, string fileName)
        {
            ExportImportHMX.Converter2DLX.ConvertTo2dlxObject(myCrossection, null).Save(fileName);
        }

        /// <summary>
        /// Deserializes the file, lets Converter2DLX fill cs (using ship when given), then has
        /// VerifyCanBeEqual compare the XML object with cs. A non-blank result is thrown inside an
        /// exception message; otherwise the conversion log lines are returned. The check runs after
        /// conversion, so an exception arrives after ConvertFrom2dlxObject has already run on cs.
        /// </summary>
        public static string[] Read2DLX(this MCrossSection cs, string fileName, CsisModel.CsisShip ship = null)
        {
            var result = Read2DLX(fileName);
            var log = ExportImportHMX.Converter2DLX.ConvertFrom2dlxObject(result, cs, ship);
            var c = ExportImportHMX.Converter2DLX.VerifyCanBeEqual(result, cs);

            if (!string.IsNullOrWhiteSpace(c))
            {
                throw new Exception("Verification fail: " + c);
            }

            return log;
        }

        /// <summary>
        /// Same convert-then-verify sequence as Read2DLX, with the XML taken from a string instead
        /// of a file.
        /// </summary>
        public static string[] Read2DLXFromString(this MCrossSection cs, string csString, CsisModel.CsisShip ship = null)
        {
            ExportImportHMX.Section2DLX result = Read2DLXFromString(csString);
            var log = ExportImportHMX.Converter2DLX.ConvertFrom2dlxObject(result, cs, ship);
            var c = ExportImportHMX.Converter2DLX.VerifyCanBeEqual(result, cs);

            if (!string.IsNullOrWhiteSpace(c))
            {
                throw new Exception("Verification fail: " + c);
            }

            return log;
        }

        /// <summary>
        /// Opens the file read-only and deserializes a Section2DLX; the using block closes the
        /// stream even when deserialization throws. A missing file raises FileNotFoundException
        /// from FileStream, and malformed XML raises InvalidOperationException from XmlSerializer.
        /// </summary>
        public static ExportImportHMX.Section2DLX Read2DLX(string fileName)
        {
            ExportImportHMX.Section2DLX result;

            XmlSerializer xmlSerializer = new XmlSerializer(typeof(ExportImportHMX.Section2DLX));

            using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                result = (ExportImportHMX.Section2DLX)xmlSerializer.Deserialize(fileStream);
            }

            return result;
        }


        /// <summary>
        /// String counterpart of the file reader; both build a new XmlSerializer on each call.
        /// </summary>
        public static ExportImportHMX.Section2DLX Read2DLXFromString(string textString)
        {
            ExportImportHMX.Section2DLX result;

            XmlSerializer xmlSerializer = new XmlSerializer(typeof(ExportImportHMX.Section2DLX));

            using (TextReader textReader = new StringReader(textString))
            {
                result = (ExportImportHMX.Section2DLX)xmlSerializer.Deserialize(textReader);
            }

            return result;
        }

        /// <summary>
        /// Returns the node already within MConst.TOLERANCE of (Y, Z) if there is one, so repeated
        /// calls with the same coordinates give a single node; otherwise it creates, adds and names
        /// a new one.
        /// </summary>
        public static MNode AddNodeIfNotExist(this MCrossSection mCrossSection, double Y, double Z)
        {
            MNode newNode = mCrossSection.GetNode(Y, Z);
            if (newNode == null)
            {
                newNode = new MNode(Y, Z);
                mCrossSection.AddNode(newNode);

                // The name is copied from ScriptId after AddNode, so it takes whatever ScriptId
                // the node has once it belongs to the cross section.
                newNode.Name = newNode.ScriptId;
            }

            return newNode;
        }

        /// <summary>
        /// Linear scan in Nodes order that returns the first node closer than MConst.TOLERANCE, or
        /// null when none is; if several lie within tolerance, the earliest wins.
        /// </summary>
        public static MNode GetNode(this MCrossSection mCrossSection, double Y, double Z)
        {
            foreach (var node in mCrossSection.Nodes)
            {
                if (node.Distance(Y, Z) < MConst.TOLERANCE)
                {
                    return node;
                }
            }

            return null;
        }

        /// <summary>
        /// Creates a straight panel whose parent is this cross section and appends it to Panels;
        /// its segments are added separately, e.g. through AddSegment.
        /// </summary>
        internal static MPanel AddPanel(this MCrossSection mCrossSection, string name)
        {
            var panel = new MPanel(name);
            panel.Parent = mCrossSection;
            panel.Form = MEnumForm.Straight;
            mCrossSection.Panels.Add(panel);
            return panel;
        }


        /// <summary>
        /// Builds a segment between two nodes: a radius within tolerance gives a straight segment,
        /// and any other radius gives a circular one whose rotation direction is taken from the
        /// chord direction, the side of the mid-point and the radius sign.
        /// </summary>
        public static MSegment AddSegment(this MPanel mPanel, MNode startNode, MNode endNode,
            double radius)
        {
            MEnumRotationDirection rotationDirection = 0;
            var form = MEnumForm.Straight;
            if (Math.Abs(radius) > MConst.TOLERANCE)
            {
                // Chord angle from start to end; multiplying by the sign of the mid-point Y makes
                // mirrored segments on either side of Y = 0 resolve the same way. Example: start
                // (1, 0), end (1, 1) gives angle pi/2 and sign 1, so the product is positive and
                // counterClockwise is false; a mid-point at Y = 0 gives sign 0 and also false.
                var angle = Math.Atan2(endNode.Z - startNode.Z, endNode.Y - startNode.Y);

                var sign = Math.Sign(startNode.Y + (endNode.Y - startNode.Y) / 2);
                var counterClockwise = (angle * sign < 0);

                // Only reached when |radius| exceeds tolerance, so this test is true just for a
                // negative radius, which reverses the choice: in the example above, radius 2 gives
                // Clockwise and radius -2 gives CounterClockwise.
                if (radius < MConst.TOLERANCE)
                {
                    rotationDirection = (counterClockwise ? MEnumRotationDirection.Clockwise : MEnumRotationDirection.CounterClockwise);
                }
                else
                {
                    rotationDirection = (counterClockwise ? MEnumRotationDirection.CounterClockwise : MEnumRotationDirection.Clockwise);
                }
                form = MEnumForm.Circular;
            }
            // The radius is stored as its absolute value, with its sign kept only in
            // rotationDirection; a straight segment keeps the zero enum value as its direction.
            return new MSegment(mPanel, startNode, endNode, form, Math.Abs(radius), rotationDirection);
        }

        /// <summary>
        /// Resolves position along the panel from its start point using refCode; any non-zero code
        /// from curNewPoint returns null and no stiffener is made, otherwise the point and all
        /// other arguments go unchanged to AddAndGetStiffener.
        /// </summary>
        public static MStiffener AddStiffener(this MPanel mPanel, double position, MEnumDistRef refCode,
            string stiffName, int stiffType, double webAngleDeg, double H, double BF, string rusCode, double T, double TF, double flangeAngleDeg,
            double span, double yield, double K, bool isBucklingStiffener)
        {
            int no = 0;
            var newPoint = new MPoint();
            if (mPanel.curNewPoint(mPanel.StartPoint, position, refCode, newPoint, ref no) != 0)
            {
                return null;
            }

            return AddAndGetStiffener(mPanel, newPoint, refCode, stiffName, stiffType, webAngleDeg, H, BF, rusCode, T, TF, flangeAngleDeg, span, yield, K, isBucklingStiffener);

        }

        /// <summary>
        /// Constructs a stiffener at endPoint and fills its section, material and buckling settings
        /// from the arguments, then derives the flange angle from the web angle.
        /// </summary>
        public static MStiffener AddAndGetStiffener(this MPanel mPanel, MPoint endPoint, MEnumDistRef refCode, string stiffName, int stiffType, double webAngleDeg, double H, double BF, string rusCode, double T, double TF, double flangeAngleDeg, double span, double yield, double K, bool isBucklingStiffener)
        {
            // The constructor receives the panel's current stiffener count, the web angle
            // converted from degrees to radians (90 gives about 1.571) and DISTCURVE; MessureAlong
            // is then overwritten with the caller's refCode.
            var stiffener = new MStiffener(stiffName, mPanel.Stiffeners.Count, mPanel, webAngleDeg * Math.PI / 180.0, stiffType, H, BF, ref endPoint, MEnumDistRef.DISTCURVE)
            {
                MessureAlong = refCode,
                Properties =
                {
                    RussianCode = rusCode,
                    tw = T,
                    tf = TF,
                },
                WebDist = span,
                Material = { SigmaF = yield },
                Kstress = K,
                IsBucklingStiffener = isBucklingStiffener
            };
            // The flange is set a quarter turn from the web angle the stiffener holds: +pi/2 when
            // MUtil.same_val matches flangeAngleDeg to 270, and -pi/2 for any other value, so 90
            // and 0 give the same result.
            stiffener.Properties.AngleFlange = MUtil.same_val(flangeAngleDeg, 270.0)
                ? stiffener.Properties.AngleWeb + 0.5 * MConst.PI
                : stiffener.Properties.AngleWeb - 0.5 * MConst.PI;
            return stiffener;
        }


        /// <summary>
        /// Resolves two points along the panel, builds a transverse stiffener between them and
        /// copies the section, material and buckling settings onto it, returning null if either
        /// point fails.
        /// </summary>
        public static MTransverseStiffener AddTransverseStiffener(this MPanel mPanel, double pos1, MEnumDistRef refCode1, double pos2, MEnumDistRef refCode2, MEnumSegmentSide side, MEnumLevel3Element category,
            int stiffType, double H, double BF, string rusCode, double T, double TF, double spacing, double yield, double K, bool isBucklingStiffener)
        {
            // The same no variable is passed by ref to both curNewPoint calls, so any value the
            // first call writes is what the second call receives.
            int no = -1;
            var newPoint1 = new MPoint();
            var newPoint2 = new MPoint();
            var result = mPanel.curNewPoint(mPanel.StartPoint, pos1, refCode1, newPoint1, ref no);
            if (result != 0)
            {
                return null;
            }
            result = mPanel.curNewPoint(mPanel.StartPoint, pos2, refCode2, newPoint2, ref no);
            // The first point must resolve with code 0; the second is also accepted with code 2 or
            // any negative code, and any other positive code returns null.
            if (result != 2 && result > 0)
            {
                return null;
            }

            var stiffener = new MTransverseStiffener(mPanel, newPoint1, newPoint2);
            stiffener.PanelSide = side;
            stiffener.Properties.StType = stiffType;

            stiffener.ElementType = category;
            stiffener.Properties.h = H;
            stiffener.Properties.bf = BF;

            // Only refCode1 is recorded as the measuring reference; refCode2 serves only to locate
            // the second point.
            stiffener.MessureAlong = refCode1;
            stiffener.Properties.RussianCode = rusCode;
            stiffener.Properties.tw = T;
            stiffener.Properties.tf = TF;
            stiffener.Spacing = spacing;
            stiffener.Material.SigmaF = yield;
            stiffener.Kstress = K;
            stiffener.IsBucklingStiffener = isBucklingStiffener;

            // Each stiffener built here gets its own new MTransverseFrameHULS.
            stiffener.TransverseFrameHULS = new MTransverseFrameHULS();

            return stiffener;
        }

        /// <summary>
        /// Adds a span whose positions are curve distances from the panel start, returning null for
        /// a null stiffener, a stiffener without a panel, or a position that fails to resolve.
        /// </summary>
        public static MTransverseStiffenerSpan AddTransverseStiffenerSpan(this MTransverseStiffener stiffener, double startPos, double endPos, double startPosFullSpan, double endPosFullSpan)
        {
            MPanel panel = stiffener?.Panel;
            if (panel == null)
            {
                return null;
            }

            int no = -1;
            var startPoint = new MPoint();
            var result = panel.curNewPoint(panel.StartPoint, startPos, MEnumDistRef.DISTCURVE, startPoint, ref no);
            if (result != 0)
            {
                return null;
            }

            // The full-span start point is a copy of the start point unless the two positions
            // differ by more than 0.0001, in which case it is resolved separately; e.g. 1.2 and
            // 1.2 share the point, while 1.2 and 1.0 need a second lookup.
            var startPointFullSpan = new MPoint(startPoint);
            if (Math.Abs(startPos - startPosFullSpan) > 0.0001)
            {
                result = panel.curNewPoint(panel.StartPoint, startPosFullSpan, MEnumDistRef.DISTCURVE, startPointFullSpan, ref no);
                if (result != 0)
                {
                    return null;
                }
            }

            var endPoint = new MPoint();

            result = panel.curNewPoint(panel.StartPoint, endPos, MEnumDistRef.DISTCURVE, endPoint, ref no);
            // As with the start point, but end positions also accept code 2 from curNewPoint,
            // matching the rule for a transverse stiffener's second point.
            if (result != 2 && result > 0)
            {
                return null;
            }

            var endPointFullSpan = new MPoint(endPoint);
            if (Math.Abs(endPos - endPosFullSpan) > 0.0001)
            {
                result = panel.curNewPoint(panel.StartPoint, endPosFullSpan, MEnumDistRef.DISTCURVE, endPointFullSpan, ref no);
                if (result != 2 && result > 0)
                {
                    return null;
                }
            }

            // The span is attached to the stiffener only after all four points have resolved, so a
            // failed lookup leaves the stiffener unchanged.
            var span = new MTransverseStiffenerSpan(stiffener, startPoint, endPoint, startPointFullSpan, endPointFullSpan);
            stiffener.AddStiffenerSpan(span);

            return span;
        }

        /// <summary>
        /// Point-based overload that does no lookup or validation and always attaches the span.
        /// </summary>
        public static MTransverseStiffenerSpan AddTransverseStiffenerSpan(this MTransverseStiffener stiffener, MPoint startPoint, MPoint endPoint)
        {
            var span = new MTransverseStiffenerSpan(stiffener, startPoint, endPoint);
            stiffener.AddStiffenerSpan(span);

            return span;
        }


        /// <summary>
        /// Resolves position along the panel; any non-zero code returns null before a cutout is
        /// made.
        /// </summary>
        public static MCutOut AddCutOut(this MPanel mPanel, double position, MEnumDistRef refCode, double width)
        {
            int no = 0;
            var newPoint = new MPoint();
            if (mPanel.curNewPoint(mPanel.StartPoint, position, refCode, newPoint, ref no) != 0)
            {
                return null;
            }

            var cutout = new MCutOut();
            cutout.Parent = mPanel;
            // The ScriptId is generated from the panel's current cutout list with the prefix
            // "CutOut" before the new cutout joins that list.
            cutout.ScriptId = MPilotObject.GetUniqueScriptID(mPanel.Cutouts.GetArrayList(), "CutOut");
            cutout.Panel.Cutouts.Add(cutout);

            // The cutout is moved to the resolved point and given its width after it is already in
            // the panel's list.
            cutout.move(newPoint);
            cutout.Breadth = width;
            return cutout;
        }
    }
}
