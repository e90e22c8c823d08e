/*
 * Extends a section profile with a calculator for its Gbeamg value;
 * IBeamProfileConverter.CreateProfileSection returns this type.
 */
using GALDALOR.Sesam.Converters.Sesam.Sif.Sections.GbeamgCalculators;

namespace GALDALOR.Sesam.Converters.Sesam.Sif.Sections;

public interface ISectionProfileWithPhysicalProperties : ISectionProfile
{
    IGbeamgCalculator GetGbeamgCalculator();
}
