/*
 * Exposes rudder calculation values as bindable properties of the RudderData partial class, mostly
 * in parallel triples suffixed 0, 1 and 2, plus two single print flags. Most properties keep their
 * value in a backing field and share one setter pattern: compare the incoming value with the
 * stored one, return early on a match, and otherwise pass the field, the value and a lambda naming
 * the property to the inherited SetValue. The properties ending in Expression hold no state of
 * their own. They read and write the Expression member of a same-named object such as
 * HydraulicDs0, so that object must exist before either accessor runs. No setter here reads or
 * changes another property of this file, so they can be assigned in any order.
 */
#region Using references

using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.ModelCore;
#endregion

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model
{
    public partial class RudderData : GenericDataBaseModel
    {

        #region Getters and Setters

        /// <summary>
        /// Text value of the Key group at index 0. Every triple in this file uses the suffixes 0, 1
        /// and 2, and the same suffix recurs across groups, for example KeyYield1, KeyOption1 and
        /// KeyOptionTag1.
        /// </summary>
        public string KeyYield0
        {
            get { return _keyYield0; }
            set
            {
                // String == compares content with ordinal rules. Assigning an equal string, or
                // null when the field already holds null, returns before SetValue. A value that
                // differs only in letter case, such as "A" against "a", still counts as a change.
                if (value == _keyYield0)
                    return;
                // Reached only on a real change. The lambda refers to the property itself rather
                // than a string name, so renaming the property keeps the reference passed to
                // SetValue in step.
                SetValue(ref _keyYield0, value, () => KeyYield0);
            }
        }

        /// <summary>
        /// Index 1 of the Key yield texts. It is independent of index 0, so changing one never
        /// touches the other.
        /// </summary>
        public string KeyYield1
        {
            get { return _keyYield1; }
            set
            {
                if (value == _keyYield1)
                    return;
                SetValue(ref _keyYield1, value, () => KeyYield1);
            }
        }

        public string KeyYield2
        {
            get { return _keyYield2; }
            set
            {
                // Same ordinal guard as index 0. An empty string and null are different values
                // here, so replacing null with "" reaches SetValue.
                if (value == _keyYield2)
                    return;
                SetValue(ref _keyYield2, value, () => KeyYield2);
            }
        }

        /// <summary>
        /// Option text for the Key group at index 0. Repeated assignment of the same text is
        /// ignored by the early return.
        /// </summary>
        public string KeyOption0
        {
            get { return _keyOption0; }
            set
            {
                if (value == _keyOption0)
                    return;
                SetValue(ref _keyOption0, value, () => KeyOption0);
            }
        }

        public string KeyOption1
        {
            get { return _keyOption1; }
            set
            {
                if (value == _keyOption1)
                    return;
                SetValue(ref _keyOption1, value, () => KeyOption1);
            }
        }

        public string KeyOption2
        {
            get { return _keyOption2; }
            set
            {
                if (value == _keyOption2)
                    return;
                SetValue(ref _keyOption2, value, () => KeyOption2);
            }
        }

        /// <summary>
        /// Integer tag for index 0 of the Key group. The field-backed int starts at 0 unless it is
        /// set elsewhere.
        /// </summary>
        public int KeyOptionTag0
        {
            get { return _keyOptionTag0; }
            set
            {
                // int.Equals(int) behaves like == here. Assigning the stored number, for example 3
                // over 3, returns without calling SetValue.
                if (value.Equals(_keyOptionTag0))
                    return;
                SetValue(ref _keyOptionTag0, value, () => KeyOptionTag0);
            }
        }

        public int KeyOptionTag1
        {
            get { return _keyOptionTag1; }
            set
            {
                if (value.Equals(_keyOptionTag1))
                    return;
                SetValue(ref _keyOptionTag1, value, () => KeyOptionTag1);
            }
        }

        /// <summary>
        /// Last Key tag. It uses the same guard, so only a different integer is forwarded.
        /// </summary>
        public int KeyOptionTag2
        {
            get { return _keyOptionTag2; }
            set
            {
                if (value.Equals(_keyOptionTag2))
                    return;
                SetValue(ref _keyOptionTag2, value, () => KeyOptionTag2);
            }
        }

        /// <summary>
        /// Double values are compared with Equals rather than ==, and the two differ for NaN.
        /// NaN.Equals(NaN) is true, so writing NaN over a stored NaN is skipped, whereas == would
        /// report a change on every assignment.
        /// </summary>
        public double CouplingF10
        {
            get { return _couplingF10; }
            set
            {
                // Equals treats 0.0 and -0.0 as equal, so flipping the sign of a zero never
                // reaches SetValue. Any other difference, even one of 1e-15, does reach it because
                // there is no tolerance.
                if (value.Equals(_couplingF10))
                    return;
                SetValue(ref _couplingF10, value, () => CouplingF10);
            }
        }

        public double CouplingF11
        {
            get { return _couplingF11; }
            set
            {
                if (value.Equals(_couplingF11))
                    return;
                SetValue(ref _couplingF11, value, () => CouplingF11);
            }
        }

        public double CouplingF12
        {
            get { return _couplingF12; }
            set
            {
                if (value.Equals(_couplingF12))
                    return;
                SetValue(ref _couplingF12, value, () => CouplingF12);
            }
        }

        /// <summary>
        /// The Coupling group repeats the Key layout: three doubles, three yield strings, three
        /// option strings and three integer tags, each with the same guarded setter.
        /// </summary>
        public string CouplingYield0
        {
            get { return _couplingYield0; }
            set
            {
                if (value == _couplingYield0)
                    return;
                SetValue(ref _couplingYield0, value, () => CouplingYield0);
            }
        }

        public string CouplingYield1
        {
            get { return _couplingYield1; }
            set
            {
                if (value == _couplingYield1)
                    return;
                SetValue(ref _couplingYield1, value, () => CouplingYield1);
            }
        }

        public string CouplingYield2
        {
            get { return _couplingYield2; }
            set
            {
                if (value == _couplingYield2)
                    return;
                SetValue(ref _couplingYield2, value, () => CouplingYield2);
            }
        }

        /// <summary>
        /// Coupling option text at index 0, guarded by ordinal string equality like the yield texts
        /// above.
        /// </summary>
        public string CouplingOption0
        {
            get { return _couplingOption0; }
            set
            {
                if (value == _couplingOption0)
                    return;
                SetValue(ref _couplingOption0, value, () => CouplingOption0);
            }
        }

        public string CouplingOption1
        {
            get { return _couplingOption1; }
            set
            {
                if (value == _couplingOption1)
                    return;
                SetValue(ref _couplingOption1, value, () => CouplingOption1);
            }
        }

        public string CouplingOption2
        {
            get { return _couplingOption2; }
            set
            {
                if (value == _couplingOption2)
                    return;
                SetValue(ref _couplingOption2, value, () => CouplingOption2);
            }
        }

        /// <summary>
        /// Integer tag for Coupling index 0. Only a different integer is handed to SetValue.
        /// </summary>
        public int CouplingOptionTag0
        {
            get { return _couplingOptionTag0; }
            set
            {
                if (value.Equals(_couplingOptionTag0))
                    return;
                SetValue(ref _couplingOptionTag0, value, () => CouplingOptionTag0);
            }
        }

        public int CouplingOptionTag1
        {
            get { return _couplingOptionTag1; }
            set
            {
                if (value.Equals(_couplingOptionTag1))
                    return;
                SetValue(ref _couplingOptionTag1, value, () => CouplingOptionTag1);
            }
        }

        public int CouplingOptionTag2
        {
            get { return _couplingOptionTag2; }
            set
            {
                if (value.Equals(_couplingOptionTag2))
                    return;
                SetValue(ref _couplingOptionTag2, value, () => CouplingOptionTag2);
            }
        }

        /// <summary>
        /// Identifier text for hydraulic index 0. The other Hydraulic members with suffix 0 share
        /// this index.
        /// </summary>
        public string HydraulicIdText0
        {
            get { return _hydraulicIdText0; }
            set
            {
                if (value == _hydraulicIdText0)
                    return;
                SetValue(ref _hydraulicIdText0, value, () => HydraulicIdText0);
            }
        }

        public string HydraulicIdText1
        {
            get { return _hydraulicIdText1; }
            set
            {
                if (value == _hydraulicIdText1)
                    return;
                SetValue(ref _hydraulicIdText1, value, () => HydraulicIdText1);
            }
        }

        public string HydraulicIdText2
        {
            get { return _hydraulicIdText2; }
            set
            {
                if (value == _hydraulicIdText2)
                    return;
                SetValue(ref _hydraulicIdText2, value, () => HydraulicIdText2);
            }
        }

        /// <summary>
        /// Pass-through with no backing field and no equality guard. The getter returns
        /// HydraulicDs0.Expression and the setter writes it directly, so any change handling
        /// belongs to that object, not to this class's SetValue.
        /// </summary>
        public string HydraulicDs0Expression
        {
            // Throws NullReferenceException if HydraulicDs0 is null. The object must be assigned
            // before anything binds to or reads this property.
            get { return HydraulicDs0.Expression; }
            // Assigning the same text again still goes through, because nothing here compares the
            // old and new values.
            set { HydraulicDs0.Expression = value; }
        }

        public string HydraulicDs1Expression
        {
            get { return HydraulicDs1.Expression; }
            set { HydraulicDs1.Expression = value; }
        }

        public string HydraulicDs2Expression
        {
            get { return HydraulicDs2.Expression; }
            set { HydraulicDs2.Expression = value; }
        }

        /// <summary>
        /// Same pass-through shape as the Ds entries, backed by HydraulicDt0's Expression. It
        /// carries the same non-null requirement on its target object.
        /// </summary>
        public string HydraulicDt0Expression
        {
            get { return HydraulicDt0.Expression; }
            set { HydraulicDt0.Expression = value; }
        }

        public string HydraulicDt1Expression
        {
            get { return HydraulicDt1.Expression; }
            set { HydraulicDt1.Expression = value; }
        }

        public string HydraulicDt2Expression
        {
            get { return HydraulicDt2.Expression; }
            set { HydraulicDt2.Expression = value; }
        }

        /// <summary>
        /// Forwards to HydraulicLt0.Expression. Reading it before HydraulicLt0 exists fails in the
        /// same way as the Ds and Dt entries.
        /// </summary>
        public string HydraulicLt0Expression
        {
            get { return HydraulicLt0.Expression; }
            set { HydraulicLt0.Expression = value; }
        }

        public string HydraulicLt1Expression
        {
            get { return HydraulicLt1.Expression; }
            set { HydraulicLt1.Expression = value; }
        }

        public string HydraulicLt2Expression
        {
            get { return HydraulicLt2.Expression; }
            set { HydraulicLt2.Expression = value; }
        }

        /// <summary>
        /// Mtr is held as a plain double field in this class rather than through an object with an
        /// Expression, so it uses the guarded setter and its NaN and signed-zero rules.
        /// </summary>
        public double HydraulicMtr0
        {
            get { return _hydraulicMtr0; }
            set
            {
                if (value.Equals(_hydraulicMtr0))
                    return;
                SetValue(ref _hydraulicMtr0, value, () => HydraulicMtr0);
            }
        }

        public double HydraulicMtr1
        {
            get { return _hydraulicMtr1; }
            set
            {
                if (value.Equals(_hydraulicMtr1))
                    return;
                SetValue(ref _hydraulicMtr1, value, () => HydraulicMtr1);
            }
        }

        public double HydraulicMtr2
        {
            get { return _hydraulicMtr2; }
            set
            {
                if (value.Equals(_hydraulicMtr2))
                    return;
                SetValue(ref _hydraulicMtr2, value, () => HydraulicMtr2);
            }
        }

        /// <summary>
        /// Forwards to the Expression of HydraulicDgud0. As with the other Expression properties,
        /// the value lives in that object and this class keeps no copy.
        /// </summary>
        public string HydraulicDgud0Expression
        {
            get { return HydraulicDgud0.Expression; }
            set { HydraulicDgud0.Expression = value; }
        }

        public string HydraulicDgud1Expression
        {
            get { return HydraulicDgud1.Expression; }
            set { HydraulicDgud1.Expression = value; }
        }

        public string HydraulicDgud2Expression
        {
            get { return HydraulicDgud2.Expression; }
            set { HydraulicDgud2.Expression = value; }
        }

        /// <summary>
        /// Field-backed double for hydraulic index 0. It is set independently of the Dgud
        /// expression above, and nothing here derives one from the other.
        /// </summary>
        public double HydraulicMb0
        {
            get { return _hydraulicMb0; }
            set
            {
                if (value.Equals(_hydraulicMb0))
                    return;
                SetValue(ref _hydraulicMb0, value, () => HydraulicMb0);
            }
        }

        public double HydraulicMb1
        {
            get { return _hydraulicMb1; }
            set
            {
                if (value.Equals(_hydraulicMb1))
                    return;
                SetValue(ref _hydraulicMb1, value, () => HydraulicMb1);
            }
        }

        public double HydraulicMb2
        {
            get { return _hydraulicMb2; }
            set
            {
                if (value.Equals(_hydraulicMb2))
                    return;
                SetValue(ref _hydraulicMb2, value, () => HydraulicMb2);
            }
        }

        /// <summary>
        /// Double for hydraulic index 0, guarded by double.Equals like the other numeric fields.
        /// </summary>
        public double HydraulicFricMom0
        {
            get { return _hydraulicFricMom0; }
            set
            {
                if (value.Equals(_hydraulicFricMom0))
                    return;
                SetValue(ref _hydraulicFricMom0, value, () => HydraulicFricMom0);
            }
        }

        public double HydraulicFricMom1
        {
            get { return _hydraulicFricMom1; }
            set
            {
                if (value.Equals(_hydraulicFricMom1))
                    return;
                SetValue(ref _hydraulicFricMom1, value, () => HydraulicFricMom1);
            }
        }

        public double HydraulicFricMom2
        {
            get { return _hydraulicFricMom2; }
            set
            {
                if (value.Equals(_hydraulicFricMom2))
                    return;
                SetValue(ref _hydraulicFricMom2, value, () => HydraulicFricMom2);
            }
        }

        /// <summary>
        /// Another independent double for hydraulic index 0. A write equal to the stored value is
        /// dropped before SetValue.
        /// </summary>
        public double HydraulicFricPush0
        {
            get { return _hydraulicFricPush0; }
            set
            {
                if (value.Equals(_hydraulicFricPush0))
                    return;
                SetValue(ref _hydraulicFricPush0, value, () => HydraulicFricPush0);
            }
        }

        public double HydraulicFricPush1
        {
            get { return _hydraulicFricPush1; }
            set
            {
                if (value.Equals(_hydraulicFricPush1))
                    return;
                SetValue(ref _hydraulicFricPush1, value, () => HydraulicFricPush1);
            }
        }

        public double HydraulicFricPush2
        {
            get { return _hydraulicFricPush2; }
            set
            {
                if (value.Equals(_hydraulicFricPush2))
                    return;
                SetValue(ref _hydraulicFricPush2, value, () => HydraulicFricPush2);
            }
        }

        /// <summary>
        /// The Min and Max values for index 0 live in separate objects. Nothing here checks that
        /// the Min expression does not exceed the Max one, so any ordering between them is not
        /// enforced by these accessors.
        /// </summary>
        public string HydraulicLPushupMin0Expression
        {
            get { return HydraulicLPushupMin0.Expression; }
            set { HydraulicLPushupMin0.Expression = value; }
        }

        public string HydraulicLPushupMin1Expression
        {
            get { return HydraulicLPushupMin1.Expression; }
            set { HydraulicLPushupMin1.Expression = value; }
        }

        public string HydraulicLPushupMin2Expression
        {
            get { return HydraulicLPushupMin2.Expression; }
            set { HydraulicLPushupMin2.Expression = value; }
        }

        /// <summary>
        /// Upper counterpart of HydraulicLPushupMin0Expression, forwarding to HydraulicLPushupMax0
        /// without any comparison against the Min value.
        /// </summary>
        public string HydraulicLPushupMax0Expression
        {
            get { return HydraulicLPushupMax0.Expression; }
            set { HydraulicLPushupMax0.Expression = value; }
        }

        public string HydraulicLPushupMax1Expression
        {
            get { return HydraulicLPushupMax1.Expression; }
            set { HydraulicLPushupMax1.Expression = value; }
        }

        public string HydraulicLPushupMax2Expression
        {
            get { return HydraulicLPushupMax2.Expression; }
            set { HydraulicLPushupMax2.Expression = value; }
        }

        /// <summary>
        /// Forwards to HydraulicStep0.Expression. It is stored as text in that object, so no
        /// numeric range is applied at this layer.
        /// </summary>
        public string HydraulicStep0Expression
        {
            get { return HydraulicStep0.Expression; }
            set { HydraulicStep0.Expression = value; }
        }

        public string HydraulicStep1Expression
        {
            get { return HydraulicStep1.Expression; }
            set { HydraulicStep1.Expression = value; }
        }

        public string HydraulicStep2Expression
        {
            get { return HydraulicStep2.Expression; }
            set { HydraulicStep2.Expression = value; }
        }

        /// <summary>
        /// The Gudgeon group repeats the Coupling layout of doubles, yield texts, option texts and
        /// integer tags, with the same setter guards.
        /// </summary>
        public double GudgeonF10
        {
            get { return _gudgeonF10; }
            set
            {
                if (value.Equals(_gudgeonF10))
                    return;
                SetValue(ref _gudgeonF10, value, () => GudgeonF10);
            }
        }

        public double GudgeonF11
        {
            get { return _gudgeonF11; }
            set
            {
                if (value.Equals(_gudgeonF11))
                    return;
                SetValue(ref _gudgeonF11, value, () => GudgeonF11);
            }
        }

        public double GudgeonF12
        {
            get { return _gudgeonF12; }
            set
            {
                if (value.Equals(_gudgeonF12))
                    return;
                SetValue(ref _gudgeonF12, value, () => GudgeonF12);
            }
        }

        /// <summary>
        /// Gudgeon yield text at index 0. An equal string, or null over null, is ignored.
        /// </summary>
        public string GudgeonYield0
        {
            get { return _gudgeonYield0; }
            set
            {
                if (value == _gudgeonYield0)
                    return;
                SetValue(ref _gudgeonYield0, value, () => GudgeonYield0);
            }
        }

        public string GudgeonYield1
        {
            get { return _gudgeonYield1; }
            set
            {
                if (value == _gudgeonYield1)
                    return;
                SetValue(ref _gudgeonYield1, value, () => GudgeonYield1);
            }
        }

        public string GudgeonYield2
        {
            get { return _gudgeonYield2; }
            set
            {
                if (value == _gudgeonYield2)
                    return;
                SetValue(ref _gudgeonYield2, value, () => GudgeonYield2);
            }
        }

        public string GudgeonOption0
        {
            get { return _gudgeonOption0; }
            set
            {
                if (value == _gudgeonOption0)
                    return;
                SetValue(ref _gudgeonOption0, value, () => GudgeonOption0);
            }
        }

        public string GudgeonOption1
        {
            get { return _gudgeonOption1; }
            set
            {
                if (value == _gudgeonOption1)
                    return;
                SetValue(ref _gudgeonOption1, value, () => GudgeonOption1);
            }
        }

        public string GudgeonOption2
        {
            get { return _gudgeonOption2; }
            set
            {
                if (value == _gudgeonOption2)
                    return;
                SetValue(ref _gudgeonOption2, value, () => GudgeonOption2);
            }
        }

        /// <summary>
        /// Integer tag for Gudgeon index 0. int.Equals skips SetValue when the tag is unchanged.
        /// </summary>
        public int GudgeonOptionTag0
        {
            get { return _gudgeonOptionTag0; }
            set
            {
                if (value.Equals(_gudgeonOptionTag0))
                    return;
                SetValue(ref _gudgeonOptionTag0, value, () => GudgeonOptionTag0);
            }
        }

        public int GudgeonOptionTag1
        {
            get { return _gudgeonOptionTag1; }
            set
            {
                if (value.Equals(_gudgeonOptionTag1))
                    return;
                SetValue(ref _gudgeonOptionTag1, value, () => GudgeonOptionTag1);
            }
        }

        public int GudgeonOptionTag2
        {
            get { return _gudgeonOptionTag2; }
            set
            {
                if (value.Equals(_gudgeonOptionTag2))
                    return;
                SetValue(ref _gudgeonOptionTag2, value, () => GudgeonOptionTag2);
            }
        }

        /// <summary>
        /// Boolean flag for hydraulic index 0. bool.Equals skips the call when the flag is set to
        /// its current value, for example true over true, so only a real toggle reaches SetValue.
        /// </summary>
        public bool HydraulicOk2Print0
        {
            get { return _hydraulicOk2Print0; }
            set
            {
                if (value.Equals(_hydraulicOk2Print0))
                    return;
                SetValue(ref _hydraulicOk2Print0, value, () => HydraulicOk2Print0);
            }
        }

        public bool HydraulicOk2Print1
        {
            get { return _hydraulicOk2Print1; }
            set
            {
                if (value.Equals(_hydraulicOk2Print1))
                    return;
                SetValue(ref _hydraulicOk2Print1, value, () => HydraulicOk2Print1);
            }
        }

        public bool HydraulicOk2Print2
        {
            get { return _hydraulicOk2Print2; }
            set
            {
                if (value.Equals(_hydraulicOk2Print2))
                    return;
                SetValue(ref _hydraulicOk2Print2, value, () => HydraulicOk2Print2);
            }
        }

        /// <summary>
        /// Unlike the hydraulic flags, Flange and Coupling each have a single flag with no index
        /// suffix.
        /// </summary>
        public bool FlangeOk2Print
        {
            get { return _flangeOk2Print; }
            set
            {
                if (value.Equals(_flangeOk2Print))
                    return;
                SetValue(ref _flangeOk2Print, value, () => FlangeOk2Print);
            }
        }

        /// <summary>
        /// Single Coupling print flag, guarded the same way as FlangeOk2Print.
        /// </summary>
        public bool CouplingOk2Print
        {
            get { return _couplingOk2Print; }
            set
            {
                if (value.Equals(_couplingOk2Print))
                    return;
                SetValue(ref _couplingOk2Print, value, () => CouplingOk2Print);
            }
        }



        /// <summary>
        /// The Sps group starts with the same three doubles and yield texts as the Coupling and
        /// Gudgeon groups, but this file declares no Sps tags after its option strings.
        /// </summary>
        public double SpsF10
        {
            get { return _spsF10; }
            set
            {
                if (value.Equals(_spsF10))
                    return;
                SetValue(ref _spsF10, value, () => SpsF10);
            }
        }

        public double SpsF11
        {
            get { return _spsF11; }
            set
            {
                if (value.Equals(_spsF11))
                    return;
                SetValue(ref _spsF11, value, () => SpsF11);
            }
        }

        public double SpsF12
        {
            get { return _spsF12; }
            set
            {
                if (value.Equals(_spsF12))
                    return;
                SetValue(ref _spsF12, value, () => SpsF12);
            }
        }

        /// <summary>
        /// Sps yield text at index 0, using the same ordinal string guard as every other text
        /// property here.
        /// </summary>
        public string SpsYield0
        {
            get { return _spsYield0; }
            set
            {
                if (value == _spsYield0)
                    return;
                SetValue(ref _spsYield0, value, () => SpsYield0);
            }
        }

        public string SpsYield1
        {
            get { return _spsYield1; }
            set
            {
                if (value == _spsYield1)
                    return;
                SetValue(ref _spsYield1, value, () => SpsYield1);
            }
        }

        public string SpsYield2
        {
            get { return _spsYield2; }
            set
            {
                if (value == _spsYield2)
                    return;
                SetValue(ref _spsYield2, value, () => SpsYield2);
            }
        }

        /// <summary>
        /// Sps option text at index 0. It follows the same early return, so the same text assigned
        /// twice is forwarded to SetValue only the first time.
        /// </summary>
        public string SpsOption0
        {
            get { return _spsOption0; }
            set
            {
                if (value == _spsOption0)
                    return;
                SetValue(ref _spsOption0, value, () => SpsOption0);
            }
        }

        public string SpsOption1
        {
            get { return _spsOption1; }
            set
            {
                if (value == _spsOption1)
                    return;
                SetValue(ref _spsOption1, value, () => SpsOption1);
            }
        }

        public string SpsOption2
        {
            get { return _spsOption2; }
            set
            {
                // Last guard in the file. Like every field-backed setter above, it keeps SetValue
                // from running when the option text is unchanged.
                if (value == _spsOption2)
                    return;
                SetValue(ref _spsOption2, value, () => SpsOption2);
            }
        }
        #endregion
    }
}
