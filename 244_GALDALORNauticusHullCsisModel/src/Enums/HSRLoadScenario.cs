using System.Collections;

namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    /// <summary>
    /// Access class for any data member information to be exposed through the ArrayList interface. 
    /// Use this with all collection member items exposed as ArrayList.
    /// </summary>
    /// <example> 
    /// &lt; DropDown(ArrayList get DataSource) &gt;
    /// &lt; A(==) &gt;
    /// &lt; ListItem(1, DropDown.DataSource.Members) &gt;
    /// &lt; ListItem(2, DropDown.DataSource.Employees) &gt;
    /// &lt; /A &gt;
    /// &lt; /DropDown &gt;
    /// </example>
    public class HSRLoadScenarioEntry
    {
        /// <summary>
        /// Constructor based on number of members of this class set out by its owner.
        /// </summary>
        /// <param name="loadScenario"></param>
        public HSRLoadScenarioEntry(int loadScenario, string displayString)
        {
            _loadScenario   = loadScenario;
            _displayString  = displayString;
        }

        private int    _loadScenario;
        private string _displayString;

        public int  LoadScenario
        {
            get { return (_loadScenario); }
            set { _loadScenario = value; }
        }

        public string DisplayString
        {
            get { return (_displayString); }
            set { _displayString = value; }
        }
    }
    
    /// <summary>
    /// This class allows handling of specific literals set out by owner as to their local presentation.
    /// Changing the literals in function body redefines the underlying values of the enumerated type.
    /// </summary>
    public class HSRLoadScenario
    {
        public static string ShortText(int type)
        {
            // Undefined and any value without a case both give the same "<undefined>" text.
            string tok = "<undefined>";
            switch (type)
            {
                case (int) HSRLoadScenarioEnum.Undefined:
                    tok = "<undefined>";
                    break;
                case (int) HSRLoadScenarioEnum.Harbour_S:
                    tok = "Harbour (S)";
                    break;
                case (int) HSRLoadScenarioEnum.Harbour_SD:
                    tok = "Harbour (S+D)";
                    break;
                case (int) HSRLoadScenarioEnum.Seagoing_Ex:
                    tok = "Seagoing Ex (S+D)";
                    break;
                case (int) HSRLoadScenarioEnum.Flooding_S:
                    tok = "Flooding (A:S)";
                    break;
                // This label has no space before "(S+D)", unlike "Seagoing Ex (S+D)".
                case (int) HSRLoadScenarioEnum.Seagoing_Wb:
                    tok = "Seagoing Wb(S+D)";
                    break;
                case (int) HSRLoadScenarioEnum.Testing:
                    tok = "Testing (T)";
                    break;
                case (int) HSRLoadScenarioEnum.Fatigue:
                    tok = "Fatigue (S+D)";
                    break;
                case (int) HSRLoadScenarioEnum.Operating_SD:
                    tok = "Operating (S+D)";
                    break;
                case (int) HSRLoadScenarioEnum.Survival_SD:
                    tok = "Survival (S+D)";
                    break;
                case (int) HSRLoadScenarioEnum.SpecialOperation_S:
                    tok = "Special operation (S)";
                    break;
                case (int) HSRLoadScenarioEnum.SpecialOperation_SD:
                    tok = "Special operation (S+D)";
                    break;
                case (int) HSRLoadScenarioEnum.Overfilling:
                    tok = "Overfilling (S)";
                    break;
            }
            
            return tok;
        }

        public static string ShortText(HSRLoadScenarioEnum type)
        {
            return(HSRLoadScenario.ShortText((int) type));
        }
        
        /// <summary>
        /// RV5
        ///     - XML Harbour_S
        ///     - XML Seagoing_Ex
        ///     - XML Seagoing_Wb
        ///     - XML And LoadCase.HasGasFuelledEngine=False: Flooding_S
        ///     - XML And LoadCase.HasGasFuelledEngine=True: Flooding_S + Accidental_S 
        ///     - XML Testing
        ///     - XML Overfilling
        /// </summary>
        public static ArrayList DataSourceRV5(bool? isGasFueled)
        {
            // A null isGasFueled is treated the same as false and gets the plain flooding label.
            // Only true gives the combined label.
            return new ArrayList()
                        {
                            //Hard coded values
                            new HSRLoadScenarioEntry((int) HSRLoadScenarioEnum.Harbour_S,   HSRLoadScenario.ShortText(HSRLoadScenarioEnum.Harbour_S)),    //"Harbour (S)"
                            new HSRLoadScenarioEntry((int) HSRLoadScenarioEnum.Seagoing_Ex, HSRLoadScenario.ShortText(HSRLoadScenarioEnum.Seagoing_Ex)),  //"Seagoing Ex (S+D)"
                            new HSRLoadScenarioEntry((int) HSRLoadScenarioEnum.Seagoing_Wb, HSRLoadScenario.ShortText(HSRLoadScenarioEnum.Seagoing_Wb)),  //"Seagoing Wb(S+D)"
                            isGasFueled == true ? new HSRLoadScenarioEntry((int) HSRLoadScenarioEnum.Flooding_S, "Accidental/Flooding (A:S)") : new HSRLoadScenarioEntry((int) HSRLoadScenarioEnum.Flooding_S, HSRLoadScenario.ShortText(HSRLoadScenarioEnum.Flooding_S)),   //"Flooding (A:S)" : Sometimes "Accidental/Flooding (A:S)"
                            new HSRLoadScenarioEntry((int) HSRLoadScenarioEnum.Testing,     HSRLoadScenario.ShortText(HSRLoadScenarioEnum.Testing)),      //"Testing (T)"
                            new HSRLoadScenarioEntry((int) HSRLoadScenarioEnum.Overfilling, HSRLoadScenario.ShortText(HSRLoadScenarioEnum.Overfilling))   //"Overfilling (S)"
                        };
        }

        /// <summary>
        /// OBBEBEXGasCarrierIndependentTanks
        ///   - XML Harbour_S
        ///   - XML Seagoing_Ex
        ///   - XML Seagoing_Wb
        ///   - XML And LoadCase.HasGasFuelledEngine=True: Accidental/Flooding
        ///   - Otherwise: Accidental
        ///   - XML Testing
        ///   - XML Overfilling
        /// </summary>
        
        public static ArrayList DataSourceOBBEBEXGasCarrierIndependentTanks(bool? isGasFueled)
        {
            // Null counts as false here too. The non-gas label "Accidental (A)" is set only in
            // this list and does not come from ShortText.
            return new ArrayList()
                        {
                            //Hard coded values
                            new HSRLoadScenarioEntry((int) HSRLoadScenarioEnum.Harbour_S,   HSRLoadScenario.ShortText(HSRLoadScenarioEnum.Harbour_S)),    //"Harbour (S)"
                            new HSRLoadScenarioEntry((int) HSRLoadScenarioEnum.Seagoing_Ex, HSRLoadScenario.ShortText(HSRLoadScenarioEnum.Seagoing_Ex)),  //"Seagoing Ex (S+D)"                            
                            new HSRLoadScenarioEntry((int) HSRLoadScenarioEnum.Seagoing_Wb, HSRLoadScenario.ShortText(HSRLoadScenarioEnum.Seagoing_Wb)),  //"Seagoing Wb(S+D)"
                            (isGasFueled == true ? new HSRLoadScenarioEntry((int) HSRLoadScenarioEnum.Flooding_S, "Accidental/Flooding (A:S)") : new HSRLoadScenarioEntry((int) HSRLoadScenarioEnum.Flooding_S, "Accidental (A)")),
                            new HSRLoadScenarioEntry((int) HSRLoadScenarioEnum.Testing,     HSRLoadScenario.ShortText(HSRLoadScenarioEnum.Testing)),      //"Testing (T)"
                            new HSRLoadScenarioEntry((int) HSRLoadScenarioEnum.Overfilling, HSRLoadScenario.ShortText(HSRLoadScenarioEnum.Overfilling))   //"Overfilling (S)"
                        };
        }

        /// <summary>
        /// OBBEBEXContainerCarrier
        ///   - XML Harbour_S
        ///   - XML Seagoing_Ex
        ///   - XML Seagoing_Wb
        ///   - XML Accidental_S 
        ///   - XML Testing
        ///   - XML Overfilling
        /// </summary>
        public static ArrayList DataSourceOBBEBEXContainerCarrier
        {
            get {
                return new ArrayList()
                            {
                                //Hard coded values
                                new HSRLoadScenarioEntry((int) HSRLoadScenarioEnum.Harbour_S,   HSRLoadScenario.ShortText(HSRLoadScenarioEnum.Harbour_S)),    //"Harbour (S)"
                                new HSRLoadScenarioEntry((int) HSRLoadScenarioEnum.Seagoing_Ex, HSRLoadScenario.ShortText(HSRLoadScenarioEnum.Seagoing_Ex)),  //"Seagoing Ex (S+D)"
                                new HSRLoadScenarioEntry((int) HSRLoadScenarioEnum.Seagoing_Wb, HSRLoadScenario.ShortText(HSRLoadScenarioEnum.Seagoing_Wb)),  //"Seagoing Wb(S+D)"
                                new HSRLoadScenarioEntry((int) HSRLoadScenarioEnum.Flooding_S,  "Accidental/Flooding (A:S)"),
                                new HSRLoadScenarioEntry((int) HSRLoadScenarioEnum.Testing,     HSRLoadScenario.ShortText(HSRLoadScenarioEnum.Testing)),      //"Testing (T)"
                                new HSRLoadScenarioEntry((int) HSRLoadScenarioEnum.Overfilling, HSRLoadScenario.ShortText(HSRLoadScenarioEnum.Overfilling))   //"Overfilling (S)"
                            };
            }
        }

        /// <summary>
        /// 
        ///     - XML Harbour_S
        ///     - XML Seagoing_Ex
        ///     - XML Seagoing_Wb
        ///     - XML Flooding_S
        ///     - XML Survival_SD
        /// </summary>
        public static ArrayList DataSourceOBBEBEXOffshoreGeneral
        {
            get
            {
                // Offshore lists keep the seagoing and harbour values but use their own labels, so
                // ShortText of a stored value gives different text from what this list showed.
                return new ArrayList()
                {
                    //Hard coded values
                    new HSRLoadScenarioEntry((int) HSRLoadScenarioEnum.Harbour_S,   "On site (S)"),      //we don't add dash
                    new HSRLoadScenarioEntry((int) HSRLoadScenarioEnum.Seagoing_Ex, "Transit Ex (S+D)"),
                    new HSRLoadScenarioEntry((int) HSRLoadScenarioEnum.Seagoing_Wb, "Transit Wb (S+D)"),
                    new HSRLoadScenarioEntry((int) HSRLoadScenarioEnum.Flooding_S,  HSRLoadScenario.ShortText(HSRLoadScenarioEnum.Flooding_S)),
                    new HSRLoadScenarioEntry((int) HSRLoadScenarioEnum.Survival_SD, HSRLoadScenario.ShortText(HSRLoadScenarioEnum.Survival_SD))
                };
            }
        }

        public static ArrayList DataSourceOBBEBEXOffshoreIncOperating
        {
            get
            {
                // Differs from DataSourceOBBEBEXOffshoreGeneral by adding Operating_SD at the end.
                // The ballast label here is "Transit WB" while the general list has "Transit Wb".
                return new ArrayList()
                    {
                        //Hard coded values
                        new HSRLoadScenarioEntry((int) HSRLoadScenarioEnum.Harbour_S,   "On site (S)"),      //we don't add dash
                        new HSRLoadScenarioEntry((int) HSRLoadScenarioEnum.Seagoing_Ex, "Transit Ex (S+D)"),
                        new HSRLoadScenarioEntry((int) HSRLoadScenarioEnum.Seagoing_Wb, "Transit WB (S+D)"),
                        new HSRLoadScenarioEntry((int) HSRLoadScenarioEnum.Flooding_S,  HSRLoadScenario.ShortText(HSRLoadScenarioEnum.Flooding_S)),
                        new HSRLoadScenarioEntry((int) HSRLoadScenarioEnum.Survival_SD, HSRLoadScenario.ShortText(HSRLoadScenarioEnum.Survival_SD)),
                        new HSRLoadScenarioEntry((int) HSRLoadScenarioEnum.Operating_SD, HSRLoadScenario.ShortText(HSRLoadScenarioEnum.Operating_SD)),
                    };
            }
        }
    }
}
