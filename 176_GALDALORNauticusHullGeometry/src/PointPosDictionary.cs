/*
 * Indexes points by a long key built from their coordinates truncated to whole numbers, so points
 * that fall in the same integer X and Y cell count as one entry.
 */
namespace GALDALOR.Nauticus.HullGeometry
{
    using System.Collections.Generic;

    using GALDALOR.Commons.Plugin.Interfaces.Projection2D;

    class PointPosDictionary
    {
        private Dictionary<long, IPoint2D> _posDict = new Dictionary<long, IPoint2D>();

        public PointPosDictionary()
        {

        }
        private long code(IPoint2D pt)
        {
            // X is truncated and scaled by a million, then truncated Y is added. For example,
            // (12.7, 3.9) gives 12 * 1000000 + 3 = 12000003.
            return (long)(int)pt.X * 1000000 + (int)pt.Y;
        }

        public void Add(IPoint2D pt)
        {
            // Dictionary.Add throws if a point with the same key is already present.
            _posDict.Add(code(pt), pt);
        }

        public bool Contains(IPoint2D pt)
        {
            return _posDict.ContainsKey(code(pt));
        }

        public IEnumerable<IPoint2D> Points()
        {
            foreach (var item in _posDict)
            {
                yield return item.Value;
            }
        }

        public IPoint2D this[IPoint2D key]
        {
            get
            {
                return _posDict[code(key)];
            }
            set
            {
                // Replaces any entry with the same key and stores the key point itself.
                _posDict[code(key)] = key;
            }
        }
    }
}
