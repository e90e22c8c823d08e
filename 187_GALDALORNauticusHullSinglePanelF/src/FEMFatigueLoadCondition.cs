/*
 * Describes one load condition: its name, its fraction of time and three lists of result case
 * numbers. All three lists are null until assigned.
 */
using System.Collections.Generic;


namespace GALDALOR.Nauticus.Hull.SinglePanelFatigueModel
{
    public class FEMFatigueLoadCondition
    {
        public string Name { get; set; }
        public double FractionOfTime { get; set; }
        public List<SINResultCaseNumber> SINResultCaseNumbers { get; set; }
        public List<SINResultCaseNumber> SINResultCaseNumbersLowCycle { get; set; }
        public List<SINResultCaseNumber> ResultCaseNumbers_NoResultFile { get; set; }
    }
}
