namespace GALDALOR.Sesam.Commons.IO.Hydro
{
    public class HydrodynamicMatrix
    {
    }
}
