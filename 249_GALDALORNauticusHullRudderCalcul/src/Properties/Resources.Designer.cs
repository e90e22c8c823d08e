// The plugin's texts (group headers, type names), read from Resources.resx as the strongly typed resource class does.
namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Properties {
    public class Resources {
        private static global::System.Resources.ResourceManager resourceMan;

        internal Resources() {
        }

        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null))
                    resourceMan = new global::System.Resources.ResourceManager("GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string GH_Bearing => ResourceManager.GetString("GH_Bearing", Culture);

        public static string GH_Connection => ResourceManager.GetString("GH_Connection", Culture);

        public static string GH_Forces => ResourceManager.GetString("GH_Forces", Culture);

        public static string GH_GeneralData => ResourceManager.GetString("GH_GeneralData", Culture);

        public static string GH_Geometry => ResourceManager.GetString("GH_Geometry", Culture);

        public static string GH_GeometryRequirements => ResourceManager.GetString("GH_GeometryRequirements", Culture);

        public static string GH_Input => ResourceManager.GetString("GH_Input", Culture);

        public static string GH_KeyDimension => ResourceManager.GetString("GH_KeyDimension", Culture);

        public static string GH_Material => ResourceManager.GetString("GH_Material", Culture);

        public static string GH_MissingRulesEntries => ResourceManager.GetString("GH_MissingRulesEntries", Culture);

        public static string GH_Moments => ResourceManager.GetString("GH_Moments", Culture);

        public static string GH_PushUpRequirements => ResourceManager.GetString("GH_PushUpRequirements", Culture);

        public static string GH_RequirementBasis => ResourceManager.GetString("GH_RequirementBasis", Culture);

        public static string GH_Requirements => ResourceManager.GetString("GH_Requirements", Culture);

        public static string GH_Results => ResourceManager.GetString("GH_Results", Culture);

        public static string GH_RuleInfo => ResourceManager.GetString("GH_RuleInfo", Culture);

        public static string GH_RuleResults => ResourceManager.GetString("GH_RuleResults", Culture);

        public static string GH_SluggingNut => ResourceManager.GetString("GH_SluggingNut", Culture);

        public static string GH_Stock => ResourceManager.GetString("GH_Stock", Culture);

        public static string GH_Summary => ResourceManager.GetString("GH_Summary", Culture);

        public static string GH_TorqueAndMoments => ResourceManager.GetString("GH_TorqueAndMoments", Culture);

        public static string ProfileType_FishTail => ResourceManager.GetString("ProfileType_FishTail", Culture);

        public static string ProfileType_Flatsided => ResourceManager.GetString("ProfileType_Flatsided", Culture);

        public static string ProfileType_Hollow => ResourceManager.GetString("ProfileType_Hollow", Culture);

        public static string ProfileType_Mixed => ResourceManager.GetString("ProfileType_Mixed", Culture);

        public static string ProfileType_NcaGoettingen => ResourceManager.GetString("ProfileType_NcaGoettingen", Culture);

        public static string ProfileType_Nozzle => ResourceManager.GetString("ProfileType_Nozzle", Culture);

        public static string ProfileType_SinglePlate => ResourceManager.GetString("ProfileType_SinglePlate", Culture);

        public static string ProfileType_WithFlap => ResourceManager.GetString("ProfileType_WithFlap", Culture);

        public static string RH_Bearing => ResourceManager.GetString("RH_Bearing", Culture);

        public static string RH_CouplingBolts => ResourceManager.GetString("RH_CouplingBolts", Culture);

        public static string RH_Hub => ResourceManager.GetString("RH_Hub", Culture);

        public static string RH_Key => ResourceManager.GetString("RH_Key", Culture);

        public static string RH_Pintle => ResourceManager.GetString("RH_Pintle", Culture);

        public static string RH_RudderFlange => ResourceManager.GetString("RH_RudderFlange", Culture);

        public static string RH_Stock => ResourceManager.GetString("RH_Stock", Culture);

        public static string RH_StockPintle => ResourceManager.GetString("RH_StockPintle", Culture);

        public static string RudderArrang_BehindFixedPropeller => ResourceManager.GetString("RudderArrang_BehindFixedPropeller", Culture);

        public static string RudderArrang_Normal => ResourceManager.GetString("RudderArrang_Normal", Culture);

        public static string RudderArrang_NotPropeller => ResourceManager.GetString("RudderArrang_NotPropeller", Culture);

        public static string RudderType_BalanceWithShaft => ResourceManager.GetString("RudderType_BalanceWithShaft", Culture);

        public static string RudderType_HeelPintle => ResourceManager.GetString("RudderType_HeelPintle", Culture);

        public static string RudderType_SemiSpade => ResourceManager.GetString("RudderType_SemiSpade", Culture);

        public static string RudderType_Spade => ResourceManager.GetString("RudderType_Spade", Culture);

        public static string RudderType_SternPintle => ResourceManager.GetString("RudderType_SternPintle", Culture);

        public static string RudderType_TrunkExtended => ResourceManager.GetString("RudderType_TrunkExtended", Culture);

        public static string TX_ConnectionType_Keyed => ResourceManager.GetString("TX_ConnectionType_Keyed", Culture);

        public static string TX_ConnectionType_SpecialArrangement => ResourceManager.GetString("TX_ConnectionType_SpecialArrangement", Culture);

        public static string ValueType_InputValue => ResourceManager.GetString("ValueType_InputValue", Culture);

        public static string ValueType_RuleValue => ResourceManager.GetString("ValueType_RuleValue", Culture);
    }
}
