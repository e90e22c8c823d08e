/*
 * Keeps plates in insertion order in a list for foreach, counted access and removal by reference.
 */
using System.Collections;
using System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SFObjectModel
{
    public class SfPlates : IEnumerable
    {
        private List<SfPlate> plates = new List<SfPlate>();

        public IEnumerator GetEnumerator()
        {
            return plates.GetEnumerator();
        }
        public int Count()
        {
            return plates.Count;
        }
        public void AddAtTail(SfPlate plate)
        {
            this.plates.Add(plate);
        }
        /// <summary>
        /// An index at or past Count returns null instead of throwing.
        /// </summary>
        public SfPlate Item(int index)
        {
            if (plates.Count >= 0 && plates.Count > index)
            {
                return plates[index];
            }
            return null;
        }
        public void Remove(SfPlate plate)
        {
            this.plates.Remove(plate);
        }
        public override string ToString()
        {
            return "SfPlates, count = " + Count().ToString();
        }
    }
}
