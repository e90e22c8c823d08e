/*
 * Assigns corrosion additions to the plates and stiffeners of a finite-element model held in XML,
 * and computes them for single cross-section members, using a rule calculation that returns a
 * one-side value in millimetres. CopyCorrosionAdditionsToXML is the entry point: from rule edition
 * 201907, and with a high enough installed version of the external modelling program, it writes
 * base64 JavaScript corrosion scripts per compartment type into the XML. Otherwise it cuts each
 * member into vertical zones at its compartment's lower-part limit, merges the zones of members
 * sharing an ID, picks the largest combined value and stores it in metres. Plate-compartment
 * references, the per-member zones and the progress bar are shared state that the calculation
 * steps create, read and clear in a fixed order. The cross-section methods instead evaluate both
 * sides of one segment and round their sum with CalculateTotalCorrosionAddition.
 */
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.Common.Clients;
using GALDALOR.ShipRules.GALRETO;
using GALDALOR.Obrezo.Hull.CrossSection;
using System;
using System.Collections.Generic;
using System.IO;

namespace GALDALOR.ShipRules.GALRETO
{
    /// <summary>
    /// Rule-specific corrosion-addition commands; the inherited base supplies the plate, stiffener,
    /// cross-section and structure helpers (PlateCmd, StiffCmd, crossSecCmd, structCmd) that every
    /// method here relies on.
    /// </summary>
    public class GALRETOFEMCommands_CorrosionAdditions : FEMCommands_CorrosionAdditions
    {
        /// <summary>
        /// Backing field for the lazily built compartment helper; null until compCmd is first read,
        /// unless a caller assigns one through the setter.
        /// </summary>
        private GALRETOFEMCommands_Compartments _compCmd;
        /// <summary>
        /// Backing field for the lazily built boundary-condition helper, used here only to read the
        /// model's x extent.
        /// </summary>
        private GALRETOFEMCommands_BoundaryConditions _bcCmd;
        /// <summary>
        /// Rule project folder under the install directory, set identically by both constructors.
        /// </summary>
        private String _ruleProjDir;
        /// <summary>
        /// Cached rule client; stays null until the RuleClient property is first read, so no rule
        /// client is made if nothing is calculated.
        /// </summary>
        private RuleInprocClient _ruleClient;

        #region Constructors

        /// <summary>
        /// Builds the commands straight from a ship model; the helper commands and rule client are
        /// left null and are created on demand.
        /// </summary>
        public GALRETOFEMCommands_CorrosionAdditions(CsisShip csisShip)
            : base(csisShip)
        {
            _compCmd = null;
            _bcCmd = null;
            _ruleProjDir = Path.Combine(HullPath.InstallDir(), "RuleBase\\GALRETO");
            _ruleClient = null;
        }

        /// <summary>
        /// Builds the commands from an existing command object so that they share its ship model
        /// and settings.
        /// </summary>
        public GALRETOFEMCommands_CorrosionAdditions(FEMCommands_Parent command)
            : base(command.GetCSISShip())
        {
            // Initialize runs before the fields are set, so the inherited state (vessel data, XML
            // root, progress bar) comes from the given command rather than from defaults.
            base.Initialize(command);
            _compCmd = null;
            _bcCmd = null;
            // The sub-path carries its own backslash separator, so Path.Combine only joins it to
            // the install directory.
            _ruleProjDir = Path.Combine(HullPath.InstallDir(), "RuleBase\\GALRETO");
            _ruleClient = null;
        }

        #endregion

        /// <summary>
        /// The rule client is created on first use. The cast assumes the provider returns a
        /// OBBEBEXClient for the prescriptive category.
        /// </summary>
        private RuleInprocClient RuleClient
        {
            get
            {
                if (_ruleClient == null)
                {
                    // The client is requested for the GALRETO rule category and the ship's rule
                    // edition, so the rule edition must already be known when this property is
                    // first read.
                    IRuleCalculationsClient ruleClient = new RuleCalculationsClientProvider().GetClient(RuleCategories.GALRETO, ShipHM.ApplicableRules.RuleEdition);
                    // If the provider returns any other client type, this cast throws
                    // InvalidCastException on first access; later reads reuse the cached
                    // prescriptive client.
                    _ruleClient = ((OBBEBEXClient)ruleClient).PrescriptiveClient;
                }
                return _ruleClient;
            }
        }

        /// <summary>
        /// Lazy accessor: the first read builds a compartment helper bound to this instance; every
        /// later read returns the same object.
        /// </summary>
        private GALRETOFEMCommands_Compartments compCmd
        {
            get
            {
                if (_compCmd == null)
                {
                    _compCmd = new GALRETOFEMCommands_Compartments(this);
                }
                return _compCmd;
            }
            set
            {
                _compCmd = value;
            }
        }

        /// <summary>
        /// Lazy accessor like compCmd, building a boundary-condition helper bound to this instance
        /// on first read.
        /// </summary>
        private GALRETOFEMCommands_BoundaryConditions bcCmd
        {
            get
            {
                if (_bcCmd == null)
                {
                    _bcCmd = new GALRETOFEMCommands_BoundaryConditions(this);
                }
                return _bcCmd;
            }
            set
            {
                _bcCmd = value;
            }
        }

        /// <summary>
        /// Returns the one-side corrosion addition in millimetres for a stiffener in a compartment
        /// of the given type; it feeds the same rule as CalculateCorrosionAdditionPlate but never
        /// flags a deck upper surface.
        /// </summary>
        private double CalculateCorrosionAdditionStiffener(CSRCompartmentTypeEnum compType, bool isLowerPart)
        {
            // The rule object is dynamic, so the member names set below are bound at run time; a
            // misspelt name fails with a RuntimeBinderException only when the line runs.
            dynamic tC1sideCalc = RuleClient.Rules.Get_tC1side;
            tC1sideCalc.compType = compType;
            tC1sideCalc.isLowerPart = isLowerPart;
            // The IB3 grab-loading notation is passed as a flag so the rule can apply its stricter
            // values for that notation.
            tC1sideCalc.isIB3Notation = (base.GrabLoadingIBxNotation == GrabLoadingIBxTypes.Types.IB3);
            tC1sideCalc.isUpperSurfaceOfDeck = false;

            // Reading tC1side after all inputs are set makes the rule evaluate with them; the
            // value is in millimetres and callers divide by 1000 before storing.
            return tC1sideCalc.tC1side;
        }

        /// <summary>
        /// Calculates the corrosion addition for a plate.
        /// </summary>
        /// <param name="compType">Compartment type corrosion addition should be calculated for.</param>
        /// <param name="isLowerPart">Flag telling if plate is in upper or lower part of compartment.</param>
        /// <param name="isUpperSurfaceOfDeck">Flag telling if plate is on the upper surface of a deck.</param>
        /// <returns>Corrosion addition in mm.</returns>
        internal double CalculateCorrosionAdditionPlate(CSRCompartmentTypeEnum compType, bool isLowerPart, bool isUpperSurfaceOfDeck)
        {
            // Same dynamic rule call as the stiffener version; the only difference is that the
            // caller's upper-deck-surface flag is passed through instead of a fixed false.
            dynamic tC1sideCalc = RuleClient.Rules.Get_tC1side;
            tC1sideCalc.compType = compType;
            tC1sideCalc.isLowerPart = isLowerPart;
            tC1sideCalc.isIB3Notation = (base.GrabLoadingIBxNotation == GrabLoadingIBxTypes.Types.IB3);
            tC1sideCalc.isUpperSurfaceOfDeck = isUpperSurfaceOfDeck;

            return tC1sideCalc.tC1side;
        }

        /// <summary>
        /// Writes corrosion additions into the XML model, either as scripts the external program
        /// evaluates or, when scripts are not written, as fixed values computed here for each plate
        /// and stiffener.
        /// </summary>
        public override void CopyCorrosionAdditionsToXML()
        {
            // Vessel data (rule edition, ship type flags, notations) must be loaded first because
            // the version check and every rule call below read it.
            GetVesselData();

            // Members are only counted for the progress bar when one is attached; the maximum of 3
            // per plate and 2 per stiffener matches the increments made while zoning and then
            // grouping the members.
            if (ProgressBar != null)
            {
                List<GRAPI.PlatesType> plates = new List<GRAPI.PlatesType>();
                PlateCmd.GetXMLPlatesAll(plates);
                List<GRAPI.BeamsType> stiffeners = new List<GRAPI.BeamsType>();
                StiffCmd.GetXMLStiffenersAll(stiffeners);
                SetProgressBarMaximum(3 * plates.Count + 2 * stiffeners.Count);
            }

            bool geniEVersionCorrectAndWritingScripts = false;
            // Scripts are only considered from rule edition 201907 on; older editions always fall
            // through to the direct calculation at the end.
            if (RuleEdition >= 201907)
            {
                string expectedVersion = "8.9.0";
                string actualVersion;
                bool isActualVersionNewerThanExpected;
                // The out parameters are set whether or not the check passes, so actualVersion and
                // the newer-than-expected flag feed the log messages in the else branches.
                bool isCorrectExpectedVersionInstalled = FEMCommands_RunPrograms.IsCorrectMinimumVersionInstalled("GeniE", expectedVersion, out actualVersion, out isActualVersionNewerThanExpected);

                if (isCorrectExpectedVersionInstalled)
                {
                    geniEVersionCorrectAndWritingScripts = true;

                    // Plate-compartment references must exist before the lookups of members
                    // outside compartments, which are made next.
                    CreatePlateCompartmentReferences();

                    List<GRAPI.PlatesType> plates = new List<GRAPI.PlatesType>();
                    PlateCmd.GetXMLPlatesNotIncludedInCompartment(plates);
                    List<GRAPI.BeamsType> stiffeners = new List<GRAPI.BeamsType>();
                    StiffCmd.GetXMLStiffenersNotIncludedInCompartment(stiffeners);
                    List<GRAPI.CompartmentType> compartments = new List<GRAPI.CompartmentType>();
                    compCmd.GetXMLCompartments(compartments);

                    GALRETOFEMCommands_CorrosionAdditionScript corrAddScript = new GALRETOFEMCommands_CorrosionAdditionScript(this);
                    // Script types are set up from the members outside compartments, so that those
                    // members also get a script to refer to.
                    corrAddScript.InitializeCorrAddTypes(plates, stiffeners);

                    List<GRAPI.CompartmentType> corrAdd_IndependentLngTank_Compartments = new List<GRAPI.CompartmentType>();
                    // Each compartment that maps to a ship-model compartment gets a reference to
                    // its script type by name; compartments without a mapping keep whatever
                    // reference they had.
                    foreach (GRAPI.CompartmentType compartmentType in compartments)
                    {
                        CCompartment csisComp = compCmd.GetCSISCompartment(compartmentType);

                        if (csisComp != null)
                        {
                            // Independent liquefied gas tanks are collected here so that their
                            // script reference can be replaced by a constant value further down
                            // when the newer version is present.
                            CSRCompartmentTypeEnum csrCompType = (CSRCompartmentTypeEnum)GALRETOFEMCommands_Compartments.GetCSISCompartmentCSRType(csisComp);
                            if (csrCompType == CSRCompartmentTypeEnum.IndependentLiquefiedGasTank)
                            {
                                corrAdd_IndependentLngTank_Compartments.Add(compartmentType);
                            }

                            // A null script type leaves the compartment's reference unchanged.
                            GALDALOR.ShipRules.Common.CommonCorrosionAdditionScript.CorrAddType corrAddType = corrAddScript.GetCorrAddType(csisComp);
                            if (corrAddType != null)
                            {
                                compartmentType.CorrosionAdditionRef.Value = corrAddType.Name;
                            }
                        }
                    }

                    // Scripts go under the first system entry of the XML root; the code assumes at
                    // least one system entry exists.
                    GRAPI.SystemType scriptsSystemType = _GRAPIRoot.System2.First;
                    GRAPI.CorrosionAdditionsType corrAdditionsType;
                    // Only one CorrosionAdditions container is kept: it is appended when missing
                    // and reused otherwise, so running this again adds entries to the same
                    // container.
                    if (scriptsSystemType.CorrosionAdditions.Count < 1)
                    {
                        corrAdditionsType = scriptsSystemType.CorrosionAdditions.Append();
                    }
                    else
                    {
                        corrAdditionsType = scriptsSystemType.CorrosionAdditions.First;
                    }

                    // One named corrosion addition is appended per script type; these names are
                    // the ones the compartment references above point to.
                    foreach (CommonCorrosionAdditionScript.CorrAddType corrAddType in corrAddScript.CorrAddTypes)
                    {
                        GRAPI.CorrosionAdditionType corrAdditionType = corrAdditionsType.CorrosionAddition.Append();
                        corrAdditionType.Name.Value = corrAddType.Name;

                        GRAPI.JSPressureFunctionType scriptType = corrAdditionType.CorrosionAdditionJS.Append();
                        // The JavaScript is UTF-8 encoded, then base64 encoded, so the code
                        // survives as plain characters in a CDATA section; the Encoding value
                        // below declares that to the reader.
                        String fcnString = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(corrAddType.JsCode));
                        System.Xml.XmlDocument xmlDoc = scriptType.Node.OwnerDocument;
                        System.Xml.XmlCDataSection cDataSection = xmlDoc.CreateCDataSection(fcnString);
                        scriptType.Encoding.Value = "base64";
                        scriptType.Node.AppendChild(cDataSection);
                        // A readable description of the script is attached as an XML comment to
                        // the corrosion addition node, next to the encoded function.
                        System.Xml.XmlComment xmlComment = xmlDoc.CreateComment(corrAddType.GetJsComment());
                        corrAdditionType.Node.AppendChild(xmlComment);
                    }

                    // Constant corrosion addition for independent LNG tanks requires GeniE 8.12.0 or later.
                    string expectedVersion2 = "8.12.0";
                    string actualVersion2;
                    bool isActualVersionNewerThanExpected2;

                    // The constant entry is written only if gas tanks were found and the second,
                    // higher minimum version is installed; otherwise those tanks keep their script
                    // reference from the loop above.
                    if (corrAdd_IndependentLngTank_Compartments.Count > 0 &&
                        FEMCommands_RunPrograms.IsCorrectMinimumVersionInstalled("GeniE", expectedVersion2, out actualVersion2, out isActualVersionNewerThanExpected2))
                    {
                        // The constant corr add script
                        string corrAddName = "CorrAdd_IndependentLngTank";
                        // Appended to the same container as the script entries, under a fixed name
                        // that the gas tank compartments are pointed to.
                        GRAPI.CorrosionAdditionType corrAdditionType = corrAdditionsType.CorrosionAddition.Append();
                        corrAdditionType.Name.Value = corrAddName;
                        GRAPI.ConstantCorrosionAdditionType constCorrAdd = corrAdditionType.ConstantCorrosionAddition.Append();
                        // A stainless constant addition with a value of 0.0 means no corrosion
                        // allowance is taken off these tanks.
                        constCorrAdd.IsStainless.Value = true;
                        constCorrAdd.CorrosionAdditionValue.Value = 0.0;

                        // Reference the constant corrosion addition from the independent LNG tank compartments.
                        foreach (GRAPI.CompartmentType compartmentType in corrAdd_IndependentLngTank_Compartments)
                        {
                            // This overwrites the script reference set earlier for the same
                            // compartments.
                            compartmentType.CorrosionAdditionRef.Value = corrAddName;
                        }                        
                    }
                }

                else if (isActualVersionNewerThanExpected)
                {
                    // The installed version is newer than the minimum but was not reported as
                    // correct, so only the direct calculation runs and the user is told which
                    // version to select.
                    LogMessages.Add("Corrosion additions were copied to xml file. Please note that GeniE version V8.9.0 or later must selected in Application Version Manager in order to export corrosion additions as JavaScript functions.");
                }
                else
                {
                    // The installed version is older than required; the message reports the
                    // version found and the direct calculation below still runs.
                    LogMessages.Add("Please be aware that GeniE version of V8.9.0 or later is required to export corrosion additions as JavaScript functions. Current version on this Pc: " + actualVersion);
                }
            }

            // Calculate the corrosion additions directly when no scripts are written.
            if (!geniEVersionCorrectAndWritingScripts)
            {
                // Fallback path. Order matters: references are made before zoning, plate and
                // stiffener values are set before the boundary beams are zeroed (which would
                // otherwise be overwritten), and the references are removed last.
                CreatePlateCompartmentReferences();
                CalculateCorrosionAdditionsPlates();
                CalculateCorrosionAdditionsStiffeners();
                ResetCorrosionAdditionsForBCBeams();
                DeletePlateCompartmentReferences();
                ResetProgressBar();
            }
        }

        /// <summary>
        /// Computes a fixed corrosion addition in metres for every plate and writes it to the XML.
        /// Pass one adds vertical zones (z range and one-side value) to each plate per compartment
        /// it bounds; pass two gives plates outside compartments one zone each; pass three groups
        /// plates by ID, sums the two sides and stores the result.
        /// </summary>
        private void CalculateCorrosionAdditionsPlates()
        {
            List<GRAPI.PlatesType> plates = new List<GRAPI.PlatesType>();

            // Height tolerance in model units: a plate whose bounding box is shallower than this
            // counts as horizontal.
            double tol = 0.002;

            // Corrosion additions for plates included in compartment.
            List<GRAPI.CompartmentType> compartments = new List<GRAPI.CompartmentType>();
            // A plate bounding two compartments is met once per compartment, so it collects one
            // zone set per side.
            compCmd.GetXMLCompartments(compartments);
            for (int i = 0; i < compartments.Count; i++)
            {
                GRAPI.CompartmentType compartment = compartments[i];

                // Find compartment bounding box.
                CCompartment csisComp = compCmd.GetCSISCompartment(compartment);

                // Compartment type.
                CSRCompartmentTypeEnum compType = CSRCompartmentTypeEnum.Misc_space;
                // Compartments without a ship-model counterpart are treated as miscellaneous
                // spaces.
                if (csisComp != null)
                {
                    compType = (CSRCompartmentTypeEnum)GALRETOFEMCommands_Compartments.GetCSISCompartmentCSRType(csisComp);
                }

                Vector boundingBoxMin = new Vector();
                Vector boundingBoxMax = new Vector();
                // The bounding box comes from the ship-model compartment when one exists, else
                // from the XML compartment; only its x range is used in this method.
                if (csisComp != null)
                {
                    GALRETOFEMCommands_Compartments.GetCSISCompartmentBoundingBox(csisComp, boundingBoxMin, boundingBoxMax);
                }
                else
                {
                    compCmd.GetXMLCompartmentBoundingBox(compartment, boundingBoxMin, boundingBoxMax);
                }

                // Find cross section at center of compartment.
                double xPos = (boundingBoxMin.x + boundingBoxMax.x) / 2.0; // Center of compartment
                // xPos is the middle of the compartment's x range, e.g. bounds 40 and 60 give 50;
                // the cross section is looked up at that station.
                crossSecCmd.GetCrossSectionAtX(xPos); // No BB used

                // Plates in this section.
                List<GRAPI.PlatesType> cargoTankPlates = new List<GRAPI.PlatesType>();
                // Every plate bounding this compartment, including those already met in another
                // compartment.
                GALRETOFEMCommands_Compartments.GetXMLCompartmentPlates(compartment, cargoTankPlates);

                // Min/max plates.
                List<GRAPI.PlatesType> minMaxPlates = new List<GRAPI.PlatesType>();
                GALRETOFEMCommands_Compartments.GetXMLCompartmentBoundingPlates(compartment, minMaxPlates);

                // Each plate is also put in the shared list used by the grouping pass below.
                foreach (GRAPI.PlatesType cargoTankPlate in cargoTankPlates)
                {
                    plates.Add(cargoTankPlate);
                    IncrementProgressBar();

                    // Plate bounding box.
                    Vector plateMin = new Vector();
                    Vector plateMax = new Vector();
                    PlateCmd.GetXMLPlateBoundingBox(cargoTankPlate, plateMin, plateMax);

                    // Check if plate is horizontal.
                    bool isHorizontalPlate = ((plateMax.z - plateMin.z) < tol);

                    // A flat plate's box is pushed down by tol so that it has a non-zero height
                    // and the zone tests below can put it on one side of the limit.
                    if (isHorizontalPlate) plateMin.z -= tol;

                    // Check if shedder plate.
                    if (FEMCommands_Plates.GetXMLPlateStructureType(cargoTankPlate) == (int)StructureTypeEnum.ShedderOrSlopingPlate && compType == CSRCompartmentTypeEnum.CargoHold)
                    {
                        // Called for shedder or sloping plates in cargo holds only; its return
                        // value is not read here.
                        PlateCmd.IsTransverseBulkheadShedderPlate(cargoTankPlate);
                    }

                    // Take into account the limit for lower/upper part.
                    double lowerPartLimit = GetCompartmentLowerPartLimit(csisComp, isHorizontalPlate);
                    bool isLowerPart = false;
                    // Upper-surface plates get their own rule value, so the flag goes into both
                    // zone calculations.
                    bool isUpperSurfaceOfInternalDeck = IsUpperSurfaceOfInternalDeck(cargoTankPlate);

                    // Upper zone is the part of the plate above lowerPartLimit. Example: plate z 3
                    // to 8, limit 5 gives p1=8, p2=5, zone 5 to 8; a plate wholly below 5 gives
                    // p1=p2=5 and is skipped.
                    double p1 = Math.Max(plateMax.z, lowerPartLimit);
                    double p2 = Math.Max(plateMin.z, lowerPartLimit);
                    if (p1 > p2 && plateMax.z > lowerPartLimit)
                    {
                        isLowerPart = false;

                        double ca;
                        ca = CalculateCorrosionAdditionPlate(compType, isLowerPart, isUpperSurfaceOfInternalDeck);
                        FEMCommands_Plates.AddCorrosionAdditionZone(cargoTankPlate, new Zone(p2, p1, ca));
                    }

                    // Lower zone is the part below the limit. With z 3 to 8 and limit 5, p1=5,
                    // p2=3, zone 3 to 5. A plate straddling the limit gets both zones, each with
                    // its own rule value.
                    p1 = Math.Min(plateMax.z, lowerPartLimit);
                    p2 = Math.Min(plateMin.z, lowerPartLimit);
                    if (p1 > p2 && plateMin.z < lowerPartLimit)
                    {
                        isLowerPart = true;

                        double ca;
                        ca = CalculateCorrosionAdditionPlate(compType, isLowerPart, isUpperSurfaceOfInternalDeck);
                        FEMCommands_Plates.AddCorrosionAdditionZone(cargoTankPlate, new Zone(p2, p1, ca));
                    }
                }
            }

            // In case plates do not belong to any compartment.
            List<GRAPI.PlatesType> platesNotIncludedInCompartment = new List<GRAPI.PlatesType>();
            // Plates bounding no compartment are found through the plate-compartment references
            // made before this method runs.
            PlateCmd.GetXMLPlatesNotIncludedInCompartment(platesNotIncludedInCompartment);

            for (int i = 0; i < platesNotIncludedInCompartment.Count; i++)
            {
                GRAPI.PlatesType plateNotIncludedInCompartment = platesNotIncludedInCompartment[i];
                plates.Add(plateNotIncludedInCompartment);
                IncrementProgressBar();

                // Plate bounding box.
                Vector plateMin = new Vector();
                Vector plateMax = new Vector();
                PlateCmd.GetXMLPlateBoundingBox(plateNotIncludedInCompartment, plateMin, plateMax);

                // Same flat-plate adjustment as above, so the single zone below has a non-zero
                // height.
                if ((plateMax.z - plateMin.z) < tol) plateMin.z -= tol;

                int structureType = FEMCommands_Plates.GetXMLPlateStructureType(plateNotIncludedInCompartment);

                // Compartment type.
                CSRCompartmentTypeEnum compType = CSRCompartmentTypeEnum.Misc_space;
                // With no compartment, the compartment type is inferred from the plate's structure
                // type: the bulkhead and watertight-access types listed count as void space.
                switch (structureType)
                {
                    case (int)StructureTypeEnum.LONGBHD:
                    case (int)StructureTypeEnum.TRANSVBHD: 
                    case (int)StructureTypeEnum.BulkheadSlopingAboveDeckForWatertightAccess:
                    case (int)StructureTypeEnum.SlopingPlateAboveDeckForWatertightAccess:
                    case (int)StructureTypeEnum.StepInBulkheadAboveDeckForWatertightAccessFore:
                    case (int)StructureTypeEnum.StepInBulkheadAboveDeckForWatertightAccessAft:
                    case (int)StructureTypeEnum.StepInBulkheadBelowDeckForWatertightAccess:
                    case (int)StructureTypeEnum.WatertightAccessAboveDeck:
                        compType = CSRCompartmentTypeEnum.VoidSpace;
                        break;
                    default:
                        // Any other plate above the deck is also void space.
                        if (PlateCmd.IsPlateAboveDeck(plateNotIncludedInCompartment))
                        {
                            compType = CSRCompartmentTypeEnum.VoidSpace;
                        }
                        else
                        {
                            // On dry cargo ships, hopper side or sheer strake plates count as
                            // cargo hold and shedder or sloping plates as tank; all others stay
                            // miscellaneous space.
                            if (IsDryCargoShip)
                            {
                                if (structureType == (int)StructureTypeEnum.BulkCargoHopperSideDoubleHullOrInnerHullOuterHullAftWTBSheerStrakeShellPlates ||
                                    structureType == (int)StructureTypeEnum.BulkCargoHopperSideDoubleHullOrInnerHullOuterHullForeWTBSheerStrakeShellPlates)
                                {
                                    compType = CSRCompartmentTypeEnum.CargoHold;
                                }
                                else if (structureType == (int)StructureTypeEnum.ShedderOrSlopingPlate ||
                                         structureType == (int)StructureTypeEnum.ShedderOrSlopingPlateAboveDeckForWatertightAccess)
                                {
                                    compType = CSRCompartmentTypeEnum.Tank;
                                }
                            }
                        }
                        break;
                }

                bool isLowerPart = false;
                // Plates outside compartments are always rated as upper part and never as deck
                // upper surface.
                double tP_C2sideInternalTank = CalculateCorrosionAdditionPlate(compType, isLowerPart, false);

                // One zone spans the whole plate height.
                FEMCommands_Plates.AddCorrosionAdditionZone(plateNotIncludedInCompartment, new Zone(plateMin.z, plateMax.z, tP_C2sideInternalTank));
            }

            // Getting resulting plate corrosion addition and deleting bounding boxes.
            while (plates.Count > 0)
            {
                // List 1 takes plates with the same full ID as the first plate (one side of a
                // shared plate); list 2 takes plates with the same truncated ID (the other side).
                List<GRAPI.PlatesType> platesInSameArea1 = new List<GRAPI.PlatesType>();
                List<GRAPI.PlatesType> platesInSameArea2 = new List<GRAPI.PlatesType>();

                // The first remaining plate seeds each group; the loop ends when every plate has
                // been put in a group.
                GRAPI.PlatesType firstPlate = plates[0];
                String firstPlateID = FEMCommands_Plates.GetXMLPlateID(firstPlate);
                String firstPlateTruncID = FEMCommands_Plates.GetXMLPlateTruncatedID(firstPlateID);

                Vector firstPlateCenter = FEMCommands_Plates.GetXMLPlateBoundingBoxCenter(firstPlate);
                // Plates farther from the first plate's box centre than a hundredth of its maximum
                // length are not grouped with it, unless they have no segment points.
                double firstPlateMaxLength = FEMCommands_Plates.GetXMLPlateMaxLength(firstPlate) / 100.0;

                platesInSameArea1.Add(firstPlate); // Put it in the list
                // Removing the seed before the scan makes each plate join exactly one group.
                plates.RemoveAt(0);
                IncrementProgressBar();

                // Go through the rest of the plates and put plates with same ID (including distance check) or Truncated ID in C1/C2 lists
                for (int i = 0; i < plates.Count; i++)
                {
                    GRAPI.PlatesType plate = plates[i];
                    String plateID = FEMCommands_Plates.GetXMLPlateID(plate);
                    String plateTruncID = FEMCommands_Plates.GetXMLPlateTruncatedID(plateID);

                    Vector plateCenter = FEMCommands_Plates.GetXMLPlateBoundingBoxCenter(plate);

                    // A matching full ID sends the plate to list 1 and skips the truncated-ID
                    // test, so a plate never goes into both lists.
                    if (firstPlateID == plateID)
                    {
                        if (plate.SegmentPoint.Count == 0 || firstPlateCenter.distance(plateCenter) < firstPlateMaxLength)
                        {
                            platesInSameArea1.Add(plate);
                            plates.RemoveAt(i);
                            IncrementProgressBar();
                            // Stepping i back after RemoveAt keeps the scan from skipping the
                            // element that shifted into slot i.
                            i--;
                            continue;
                        }
                    }

                    // Reached also by full-ID matches that failed the distance test; their
                    // truncated IDs match too, but the same distance test fails again.
                    if (firstPlateTruncID == plateTruncID)
                    {
                        if (plate.SegmentPoint.Count == 0 || firstPlateCenter.distance(plateCenter) < firstPlateMaxLength)
                        {
                            platesInSameArea2.Add(plate);
                            plates.RemoveAt(i);
                            IncrementProgressBar();
                            i--;
                        }
                    }
                }

                // Getting corrosion addition.
                List<Zone> corrAddZones1 = new List<Zone>();
                // Zones of each group are gathered on its first plate, so each list yields one
                // merged zone set.
                GetResultingPlateCorrosionAdditionZones(platesInSameArea1, corrAddZones1);
                List<Zone> corrAddZones2 = new List<Zone>();
                GetResultingPlateCorrosionAdditionZones(platesInSameArea2, corrAddZones2);
                
                double cAdd1 = 0.0;
                double cAdd2 = 0.0;
                // Chooses the pair of side values whose sum at one height is greatest; both are in
                // millimetres.
                GetMaxPlateCorrosionAddition(corrAddZones1, corrAddZones2, ref cAdd1, ref cAdd2);
                
                // If only one side has a value and that side's first plate is a shedder or sloping
                // plate, the same value is used on the other side.
                if (cAdd2 < tol && cAdd1 > tol && platesInSameArea1.Count > 0)
                {
                    int firstElementStructureType = FEMCommands_Plates.GetXMLPlateStructureType(platesInSameArea1[0]);
                    if (firstElementStructureType == (int)StructureTypeEnum.ShedderOrSlopingPlate ||
                        firstElementStructureType == (int)StructureTypeEnum.ShedderOrSlopingPlateAboveDeckForWatertightAccess) // Shedder plate
                    {
                        cAdd2 = cAdd1;
                    }
                }
                else if (cAdd1 < tol && cAdd2 > tol && platesInSameArea2.Count > 0)
                {
                    int firstElementStructureType = FEMCommands_Plates.GetXMLPlateStructureType(platesInSameArea2[0]);
                    if (firstElementStructureType == (int)StructureTypeEnum.ShedderOrSlopingPlate ||
                        firstElementStructureType == (int)StructureTypeEnum.ShedderOrSlopingPlateAboveDeckForWatertightAccess) // Shedder plate
                    {
                        cAdd1 = cAdd2;
                    }
                }

                // Assigning corrosion addition to plates.
                foreach (GRAPI.PlatesType platesInSameArea in platesInSameArea1)
                {
                    // Values are stored in metres (mm / 1000) and the temporary zones are removed
                    // so that they do not stay in the XML.
                    PlateCmd.SetXMLPlateCorrosionAddition(platesInSameArea, cAdd1 / 1000.0);
                    FEMCommands_Plates.DeleteCorrosionAdditionZones(platesInSameArea);
                }
                foreach (GRAPI.PlatesType platesInSameArea in platesInSameArea2)
                {
                    PlateCmd.SetXMLPlateCorrosionAddition(platesInSameArea, cAdd2 / 1000.0);
                    FEMCommands_Plates.DeleteCorrosionAdditionZones(platesInSameArea);
                }
            }
        }

        /// <summary>
        /// Stiffener counterpart of CalculateCorrosionAdditionsPlates: zones per compartment, one
        /// zone for stiffeners outside compartments, then grouping by exact ID only and taking the
        /// largest single zone value, without summing two sides.
        /// </summary>
        private void CalculateCorrosionAdditionsStiffeners()
        {
            List<GRAPI.BeamsType> stiffeners = new List<GRAPI.BeamsType>();

            // Same height tolerance as for plates, for stiffeners lying flat.
            double tol = 0.002;

            List<GRAPI.CompartmentType> compartments = new List<GRAPI.CompartmentType>();
            // A stiffener in several compartments gets zones from each of them.
            compCmd.GetXMLCompartments(compartments);
            for (int i = 0; i < compartments.Count; i++)
            {
                GRAPI.CompartmentType compartment = compartments[i];

                // Find compartment bounding box.
                CCompartment csisComp = compCmd.GetCSISCompartment(compartment);

                // Compartment type.
                CSRCompartmentTypeEnum compType = CSRCompartmentTypeEnum.Misc_space;
                if (csisComp != null)
                {
                    compType = (CSRCompartmentTypeEnum)GALRETOFEMCommands_Compartments.GetCSISCompartmentCSRType(csisComp);
                }

                double boundingBoxXMin = 0.0;
                double boundingBoxYMin = 0.0;
                double boundingBoxZMin = 0.0;
                double boundingBoxXMax = 0.0;
                double boundingBoxYMax = 0.0;
                double boundingBoxZMax = 0.0;
                if (csisComp != null)
                {
                    // Only the x bounds are used, to place the cross section at the compartment's
                    // middle.
                    GALRETOFEMCommands_Compartments.GetCSISCompartmentBoundingBox(csisComp,
                        ref boundingBoxXMin, ref boundingBoxYMin, ref boundingBoxZMin, ref boundingBoxXMax, ref boundingBoxYMax, ref boundingBoxZMax);
                }
                else
                {
                    compCmd.GetXMLCompartmentBoundingBox(compartment,
                        ref boundingBoxXMin, ref boundingBoxYMin, ref boundingBoxZMin, ref boundingBoxXMax, ref boundingBoxYMax, ref boundingBoxZMax);
                }

                // Find cross section at center of compartment.
                double xPos = (boundingBoxXMin + boundingBoxXMax) / 2.0; // Center of compartment
                crossSecCmd.GetCrossSectionAtX(xPos); // No BB used

                // Stiffeners in this section.
                List<GRAPI.BeamsType> cargoTankStiffeners = new List<GRAPI.BeamsType>();
                GALRETOFEMCommands_Compartments.GetXMLCompartmentStiffeners(compartment, cargoTankStiffeners);

                foreach (GRAPI.BeamsType cargoTankStiffener in cargoTankStiffeners)
                {
                    stiffeners.Add(cargoTankStiffener);
                    IncrementProgressBar();

                    // Stiffener bounding box.
                    Vector stiffenerMin = new Vector();
                    Vector stiffenerMax = new Vector();
                    StiffCmd.GetXMLStiffenerBoundingBox(cargoTankStiffener, stiffenerMin, stiffenerMax);

                    // Check if stiffener is horizontal.
                    bool isHorizontalStiffener = ((stiffenerMax.z - stiffenerMin.z) < tol);
                    // A flat stiffener's box is lowered by tol so the zone tests have a non-zero
                    // height to cut.
                    if (isHorizontalStiffener) stiffenerMin.z -= tol;

                    // Take into account the limit for lower/upper part.
                    double lowerPartLimit = GetCompartmentLowerPartLimit(csisComp, false); // Can't be horizontal plate here
                    // Always passing false keeps the plate-only +0.01 limit out, so compartments
                    // of unlisted types use a limit of 0.0 here.
                    bool isLowerPart = false;

                    // Upper zone, as for plates: z 2 to 6 with limit 3.5 gives zone 3.5 to 6.
                    double p1 = Math.Max(stiffenerMax.z, lowerPartLimit);
                    double p2 = Math.Max(stiffenerMin.z, lowerPartLimit);
                    if (p1 > p2 && stiffenerMax.z > lowerPartLimit)
                    {
                        isLowerPart = false;
                        FEMCommands_Stiffeners.AddCorrosionAdditionZone(cargoTankStiffener, 
                            new Zone(p2, p1, CalculateCorrosionAdditionStiffener(compType, isLowerPart)));
                    }

                    // Lower zone: with z 2 to 6 and limit 3.5, p1=3.5 and p2=2 give zone 2 to 3.5.
                    p1 = Math.Min(stiffenerMax.z, lowerPartLimit);
                    p2 = Math.Min(stiffenerMin.z, lowerPartLimit);
                    if (p1 > p2 && stiffenerMin.z < lowerPartLimit)
                    {
                        isLowerPart = true;
                        FEMCommands_Stiffeners.AddCorrosionAdditionZone(cargoTankStiffener,
                            new Zone(p2, p1, CalculateCorrosionAdditionStiffener(compType, isLowerPart)));                        
                    }                 
                }
            }

            // In case stiffeners do not belong to any compartment.
            List<GRAPI.BeamsType> stiffenersNotIncludedInCompartment = new List<GRAPI.BeamsType>();
            // Found through the same references as the plates outside compartments.
            StiffCmd.GetXMLStiffenersNotIncludedInCompartment(stiffenersNotIncludedInCompartment);

            for (int i = 0; i < stiffenersNotIncludedInCompartment.Count; i++)
            {
                GRAPI.BeamsType stiffenerNotIncludedInCompartment = stiffenersNotIncludedInCompartment[i];
                stiffeners.Add(stiffenerNotIncludedInCompartment);
                IncrementProgressBar();

                // Stiffener bounding box.
                Vector stiffenerMin = new Vector();
                Vector stiffenerMax = new Vector();
                StiffCmd.GetXMLStiffenerBoundingBox(stiffenerNotIncludedInCompartment, stiffenerMin, stiffenerMax);

                if ((stiffenerMax.z - stiffenerMin.z) < tol) stiffenerMin.z -= tol;

                int structureType = FEMCommands_Stiffeners.GetXMLStiffenerStructureType(stiffenerNotIncludedInCompartment);

                // Compartment type.
                CSRCompartmentTypeEnum compType = CSRCompartmentTypeEnum.Misc_space;
                // Inference like the plate case, minus the dry cargo rules: listed bulkhead types
                // and stiffeners above deck are void space; others stay miscellaneous space.
                switch (structureType)
                {
                    case (int)StructureTypeEnum.LONGBHD:
                    case (int)StructureTypeEnum.TRANSVBHD:
                    case (int)StructureTypeEnum.BulkheadSlopingAboveDeckForWatertightAccess:
                    case (int)StructureTypeEnum.SlopingPlateAboveDeckForWatertightAccess:
                    case (int)StructureTypeEnum.StepInBulkheadAboveDeckForWatertightAccessFore:
                    case (int)StructureTypeEnum.StepInBulkheadAboveDeckForWatertightAccessAft:
                    case (int)StructureTypeEnum.StepInBulkheadBelowDeckForWatertightAccess:
                    case (int)StructureTypeEnum.WatertightAccessAboveDeck:
                        compType = CSRCompartmentTypeEnum.VoidSpace;
                        break;
                    default:
                        if (StiffCmd.IsStiffenerAboveDeck(stiffenerNotIncludedInCompartment))
                        {
                            compType = CSRCompartmentTypeEnum.VoidSpace;
                        }                        
                        break;
                }

                bool isLowerPart = false;
                double tP_C2sideInternalTank = CalculateCorrosionAdditionStiffener(compType, isLowerPart);

                // One zone over the full stiffener height, rated as upper part.
                FEMCommands_Stiffeners.AddCorrosionAdditionZone(stiffenerNotIncludedInCompartment, new Zone(stiffenerMin.z, stiffenerMax.z, tP_C2sideInternalTank));
            }

            // Getting resulting steffener corrosion addition and deleting bounding boxes.
            while (stiffeners.Count > 0)
            {
                // One increment per group rather than per stiffener.
                IncrementProgressBar();

                // Holds every stiffener with the same ID as the first one remaining in the list.
                List<GRAPI.BeamsType> stiffenersInTank = new List<GRAPI.BeamsType>();

                GRAPI.BeamsType firstStiffener = stiffeners[0];
                String firstStiffenerID = FEMCommands_Stiffeners.GetXMLStiffenerID(firstStiffener);

                // Take the ones with same ID.
                stiffenersInTank.Add(firstStiffener); // Put it in the list
                stiffeners.RemoveAt(0);

                // Go through the rest of the stiffeners and put stiffeners with same ID in list
                for (int i = 0; i < stiffeners.Count; i++)
                {
                    GRAPI.BeamsType stiffener = stiffeners[i];
                    // IDs are compared exactly; there is no distance or truncated-ID test as for
                    // plates.
                    if (firstStiffenerID.Equals(FEMCommands_Stiffeners.GetXMLStiffenerID(stiffener)))
                    {
                        stiffenersInTank.Add(stiffener);
                        stiffeners.RemoveAt(i);
                        // Step back after removal so the next element is not skipped.
                        i--;
                    }
                }

                // Getting corrosion addition.
                List<Zone> corrAddZones = new List<Zone>();
                // Zones of the group are merged onto its first stiffener and read back.
                GetResultingStiffenerCorrosionAdditionZones(stiffenersInTank, corrAddZones);

                double cAdd = 0.0;
                // The largest zone value over all zones of the group; stiffeners have no second
                // side to add.
                GetMaxStiffenerCorrosionAddition(corrAddZones, ref cAdd);

                // Assigning corrosion addition to stiffeners.
                foreach (GRAPI.BeamsType tankStiffener in stiffenersInTank)
                {
                    // Every stiffener in the group gets the same value in metres; its zones are
                    // then removed.
                    StiffCmd.SetXMLStiffenerCorrosionAddition(tankStiffener, cAdd / 1000.0);
                    FEMCommands_Stiffeners.DeleteCorrosionAdditionZones(tankStiffener);
                }
            }
                       
        }

        /// <summary>
        /// Sets the corrosion addition of the stiffeners lying at the model's aft and forward x
        /// boundaries to zero.
        /// </summary>
        private void ResetCorrosionAdditionsForBCBeams()
        {
            // Resetting the corrosion addition for beams (stiffeners) on aft and forward bc at Relative RFSC/RASC.
            // In that way "virtual beams" are inlcuded in the model without corrosion addition.
            double xMin = 0.0;
            double xMax = 0.0;

            // The boundary-condition extent is used when available; otherwise the x range of the
            // XML model's bounding box is used.
            if (!bcCmd.GetFEModelExtent(ref xMin, ref xMax))
            {
                Vector boundingBoxMin = new Vector();
                Vector boundingBoxMax = new Vector();
                GetXMLModelBoundingBox(boundingBoxMin, boundingBoxMax);
                xMin = boundingBoxMin.x;
                xMax = boundingBoxMax.x;
            }

            // Both ends are handled the same way.
            ResetCorrosionAdditionsForBCBeams(xMin);
            ResetCorrosionAdditionsForBCBeams(xMax);
        }

        /// <summary>
        /// Zeroes the corrosion addition of stiffeners at station x that match a cross-section
        /// member, or, on dry cargo ships, sit at the deck in a nearly vertical pose.
        /// </summary>
        private void ResetCorrosionAdditionsForBCBeams(double x)
        {
            // Without a cross section at x there is nothing to match against, so nothing is
            // changed.
            MCrossSection csCrossSection = crossSecCmd.GetCrossSectionAtX(x); // No BB

            if (csCrossSection == null) return;

            // The box is 0.2 long in x around the station and 10000 out in y and z, so it takes
            // every stiffener near that station.
            Vector bbMin = new Vector(x - 0.1, -10000.0, -10000.0);
            Vector bbMax = new Vector(x + 0.1, 10000.0, 10000.0);

            List<GRAPI.BeamsType> stiffeners = new List<GRAPI.BeamsType>();
            StiffCmd.GetXMLStiffenersInsideBox(bbMin, bbMax, stiffeners);

            foreach (GRAPI.BeamsType stiffener in stiffeners)
            {
                // These two vectors are used as the end points of the line matched to
                // cross-section members below.
                Vector stiffNormalVectorSP = StiffCmd.GetXMLStiffenerNormalVectorSP(stiffener);
                Vector stiffNormalVectorEP = StiffCmd.GetXMLStiffenerNormalVectorEP(stiffener);

                // Do not compare yz-distance if stiffener is transverse (normal is along x-axis).
                if (Math.Abs(stiffNormalVectorSP.x - stiffNormalVectorEP.x) > 0.001)
                {
                    // Moving stiffener slightly out along normal vector to ensure that it is on the correct side.
                    // Stiffeners are sometimes exactly at the boundary which ends up in ambiguous situations.
                    Vector stiffSP = new Vector();
                    Vector stiffEP = new Vector();
                    // For a non-transverse pair, the end vector is rebuilt as the start vector
                    // plus a unit step across the stiffener in the yz plane.
                    StiffCmd.GetXMLStiffenerEndPoints(stiffener, stiffSP, stiffEP);

                    Vector xDir = new Vector(1.0, 0.0, 0.0);
                    Vector dirVector = Vector.sub(stiffEP, stiffSP);
                    dirVector.unit();

                    // Cross product of x with the stiffener's unit direction: a stiffener along y,
                    // direction (0,1,0), gives the step (0,0,1).
                    Vector normalVectorDisplace = Vector.cross(xDir, dirVector);

                    // The end vector is overwritten in place, so from here on both vectors
                    // describe the displaced line, not the stiffener ends.
                    stiffNormalVectorEP.copy(stiffNormalVectorSP);
                    stiffNormalVectorEP.add(normalVectorDisplace);
                }

                // Matching uses tolerances 0.1 and 5.0; any matching cross-section member zeroes
                // the value.
                if (structCmd.GetMemberCorrespondingCrossSectionSegment(stiffNormalVectorSP, stiffNormalVectorEP, 0.1, 5.0) != null)
                {
                    StiffCmd.SetXMLStiffenerCorrosionAddition(stiffener, 0.0);
                }
                else if (IsDryCargoShip)
                {
                    // Placing stiffeners below the open deck in cargo hold in bulk carriers are sometimes floating in the air (aft/fwd boundary)
                    Vector normalVector = new Vector(0.0, 0.0, 1.0);
                    // Direction of the line formed by the two vectors, compared with the vertical
                    // z axis.
                    Vector dirVector = Vector.sub(stiffNormalVectorEP, stiffNormalVectorSP);
                    double angle = normalVector.angle(dirVector);
                    // Folding angles over 90 gives the same result for lines pointing up or down,
                    // e.g. 175 becomes 5.
                    if (angle > 90.0)
                    {
                        angle = 180.0 - angle;
                    }

                    // Only lines within 10 degrees of vertical get the deck check.
                    if (angle < 10.0)
                    {
                        // Check if deck is nearby
                        double deckHeightAtAftBC = crossSecCmd.GetCrossSectionDeckHeight(csCrossSection, stiffNormalVectorSP.y);
                        // The stiffener is zeroed only if its start z is within 0.1 of the deck
                        // height at its y in the boundary cross section.
                        if (Math.Abs(deckHeightAtAftBC - stiffNormalVectorSP.z) < 0.1)
                        {
                            StiffCmd.SetXMLStiffenerCorrosionAddition(stiffener, 0.0);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves the zones of plates 1..n onto plate 0 and returns plate 0's full zone list in
        /// zones; plate 0 keeps the merged zones.
        /// </summary>
        private static void GetResultingPlateCorrosionAdditionZones(List<GRAPI.PlatesType> plates, List<Zone> zones)
        {
            // Null lists or an empty plate list leave zones unchanged.
            if (plates == null) return;
            if (zones == null) return;
            if (plates.Count < 1) return;

            GRAPI.PlatesType resultingPlate = plates[0];
            List<Zone> zonesToBeAdded = new List<Zone>();
            for (int i = 1; i < plates.Count; i++)
            {
                FEMCommands_Plates.GetCorrosionAdditionZones(plates[i], zonesToBeAdded);
            }
            // Added after reading all the others, so the first plate's own zones stay in its list
            // as well.
            FEMCommands_Plates.AddCorrosionAdditionZones(resultingPlate, zonesToBeAdded);

            FEMCommands_Plates.GetCorrosionAdditionZones(resultingPlate, zones);
        }

        /// <summary>
        /// Finds the height where one side's zone plus the other side's value at that height is
        /// largest, and returns those two values. Example: zones1 0 to 5 at 2.0 and 5 to 10 at 1.0,
        /// zones2 0 to 10 at 1.5: sampling z=0.001 gives 2.0+1.5=3.5, so cAdd1=2.0 and cAdd2=1.5.
        /// </summary>
        private static void GetMaxPlateCorrosionAddition(List<Zone> zones1, List<Zone> zones2, 
            ref double cAdd1, ref double cAdd2)
        {
            // The outputs are reset before the null checks, so a null or empty list gives 0.0 for
            // both sides.
            cAdd1 = 0.0;
            cAdd2 = 0.0;
            // Samples are taken this far inside each zone end, so the strict bounds test in
            // GetCorrosionAdditionAtZ does not miss the neighbouring zone.
            double stepLength = 0.001;

            if (zones1 == null) return;
            if (zones2 == null) return;

            double maxCorrosionAddition = 0.0;

            // Pass 0 samples zones1 and looks up zones2; pass 1 swaps them, so a narrow zone on
            // either side is always sampled.
            for (int i = 0; i <= 1; i++) // run this loop twice, swapping zone arguments
            {
                List<Zone> zonesA, zonesB;
                if (i == 0)
                {
                    zonesA = zones1;
                    zonesB = zones2;
                }
                else
                {
                    zonesA = zones2;
                    zonesB = zones1;
                }

                // Each zone is sampled just above its bottom and just below its top.
                for (int j = 0; j < zonesA.Count; j++)
                {
                    Zone zone = zonesA[j];
                    for (int k = 0; k <= 1; k++)
                    {
                        double z;
                        if (k == 0)
                        {
                            z = zone.minCoord + stepLength;
                        }
                        else
                        {
                            z = zone.maxCoord - stepLength;
                        }

                        double cAddA = zone.value;
                        // Returns 0.0 if the other side has no zone at this height.
                        double cAddB = GetCorrosionAdditionAtZ(zonesB, z);
                        // Strictly greater, so among equal sums the first one found is kept.
                        if (cAddA + cAddB > maxCorrosionAddition)
                        {
                            maxCorrosionAddition = cAddA + cAddB;
                            // Results are mapped back to side 1 and side 2 whichever pass found
                            // them.
                            if (i == 0)
                            {
                                cAdd1 = cAddA;
                                cAdd2 = cAddB;
                            }
                            else
                            {
                                cAdd2 = cAddA;
                                cAdd1 = cAddB;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the value of the first zone whose open interval holds z, or 0.0 if none does; a
        /// z exactly on a zone bound is not inside it.
        /// </summary>
        private static double GetCorrosionAdditionAtZ(List<Zone> zones, double z)
        {
            if (zones == null) return 0.0;

            double corrAdd = 0.0;

            bool foundZone = false;
            // The loop stops at the first match, so where zones overlap, the earlier zone wins.
            for (int i = 0; (i < zones.Count) && !foundZone; i++)
            {
                Zone zone = zones[i];
                if (z > zone.minCoord && z < zone.maxCoord)
                {
                    foundZone = true;
                    corrAdd = zone.value;
                }
            }
            return corrAdd;
        }

        /// <summary>
        /// Stiffener counterpart of GetResultingPlateCorrosionAdditionZones: merges the zones of
        /// stiffeners 1..n onto stiffener 0 and returns its zones.
        /// </summary>
        private static void GetResultingStiffenerCorrosionAdditionZones(List<GRAPI.BeamsType> stiffeners, List<Zone> zones)
        {
            if (stiffeners == null) return;
            if (zones == null) return;
            if (stiffeners.Count < 1) return;

            GRAPI.BeamsType resultingStiffener = stiffeners[0];
            List<Zone> zonesToBeAdded = new List<Zone>();
            for (int i = 1; i < stiffeners.Count; i++)
            {
                FEMCommands_Stiffeners.GetCorrosionAdditionZones(stiffeners[i], zonesToBeAdded);
            }

            // The first stiffener keeps the merged zones until DeleteCorrosionAdditionZones is
            // called on it.
            FEMCommands_Stiffeners.AddCorrosionAdditionZones(resultingStiffener, zonesToBeAdded);

            FEMCommands_Stiffeners.GetCorrosionAdditionZones(resultingStiffener, zones);
        }

        /// <summary>
        /// Returns the largest value among the zones, in millimetres; an empty list gives 0.0.
        /// </summary>
        private static void GetMaxStiffenerCorrosionAddition(List<Zone> zones, ref double cAdd)
        {
            // A null list returns before the reset, so cAdd keeps whatever the caller passed in.
            if (zones == null) return;

            cAdd = 0.0;
            foreach (Zone zone in zones)
            {
                cAdd = Math.Max(cAdd, zone.value);
            }
        }

        /// <summary>
        /// Gets where the border is between lower and upper part of compartment.
        /// </summary>
        /// <param name="csisComp">CSIS compartment.</param>
        /// <param name="isHorizontalPlate">If plate is horizontal.</param>
        /// <returns>Z-coordinate of border between lower and upper part of compartment.</returns>
        private double GetCompartmentLowerPartLimit(CCompartment csisComp, bool isHorizontalPlate)
        {
            // Without a compartment the limit is 0.0, so only members below z = 0 count as lower
            // part.
            if (csisComp == null)
                return 0.0;

            double lowerPartLimit = 0.0;

            int csrType = GALRETOFEMCommands_Compartments.GetCSISCompartmentCSRType(csisComp);
            Vector boundingBoxLowerPart = new Vector();
            Vector boundingBoxUpperPart = new Vector();
            // Only the lower corner of the compartment's bounding box is used; every limit is
            // measured up from its bottom z.
            GALRETOFEMCommands_Compartments.GetCSISCompartmentBoundingBox(csisComp, boundingBoxLowerPart, boundingBoxUpperPart);
            switch (csrType)
            {
                // Cargo holds: bottom + 3.0 with IB3 grab loading, else + 1.5; e.g. bottom at 2.0
                // gives 5.0 or 3.5.
                case (int)CSRCompartmentTypeEnum.CargoHold: // Cargo tank
                    if (ShipHM.ApplicableRules.GrabLoadingNotation == GrabLoadingIBxTypes.Types.IB3)
                    {
                        lowerPartLimit = (boundingBoxLowerPart.z + 3.0);
                    }
                    else
                    {
                        lowerPartLimit = (boundingBoxLowerPart.z + 1.5);
                    }
                    break;
                // These listed tank types share a limit of 1.5 above the bottom.
                case (int)CSRCompartmentTypeEnum.BallastWaterTank: // Ballast water tank
                case (int)CSRCompartmentTypeEnum.CrudeOilTank: // Cargo oil tank
                case (int)CSRCompartmentTypeEnum.PRODUCT_OIL_TANK: // Cargo oil tank
                case (int)CSRCompartmentTypeEnum.OilCargoTank: // Hydrocarbon oil tank
                    lowerPartLimit = (boundingBoxLowerPart.z + 1.5);
                    break;
                default:
                    // Other types: only horizontal plates get a limit just above the floor (bottom
                    // + 0.01), so a floor plate counts as lower part; sloped or vertical members
                    // use 0.0.
                    if (isHorizontalPlate)
                    {
                        lowerPartLimit = (boundingBoxLowerPart.z + 0.01);
                    }
                    else
                    {
                        lowerPartLimit = 0.0;
                    }
                    break;
            }

            return lowerPartLimit;
        }

        /// <summary>
        /// Returns the heating-coil flag of the compartment, but only for the three cargo oil and
        /// slop tank types listed; all other types and null give false.
        /// </summary>
        private static bool CompartmentHasHeatedOil(CCompartment csisComp)
        {
            if (csisComp == null)
                return false;

            bool compartmentHasHeatedOil = false;

            int csrType = GALRETOFEMCommands_Compartments.GetCSISCompartmentCSRType(csisComp);
            if (csrType == (int)CSRCompartmentTypeEnum.CargoOilTank ||
                csrType == (int)CSRCompartmentTypeEnum.COMPTYPE_SLOPTK ||
                csrType == (int)CSRCompartmentTypeEnum.CargoOilTankHorizontallySubdivided) // Cargo oil tank
            {
                // Heating coils are read only for these types.
                compartmentHasHeatedOil = GALRETOFEMCommands_Compartments.GetCSISCompartmentHeatingCoils(csisComp);
            }

            return compartmentHasHeatedOil;
        }

        #region CrossSectionToolBased

        /// <summary>
        /// Returns the corrosion addition in metres for a cross-section plate at station xPos: each
        /// segment is rated on both sides, the sides are combined and rounded, and the largest
        /// segment result wins; a null plate gives 0.0.
        /// </summary>
        public override double GetCrossSectionPlateCorrosionAddition(MPlate plate, MSegment segment, double xPos,
                                                                                    Vector plateSP, Vector plateEP)
        {
            if (plate == null)
                return 0.0;

            double corrosionAddition = 0.0;

            // Getting ship parameters.
            GetVesselData();

            // Creating plate segment and taking coordinates
            List<MSegment> plateSegments = new List<MSegment>();
            List<double> plateThicknesses = new List<double>();
            List<Vector> startPoints = new List<Vector>();
            List<Vector> endPoints = new List<Vector>();

            // Splits the plate into segments with their own start and end points; the segment list
            // drives the loop below.
            FEMCommands_Plates.GetCrossSectionPlateSegments(plate, plateSegments, plateThicknesses, startPoints, endPoints);

            for (int i = 0; i < plateSegments.Count; i++)
            {
                MSegment plateSegment = plateSegments[i];

                // The point objects are taken from the lists and their x is set to the station in
                // place.
                Vector sp = startPoints[i];
                sp.x = xPos;
                Vector ep = endPoints[i];
                ep.x = xPos;

                Vector centerPoint = new Vector();
                Vector heightVector = new Vector();
                // centerPoint gets the higher end and heightVector the lower end; the lower end's
                // z decides the lower-part test.
                if (sp.z > ep.z)
                {
                    centerPoint.copy(sp);
                    heightVector.copy(ep);
                }
                else
                {
                    centerPoint.copy(ep);
                    heightVector.copy(sp);
                }

                int structureType = FEMCommands_CrossSections.GetCrossSectionSegmentStructureType(plateSegment);

                // Find the compartment (just go for left hand side compartment if two exists)
                List<CCompartment> cargoTanks = new List<CCompartment>();
                // All ship-model compartments, used to map the segment's left and right cells to
                // them at this station.
                compCmd.GetCSISCompartments(cargoTanks);

                MCompartment mComp = null;
                CCompartment cCompLeftSide = null;
                // A side without a cell or compartment keeps null and is rated without a
                // compartment.
                if (plateSegment.LeftCell != null && plateSegment.LeftCell.Compartment != null)
                {
                    mComp = plateSegment.LeftCell.Compartment;
                    cCompLeftSide = compCmd.MapCrossSectionCompartmentToCSISCompartment(mComp, xPos, cargoTanks);
                }

                MCompartment mCompRightSide = null;
                CCompartment cCompRightSide = null;
                if (plateSegment.RightCell != null && plateSegment.RightCell.Compartment != null)
                {
                    mCompRightSide = plateSegment.RightCell.Compartment;
                    cCompRightSide = compCmd.MapCrossSectionCompartmentToCSISCompartment(mCompRightSide, xPos, cargoTanks);
                }

                // A plate on the centreline (both ends at y within 0.001 of 0) with one side
                // missing takes that side from the other, so both sides get the same compartment.
                if (mComp == null && Math.Abs(plateSP.y) < 0.001 && Math.Abs(plateEP.y) < 0.001)
                {
                    mComp = mCompRightSide;
                    cCompLeftSide = cCompRightSide;
                }
                if (mCompRightSide == null && Math.Abs(plateSP.y) < 0.001 && Math.Abs(plateEP.y) < 0.001)
                {
                    mCompRightSide = mComp;
                    cCompRightSide = cCompLeftSide;
                }
                 
                double leftSideCorrosionAddition1 = 0.0;
                double rightSideCorrosionAddition2 = 0.0;

                // Calculate corrosion additions for plates inside a cargo tank for each side of the plate.                                
                CCompartment csisComp = null;
                bool isUpperSurfaceOfInternalDeck = false;
                // Pass 0 rates the left side, pass 1 the right side; the upper-surface test also
                // switches side.
                for (int iVar = 0; iVar <= 1; iVar++) // run this loop twice, swapping compartments
                {
                    double temporaryCorrosionAddition = 0.0;

                    if (iVar == 0)
                    {
                        csisComp = cCompLeftSide;
                        isUpperSurfaceOfInternalDeck = IsUpperSurfaceOfInternalDeckLef(segment);
                    }
                    else
                    {
                        csisComp = cCompRightSide;
                        isUpperSurfaceOfInternalDeck = IsUpperSurfaceOfInternalDeckRight(segment);
                    }

                    // The compartment type is read before the null check below, which may replace
                    // it.
                    CSRCompartmentTypeEnum csrCompartmentType = (CSRCompartmentTypeEnum)GALRETOFEMCommands_Compartments.GetCSISCompartmentCSRType(csisComp);
                    // With no compartment on this side, listed bulkhead and watertight-access
                    // structure types count as void space; other types keep the type read above.
                    if (csisComp == null)
                    {
                        switch (structureType)
                        {
                            case (int)StructureTypeEnum.LONGBHD:
                            case (int)StructureTypeEnum.TRANSVBHD:
                            case (int)StructureTypeEnum.BulkheadSlopingAboveDeckForWatertightAccess:
                            case (int)StructureTypeEnum.SlopingPlateAboveDeckForWatertightAccess:
                            case (int)StructureTypeEnum.StepInBulkheadAboveDeckForWatertightAccessFore:
                            case (int)StructureTypeEnum.StepInBulkheadAboveDeckForWatertightAccessAft:
                            case (int)StructureTypeEnum.StepInBulkheadBelowDeckForWatertightAccess:
                            case (int)StructureTypeEnum.WatertightAccessAboveDeck:
                                csrCompartmentType = CSRCompartmentTypeEnum.VoidSpace;
                                break;
                            default:
                                break;
                        }
                    }

                    // A segment whose ends differ in z by under 0.001 counts as horizontal, which
                    // only matters for the default lower-part limit.
                    bool isHorizontalPlate = Math.Abs(centerPoint.z - heightVector.z) < 0.001;
                    double lowerPartLimit = GetCompartmentLowerPartLimit(csisComp, isHorizontalPlate);
                    bool isLowerPart = false;
                    // Lower part if the segment's lowest point is below the limit, even when most
                    // of it lies above.
                    if (heightVector.z < lowerPartLimit)
                    {
                        isLowerPart = true;
                    }
                    
                    temporaryCorrosionAddition = CalculateCorrosionAdditionPlate(csrCompartmentType, isLowerPart, isUpperSurfaceOfInternalDeck);

                    if (iVar == 0) leftSideCorrosionAddition1 = temporaryCorrosionAddition;
                    else rightSideCorrosionAddition2 = temporaryCorrosionAddition;
                }

                // Each segment's two side values are summed and rounded; the plate takes the
                // largest result over its segments.
                corrosionAddition = Math.Max(corrosionAddition, CalculateTotalCorrosionAddition(leftSideCorrosionAddition1, rightSideCorrosionAddition2));
            }

            // Millimetres to metres.
            return corrosionAddition / 1000.0;
        }

        /// <summary>
        /// Returns the corrosion addition in metres for a cross-section stiffener at station xPos,
        /// using the left-side compartment for both sides; a null stiffener gives 0.0.
        /// </summary>
        public override double GetCrossSectionStiffenerCorrosionAddition(MStiffener stiffener, double xPos)
        {
            if (stiffener == null)
                return 0.0;

            // The stiffener position is moved to the station; frame is that position plus the
            // stiffener's offset vector and is used only in the deck-height test below.
            Vector offset = FEMCommands_Stiffeners.GetCSStiffenerOffsetVector(stiffener);
            Vector CS = FEMCommands_Stiffeners.GetCSStiffenerPosition(stiffener);
            CS.x = xPos;
            // A new vector is built for frame so that adding the offset does not change CS, which
            // the lower-part test still uses.
            Vector frame = new Vector();
            frame.add(CS);
            frame.add(offset);
            int structureType = FEMCommands_CrossSections.GetCrossSectionSegmentStructureType(FEMCommands_Stiffeners.GetCSStiffenerSegment(stiffener));

            MCompartment cSectionCompLeftSide = null;
            MCompartment cSectionCompRightSide = null;
            // Both side compartments of the stiffener's segment at this station are fetched.
            FEMCommands_Stiffeners.GetCSStiffenerCompartments(stiffener, xPos, ref cSectionCompLeftSide, ref cSectionCompRightSide);

            // Find the compartment (just go for left hand side compartment if two exists)
            List<CCompartment> cargoTanks = new List<CCompartment>();
            compCmd.GetCSISCompartments(cargoTanks);

            // Only the left mapping is kept; it decides the compartment type and the lower-part
            // limit.
            CCompartment cCompLeftSide = compCmd.MapCrossSectionCompartmentToCSISCompartment(cSectionCompLeftSide, xPos, cargoTanks);
            compCmd.MapCrossSectionCompartmentToCSISCompartment(cSectionCompRightSide, xPos, cargoTanks);

            // When no compartment maps, only the listed bulkhead-like structure types are forced
            // to void space; other types keep the value read here.
            CSRCompartmentTypeEnum compType = (CSRCompartmentTypeEnum)GALRETOFEMCommands_Compartments.GetCSISCompartmentCSRType(cCompLeftSide);
            if (cCompLeftSide == null)
            {
                switch (structureType)
                {
                    case (int)StructureTypeEnum.LONGBHD:
                    case (int)StructureTypeEnum.TRANSVBHD:
                    case (int)StructureTypeEnum.BulkheadSlopingAboveDeckForWatertightAccess:
                    case (int)StructureTypeEnum.SlopingPlateAboveDeckForWatertightAccess:
                    case (int)StructureTypeEnum.StepInBulkheadAboveDeckForWatertightAccessFore:
                    case (int)StructureTypeEnum.StepInBulkheadAboveDeckForWatertightAccessAft:
                    case (int)StructureTypeEnum.StepInBulkheadBelowDeckForWatertightAccess:
                    case (int)StructureTypeEnum.WatertightAccessAboveDeck:
                        compType = CSRCompartmentTypeEnum.VoidSpace;
                        break;
                    default:
                        break;
                }
            }

            // A stiffener whose offset point lies above the deck height at its y is rated as void
            // space whatever compartment was found.
            if (frame.z > crossSecCmd.GetCrossSectionDeckHeight(xPos, CS.y))
            {
                // If stiffener isn't on the deck, but is on another cs structure member
                // Other members structure type isn't used anywhere, and LeftSideCompartment may be set to a wt bhd, hence:
                compType = CSRCompartmentTypeEnum.VoidSpace;
            }

            // False is passed because a stiffener is never treated as a horizontal plate.
            double lowerPartLimit = GetCompartmentLowerPartLimit(cCompLeftSide, false);
            bool isLowerPart = false;
            if (CS.z < lowerPartLimit)
            {
                isLowerPart = true;
            }
            // Both sides use the same type and part, so the total is twice one side, rounded.
            // Example: 1.0 per side gives 2.0, rounded 2.0, plus 0.5 is 2.5 mm, returned as
            // 0.0025.
            double corrosionAdditionLeftSide = CalculateCorrosionAdditionStiffener(compType, isLowerPart);
            double corrosionAdditionRightSide = CalculateCorrosionAdditionStiffener(compType, isLowerPart);

            double corrosionAddition = CalculateTotalCorrosionAddition(corrosionAdditionLeftSide, corrosionAdditionRightSide);

            // Convert to meters before return (from mm).
            return corrosionAddition / 1000.0;
        }
        #endregion

        #region Help methods

        /// <summary>
        /// Calculates net plate scantling from gros scantling and corrosion addition.
        /// </summary>
        /// <param name="grossScantling">Input gros scantling in mm.</param>
        /// <param name="corrosionAddition">Input corrosion addition in mm.</param>
        /// <returns>Net scantling in mm.</returns>
        public override double CalculateNetScantling(double grossScantling, double corrosionAddition)
        {
            // Takes half the corrosion addition off the gross value and clamps at zero. Example:
            // gross 12 and 3 give 10.5; gross 1 and 4 give 0.
            return Math.Max(grossScantling - 0.5 * corrosionAddition, 0.0);
        }

        /// <summary>
        /// Calculates total corrosion addition from corrosion addition left and right side of plate.
        /// </summary>
        /// <param name="tc1">Corrosion addition for plate in compartment at one side.</param>
        /// <param name="tc2">Corrosion addition for plate in compartment at other side.</param>
        /// <returns>Total corrosion addition in mm.</returns>
        private static double CalculateTotalCorrosionAddition(double tc1, double tc2)
        {
            // Rounds the sum of both sides up to the next half millimetre, adds 0.5 and applies a
            // 2 mm floor. Examples: 1.2+1.5=2.7 gives 3.0, then 3.5; 1.0+1.5=2.5 stays 2.5, then
            // 3.0; 0.5+0.5=1.0 gives 1.5, raised to 2.0.
            double cAdd = 0.0;

            // The fraction over the integer part chooses the rounding: above one half goes to the
            // next whole number; the small epsilons stop floating-point noise from pushing exact
            // values up a step.
            if ((tc1 + tc2 - (int)(tc1 + tc2)) > 0.50000001)
            {
                cAdd = (int)(tc1 + tc2) + 1.0;
            }
            else if ((tc1 + tc2 - (int)(tc1 + tc2)) > 0.00000001)
            {
                cAdd = (int)(tc1 + tc2) + 0.5;
            }
            else
            {
                cAdd = (int)(tc1 + tc2);
            }

            // The final 0.5 is added after rounding, so a result without the floor always ends in
            // .0 or .5.
            return Math.Max(cAdd + 0.5, 2.0); // Minimum total corrosion addition is 2 mm.
        }

        /// <summary>
        /// Checks whether plate is an upper deck plate of an internal compartment.
        /// </summary>
        /// <param name="xmlPlate">Plate in xml format.</param>
        /// <returns><c>true</c> if plate is part of upper surface of internal deck; otherwise, <c>false</c>.</returns>
        private bool IsUpperSurfaceOfInternalDeck(GRAPI.PlatesType xmlPlate)
        {
            // True only for a plate whose predefined structure type is in the deck-like list and
            // whose normal points upward within 10 degrees of vertical.
            if (xmlPlate == null)
                return false;

            // Non-positive structure types are not predefined and never count.
            if (FEMCommands_Plates.GetXMLPlateStructureType(xmlPlate) <= 0) // Not predefined
                return false;

            // Check for plate structure type.
            List<StructureTypeEnum> structTypesUpperDeck = new List<StructureTypeEnum>();
            structTypesUpperDeck.Add(StructureTypeEnum.INNERBOTT);
            structTypesUpperDeck.Add(StructureTypeEnum.INNERBOTT);
            structTypesUpperDeck.Add(StructureTypeEnum.INNERBOTT);
            structTypesUpperDeck.Add(StructureTypeEnum.TOPSIDE);
            structTypesUpperDeck.Add(StructureTypeEnum.STRDECK);
            structTypesUpperDeck.Add(StructureTypeEnum.StepInBulkheadAboveDeckForWatertightAccessFore);
            structTypesUpperDeck.Add(StructureTypeEnum.LONGBHD);
            structTypesUpperDeck.Add(StructureTypeEnum.TWEENDECK);
            structTypesUpperDeck.Add(StructureTypeEnum.SHEER);
            // The stored structure type is cast to the plate structure enum so it can be looked up
            // in the list.
            FEMCommands_Plates.StructureTypeEnum structureType = (FEMCommands_Plates.StructureTypeEnum)FEMCommands_Plates.GetXMLPlateStructureType(xmlPlate);
            if (!structTypesUpperDeck.Contains(structureType))
                return false;

            // Check for plate normal vector; must be horizontal.
            Vector normalVector = PlateCmd.GetXMLPlateNormalVector(xmlPlate);
            Vector flatPlateNormalVector = new Vector(0.0, 0.0, 1.0);
            // The normal must point up (z > 0); a downward normal is the lower surface of the same
            // deck.
            return normalVector.z > 0.0 && normalVector.angle(flatPlateNormalVector) < 10.0;
        }

        /// <summary>
        /// Cross-section version for the left side: true when the segment has a listed predefined
        /// structure type, runs towards larger y and is nearly flat.
        /// </summary>
        public bool IsUpperSurfaceOfInternalDeckLef(MSegment segment)
        {
            if (segment == null)
                return false;

            if (FEMCommands_CrossSections.GetCrossSectionSegmentStructureType(segment) <= 0) // Not predefined
                return false;

            // Check for segment structure type.
            List<StructureTypeEnum> structTypesUpperDeck = new List<StructureTypeEnum>();
            structTypesUpperDeck.Add(StructureTypeEnum.INNERBOTT);
            structTypesUpperDeck.Add(StructureTypeEnum.INNERBOTT);
            structTypesUpperDeck.Add(StructureTypeEnum.INNERBOTT);
            structTypesUpperDeck.Add(StructureTypeEnum.TOPSIDE);
            structTypesUpperDeck.Add(StructureTypeEnum.STRDECK);
            structTypesUpperDeck.Add(StructureTypeEnum.StepInBulkheadAboveDeckForWatertightAccessFore);
            structTypesUpperDeck.Add(StructureTypeEnum.LONGBHD);
            structTypesUpperDeck.Add(StructureTypeEnum.TWEENDECK);
            structTypesUpperDeck.Add(StructureTypeEnum.SHEER);            
            FEMCommands_Plates.StructureTypeEnum structureType = (FEMCommands_Plates.StructureTypeEnum)FEMCommands_CrossSections.GetCrossSectionSegmentStructureType(segment);
            if (!structTypesUpperDeck.Contains(structureType))
                return false;

            // Flatness is the slope dz/dy; dy must be non-zero so the ratio is defined.
            double dy = Math.Abs(segment.EndPoint.Y - segment.StartPoint.Y);
            double dz = Math.Abs(segment.EndPoint.Z - segment.StartPoint.Z);
            // Example: start y 0, end y 1, dz 0.1 gives slope 0.1 < 0.176, so true; with the end
            // at smaller y the result is false.
            return (segment.EndPoint.Y > segment.StartPoint.Y && dy > 0.0 && (dz / dy) < 0.176);
        }

        /// <summary>
        /// Right-side mirror of IsUpperSurfaceOfInternalDeckLef: same type list and slope test, but
        /// the segment must run towards smaller y.
        /// </summary>
        public bool IsUpperSurfaceOfInternalDeckRight(MSegment segment)
        {
            if (segment == null)
                return false;

            if (FEMCommands_CrossSections.GetCrossSectionSegmentStructureType(segment) <= 0) // Not predefined
                return false;

            // Check for segment structure type.
            List<StructureTypeEnum> structTypesUpperDeck = new List<StructureTypeEnum>();
            structTypesUpperDeck.Add(StructureTypeEnum.INNERBOTT);
            structTypesUpperDeck.Add(StructureTypeEnum.INNERBOTT);
            structTypesUpperDeck.Add(StructureTypeEnum.INNERBOTT);
            structTypesUpperDeck.Add(StructureTypeEnum.TOPSIDE);
            structTypesUpperDeck.Add(StructureTypeEnum.STRDECK);
            structTypesUpperDeck.Add(StructureTypeEnum.StepInBulkheadAboveDeckForWatertightAccessFore);
            structTypesUpperDeck.Add(StructureTypeEnum.LONGBHD);
            structTypesUpperDeck.Add(StructureTypeEnum.TWEENDECK);
            structTypesUpperDeck.Add(StructureTypeEnum.SHEER);
            FEMCommands_Plates.StructureTypeEnum structureType = (FEMCommands_Plates.StructureTypeEnum)FEMCommands_CrossSections.GetCrossSectionSegmentStructureType(segment);
            if (!structTypesUpperDeck.Contains(structureType))
                return false;

            double dy = Math.Abs(segment.EndPoint.Y - segment.StartPoint.Y);
            double dz = Math.Abs(segment.EndPoint.Z - segment.StartPoint.Z);
            // Only the sign of the y change differs from the left-side check, so a flat segment is
            // an upper surface for exactly one of its two sides.
            return (segment.EndPoint.Y < segment.StartPoint.Y && dy > 0.0 && (dz / dy) < 0.176);
        }

        #endregion
    }
}
