/*
 * Keeps cells in insertion order in a list for foreach, counted access and removal by reference.
 */
using System.Collections;
using System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SFObjectModel
{
    public class SfCells : IEnumerable
    {
        private List<SfCell> shearFlowCells = new List<SfCell>();

        public IEnumerator GetEnumerator()
        {
            return shearFlowCells.GetEnumerator();
        }
        public int Count()
        {
            return shearFlowCells.Count;
        }
        public void AddAtTail(SfCell shearFlowCell)
        {
            this.shearFlowCells.Add(shearFlowCell);
        }
        /// <summary>
        /// An index at or past Count returns null rather than throwing, so callers must check for
        /// null.
        /// </summary>
        public SfCell Item(int index)
        {
            if (shearFlowCells.Count >= 0 && shearFlowCells.Count > index)
            {
                return shearFlowCells[index];
            }
            return null;
        }
        public void Remove(SfCell shearFlowCell)
        {
            this.shearFlowCells.Remove(shearFlowCell);
        }
        public override string ToString()
        {
            return "SfCells, count = " + Count().ToString();
        }
    }
}
