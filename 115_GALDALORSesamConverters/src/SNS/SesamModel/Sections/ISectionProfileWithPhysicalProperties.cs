using GALDALOR.Sesam.Converters.SNS.SesamModel.Sections.GbeamgCalculators;

namespace GALDALOR.Sesam.Converters.SNS.SesamModel.Sections
{
    // Represents a profile used for beams
    public interface ISectionProfileWithPhysicalProperties : ISectionProfile
    {
        /// <summary>
        /// Gives the calculator that derives the profile's GBEAMG properties.
        /// </summary>
        IGbeamgCalculator GetGbeamgCalculator();
    }
}
