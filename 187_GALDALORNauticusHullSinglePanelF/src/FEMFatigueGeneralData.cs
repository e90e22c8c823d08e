/*
 * Stores data shared by all hot spots: rule length, time at sea, environmental factor, load
 * conditions and the list of load-case names. ResultFileAvailable chooses where the names come
 * from: a fixed set of eight, or the entries of LoadCaseList_NoResultFile. UpdateLoadCaseList must
 * run with ResultFileAvailable false before GetLoadCaseName or GetLoadCaseNameAndk can be used.
 */
using System.Collections.Generic;


namespace GALDALOR.Nauticus.Hull.SinglePanelFatigueModel
{
    public class FEMFatigueGeneralData
    {
        public FEMFatigueGeneralData()
        {
            _loadConditions = new List<FEMFatigueLoadCondition>();
            LoadConditionsLowCycle = new List<FEMFatigueLoadCondition>();
            _loadCaseList = new List<string>();
            // True by default, so UpdateLoadCaseList uses the fixed names unless this is cleared.
            ResultFileAvailable = true;

        }

        public void FillLoadCases()
        {
            // A new list replaces the old one, so repeated calls never duplicate the eight names.
            _loadCaseList = new List<string>();

            _loadCaseList.Add("HSM");
            _loadCaseList.Add("FSM");
            _loadCaseList.Add("BSRP");
            _loadCaseList.Add("BSRS");
            _loadCaseList.Add("BSPP");
            _loadCaseList.Add("BSPS");
            _loadCaseList.Add("OSTP");
            _loadCaseList.Add("OSTS");

        }

        public double L_Rule { get; set; }
        public double fractionOfTimeAtSea { get; set; }
        public double environmentalFactor { get; set; }
        
        public bool IncludeLowCycleFatigue { get; set; }

        public bool ResultFileAvailable { get; set; }

        

        private List<string> _loadCaseList;

        public List<string> LoadCaseList
        {
            get { return _loadCaseList; }
            set { _loadCaseList = value; }
        }

        private List<FEMFatigueLoadCaseNoResultFile> _loadCaseList_NoResultFile;

        public List<FEMFatigueLoadCaseNoResultFile> LoadCaseList_NoResultFile
        {
            get { return _loadCaseList_NoResultFile; }
            set { _loadCaseList_NoResultFile = value; }
        }
        


        private List<FEMFatigueLoadCondition> _loadConditions;

        public List<FEMFatigueLoadCondition> LoadConditions
        {
            get { return _loadConditions; }
            set { _loadConditions = value; }
        }

        public List<FEMFatigueLoadCondition> LoadConditionsLowCycle { get; set; }


        public List<ResultCase> ResultCaseDictionary { get; set; }
        public List<ResultCase> ResultCaseDictionaryLowCycle { get; set; }


        public void UpdateLoadCaseList()
        {
            _dictLoadCaseList_NoResultFile = null;
            if (ResultFileAvailable)
            {
                FillLoadCases();
                return;
            }

            ResultCaseDictionary = null;
            _loadCaseList = new List<string>();
            // Short names are LC1, LC2 and so on, taken by position, so duplicate case names do
            // not clash. For entries A and B, LC2 maps to B. LoadCaseList_NoResultFile must be
            // non-null here.
            _dictLoadCaseList_NoResultFile = new Dictionary<string, string>();
            int i = 0;
            foreach (FEMFatigueLoadCaseNoResultFile lc in LoadCaseList_NoResultFile)
            {
                i++;
                _loadCaseList.Add(lc.Name);
                _dictLoadCaseList_NoResultFile.Add("LC" + i.ToString(), lc.Name);
            }
        }

        /// <summary>
        /// This field is not public, so XmlSerializer does not save it. After Open it stays null
        /// until UpdateLoadCaseList rebuilds it.
        /// </summary>
        Dictionary<string, string> _dictLoadCaseList_NoResultFile;

        public string GetLoadCaseNameAndk( string shortName, int k)
        {
            // With LC2 mapped to B and k = 3 this returns B-3. An unknown short name throws
            // KeyNotFoundException.
            return _dictLoadCaseList_NoResultFile[shortName] + "-" + k.ToString();
        }
        public string GetLoadCaseName(string shortName)
        {
            return _dictLoadCaseList_NoResultFile[shortName];
        }
    }
}
