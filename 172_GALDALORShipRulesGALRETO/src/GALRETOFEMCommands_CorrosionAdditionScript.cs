/*
 * Builds corrosion addition types for the FE model. Each type has a name and a generated script
 * function of z, structure type and surface normal (nx, ny, nz) that returns a corrosion addition.
 * InitializeCorrAddTypes first registers a shared wet-surface type and assigns it to deck and
 * outer-shell plates and beams that belong to no compartment. GetCorrAddType is then called per
 * compartment: it derives the compartment's parameters, builds a type name from them and creates
 * the type only if no type with that name exists, so CorrAddTypes works as a cache keyed by name.
 * Script bodies take their thickness values from the master command's
 * CalculateCorrosionAdditionPlate and are wrapped into a function by WrappingCorrAddJsCode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.ShipRules.GALRETO;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;

using GRAPI;


namespace GALDALOR.ShipRules.GALRETO
{
    internal class GALRETOFEMCommands_CorrosionAdditionScript : CommonCorrosionAdditionScript
    {
        public GALRETOFEMCommands_CorrosionAdditionScript(GALRETOFEMCommands_CorrosionAdditions melvenixCorrAddCommand)
        {
            // The cast means the given command must derive from FEMCommands_CorrosionAdditions;
            // GetTcString later casts it back to GALRETOFEMCommands_CorrosionAdditions, so that
            // is the type it has to be.
            MasterCommand = melvenixCorrAddCommand;
        }

        /// <summary>
        /// Registers the wet-surface type and points the CorrosionAdditionRef of each qualifying
        /// plate and beam at its name. Plates and beams that are neither on a deck nor on the outer
        /// shell keep whatever reference they already had.
        /// </summary>
        public override void InitializeCorrAddTypes(List<PlatesType> xmlPlatesNotInComp, List<BeamsType> xmlBeamsNotInComp)
        {
            CorrAddType wetsurfaceCorrAddType = CreateWetsurfaceCorrAddType();
            CorrAddTypes.Add(wetsurfaceCorrAddType);

            // ToList fixes the filtered set before the loop, so setting the reference cannot
            // change which plates are visited.
            foreach (PlatesType platesType in xmlPlatesNotInComp.Where(x => IsPlateOnDeck(x) || IsPlateOuterShell(x)).ToList())
            {
                platesType.CorrosionAdditionRef.Value = wetsurfaceCorrAddType.Name;
            }

            foreach (BeamsType beamsType in xmlBeamsNotInComp.Where(x => IsBeamOnDeck(x) || IsBeamOuterShell(x)).ToList())
            {
                beamsType.CorrosionAdditionRef.Value = wetsurfaceCorrAddType.Name;
            }
        }

        /// <summary>
        /// Picks one script body per compartment type, wraps it and adds the type to CorrAddTypes.
        /// Nothing is added when the body is empty, which happens for a dry bulk hold whose bottom
        /// z is NaN, or when the third-inner-hull case returns early. In both cases GetCorrAddType
        /// then finds no type and returns null.
        /// </summary>
        public void CreateCorrAddType(MELVENIXCorrAddJsParameters corrAddJsParams)
        {
            CorrAddType corrAddType = new CorrAddType() { Name = GetCorrAddTypeName(corrAddJsParams) };

            StringBuilder overallScriptForCorrAddType = new StringBuilder();

            switch (corrAddJsParams.CompType)
            {
                case CSRCompartmentTypeEnum.TypeB:
                case CSRCompartmentTypeEnum.BulkHOPCargoHoldsInC_inD:
                    overallScriptForCorrAddType.Append(GetScript_CargoOilAndLiquidChemicals());
                    break;
                
                case CSRCompartmentTypeEnum.TypeAorBulkCargoHolds:
                case CSRCompartmentTypeEnum.BulkCarrierNoCargoHold:
                case CSRCompartmentTypeEnum.BulkCarrierDryBallastHold:
                    overallScriptForCorrAddType.Append(GetScript_DryBulkContainerGeneralCargoHold(corrAddJsParams));
                    break;
                
                case CSRCompartmentTypeEnum.TypeAWBallastWaterTank:
                    overallScriptForCorrAddType.Append(GetScript_BallastWaterTank());
                    break;
                
                case CSRCompartmentTypeEnum.TypeAFuel:
                case CSRCompartmentTypeEnum.TypeAOilOrWatertank:
                    overallScriptForCorrAddType.Append(GetScript_FuelLubeOilFreshWaterTank());
                    break;
                
                case CSRCompartmentTypeEnum.TypeAUreaTank:
                case CSRCompartmentTypeEnum.StorageTanks:
                case CSRCompartmentTypeEnum.TypeBBilgeWellHopperSlopeTank:
                case CSRCompartmentTypeEnum.TypeCPropulsionSpaceBilgeWellHopperTank:
                case CSRCompartmentTypeEnum.TypeDBilgeWellHopperSlopeTank:
                    overallScriptForCorrAddType.Append(GetScript_BrineUreaBildgeTank());
                    break;
                
                case CSRCompartmentTypeEnum.AFOOrFreshWaterTanksInPermAttachedCofferdams:
                case CSRCompartmentTypeEnum.CofferdamsInSideCharacter:
                case CSRCompartmentTypeEnum.PermanentBallastTank:
                    overallScriptForCorrAddType.Append(GetScript_OtherTanks());
                    break;
                
                case CSRCompartmentTypeEnum.Accommodation:
                    overallScriptForCorrAddType.Append(GetScript_Accommodation());
                    break;

                case CSRCompartmentTypeEnum.S1CoffedamsNotForSpecialCargoOrUreaOrFuel:
                case CSRCompartmentTypeEnum.S1DryOrDryBulkCargoHoldsExcludeMachinery:
                case CSRCompartmentTypeEnum.S1InsideCofferdams:
                case CSRCompartmentTypeEnum.S1RamInPeakRegionThrusterOrAnchorWindlasRoom:
                case CSRCompartmentTypeEnum.S1SpecialCargoHolds:
                case CSRCompartmentTypeEnum.S1VoidCompartments:
                    overallScriptForCorrAddType.Append(GetScript_VoidDryOtherSpaces());
                    break;
               
                case CSRCompartmentTypeEnum.OutsideExALL:
                case CSRCompartmentTypeEnum.OutsideExternalPhysicalLocationUrea:
                case CSRCompartmentTypeEnum.OutsideOutsideThe06DepthContourGeographically:
                    overallScriptForCorrAddType.Append(GetScript_External());
                    break;
                
                case CSRCompartmentTypeEnum.ThirdInnerHullOrAlongPeakTunnel:
                    // 3rd inner hull should earlier be ignored! Shouldn't come to this line!
                    return;

                // Other and every enum value not listed above share the minimum "other tanks"
                // script.
                case CSRCompartmentTypeEnum.Other:
                default:
                    overallScriptForCorrAddType.Append(GetScript_OtherTanks());
                    break;
            }

            // Guards against an empty body so that a function with no return statement is never
            // registered.
            if (overallScriptForCorrAddType.Length > 0)
            {
                corrAddType.JsCode = WrappingCorrAddJsCode(overallScriptForCorrAddType);
                CorrAddTypes.Add(corrAddType);
            }
        }

        /// <summary>
        /// Each Insert at index 0 pushes the previous text down, so the three inserts run in
        /// reverse of the final order. The result is the function signature line, then "{", then
        /// the rule comment, then the body, then "}". The passed builder is changed in place as
        /// well as returned.
        /// </summary>
        private string WrappingCorrAddJsCode(StringBuilder sb)
        {
            sb.Insert(0, "// CorrAdd according to MELVENIX Ship Rules, Pt3, Ch3\n");
            sb.Insert(0, "{\n");
            sb.Insert(0,
                "function(z : Length,type : StructureTypeEnum,nx : double,ny : double,nz : double) : Length\n");
            sb.AppendLine("}");
          
            return sb.ToString();
        }

        /// <summary>
        /// The type name is fixed, so calling this twice would add a second type with the same
        /// name.
        /// </summary>
        private CorrAddType CreateWetsurfaceCorrAddType()
        {
            return new CorrAddType()
            {
                Name = "CorrAddType_nh_wet_surface",
                JsCode = WrappingCorrAddJsCode(new StringBuilder(GetScript_Wetsurfaces()))
            };
        }

        /// <summary>
        /// Looks the type up by name and creates it only if it is missing, then looks it up again.
        /// The second lookup is needed because CreateCorrAddType returns nothing and may add no
        /// type at all. In that case the result is null. Dry bulk holds get one type per hold,
        /// because their names include the compartment name.
        /// </summary>
        public CorrAddType GetCorrAddType(CCompartment compartment)
        {
            MELVENIXCorrAddJsParameters parameters = GetMELVENIXCorrAddJsParameters(compartment);
            string corrAddTypeName = GetCorrAddTypeName(parameters);
            var corrAddTypesWithName = CorrAddTypes.Where(ct => ct.Name == corrAddTypeName).ToList();
            if (corrAddTypesWithName.Count == 0)
            {
                CreateCorrAddType(parameters);
            }

            corrAddTypesWithName = CorrAddTypes.Where(ct => ct.Name == corrAddTypeName).ToList();
            if (corrAddTypesWithName.Count == 0)
            {
                return null;
            }
            
            return corrAddTypesWithName.First();
        }

        /// <summary>
        /// Only the compartment types that use the dry bulk cargo hold script get the compartment
        /// name in their type name, because their script depends on each hold's bottom z. All
        /// other types are shared per compartment type.
        /// </summary>
        public string GetCorrAddTypeName(MELVENIXCorrAddJsParameters parameters)
        {
            // Example: a TypeAorBulkCargoHolds compartment with CompJsName "Hold_3" gives
            // "CorrAddType_TypeAorBulkCargoHolds_Hold_3", while any TypeB compartment gives
            // "CorrAddType_TypeB". BulkCarrierNoCargoHold also includes the name, but with the
            // prefix "CargoHold_NoBulk_".
            string result = "CorrAddType_";
            switch (parameters.CompType)
            {
                case CSRCompartmentTypeEnum.TypeAorBulkCargoHolds:
                case CSRCompartmentTypeEnum.BulkCarrierDryBallastHold:
                    result += parameters.CompType + "_" + parameters.CompJsName;
                    break;
                case CSRCompartmentTypeEnum.Other:
                    result += "Other";
                    break;
                case CSRCompartmentTypeEnum.BulkCarrierNoCargoHold:
                    result += "CargoHold_NoBulk_" + parameters.CompJsName;
                    break;
                default:
                    result += parameters.CompType.ToString();
                    break;
            }

            return result;
        }

        /// <summary>
        /// Collects the values that the scripts and the type name depend on. Bottom z is the z of
        /// p1, the first corner filled by the bounding box call.
        /// </summary>
        private MELVENIXCorrAddJsParameters GetMELVENIXCorrAddJsParameters(CCompartment compartment)
        {
            Vector p1 = new Vector();
            Vector p2 = new Vector();
            FEMCommands_Compartments.GetCSISCompartmentBoundingBox(compartment, p1, p2);
            var compBottomZ = p1.z;

            double xMoveRelBase = 0;
            double yMoveRelBase = 0;
            double angleAxAboutKeelLine = 0;
            MasterCommand.GetXMLTransformation(ref xMoveRelBase, ref yMoveRelBase, ref angleAxAboutKeelLine);

            // The keel bottom z passed on to the script is the negated third value returned by
            // GetXMLTransformation.
            var zKeelBottomInGeniE = -angleAxAboutKeelLine;
            var compType = (CSRCompartmentTypeEnum)FEMCommands_Compartments.GetCSISCompartmentCSRType(compartment);
            // Spaces and hyphens become underscores, so "Hold 1-P" turns into "Hold_1_P" and can
            // be used in a type name.
            var compJsName = compartment.mName.Replace(" ","_").Replace("-","_");
            return new MELVENIXCorrAddJsParameters() { CompJsName = compJsName, CompType = compType, CompBottomZ = compBottomZ, ZKeelBottomInGeniE = zKeelBottomInGeniE};
        }


#region Javascript
        /// <summary>
        /// The wet-surface type uses the External thickness, so it matches the value given to
        /// External compartments.
        /// </summary>
        private string GetScript_Wetsurfaces()
        {
            string tc = GetTcString(CSRCompartmentTypeEnum.External, false, false);
            return GetReturnTcLine(tc, 1);
        }

        private string GetScript_CargoOilAndLiquidChemicals()
        {
            // List of CompTypes: CargoOilAndLiquidChemicals = TypeB = BulkHOPCargoHoldsInC_inD
            string tc = GetTcString(CSRCompartmentTypeEnum.TypeB, false, false);
            return GetReturnTcLine(tc, 1);
        }

        /// <summary>
        /// Emits a script that chooses between two thicknesses. Points below the hold bottom plus a
        /// margin use the lower-part (double bottom) value, and all other points use the cargo
        /// space value. The margin is 1.5 m, or 3.0 m when the grab loading notation is IB3.
        /// </summary>
        private string GetScript_DryBulkContainerGeneralCargoHold(MELVENIXCorrAddJsParameters corrAddJsParams)
        {
            string tcCargoSpacesOutsideDoubleBottom = GetTcString(CSRCompartmentTypeEnum.TypeAorBulkCargoHolds, false, false);
            string tcSpacesInsideDoubleBottomCont = GetTcString(CSRCompartmentTypeEnum.TypeAorBulkCargoHolds, true, false);
            double valueInMetersForInternalDoubleBottom;

        	if (HasGrab3XNotation() != true)
            	valueInMetersForInternalDoubleBottom = 1.5;
            else
            {
                valueInMetersForInternalDoubleBottom = 3.0;
            }
            // A NaN bottom z would produce an unusable comparison, so an empty body is returned
            // and CreateCorrAddType adds no type.
            if (double.IsNaN(corrAddJsParams.CompBottomZ))
            {
                return string.Empty;
            }
           
            string zKeelBottomInGeniE = GetInputValueForZ(corrAddJsParams.ZKeelBottomInGeniE);
            string compBottomZ = DoubleInMToString(corrAddJsParams.CompBottomZ);

            StringBuilder re = new StringBuilder();
            re.AppendLine("    var btmZ = " + compBottomZ + ";                             ");
            // Example: with btmZ 2.0 and the 1.5 m margin, the inside-double-bottom value is
            // returned when the keel z expression is below 3.5. Otherwise the cargo space value is
            // returned.
            re.AppendLine("    if(" + zKeelBottomInGeniE + " < btmZ + " + DoubleInMToString(valueInMetersForInternalDoubleBottom) + ")    ");
            re.AppendLine(GetReturnTcLine(tcSpacesInsideDoubleBottomCont, 2));
            re.AppendLine("    else                                                    ");
            re.AppendLine(GetReturnTcLine(tcCargoSpacesOutsideDoubleBottom, 2));

            return re.ToString();
        }

        private string GetScript_BallastWaterTank()
        {
            // List of CompTypes: TypeAWBallastWaterTank
            string tc = GetTcString(CSRCompartmentTypeEnum.TypeAWBallastWaterTank, false, false);
            return GetReturnTcLine(tc, 1);
        }
      
        private string GetScript_FuelLubeOilFreshWaterTank()
        {
            // List of CompTypes: TypeAFuel = TypeAOilOrWatertank
            string tc = GetTcString(CSRCompartmentTypeEnum.AFOOrFreshWaterTanksInPermAttachedCofferdams, false, false);
            return GetReturnTcLine(tc, 1);
        }
        
        private string GetScript_BrineUreaBildgeTank()
        {
            // List of CompTypes: TypeCPropulsionSpaceBilgeWellHopperTank = TypeAUreaTank = StorageTanks
            string tc = GetTcString(CSRCompartmentTypeEnum.TypeCPropulsionSpaceBilgeWellHopperTank, false, false);
            return GetReturnTcLine(tc, 1);
        }

        private string GetScript_OtherTanks()
        {
            // List of CompTypes: CompTypeWithMinTC = PermanentBallastTank = CofferdamsInSideCharacter = 
            // AFOOrFreshWaterTanksInPermAttachedCofferdams = Other
            string tc = GetTcString(CSRCompartmentTypeEnum.Other, false, false);
            return GetReturnTcLine(tc, 1);
        }
        
        private string GetScript_Accommodation()
        {
            string tc = GetTcString(CSRCompartmentTypeEnum.Accommodation, false, false);
            return GetReturnTcLine(tc, 1);
        }
        
        /// <summary>
        /// Surfaces whose normal has nz above 0.95 point almost straight up. These get the
        /// thickness calculated with both the lower-part and upper-surface-of-deck flags set. All
        /// other orientations get the plain void compartment value.
        /// </summary>
        private string GetScript_VoidDryOtherSpaces()
        {
            string tcUpperSideOfUpperDeck = GetTcString(CSRCompartmentTypeEnum.S1VoidCompartments, true, true);
            string tc = GetTcString(CSRCompartmentTypeEnum.S1VoidCompartments, false, false);

            StringBuilder re = new StringBuilder();
            re.AppendLine("    if(nz > 0.95)");
            re.AppendLine(GetReturnTcLine(tcUpperSideOfUpperDeck, 2));
            re.AppendLine("    else");
            re.AppendLine(GetReturnTcLine(tc, 2));

            return re.ToString();
        }
        
        private string GetScript_External()
        {
            // List of CompTypes: OutsideExALL = OutsideExternalPhysicalLocationUreaTanks = 
            // OutsideOutsideThe06DepthContourGeographically
            string tc = GetTcString(CSRCompartmentTypeEnum.External, false, false);
            return GetReturnTcLine(tc, 1);
        }
#endregion Javascript
        
        private bool HasGrab3XNotation()
        {
            // True only for IB3; any other grab loading notation gives the 1.5 m double bottom
            // margin.
            return MasterCommand.GrabLoadingIBxNotation == GrabLoadingIBxTypes.Types.IB3;
        }

        /// <summary>
        /// Asks the master command for the plate corrosion addition for the given compartment type
        /// and flags, and returns it formatted as a millimetre string. When halfValue is set, the
        /// value is halved first, for example 3.0 becomes 1.5.
        /// </summary>
        private string GetTcString(CSRCompartmentTypeEnum compartmentType, bool isLowerPart, bool isUpperSurfaceOfDeck, bool halfValue = false)
        {
            double tcDouble =
                ((MasterCommand as GALRETOFEMCommands_CorrosionAdditions).CalculateCorrosionAdditionPlate(compartmentType,
                    isLowerPart, isUpperSurfaceOfDeck));
            if (halfValue) tcDouble = tcDouble / 2;
            return DoubleInMmToString(tcDouble);
        }
    }
}
