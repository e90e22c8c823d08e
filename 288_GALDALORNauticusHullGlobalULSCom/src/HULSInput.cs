/*
 * Five public double fields, each zero after the empty constructor runs.
 */
namespace GALDALOR.Nauticus.Hull.GlobalULSComponent;

public class HULSInput
{
    public double Gamma_SW;
    public double Gamma_wave;
    public double Gamma_capacity;
    public double Load_SW;
    public double Load_wave;

    public HULSInput()
    {
    }
}
