/*
 * Shared pieces for exporting corrosion additions as script: two plain parameter records, and an
 * abstract base whose subclasses fill CorrAddTypes with named script snippets through
 * InitializeCorrAddTypes. The base formats numbers with units, wraps a return statement in
 * indented braces, and sorts plates and beams into deck and outer-shell groups, falling back to
 * the above-deck checks on MasterCommand. It also builds a z-offset expression and rejects NaN or
 * zero values with a log message. MasterCommand must be set before the classification or
 * validation helpers are called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace GALDALOR.ShipRules.Common
{
    /// <summary>
    /// Per-compartment inputs for the CSR variant of corrosion script generation; the Z and H
    /// values are heights used by the subclass formulas.
    /// </summary>
    public class CsrCorrAddJsParameters
    {
        public GALDALOR.Nauticus.Hull.Basis.CSRCompartmentTypeEnum CompType;
        public string CompJsName;
        public double ChainLockerBtmZ;
        public double Z_HPU;
        public double Z_HPL;
        public double H_IB;
        public bool NoLowerStool;
        public double ZKeelBottomInGeniE;
    }

    /// <summary>
    /// Smaller per-compartment input set for the other rule variant: type, script name, compartment
    /// bottom and keel offset.
    /// </summary>
    public class MELVENIXCorrAddJsParameters
    {
        public GALDALOR.Nauticus.Hull.Basis.CSRCompartmentTypeEnum CompType;
        public string CompJsName;
        public double CompBottomZ;
        public double ZKeelBottomInGeniE;
    }

    public abstract class CommonCorrosionAdditionScript
    {
        #region Public properties
        /// <summary>
        /// One named snippet; JsCode holds the function text that GetJsComment turns into a
        /// readable note.
        /// </summary>
        public class CorrAddType
        {
            public string Name { get; set; }
            public string JsCode { get; set; }

            public string GetJsComment()
            {
                StringBuilder res = new StringBuilder();
                res.AppendLine("This is readable text for the base64 Java script function above:");
                res.AppendLine(JsCode);
                return res.ToString();
            }
        }
        public FEMCommands_CorrosionAdditions MasterCommand { get; set; }
        public List<CorrAddType> CorrAddTypes { get; set; } = new List<CorrAddType>();
        #endregion
        /// <summary>
        /// Values whose magnitude is below this count as zero, both for the z offset and in
        /// ValidateData.
        /// </summary>
        private const double IsZeroTolerance = 1e-6;
        public const string MinimumGenieVersionForCorrAddScript = "8.9.0";
        public const string CorrTypeNamePrefix = "CorrAddType_";
        public const string WarningMsg_GenieVersion_ExistButNotDefault = "Corrosion additions were copied to xml file. Please note that GeniE version V8.9.0 or later must selected in Application Version Manager in order to export corrosion additions as JavaScript functions.";
        public const string WarningMsg_GenieVersion_NotExist = "Please be aware that GeniE version of V8.9.0 or later is required to export corrosion additions as JavaScript functions. Current version on this Pc: ";
        #region Constructor and initiliaze
        protected CommonCorrosionAdditionScript()
        {
        }
        public abstract void InitializeCorrAddTypes(List<GRAPI.PlatesType> xmlPlatesNotInComp, List<GRAPI.BeamsType> xmlBeamsNotInComp);
        #endregion
        #region Public help functions
        /// <summary>
        /// Up to six decimals with trailing zeros dropped; for example, 0.0125 becomes "0.0125 m"
        /// and 2 becomes "2 m".
        /// </summary>
        public string DoubleInMToString(double length)
        {
            return length.ToString("0.######", System.Globalization.CultureInfo.InvariantCulture) + " m";
        }
        public string DoubleInMmToString(double length)
        {
            return length.ToString("0.####", System.Globalization.CultureInfo.InvariantCulture) + " mm";
        }
        /// <summary>
        /// Indents the return line by identNo levels of four spaces. Above level 1 it is wrapped in
        /// braces one level shallower; for example, identNo 2 with "t" gives "    {", "
        /// return t;", "    }". identNo 1 gives "    return t;", and 0 or below gives an unindented
        /// line.
        /// </summary>
        public string GetReturnTcLine(string tcStr, int identNo = 1)
        {
            StringBuilder res = new StringBuilder();
            string ind = "    "; //Indent used if the level of detail is incremented.
            for (int v = 0; v < identNo - 1; v++)
                res.Append(ind);
            if (identNo > 1)
                res.Append("{\n"); // Such no curly bracket for top level.
            for (int v = 0; v < identNo; v++)
                res.Append(ind);
            res.Append("return " + tcStr + ";\n");
            for (int v = 0; v < identNo - 1; v++)
                res.Append(ind);
            if (identNo > 1)
                res.Append("}\n");
            return res.ToString();
        }
        #endregion

        /// <summary>
        /// Deck and platform structure types count directly. Anything else counts as on deck only
        /// if the plate helper reports it above deck.
        /// </summary>
        public bool IsPlateOnDeck(GRAPI.PlatesType xmlPlate)
        {
            switch (FEMCommands_Plates.GetXMLPlateStructureType(xmlPlate))
            {
                case (int)GRAPI.PlateUsageEnum.STR_WEATHER_DECK:
                case (int)GRAPI.PlateUsageEnum.STR_FIRST_TIER_DECK:
                case (int)GRAPI.PlateUsageEnum.STR_UPPER_PLATFORM:
                case (int)GRAPI.PlateUsageEnum.STR_LOWER_PLATFORM:
                    return true;
            }
            return MasterCommand.PlateCmd.IsPlateAboveDeck(xmlPlate);
        }

        /// <summary>
        /// True only for the four shell structure types; there is no geometric fallback, unlike the
        /// deck check.
        /// </summary>
        public bool IsPlateOuterShell(GRAPI.PlatesType xmlPlate)
        {
            switch (FEMCommands_Plates.GetXMLPlateStructureType(xmlPlate))
            {
                case (int)GRAPI.PlateUsageEnum.STR_OUTER_BEAM:
                case (int)GRAPI.PlateUsageEnum.STR_OUTER_SHELL:
                case (int)GRAPI.PlateUsageEnum.STR_BOTTOM_SHELL:
                case (int)GRAPI.PlateUsageEnum.STR_SIDE_SHELL:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Beam counterpart of the plate deck check, falling back to the stiffener helper's
        /// above-deck test.
        /// </summary>
        public bool IsBeamOnDeck(GRAPI.BeamsType xmlBeam)
        {
            switch (FEMCommands_Stiffeners.GetXMLStiffenerStructureType(xmlBeam))
            {
                case (int)GRAPI.BeamUsageEnum.STR_WEATHER_DECK:
                case (int)GRAPI.BeamUsageEnum.STR_FIRST_TIER_DECK:
                case (int)GRAPI.BeamUsageEnum.STR_UPPER_PLATFORM:
                case (int)GRAPI.BeamUsageEnum.STR_LOWER_PLATFORM:
                    return true;
            }
            return MasterCommand.StiffCmd.IsStiffenerAboveDeck(xmlBeam);
        }

        public bool IsBeamOuterShell(GRAPI.BeamsType xmlBeam)
        {
            switch (FEMCommands_Stiffeners.GetXMLStiffenerStructureType(xmlBeam))
            {
                case (int)GRAPI.StiffenerUsageEnum.STR_OUTER_BEAM:
                case (int)GRAPI.StiffenerUsageEnum.STR_OUTER_SHELL:
                case (int)GRAPI.StiffenerUsageEnum.STR_BOTTOM_SHELL:
                case (int)GRAPI.StiffenerUsageEnum.STR_SIDE_SHELL:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns "z" unchanged when the keel offset is effectively zero. Otherwise it returns an
        /// expression such as "(z - 1.5 m)", so script heights are measured from the keel bottom.
        /// </summary>
        protected string GetInputValueForZ(double zKeelBottomInGeniE)
        {
            string z = "z";
            if (Math.Abs(zKeelBottomInGeniE) > IsZeroTolerance)
            {
                z = "("
                    + z
                    + " - "
                    + zKeelBottomInGeniE.ToString(System.Globalization.CultureInfo.InvariantCulture)
                    + " m)";
            }
            return z;
        }

        /// <summary>
        /// NaN always fails, and values below the tolerance fail only when acceptZero is false. On
        /// failure it logs the caller's errorMsg or, if that is empty, a default message naming the
        /// compartment and the value, then returns false so the caller can skip the export.
        /// </summary>
        public bool ValidateData(string compartmentName, double val, string valName, bool acceptZero = true,
            string errorMsg = "")
        {
            if (Double.IsNaN(val) || (!acceptZero && (Math.Abs(val) < IsZeroTolerance)))
            {
                if (errorMsg != "")
                    MasterCommand.LogMessages.Add(errorMsg);
                else
                    MasterCommand.LogMessages.Add("Corrosion addition for " + compartmentName + " not exported since " + valName + " is not defined.");
                return false;
            }
            return true;
        }
    }
}
