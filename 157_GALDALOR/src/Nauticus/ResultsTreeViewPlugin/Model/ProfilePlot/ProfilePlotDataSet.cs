/*
 * Exposes a named, fixed list of rows as an IDataSet. DisplayName starts equal to Name but can be
 * changed later, while Name stays fixed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.ProfilePlot
{
    public class ProfilePlotDataSet : IDataSet
    {
        private readonly List<object> _rows;

        public ProfilePlotDataSet(string name, IEnumerable<object> rows)
        {
            Name = name;
            DisplayName = name;
            // The rows are copied once here, so every enumeration repeats the same snapshot and
            // the source sequence is not evaluated again.
            _rows = rows.ToList();
        }

        public IEnumerator<object> GetEnumerator()
        {
            return _rows.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _rows.GetEnumerator();
        }

        public string Name { get; }
        public string DisplayName { get; set; }
    }
}
