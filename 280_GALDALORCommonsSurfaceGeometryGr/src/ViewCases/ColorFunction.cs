/*
 * Declares a per-object value calculation for a view case and an empty base class.
 */
namespace GALDALOR.Commons.SurfaceGeometry.Graphics.ViewCases
{
    public interface IColorFunction
    {
        double CalcValue(object theObject, ViewCase viewCase);
    }


    public class ColorFunctionBase
    {
        public ColorFunctionBase()
        {
            
        }
    }
}
