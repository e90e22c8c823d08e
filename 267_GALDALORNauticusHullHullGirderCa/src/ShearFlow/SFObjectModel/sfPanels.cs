/*
 * Keeps the section's panels in insertion order in a list for foreach and indexed access; unlike
 * the cell, node and plate lists it offers no removal.
 */
using System.Collections;
using System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SFObjectModel
{
    public class SfPanels : IEnumerable
    {
        private List<SfPanel> shearFlowPanels = new List<SfPanel>();

        public IEnumerator GetEnumerator()
        {
            return shearFlowPanels.GetEnumerator();
        }
        public int Count()
        {
            return shearFlowPanels.Count;
        }
        public void AddAtTail(SfPanel shearFlowPanel)
        {
            this.shearFlowPanels.Add(shearFlowPanel);
        }
        /// <summary>
        /// An index at or past Count returns null instead of throwing.
        /// </summary>
        public SfPanel Item(int index)
        {
            if (shearFlowPanels.Count >= 0 && shearFlowPanels.Count > index)
            {
                return shearFlowPanels[index];
            }
            return null;
        }
 
        public override string ToString()
        {
            return "SfPanels, count = " + Count().ToString();
        }
    }
}
