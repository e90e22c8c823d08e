/*
 * Runs the final HULS stage. It reads the cross-sections, the ship and the error list from the
 * task context and checks that six seagoing load curves exist. It then reads each curve's value at
 * the section's position into three input objects, and the HULS cross-section computes the results
 * from them. Next it builds a general cross-sectional data object from the hull girder section's
 * centroid, area and moment. Each string property only names a context key, so what the task sees
 * depends on the tasks that filled the context before it.
 */
using System;
using Weldetec.TaskExecution;
using GALDALOR.Common;
using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent;


namespace GALDALOR.Nauticus.Hull.GlobalULSComponent.HULS_Tasks
{
    public class ExecuteFinalHULSCalculations : Task
    {
        /// <summary>
        /// Context key of the current scantlings cross-section; it is marked InputFromContext, and
        /// this task reads it but never writes it back.
        /// </summary>
        private string _crossSection = string.Empty;
        [TaskProperty(EnumTaskPropertyType.InputFromContext,
            EnumUiType.Invisible,
            "CurrentScantlings")]
        public string CrossSection
        {
            get
            {
                return _crossSection;
            }
            set
            {
                _crossSection = value;
            }
        }

        /// <summary>
        /// Context key of the ship object; it is only read, and its CsisShip supplies every load
        /// curve used below.
        /// </summary>
        private string _ship = string.Empty;
        [TaskProperty(EnumTaskPropertyType.InputFromContext,
            EnumUiType.Invisible,
            "Ship")]
        public string Ship
        {
            get
            {
                return _ship;
            }
            set
            {
                _ship = value;
            }
        }

        /// <summary>
        /// Key of the HULS cross-section, which is read and rewritten; its XPosition fixes where
        /// the curves are sampled, and its FinalHULSCalculations produces the results.
        /// </summary>
        private string _hulsCrossSection = string.Empty;
        [TaskProperty(EnumTaskPropertyType.InputAndOutputContext,
            EnumUiType.Invisible,
            "HULSCrossSection")]
        public string HULSCrossSection
        {
            get
            {
                return _hulsCrossSection;
            }
            set
            {
                _hulsCrossSection = value;
            }
        }


        /// <summary>
        /// Key of the hull girder cross-section; its centroid Z, area and Iy feed the general
        /// cross-sectional data, and this method only reads it before storing it back.
        /// </summary>
        private string _hgCrossSection = string.Empty;
        [TaskProperty(EnumTaskPropertyType.InputAndOutputContext,
            EnumUiType.Invisible,
            "HgCrossSection")]
        public string HgCrossSection
        {
            get
            {
                return _hgCrossSection;
            }
            set
            {
                _hgCrossSection = value;
            }
        }

        /// <summary>
        /// Key of the shared RuleErrorList; messages for missing curves and anything
        /// FinalHULSCalculations adds end up in it, and it is stored back so later tasks see them.
        /// </summary>
        private string _errorList = string.Empty;
        [TaskProperty(EnumTaskPropertyType.InputAndOutputContext,
            EnumUiType.Invisible,
            "ErrorList")]
        public string ErrorList
        {
            get
            {
                return _errorList;
            }
            set
            {
                _errorList = value;
            }
        }

        /// <summary>
        /// Key under which the newly built HgCrossSectionalSelectedData is stored; this task writes
        /// it without reading the existing value.
        /// </summary>
        private string _generalCrossSectionalData = string.Empty;
        [TaskProperty(EnumTaskPropertyType.InputAndOutputContext,
            EnumUiType.Invisible,
            "GeneralCrossSectionalData")]
        public string GeneralCrossSectionalData
        {
            get
            {
                return _generalCrossSectionalData;
            }
            set
            {
                _generalCrossSectionalData = value;
            }
        }

        /// <summary>
        /// Key of the HULS results; the stored value is replaced by the object
        /// FinalHULSCalculations returns through its out parameter.
        /// </summary>
        private string _HULSResults = string.Empty;
        [TaskProperty(EnumTaskPropertyType.InputAndOutputContext,
            EnumUiType.Invisible,
            "HULSResults")]
        public string HULSResults
        {
            get
            {
                return _HULSResults;
            }
            set
            {
                _HULSResults = value;
            }
        }


        /// <summary>
        /// First of three keys for the HULSInput objects (hog moment, sag moment, shear);
        /// ExecuteTask looks them up through the backing fields, which hold the same strings as the
        /// properties.
        /// </summary>
        private string _InputMomentHog = string.Empty;
        [TaskProperty(EnumTaskPropertyType.InputAndOutputContext,
            EnumUiType.Invisible,
            "InputMomentHog")]
        public string InputMomentHog
        {
            get
            {
                return _InputMomentHog;
            }
            set
            {
                _InputMomentHog = value;
            }
        }

        private string _InputMomentSag = string.Empty;
        [TaskProperty(EnumTaskPropertyType.InputAndOutputContext,
            EnumUiType.Invisible,
            "InputMomentSag")]
        public string InputMomentSag
        {
            get
            {
                return _InputMomentSag;
            }
            set
            {
                _InputMomentSag = value;
            }
        }

        private string _InputShear = string.Empty;
        [TaskProperty(EnumTaskPropertyType.InputAndOutputContext,
            EnumUiType.Invisible,
            "InputShear")]
        public string InputShear
        {
            get
            {
                return _InputShear;
            }
            set
            {
                _InputShear = value;
            }
        }

        /// <summary>
        /// Every context entry named above must exist with the expected type: each one is fetched
        /// with as, which yields null for a missing or mismatched object, and the steps below use
        /// them without null checks.
        /// </summary>
        protected override void ExecuteTask(IExecutionContext context)
        {
            base.ExecuteTask(context);

            Console.WriteLine("Calculating final HULS-data");

            MCrossSection mCrossSection = context[CrossSection] as MCrossSection;
            RuleErrorList errorList = context[ErrorList] as RuleErrorList;
            Ship ship = context[Ship] as Ship;

            HULSCrossSection hulsCS = context[HULSCrossSection] as HULSCrossSection;
            HgCrossSection hgCS = context[HgCrossSection] as HgCrossSection;
            // The object read under HULSResults is replaced with null at once; liORg gets its
            // value only from the out parameter of FinalHULSCalculations.
            HULSresults liORg = context[HULSResults] as HULSresults; liORg = null;

            HULSInput InputMomentHog = context[_InputMomentHog]  as HULSInput;
            HULSInput InputMomentSag = context[_InputMomentSag] as HULSInput;
            HULSInput InputShear = context[_InputShear] as HULSInput;
            //check the CSIS curves so that each needed one exist with data
            if (GALDALOR.ShipRules.Common.FEMCommands_LoadConditions.GetCSISCurve(ship.CsisShip, (string)(StringEnum)CSRCurveShipType.MELVENIX1A1, (string)(StringEnum)CSRCurveBendingOrShear.Bending, (string)(StringEnum)CSRCurveCondition.Seagoing, (string)(StringEnum)CSRCurveHogOrSag.Hogging, (string)(StringEnum)CSRCurveStillwaterOrWave.Stillwater) == null)
            {
                // A missing curve only adds an error message; execution continues, and the same
                // curve is still read below.
                errorList.Add(new GALDALOR.Common.Message("Still water bending moment curve, seagoing, hogging, was not found. Please enter the \"Hull Girder Loads\" tool and save on exit to create the curve", "", MessageType.Error));
            }
            if (GALDALOR.ShipRules.Common.FEMCommands_LoadConditions.GetCSISCurve(ship.CsisShip, (string)(StringEnum)CSRCurveShipType.MELVENIX1A1, (string)(StringEnum)CSRCurveBendingOrShear.Bending, (string)(StringEnum)CSRCurveCondition.Seagoing, (string)(StringEnum)CSRCurveHogOrSag.Hogging, (string)(StringEnum)CSRCurveStillwaterOrWave.Wave) == null)
            {
                errorList.Add(new GALDALOR.Common.Message("Wave bending moment curve, seagoing, hogging, was not found. Please enter the \"Hull Girder Loads\" tool and save on exit to create the curve", "", MessageType.Error));
            }
            if (GALDALOR.ShipRules.Common.FEMCommands_LoadConditions.GetCSISCurve(ship.CsisShip, (string)(StringEnum)CSRCurveShipType.MELVENIX1A1, (string)(StringEnum)CSRCurveBendingOrShear.Bending, (string)(StringEnum)CSRCurveCondition.Seagoing, (string)(StringEnum)CSRCurveHogOrSag.Sagging, (string)(StringEnum)CSRCurveStillwaterOrWave.Stillwater) == null)
            {
                errorList.Add(new GALDALOR.Common.Message("Still water bending moment curve, seagoing, sagging, was not found. Please enter the \"Hull Girder Loads\" tool and save on exit to create the curve", "", MessageType.Error));
            }
            if (GALDALOR.ShipRules.Common.FEMCommands_LoadConditions.GetCSISCurve(ship.CsisShip, (string)(StringEnum)CSRCurveShipType.MELVENIX1A1, (string)(StringEnum)CSRCurveBendingOrShear.Bending, (string)(StringEnum)CSRCurveCondition.Seagoing, (string)(StringEnum)CSRCurveHogOrSag.Sagging, (string)(StringEnum)CSRCurveStillwaterOrWave.Wave) == null)
            {
                errorList.Add(new GALDALOR.Common.Message("Wave bending moment curve, seagoing, sagging, was not found. Please enter the \"Hull Girder Loads\" tool and save on exit to create the curve", "", MessageType.Error));
            }
            if (GALDALOR.ShipRules.Common.FEMCommands_LoadConditions.GetCSISCurve(ship.CsisShip, (string)(StringEnum)CSRCurveShipType.MELVENIX1A1, (string)(StringEnum)CSRCurveBendingOrShear.Shear, (string)(StringEnum)CSRCurveCondition.Seagoing, (string)(StringEnum)CSRCurveHogOrSag.Positive, (string)(StringEnum)CSRCurveStillwaterOrWave.Stillwater) == null)
            {
                // Shear is checked only for the positive curves, which are the two shear curves
                // read below.
                errorList.Add(new GALDALOR.Common.Message("Still water shear force curve, seagoing, positive, was not found. Please enter the \"Hull Girder Loads\" tool and save on exit to create the curve", "", MessageType.Error));
            }
            if (GALDALOR.ShipRules.Common.FEMCommands_LoadConditions.GetCSISCurve(ship.CsisShip, (string)(StringEnum)CSRCurveShipType.MELVENIX1A1, (string)(StringEnum)CSRCurveBendingOrShear.Shear, (string)(StringEnum)CSRCurveCondition.Seagoing, (string)(StringEnum)CSRCurveHogOrSag.Positive, (string)(StringEnum)CSRCurveStillwaterOrWave.Wave) == null)
            {
                errorList.Add(new GALDALOR.Common.Message("Wave shear force curve, seagoing, positive, was not found. Please enter the \"Hull Girder Loads\" tool and save on exit to create the curve", "", MessageType.Error));
            }

            // whichNotFound is passed unchanged, as 1, to each of the six GetCSISCurveValue calls
            // below.
            int whichNotFound = 1;
            // Each load is sampled at XPosition / 1000, so an XPosition of 150000 gives 150;
            // Math.Abs keeps only the magnitude, so a curve value of -2.3e6 is stored as 2.3e6.
            InputMomentHog.Load_SW = Math.Abs (GALDALOR.ShipRules.Common.FEMCommands_LoadConditions.GetCSISCurveValue(ship.CsisShip, (string)(StringEnum)CSRCurveShipType.MELVENIX1A1, (string)(StringEnum)CSRCurveBendingOrShear.Bending, (string)(StringEnum)CSRCurveCondition.Seagoing, (string)(StringEnum)CSRCurveHogOrSag.Hogging, (string)(StringEnum)CSRCurveStillwaterOrWave.Stillwater, hulsCS.XPosition / 1000, whichNotFound));
            InputMomentHog.Load_wave = Math.Abs(GALDALOR.ShipRules.Common.FEMCommands_LoadConditions.GetCSISCurveValue(ship.CsisShip, (string)(StringEnum)CSRCurveShipType.MELVENIX1A1, (string)(StringEnum)CSRCurveBendingOrShear.Bending, (string)(StringEnum)CSRCurveCondition.Seagoing, (string)(StringEnum)CSRCurveHogOrSag.Hogging, (string)(StringEnum)CSRCurveStillwaterOrWave.Wave, hulsCS.XPosition / 1000, whichNotFound));
            InputMomentSag.Load_SW = Math.Abs(GALDALOR.ShipRules.Common.FEMCommands_LoadConditions.GetCSISCurveValue(ship.CsisShip, (string)(StringEnum)CSRCurveShipType.MELVENIX1A1, (string)(StringEnum)CSRCurveBendingOrShear.Bending, (string)(StringEnum)CSRCurveCondition.Seagoing, (string)(StringEnum)CSRCurveHogOrSag.Sagging, (string)(StringEnum)CSRCurveStillwaterOrWave.Stillwater, hulsCS.XPosition / 1000, whichNotFound));
            InputMomentSag.Load_wave = Math.Abs(GALDALOR.ShipRules.Common.FEMCommands_LoadConditions.GetCSISCurveValue(ship.CsisShip, (string)(StringEnum)CSRCurveShipType.MELVENIX1A1, (string)(StringEnum)CSRCurveBendingOrShear.Bending, (string)(StringEnum)CSRCurveCondition.Seagoing, (string)(StringEnum)CSRCurveHogOrSag.Sagging, (string)(StringEnum)CSRCurveStillwaterOrWave.Wave, hulsCS.XPosition / 1000, whichNotFound));
            // Shear inputs come only from the positive shear curves, for both still water and
            // wave.
            InputShear.Load_SW = Math.Abs(GALDALOR.ShipRules.Common.FEMCommands_LoadConditions.GetCSISCurveValue(ship.CsisShip, (string)(StringEnum)CSRCurveShipType.MELVENIX1A1, (string)(StringEnum)CSRCurveBendingOrShear.Shear, (string)(StringEnum)CSRCurveCondition.Seagoing, (string)(StringEnum)CSRCurveHogOrSag.Positive, (string)(StringEnum)CSRCurveStillwaterOrWave.Stillwater, hulsCS.XPosition / 1000, whichNotFound));
            InputShear.Load_wave = Math.Abs(GALDALOR.ShipRules.Common.FEMCommands_LoadConditions.GetCSISCurveValue(ship.CsisShip, (string)(StringEnum)CSRCurveShipType.MELVENIX1A1, (string)(StringEnum)CSRCurveBendingOrShear.Shear, (string)(StringEnum)CSRCurveCondition.Seagoing, (string)(StringEnum)CSRCurveHogOrSag.Positive, (string)(StringEnum)CSRCurveStillwaterOrWave.Wave, hulsCS.XPosition / 1000, whichNotFound));


            // This call must come after all six loads are set, since it consumes the three inputs;
            // it delivers results through liORg and also receives errorList.
            hulsCS.FinalHULSCalculations(InputMomentHog, InputMomentSag, InputShear, out liORg, errorList);

            // The selected data starts from hulsCS.MCrossSection, but its centroid Z, area and
            // moment come from the hull girder section, not the HULS one.
            HgCrossSectionalSelectedData crossSecData = new HgCrossSectionalSelectedData(hulsCS.MCrossSection);
            // A fresh MPoint is created first; only Z is copied from hgCS.Centroid.
            crossSecData.Centroid = new MPoint();
            crossSecData.Centroid.Z = hgCS.Centroid.Z;
            crossSecData.Area = hgCS.Area;
            // Iy is multiplied by 10^8 before it is stored, so an Iy of 3.2 becomes 3.2e8.
            crossSecData.MomentY = hgCS.Iy * Math.Pow(10, 8);
            // CompleteCalculation runs only after centroid, area and moment are set, and it
            // receives Inshipgen.D and Inshipgen.B from the HULS section.
            crossSecData.CompleteCalculation(hulsCS.Inshipgen.D, hulsCS.Inshipgen.B);

            //Save HULS-data
            context[ErrorList] = (object)errorList;
            // Objects go back under the same keys they were read from; the three HULSInput objects
            // now carry the loads read above.
            context[HULSCrossSection] = (object)hulsCS;
            context[HgCrossSection] = (object)hgCS;
            context[HULSResults] = (object)liORg;
            context[GeneralCrossSectionalData] = (object)crossSecData;
            context[_InputMomentHog] = (object)InputMomentHog;
            context[_InputMomentSag] = (object)InputMomentSag;
            context[_InputShear] = (object)InputShear;
            Console.WriteLine("Finished calculating final HULS-data");

        }
    }


}
