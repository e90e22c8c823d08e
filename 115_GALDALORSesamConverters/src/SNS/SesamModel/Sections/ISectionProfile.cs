/*
 * Section profile contract with a settable GEONO and its fields as doubles.
 */
namespace GALDALOR.Sesam.Converters.SNS.SesamModel.Sections
{
    public interface ISectionProfile
    {
        int GEONO { get; set; }

        double[] GetFields();
    }
}
