/*
 * Ordered list of SfPoint objects in the order they were added, with a null-returning Item lookup
 * for indexes past the end.
 */
using System.Collections;
using System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SFObjectModel
{
    public class SfPoints : IEnumerable
    {
        private readonly List<SfPoint> shearFlowPoints = new List<SfPoint>();

        public IEnumerator GetEnumerator()
        {
            return shearFlowPoints.GetEnumerator();
        }

        public int Count()
        {
            return shearFlowPoints.Count;
        }

        public void AddAtTail(SfPoint shearFlowPoint)
        {
            // Appends without a duplicate check, so the same point can appear twice.
            shearFlowPoints.Add(shearFlowPoint);
        }

        public SfPoint Item(int index)
        {
            // An index equal to or beyond Count returns null instead of throwing.
            if ((shearFlowPoints.Count >= 0) && (shearFlowPoints.Count > index))
                return shearFlowPoints[index];
            return null;
        }

        public void Remove(SfPoint shearFlowPoint)
        {
            shearFlowPoints.Remove(shearFlowPoint);
        }

        public override string ToString()
        {
            return $"SfPoints, count = {Count()}";
        }

    }
}
