/*
 * Ordered list of SfStiffener objects in the order they were added; it does not check for
 * duplicates, and Item returns null for indexes past the end.
 */
using System.Collections;
using System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SFObjectModel
{
    public class SfStiffeners : IEnumerable
    {
        private readonly List<SfStiffener> _stiffeners = new List<SfStiffener>();

        public IEnumerator GetEnumerator()
        {
            return _stiffeners.GetEnumerator();
        }

        public int Count()
        {
            return _stiffeners.Count;
        }

        public void AddAtTail(SfStiffener stiffener)
        {
            _stiffeners.Add(stiffener);
        }

        public SfStiffener Item(int index)
        {
            // An index equal to or beyond Count returns null instead of throwing.
            if ((_stiffeners.Count >= 0) && (_stiffeners.Count > index))
                return _stiffeners[index];
            return null;
        }

        public void Remove(SfStiffener stiffener)
        {
            // Removes only the first match; Equals is not overridden, so a match is the same
            // object.
            _stiffeners.Remove(stiffener);
        }

        public override string ToString()
        {
            return $"SfStiffeners, Count = {Count()}";
        }

    }
}
