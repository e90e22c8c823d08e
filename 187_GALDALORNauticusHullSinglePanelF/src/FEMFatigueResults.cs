/*
 * Holds result data. FEMFatigueResults is the type of a hot spot's Results and carries damage,
 * life, per-condition and per-case results plus a nested low-cycle block.
 * FEMFatigueResultsFractMech keeps its own list of load-case results. ResultCase pairs a number
 * with a name.
 */
using System.Collections.Generic;


namespace GALDALOR.Nauticus.Hull.SinglePanelFatigueModel
{
    public struct ResultCase
    {
        /// <summary>
        /// Num and Name are written as XML attributes rather than child elements.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public int Num { get; set; }
        [System.Xml.Serialization.XmlAttribute]
        public string Name { get; set; }

        public override string ToString()
        {
            // For Num 3 and Name HSM this gives "ResultCase 3: HSM".
            return $"ResultCase {Num}: {Name}";
        }

    }

    public class FEMFatigueResults
    {
        /// <summary>
        /// The constructor creates every list and the low-cycle object, so none of them is null on
        /// a new result.
        /// </summary>
        public FEMFatigueResults()
        {
            ErrorStringList = new List<string>();
         
            LoadConditions  = new List<LoadConditionResults>();
            LoadCases       = new List<LoadCaseResults>();

            ResultsLowCycle = new FEMFatigueResultsLowCycle();
        }

        public double FatigueLife { get; set; }
        public double TotalDamage { get; set; }
        public string Status { get; set; }
        public List<string> ErrorStringList { get; set; }

        public List<LoadConditionResults> LoadConditions { get; set; }
        public List<LoadCaseResults> LoadCases { get; set; }
        public FEMFatigueResultsLowCycle ResultsLowCycle { get; set; }
        public int ElementNumber { get; set; }
    }

    public class FEMFatigueResultsFractMech
    {
        /// <summary>
        /// Both lists start empty, not null.
        /// </summary>
        public FEMFatigueResultsFractMech()
        {
            ErrorStringList = new List<string>();

            LoadCases = new List<LoadCaseResultsFractMech>();
       }

        public string Status { get; set; }
        public List<string> ErrorStringList { get; set; }

        public List<LoadCaseResultsFractMech> LoadCases { get; set; }
        public int ElementNumber { get; set; }
    }


    public class FEMFatigueResultsLowCycle
    {

        public double D_LCF { get; set; }
        public double D_HCF { get; set; }
        public double D_F_combined { get; set; }
        public double T_F_combined { get; set; }
        public string Status_combined { get; set; }
        public List<FEMFatigueLowCycleIntermediateResults> IntermediateResults
        {
            get { return _intermediateResults; }
            set { _intermediateResults = value; }
        }
        /// <summary>
        /// Created with the object, so IntermediateResults is an empty list rather than null until
        /// it is replaced.
        /// </summary>
        private List<FEMFatigueLowCycleIntermediateResults> _intermediateResults = new List<FEMFatigueLowCycleIntermediateResults>();


    }
    public class FEMFatigueLowCycleIntermediateResults
    {
        public string Name { get; set; }
        public double delta_sigma_comb { get; set; }
        public double lambda_n { get; set; }
        
    }
}
