/*
 * An IElementExecute that only counts calls: each Execute adds one to Count and ignores the
 * element passed in.
 */
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;

namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    public class ElementCountExecute : IElementExecute
    {
        public int Count { get; set; }

        public void Execute(Element element)
        {
            Count++;
        }
    }
}
