/*
 * Holds the shear flow points of one hull segment as an analysis object. The constructor tags the
 * object as shear flow and adds it to the segment's AnalysisObjects, so creating it also attaches
 * it. Points are then appended through the internal Add. Callers read them by index, by
 * enumeration, or through the list returned by GetMShearFlowPointList.
 */
using System.Collections;
using GALDALOR.Nauticus.Hull.CrossSection;

namespace GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SFFacade
{
    public class MShearFlowPoints : MAnalysisObject, IEnumerable
    {
        private readonly ListMShearFlowPoint _mShearFlowPoints = new ListMShearFlowPoint();

        public MShearFlowPoints(MSegment hullMSegment)
        {
            AnalysisObjectType = MEnumAnalysisObjectType.ShearFlow;
            hullMSegment.AnalysisObjects.Add(this);
        }

        public ListMShearFlowPoint GetMShearFlowPointList()
        {
           // Returns the backing list itself rather than a copy, so changes made by a caller show
           // up in this object.
           return _mShearFlowPoints;
        }

        #region Implementation of IEnumerable

        public IEnumerator GetEnumerator()
        {
            return _mShearFlowPoints.GetEnumerator();
        }

        #endregion
        public int Count()
        {
            return _mShearFlowPoints.Count;
        }

        public MShearFlowPoint Item(int index)
        {
            // An out-of-range index gives null instead of throwing; with 3 points, both Item(3)
            // and Item(-1) return null.
            return (index >= 0 && _mShearFlowPoints.Count > index) ? _mShearFlowPoints[index] : null;
        }
        public override string ToString()
        {
            return "SfPoints, count = " + Count();
        }

        internal void Add(MShearFlowPoint shearFlowPoint)
        {
            _mShearFlowPoints.Add(shearFlowPoint);
        }
    }
}
