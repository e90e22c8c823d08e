/*
 * Holds two shared EnumDescriptionProvider instances, one for ShipTypeRv5 and one for
 * AdditionalNotation, built once and exposed through read-only static properties so callers reuse
 * the same providers.
 */
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.ShipData.Plugin.Model.Enums
{
    public class ShipTypeRv5Notation
    {
        private static readonly EnumDescriptionProvider _descriptionProviderTypes;
        private static readonly EnumDescriptionProvider _descriptionProviderAdditionalNotations;

        /// <summary>
        /// The static constructor runs before the class is first used, so both properties return a
        /// created provider.
        /// </summary>
        static ShipTypeRv5Notation()
        {
            _descriptionProviderTypes = new EnumDescriptionProvider(typeof(ShipTypeRv5));
            _descriptionProviderAdditionalNotations = new EnumDescriptionProvider(typeof(AdditionalNotation));
        }

        public static EnumDescriptionProvider DescriptionProviderTypes
        {
            get { return _descriptionProviderTypes; }
        }

        public static EnumDescriptionProvider DescriptionProviderAdditionalNotations
        {
            get { return _descriptionProviderAdditionalNotations; }
        }
    }
}
