/*
 * Holds one block of rudder-calculation inputs and print flags as change-checked properties, plus
 * helpers that build, sort and print a reflection-based list of the class's properties. Most
 * setters compare the incoming value with their own backing field and call the inherited SetValue
 * only when it differs. The Expression properties instead read and write the Expression of another
 * member directly, and GH1 to GH4 hold nothing at all. GeneratePropertyList walks the instance
 * properties of RudderData, wraps each in a RudderDataElement bound to this object, and sorts the
 * result by group and index. DumpPropertyList prints that list, so it shows nothing until
 * GeneratePropertyList has filled it, while DumpRudderData prints the lines returned by
 * RudderDataDump(true).
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model
{
    public partial class RudderData : GALDALOR.Commons.GenericDataControl.GenericDataBaseModel.GenericDataBaseModel
    {

        #region Web plates Spade
        /// <summary>
        /// The three SpsOptionTag setters are the only ones here that pass a lambda naming the
        /// property to SetValue, so they use the other SetValue overload. As everywhere in this
        /// file, the equality test runs first, so assigning 2 over a stored 2 returns at once and
        /// SetValue is reached only on a real change.
        /// </summary>
        public int SpsOptionTag0
        {
            get { return _spsOptionTag0; }
            set
            {
                if (value.Equals(_spsOptionTag0)) return;
                SetValue(ref _spsOptionTag0, value, () => SpsOptionTag0);
            }
        }

        public int SpsOptionTag1
        {
            get { return _spsOptionTag1; }
            set
            {
                if (value.Equals(_spsOptionTag1)) return;
                SetValue(ref _spsOptionTag1, value, () => SpsOptionTag1);
            }
        }

        public int SpsOptionTag2
        {
            get { return _spsOptionTag2; }
            set
            {
                if (value.Equals(_spsOptionTag2)) return;
                SetValue(ref _spsOptionTag2, value, () => SpsOptionTag2);
            }
        }

        /// <summary>
        /// Double setters use Equals rather than ==. For doubles, Equals treats NaN as equal to
        /// NaN, so assigning NaN over a stored NaN returns early. It also counts 0.0 and -0.0 as
        /// equal, so changing only the sign of a zero never reaches SetValue.
        /// </summary>
        public double WebF1
        {
            get { return _webF1; }
            set
            {
                if (value.Equals(_webF1)) return;
                SetValue(ref _webF1, value);
            }
        }

        /// <summary>
        /// String setters compare with ==, which in C# compares string contents, not references. An
        /// equal string built elsewhere is therefore skipped. Null over a stored null is skipped
        /// too, but null over any non-null string, or the reverse, goes on to SetValue.
        /// </summary>
        public string WebYield
        {
            get { return _webYield; }
            set
            {
                if (value == _webYield) return;
                SetValue(ref _webYield, value);
            }
        }

        /// <summary>
        /// The text option and its integer tag are separate properties with separate fields.
        /// Setting one leaves the other as it was, so a caller changing the option sets both.
        /// </summary>
        public string WebOption
        {
            get { return _webOption; }
            set
            {
                if (value == _webOption) return;
                SetValue(ref _webOption, value);
            }
        }

        public int WebOptionTag
        {
            get { return _webOptionTag; }
            set
            {
                if (value.Equals(_webOptionTag)) return;
                SetValue(ref _webOptionTag, value);
            }
        }

        /// <summary>
        /// Bool flags use the same gate, so repeating the same true or false assignment never
        /// reaches SetValue.
        /// </summary>
        public bool WebplatesOk2Print
        {
            get { return _webplatesOk2Print; }
            set
            {
                if (value.Equals(_webplatesOk2Print)) return;
                SetValue(ref _webplatesOk2Print, value);
            }
        }

        /// <summary>
        /// The section count is a long, not an int, so values beyond the int range are stored as
        /// given. The equality gate works the same way.
        /// </summary>
        public long WebplatesNoSections
        {
            get { return _webplatesNoSections; }
            set
            {
                if (value.Equals(_webplatesNoSections)) return;
                SetValue(ref _webplatesNoSections, value);
            }
        }
        #endregion


        #region Conical Flange 

        #region Stock Tab

        /// <summary>
        /// The Stock tab follows the plain pattern: each value has its own backing field and its
        /// own equality gate. Stiffness, Poisson and roughness values are stored exactly as
        /// assigned, with no range check in these setters.
        /// </summary>
        public double ConeStockF1
        {
            get { return _coneStockF1; }
            set
            {
                if (value.Equals(_coneStockF1)) return;
                SetValue(ref _coneStockF1, value);
            }
        }

        public string ConeStockYield
        {
            get { return _coneStockYield; }
            set
            {
                if (value == _coneStockYield) return;
                SetValue(ref _coneStockYield, value);
            }
        }

        public string ConeStockOption
        {
            get { return _coneStockOption; }
            set
            {
                if (value == _coneStockOption) return;
                SetValue(ref _coneStockOption, value);
            }
        }

        public int ConeStockOptionTag
        {
            get { return _coneStockOptionTag; }
            set
            {
                if (value.Equals(_coneStockOptionTag)) return;
                SetValue(ref _coneStockOptionTag, value);
            }
        }

        public double ConeStockE
        {
            get { return _coneStockE; }
            set
            {
                if (value.Equals(_coneStockE)) return;
                SetValue(ref _coneStockE, value);
            }
        }

        public double ConeStockPoisson
        {
            get { return _coneStockPoisson; }
            set
            {
                if (value.Equals(_coneStockPoisson)) return;
                SetValue(ref _coneStockPoisson, value);
            }
        }

        public double ConeStockRough
        {
            get { return _coneStockRough; }
            set
            {
                if (value.Equals(_coneStockRough)) return;
                SetValue(ref _coneStockRough, value);
            }
        }
        #endregion
        #region Hub0 Tab

        /// <summary>
        /// The Hub0 and Hub1 tabs keep parallel values under the suffixes 0 and 1, each with its
        /// own backing field. Writing ConeHubE1, for example, never touches ConeHubE0.
        /// </summary>
        public double ConeHubE0
        {
            get { return _coneHubE0; }
            set
            {
                if (value.Equals(_coneHubE0)) return;
                SetValue(ref _coneHubE0, value);
            }
        }

        public double ConeHubPoisson0
        {
            get { return _coneHubPoisson0; }
            set
            {
                if (value.Equals(_coneHubPoisson0)) return;
                SetValue(ref _coneHubPoisson0, value);
            }
        }

        public double ConeHubRough0
        {
            get { return _coneHubRough0; }
            set
            {
                if (value.Equals(_coneHubRough0)) return;
                SetValue(ref _coneHubRough0, value);
            }
        }

        public double HubK1
        {
            get { return _hubK1; }
            set
            {
                if (value.Equals(_hubK1)) return;
                SetValue(ref _hubK1, value);
            }
        }

        public string HubYield1
        {
            get { return _hubYield1; }
            set
            {
                if (value == _hubYield1) return;
                SetValue(ref _hubYield1, value);
            }
        }

        public string HubOption1
        {
            get { return _hubOption1; }
            set
            {
                if (value == _hubOption1) return;
                SetValue(ref _hubOption1, value);
            }
        }

        /// <summary>
        /// The hub option text and this integer tag are stored independently, and neither setter
        /// updates the other.
        /// </summary>
        public int HubOptionTag1
        {
            get { return _hubOptionTag1; }
            set
            {
                if (value.Equals(_hubOptionTag1)) return;
                SetValue(ref _hubOptionTag1, value);
            }
        }

        #endregion
        #region Hub1 Tab

        public double ConeHubE1
        {
            get { return _coneHubE1; }
            set
            {
                if (value.Equals(_coneHubE1)) return;
                SetValue(ref _coneHubE1, value);
            }
        }

        public double ConeHubPoisson1
        {
            get { return _coneHubPoisson1; }
            set
            {
                if (value.Equals(_coneHubPoisson1)) return;
                SetValue(ref _coneHubPoisson1, value);
            }
        }

        public double ConeHubRough1
        {
            get { return _coneHubRough1; }
            set
            {
                if (value.Equals(_coneHubRough1)) return;
                SetValue(ref _coneHubRough1, value);
            }
        }

        public double ConeKeyK1
        {
            get { return _coneKeyK1; }
            set
            {
                if (value.Equals(_coneKeyK1)) return;
                SetValue(ref _coneKeyK1, value);
            }
        }

        public string ConeKeyYield1
        {
            get { return _coneKeyYield1; }
            set
            {
                if (value == _coneKeyYield1) return;
                SetValue(ref _coneKeyYield1, value);
            }
        }

        public string ConeKeyOption1
        {
            get { return _coneKeyOption1; }
            set
            {
                if (value == _coneKeyOption1) return;
                SetValue(ref _coneKeyOption1, value);
            }
        }

        public int ConeKeyOptionTag1
        {
            get { return _coneKeyOptionTag1; }
            set
            {
                if (value.Equals(_coneKeyOptionTag1)) return;
                SetValue(ref _coneKeyOptionTag1, value);
            }
        }

        /// <summary>
        /// This flag is stored on its own; none of the shown setters reads it or changes other Hub1
        /// values when it flips.
        /// </summary>
        public bool ConeKeyed1
        {
            get { return _coneKeyed1; }
            set
            {
                if (value.Equals(_coneKeyed1)) return;
                SetValue(ref _coneKeyed1, value);
            }
        }
        #endregion
        #region Cone1 Tab

        /// <summary>
        /// This is a pure pass-through: get and set go straight to ConeDo1.Expression, with no
        /// equality test and no SetValue call in this wrapper. Any change handling therefore
        /// depends entirely on whatever ConeDo1 does with its Expression. The other Expression
        /// properties in this file behave the same way.
        /// </summary>
        public string ConeDo1Expression
        {
            get { return ConeDo1.Expression; }
            set { ConeDo1.Expression = value; }
        }

        public string ConeDm1Expression
        {
            get { return ConeDm1.Expression; }
            set { ConeDm1.Expression = value; }
        }

        public string ConeDu1Expression
        {
            get { return ConeDu1.Expression; }
            set { ConeDu1.Expression = value; }
        }

        public string ConeL1Expression
        {
            get { return ConeL1.Expression; }
            set { ConeL1.Expression = value; }
        }

        public string ConeDi1Expression
        {
            get { return ConeDi1.Expression; }
            set { ConeDi1.Expression = value; }
        }

        public string HubD1Expression
        {
            get { return HubD1.Expression; }
            set { HubD1.Expression = value; }
        }

        /// <summary>
        /// The Cone1 tab stores the Tdes and Tw pairs for indices 0 and 1 in four separate fields.
        /// Setting ConeTdes1 leaves ConeTdes0 as it was.
        /// </summary>
        public double ConeTdes0
        {
            get { return _coneTdes0; }
            set
            {
                if (value.Equals(_coneTdes0)) return;
                SetValue(ref _coneTdes0, value);
            }
        }

        public double ConeTw0
        {
            get { return _coneTw0; }
            set
            {
                if (value.Equals(_coneTw0)) return;
                SetValue(ref _coneTw0, value);
            }
        }

        public double ConeTdes1
        {
            get { return _coneTdes1; }
            set
            {
                if (value.Equals(_coneTdes1)) return;
                SetValue(ref _coneTdes1, value);
            }
        }

        public double ConeTw1
        {
            get { return _coneTw1; }
            set
            {
                if (value.Equals(_coneTw1)) return;
                SetValue(ref _coneTw1, value);
            }
        }

        public double ConeMomCoeff1
        {
            get { return _coneMomCoeff1; }
            set
            {
                if (value.Equals(_coneMomCoeff1)) return;
                SetValue(ref _coneMomCoeff1, value);
            }
        }

        public double ConePullCoeff1
        {
            get { return _conePullCoeff1; }
            set
            {
                if (value.Equals(_conePullCoeff1)) return;
                SetValue(ref _conePullCoeff1, value);
            }
        }

        public double ConeTorque1
        {
            get { return _coneTorque1; }
            set
            {
                if (value.Equals(_coneTorque1)) return;
                SetValue(ref _coneTorque1, value);
            }
        }

        /// <summary>
        /// This int selector sits next to ConeTorque1 but has its own field. Changing it here does
        /// not recalculate or clear ConeTorque1.
        /// </summary>
        public int ConeTorqueOpt1
        {
            get { return _coneTorqueOpt1; }
            set
            {
                if (value.Equals(_coneTorqueOpt1)) return;
                SetValue(ref _coneTorqueOpt1, value);
            }
        }

        /// <summary>
        /// Pass-through to PintleLa1.Expression, like the cone Expression properties above; there
        /// is no equality gate here.
        /// </summary>
        public string PintleLa1Expression
        {
            get { return PintleLa1.Expression; }
            set { PintleLa1.Expression = value; }
        }

        public double ConeMb1
        {
            get { return _coneMb1; }
            set
            {
                if (value.Equals(_coneMb1)) return;
                SetValue(ref _coneMb1, value);
            }
        }

        public double ConeMb3
        {
            get { return _coneMb3; }
            set
            {
                if (value.Equals(_coneMb3)) return;
                SetValue(ref _coneMb3, value);
            }
        }

        /// <summary>
        /// This selector is stored separately from ConeMb1 and ConeMb3, so changing it leaves both
        /// moment values as they were.
        /// </summary>
        public int ConeMbOpt1
        {
            get { return _coneMbOpt1; }
            set
            {
                if (value.Equals(_coneMbOpt1)) return;
                SetValue(ref _coneMbOpt1, value);
            }
        }
        #endregion
        #region Cone2 Tab

        /// <summary>
        /// The Cone2 tab adds values for indices 2 and 3. Each one has its own field, so Cone2
        /// entries never overwrite the index 0 and 1 values set on the earlier tabs.
        /// </summary>
        public double ConeHubE2
        {
            get { return _coneHubE2; }
            set
            {
                if (value.Equals(_coneHubE2)) return;
                SetValue(ref _coneHubE2, value);
            }
        }

        public double ConeHubE3
        {
            get { return _coneHubE3; }
            set
            {
                if (value.Equals(_coneHubE3)) return;
                SetValue(ref _coneHubE3, value);
            }
        }

        public double ConeHubPoisson2
        {
            get { return _coneHubPoisson2; }
            set
            {
                if (value.Equals(_coneHubPoisson2)) return;
                SetValue(ref _coneHubPoisson2, value);
            }
        }

        public double ConeHubPoisson3
        {
            get { return _coneHubPoisson3; }
            set
            {
                if (value.Equals(_coneHubPoisson3)) return;
                SetValue(ref _coneHubPoisson3, value);
            }
        }

        public double ConeHubRough2
        {
            get { return _coneHubRough2; }
            set
            {
                if (value.Equals(_coneHubRough2)) return;
                SetValue(ref _coneHubRough2, value);
            }
        }

        public double ConeHubRough3
        {
            get { return _coneHubRough3; }
            set
            {
                if (value.Equals(_coneHubRough3)) return;
                SetValue(ref _coneHubRough3, value);
            }
        }

        /// <summary>
        /// Pass-through to ConeDi3.Expression, with no change check in this wrapper.
        /// </summary>
        public string ConeDi3Expression
        {
            get { return ConeDi3.Expression; }
            set { ConeDi3.Expression = value; }
        }

        public double ConeTdes2
        {
            get { return _coneTdes2; }
            set
            {
                if (value.Equals(_coneTdes2)) return;
                SetValue(ref _coneTdes2, value);
            }
        }

        public double ConeTw2
        {
            get { return _coneTw2; }
            set
            {
                if (value.Equals(_coneTw2)) return;
                SetValue(ref _coneTw2, value);
            }
        }

        public double ConeTdes3
        {
            get { return _coneTdes3; }
            set
            {
                if (value.Equals(_coneTdes3)) return;
                SetValue(ref _coneTdes3, value);
            }
        }

        public double ConeTw3
        {
            get { return _coneTw3; }
            set
            {
                if (value.Equals(_coneTw3)) return;
                SetValue(ref _coneTw3, value);
            }
        }

        public int ConeTorqueOpt3
        {
            get { return _coneTorqueOpt3; }
            set
            {
                if (value.Equals(_coneTorqueOpt3)) return;
                SetValue(ref _coneTorqueOpt3, value);
            }
        }

        /// <summary>
        /// Pass-through to PintleLa3.Expression; reads and writes are not gated here.
        /// </summary>
        public string PintleLa3Expression
        {
            get { return PintleLa3.Expression; }
            set { PintleLa3.Expression = value; }
        }

        public int ConeMbOpt3
        {
            get { return _coneMbOpt3; }
            set
            {
                if (value.Equals(_coneMbOpt3)) return;
                SetValue(ref _coneMbOpt3, value);
            }
        }
        #endregion
        #region Add1
        /// <summary>
        /// The ConeOk2Print flags 0 to 3 are spread over the Add1, Add2 and Summary regions, each
        /// in its own field, so setting one print flag leaves the others unchanged.
        /// </summary>
        public bool ConeOk2Print2
        {
            get { return _coneOk2Print2; }
            set
            {
                if (value.Equals(_coneOk2Print2)) return;
                SetValue(ref _coneOk2Print2, value);
            }
        }
        #endregion
        #region Add2
        public bool ConeOk2Print3
        {
            get { return _coneOk2Print3; }
            set
            {
                if (value.Equals(_coneOk2Print3)) return;
                SetValue(ref _coneOk2Print3, value);
            }
        }
        #endregion
        #region Summary
        public bool ConeOk2Print0
        {
            get { return _coneOk2Print0; }
            set
            {
                if (value.Equals(_coneOk2Print0)) return;
                SetValue(ref _coneOk2Print0, value);
            }
        }

        public bool ConeOk2Print1
        {
            get { return _coneOk2Print1; }
            set
            {
                if (value.Equals(_coneOk2Print1)) return;
                SetValue(ref _coneOk2Print1, value);
            }
        }

        /// <summary>
        /// The pintle print flag is independent of the cone print flags and is gated the same way.
        /// </summary>
        public bool PintOk2Print
        {
            get { return _pintOk2Print; }
            set
            {
                if (value.Equals(_pintOk2Print)) return;
                SetValue(ref _pintOk2Print, value);
            }
        }
        #endregion
        #endregion


        #region Parameters
        /// <summary>
        /// The Parameters region uses the same plain gated pattern as the tabs above.
        /// </summary>
        public double MTRBasis
        {
            get { return _mTRBasis; }
            set
            {
                if (value.Equals(_mTRBasis)) return;
                SetValue(ref _mTRBasis, value);
            }
        }

        public bool OilInjection0
        {
            get { return _oilInjection0; }
            set
            {
                if (value.Equals(_oilInjection0)) return;
                SetValue(ref _oilInjection0, value);
            }
        }
        /// <summary>
        /// OilInjection2 is declared between 0 and 1. Declaration order does not decide where it
        /// appears in RudderPropertyList, because GeneratePropertyList sorts by group and index.
        /// </summary>
        public bool OilInjection2
        {
            get { return _oilInjection2; }
            set
            {
                if (value.Equals(_oilInjection2)) return;
                SetValue(ref _oilInjection2, value);
            }
        }

        public bool OilInjection1
        {
            get { return _oilInjection1; }
            set
            {
                if (value.Equals(_oilInjection1)) return;
                SetValue(ref _oilInjection1, value);
            }
        }

        /// <summary>
        /// L10, L20, PR10 and PR20 are plain gated doubles with no range or sign check in their
        /// setters.
        /// </summary>
        public double L10
        {
            get { return _L10; }
            set
            {
                if (value.Equals(_L10)) return;
                SetValue(ref _L10, value);
            }
        }

        public double L20
        {
            get { return _L20; }
            set
            {
                if (value.Equals(_L20)) return;
                SetValue(ref _L20, value);
            }
        }

        public double PR10
        {
            get { return _PR10; }
            set
            {
                if (value.Equals(_PR10)) return;
                SetValue(ref _PR10, value);
            }
        }

        public double PR20
        {
            get { return _PR20; }
            set
            {
                if (value.Equals(_PR20)) return;
                SetValue(ref _PR20, value);
            }
        }
        /// <summary>
        /// GH1 to GH4 keep no state: every read returns an empty string and the setter throws its
        /// argument away, so a written value is never read back. As public instance properties,
        /// they are still seen by the reflection in GeneratePropertyList. They stay in the list
        /// unless their RudderDataElement reports a null PropertyName.
        /// </summary>
        public string GH1
        {
            get { return ""; }
            set { }
        }
        public string GH2
        {
            get { return ""; }
            set { }
        }
        public string GH3
        {
            get { return ""; }
            set { }
        }
        public string GH4
        {
            get { return ""; }
            set { }
        }


        /// <summary>
        /// The property list is derived data. It is filled only by GeneratePropertyList.
        /// </summary>
        /// <summary>
        /// XmlIgnore keeps the list out of the serialized data. After loading, the list stays as it
        /// was until GeneratePropertyList is called.
        /// </summary>
        [XmlIgnore]
        public GALDALOR.Sesam.Commons.ApplicationCore.ObservableList<RudderDataElement> RudderPropertyList
        {
            get { return _rudderPropertyList; }
            // The setter stores the given reference as it is, including null, without regenerating
            // anything. A later GeneratePropertyList clears and refills that same instance, or
            // creates a fresh one if null was stored.
            set { _rudderPropertyList = value; }
        }
        #endregion

        /// <summary>
        /// Rebuilds RudderPropertyList from the properties of RudderData and then sorts it. The
        /// sort key is the string Group + Index compared with CompareTo, so indices compare as
        /// text, not as numbers. With Group "Cone" and indices 2 and 10, the keys are "Cone2" and
        /// "Cone10", and "Cone10" sorts first because '1' comes before '2'.
        /// </summary>
        public void GeneratePropertyList()
        {
            // An existing list is cleared and reused rather than replaced, so anyone holding a
            // reference to it sees the same instance refilled. A new list is created only when
            // none is stored.
            if (_rudderPropertyList != null)
                _rudderPropertyList.Clear();
            else
                _rudderPropertyList = new GALDALOR.Sesam.Commons.ApplicationCore.ObservableList<RudderDataElement>();

            // The flags cover public and non-public instance properties, so public properties
            // inherited from the base model are included too. Static properties are not.
            System.Reflection.PropertyInfo[] rudderProperties = typeof(RudderData).GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            foreach (System.Reflection.PropertyInfo pi in rudderProperties)
            {
                // Each element is bound to this RudderData instance and to one property name, so
                // the list describes this object, not the type in general.
                RudderDataElement rude = new RudderDataElement(this, pi.Name);
                // An element whose PropertyName comes back null is left out. That is how
                // properties the element does not accept are filtered from the list.
                if (rude.PropertyName == null) continue;
                _rudderPropertyList.Add(rude);
            }
            // Sort list by group name first
            GALDALOR.Nauticus.Commons.PresentationCore.Utils.ObservableCollectionExtensions.Sort(_rudderPropertyList, (a, b) => (a.Group + a.Index).CompareTo(b.Group + b.Index));

        }

        /// <summary>
        /// Writes one console line per listed entry as Filter - Group - Index - Caption, in the
        /// list's current order. If GeneratePropertyList has never run and no list was assigned,
        /// the list is null and nothing is printed.
        /// </summary>
        public void DumpPropertyList()
        {
            if (_rudderPropertyList != null)
            {
                for (int i = 0; i < _rudderPropertyList.Count(); i++)
                {
                    // Entries whose Group equals "" are skipped. A null Group is not equal to "",
                    // so an entry with a null Group is still printed.
                    if (_rudderPropertyList[i].Group != "") System.Console.WriteLine(_rudderPropertyList[i].Filter + " - " + _rudderPropertyList[i].Group + " - " + _rudderPropertyList[i].Index.ToString() + " - " + _rudderPropertyList[i].Caption);
                }
            }
        }

        /// <summary>
        /// Prints each string from RudderDataDump(true) on its own console line. All of the dump's
        /// content and order comes from RudderDataDump; this method only adds the line breaks.
        /// </summary>
        public void DumpRudderData()
        {
            foreach (string Entry in RudderDataDump(true))
                System.Console.WriteLine(Entry);
        }
    }
}
