/*
 * Reads the result case names from a SIN file once, in the constructor, and exposes that fixed
 * list. Changes to the file made later are not seen.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.CrossSection;

namespace GALDALOR.Nauticus.RuleInprocService.Model.RelativeDisplacements
{
    public class SinFileResultsFacade
    {
        private readonly string[] _loadCases;

        public SinFileResultsFacade(string fullFileName)
        {
            _loadCases = CreateDeflectionFile.GetResultCases(fullFileName).ToArray();
        }
     
        public IEnumerable<string> LoadCases
        {
            // AsEnumerable returns the array itself typed as a sequence.
            get { return _loadCases.AsEnumerable(); }
        }
    }
}
