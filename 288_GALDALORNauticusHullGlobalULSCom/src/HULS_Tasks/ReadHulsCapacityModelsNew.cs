/*
 * Loads capacity-model results into the HULS cross-section, but only when an earlier step has left
 * a true CalculationOK flag in the context. On success it fetches the cross-section and eleven
 * lists: IPulsStiffenedPlate and IPulsUnstiffenedPlate sets and MCurvedCapacityModel sets, each
 * for hog, sag and shear, plus MClassNote301CapacityModel sets for hog and sag. Each list is
 * turned into an array, and all of them are passed with the error list to
 * ReadCapacityModelResults. The updated cross-section and error list are then written back. When
 * the flag is false or absent, nothing is written.
 */
using System.Linq;
using Weldetec.TaskExecution;

using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Common;
using GALDALOR.ShipRules.MELVENIX;

namespace GALDALOR.Nauticus.Hull.GlobalULSComponent.HULS_Tasks
{
    public class ReadHulsCapacityModelsNew : Task
    {
        /// <summary>
        /// Key of the HULS cross-section that receives the capacity results; it is read and, on
        /// success, written back.
        /// </summary>
        private string _hulsCrossSection = string.Empty;
        [TaskProperty(EnumTaskPropertyType.InputAndOutputContext,
            EnumUiType.Invisible,
            "HulsCrossSection")]
        public string HulsCrossSection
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
        /// Key of the shared RuleErrorList; a missing list is tolerated only when reporting an
        /// undefined flag.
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
        /// First of three keys for the IPulsStiffenedPlate lists (hog, sag, shear); like every list
        /// key here, the list it names must exist when the flag is true.
        /// </summary>
        private string _s3AH = string.Empty;
        [TaskProperty(EnumTaskPropertyType.InputAndOutputContext,
            EnumUiType.Invisible,
            "S3Plates_axial_hog")]
        public string S3AH
        {
            get
            {
                return _s3AH;
            }
            set
            {
                _s3AH = value;
            }
        }

        private string _s3AS = string.Empty;
        [TaskProperty(EnumTaskPropertyType.InputAndOutputContext,
            EnumUiType.Invisible,
            "S3Plates_axial_sag")]
        public string S3AS
        {
            get
            {
                return _s3AS;
            }
            set
            {
                _s3AS = value;
            }
        }

        private string _s3Shear = string.Empty;
        [TaskProperty(EnumTaskPropertyType.InputAndOutputContext,
            EnumUiType.Invisible,
            "S3Plates_shear")]
        public string S3Shear
        {
            get
            {
                return _s3Shear;
            }
            set
            {
                _s3Shear = value;
            }
        }

        /// <summary>
        /// First of three keys for the IPulsUnstiffenedPlate lists, in the same hog, sag, shear
        /// order as the stiffened ones.
        /// </summary>
        private string _u3AH = string.Empty;
        [TaskProperty(EnumTaskPropertyType.InputAndOutputContext,
            EnumUiType.Invisible,
            "U3Plates_axial_hog")]
        public string U3AH
        {
            get
            {
                return _u3AH;
            }
            set
            {
                _u3AH = value;
            }
        }

        private string _u3AS = string.Empty;
        [TaskProperty(EnumTaskPropertyType.InputAndOutputContext,
            EnumUiType.Invisible,
            "U3Plates_axial_sag")]
        public string U3AS
        {
            get
            {
                return _u3AS;
            }
            set
            {
                _u3AS = value;
            }
        }

        private string _u3Shear = string.Empty;
        [TaskProperty(EnumTaskPropertyType.InputAndOutputContext,
            EnumUiType.Invisible,
            "U3Plates_shear")]
        public string U3Shear
        {
            get
            {
                return _u3Shear;
            }
            set
            {
                _u3Shear = value;
            }
        }


        /// <summary>
        /// First of three keys for the MCurvedCapacityModel lists, again ordered hog, sag, shear.
        /// </summary>
        private string _curvedCapHog = string.Empty;
        [TaskProperty(EnumTaskPropertyType.InputAndOutputContext,
           EnumUiType.Invisible,
           "Curved_cap_hog")]
        public string Curved_cap_hog
        {
            get
            {
                return _curvedCapHog;
            }
            set
            {
                _curvedCapHog = value;
            }
        }

        private string _curvedCapSag = string.Empty;
        [TaskProperty(EnumTaskPropertyType.InputAndOutputContext,
           EnumUiType.Invisible,
           "Curved_cap_sag")]
        public string Curved_cap_sag
        {
            get
            {
                return _curvedCapSag;
            }
            set
            {
                _curvedCapSag = value;
            }
        }

        private string _curvedCapShear = string.Empty;
        [TaskProperty(EnumTaskPropertyType.InputAndOutputContext,
           EnumUiType.Invisible,
           "Curved_cap_shear")]
        public string Curved_cap_shear
        {
            get
            {
                return _curvedCapShear;
            }
            set
            {
                _curvedCapShear = value;
            }
        }


        /// <summary>
        /// The MClassNote301CapacityModel lists exist only for hog and sag; there is no shear set
        /// for them.
        /// </summary>
        private string _cn301_cap_hog = string.Empty;
        [TaskProperty(EnumTaskPropertyType.InputAndOutputContext,
           EnumUiType.Invisible,
           "CN301_cap_hog")]
        public string CN301_cap_hog
        {
            get
            {
                return _cn301_cap_hog;
            }
            set
            {
                _cn301_cap_hog = value;
            }
        }

        private string _cn301_cap_sag = string.Empty;
        [TaskProperty(EnumTaskPropertyType.InputAndOutputContext,
           EnumUiType.Invisible,
           "CN301_cap_sag")]
        public string CN301_cap_sag
        {
            get
            {
                return _cn301_cap_sag;
            }
            set
            {
                _cn301_cap_sag = value;
            }
        }



        /// <summary>
        /// Key of a nullable bool set by an earlier step; it is input only and never written by
        /// this task.
        /// </summary>
        private string _calculationOK = string.Empty;
        [TaskProperty(EnumTaskPropertyType.InputFromContext,
        EnumUiType.Invisible,
        "CalculationOK")]
        public string CalculationOK
        {
            get
            {
                return _calculationOK;
            }
            set
            {
                _calculationOK = value;
            }
        }

        

        /// <summary>
        /// Reads the flag before anything else, so ReadCapacityModelResults runs only when the
        /// earlier calculation reported success.
        /// </summary>
        protected override void ExecuteTask(IExecutionContext context)
        {
            base.ExecuteTask(context);
            // Fetched before the flag check so it can carry the undefined-flag message; as yields
            // null if the entry is missing or of another type.
            RuleErrorList errorList = context[ErrorList] as RuleErrorList;
            //Get how the calculation went before this task
            bool? calculationOK = context[_calculationOK] as bool?;
            // Starts as false, so a missing flag is treated the same as a failed calculation.
            bool calculationSuccess = false;
            if (!calculationOK.HasValue)
            {
                // A flag that is not a bool also ends up here, because as bool? yields null for
                // it; no error is recorded when there is no error list.
                if (errorList != null)   errorList.AddError("CalculationOK is undefined inside ReadHULSCapacityModelsNew");
            }
            else
            {
                calculationSuccess = calculationOK.Value;
            }

            //Only come in here if calculations was ok.
            if (calculationSuccess)
            {
                //Get the data
                HULSCrossSection hulsCS = context[HulsCrossSection] as HULSCrossSection;
                // Every list and the cross-section must be present with exactly these types,
                // because a null from as would fail at the ToArray or method call below.
                MList<IPulsStiffenedPlate> s3AH = context[_s3AH] as MList<IPulsStiffenedPlate>;
                MList<IPulsStiffenedPlate> s3AS = context[_s3AS] as MList<IPulsStiffenedPlate>;
                MList<IPulsStiffenedPlate> s3Shear = context[_s3Shear] as MList<IPulsStiffenedPlate>;
                MList<IPulsUnstiffenedPlate> u3AH = context[_u3AH] as MList<IPulsUnstiffenedPlate>;
                MList<IPulsUnstiffenedPlate> u3AS = context[_u3AS] as MList<IPulsUnstiffenedPlate>;
                MList<IPulsUnstiffenedPlate> u3Shear = context[_u3Shear] as MList<IPulsUnstiffenedPlate>;
                MList<MCurvedCapacityModel> _curved_cap_AH = context[_curvedCapHog] as MList<MCurvedCapacityModel>;
                MList<MCurvedCapacityModel> _curved_cap_AS = context[_curvedCapSag] as MList<MCurvedCapacityModel>;
                MList<MCurvedCapacityModel> _curved_cap_shear = context[_curvedCapShear] as MList<MCurvedCapacityModel>;
                MList<MClassNote301CapacityModel> cn301CapHog = context[_cn301_cap_hog] as MList<MClassNote301CapacityModel>;
                MList<MClassNote301CapacityModel> cn301CapSag = context[_cn301_cap_sag] as MList<MClassNote301CapacityModel>;

                //Compute the results for each method
                hulsCS.ReadCapacityModelResults(s3AH.ToArray(), s3AS.ToArray(), s3Shear.ToArray(), 
                                u3AH.ToArray(), u3AS.ToArray(), u3Shear.ToArray(), 
                                _curved_cap_AH.ToArray(), _curved_cap_AS.ToArray(), _curved_cap_shear.ToArray(),
                                cn301CapHog.ToArray(), cn301CapSag.ToArray(),
            errorList);
                

                

                // The results live inside hulsCS, so storing it back under the same key passes
                // them on to later tasks; the error list is stored too, since it was handed to
                // ReadCapacityModelResults.
                context[HulsCrossSection] = hulsCS;
                context[ErrorList] = errorList;
            }


        }
    }
}
