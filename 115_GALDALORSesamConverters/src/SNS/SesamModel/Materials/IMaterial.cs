/*
 * Material contract exposing a settable integer Matno.
 */
namespace GALDALOR.Sesam.Converters.SNS.SesamModel.Materials
{ 
    public interface IMaterial
    {
        int Matno { get; set; }
    }
}
