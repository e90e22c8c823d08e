/*
 * A section profile with a settable GEONO number and its fields returned as an array of doubles.
 */
namespace GALDALOR.Sesam.Converters.Sesam.Sif.Sections;

public interface ISectionProfile
{
    int GEONO { get; set; }
    double[] GetFields();
}
