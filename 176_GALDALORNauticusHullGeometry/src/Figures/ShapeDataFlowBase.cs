/*
 * Abstract shape base that also acts as a data flow source: NotifyChanged passes a change of this
 * shape to its attached entry and does nothing when none is set.
 */
using GALDALOR.Commons.DataFlow;
using DynamicGeometry;
using System.Windows;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public abstract class ShapeDataFlowBase<TShape> : ShapeBase<TShape>, IDataFlowSource where TShape : FrameworkElement
    {
        public void NotifyChanged()
        {
            if (DataFlowEntry != null)
                DataFlowEntry.NotifyChanged(this);
        }

        public IDataFlowEntry DataFlowEntry { get; set; }
    }
}
