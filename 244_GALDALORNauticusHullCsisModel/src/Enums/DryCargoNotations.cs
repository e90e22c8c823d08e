using GALDALOR.Nauticus.Hull.CsisModel.Interfaces;


namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    /// <summary>
    /// Provides methods to work with dry cargo notations
    /// </summary>
    public static class DryCargoNotations
    {
        private static readonly EnumDescriptionProvider _descriptionProvider;

        /// <summary>
        /// Initializes static members of the <see cref="DryCargoNotations"/> class
        /// </summary>
        static DryCargoNotations()
        {
            // The description texts are read once, when the class is first used, and are reused
            // after that.
            _descriptionProvider = new EnumDescriptionProvider(typeof(DryCargoNotationsEnum));
        }

        /// <summary>
        /// Notation description provider
        /// </summary>
        public static EnumDescriptionProvider DescriptionProvider
        {
            get { return _descriptionProvider; }
        }
    }
}
