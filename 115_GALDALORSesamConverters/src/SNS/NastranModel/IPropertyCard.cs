/*
 * Card contract with settable integer Pid and Mid values.
 */
namespace GALDALOR.Sesam.Converters.SNS.NastranModel
{
    public interface IPropertyCard
    {
        int Pid { get; set; }
        int Mid { get; set; }
    }
}
