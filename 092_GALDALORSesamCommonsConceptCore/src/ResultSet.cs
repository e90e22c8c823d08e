/*
 * Titled container for results of any kind, with an optional list of nested result sets that stays
 * null until set.
 */
using System.Collections.Generic;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public class ResultSet
    {
        public ResultSet(object results, string title)
        {
            Title = title;
            Results = results;
        }

        public string Title { get; private set; }

        public IList<ResultSet> SubResultSets { get; set; }

        public object Results { get; private set; }

        public override string ToString()
        {
            return Title;
        }
    }
}
