/*
 * Value-type record of an Elno value, a text string and an integer YiedlStress field.
 */
namespace GALDALOR.Sesam.Converters.Sesam.Sif.IdentificationData;

public struct Text
{
    public double Elno;
    public string Texts;
    public int YiedlStress;
}
