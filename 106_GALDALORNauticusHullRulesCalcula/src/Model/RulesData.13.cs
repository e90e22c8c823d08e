/*
 * Holds one block of the rules model's inputs and results as change-tracked properties on the
 * partial RulesData class. Each value property reads a private backing field. Its setter returns
 * early when the new value Equals the stored one. Otherwise it hands the field by reference, the
 * value and a lambda naming the property to the inherited SetValue. The string Expression
 * properties instead forward to the Expression of the members mHeightDeck, mLength and mLsPillar,
 * and keep no state of their own. When the class goes through XmlSerializer, properties marked
 * XmlIgnore are skipped and the other public read/write properties are written and read back.
 */
using System;
using System.Xml.Serialization;
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Commons.Plugin.Service.Model;
using System.Linq.Expressions;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model
{
    /// <summary>
    /// Class RulesData.
    /// </summary>
    public partial class RulesData : GenericDataBaseModel
    {
        #region Properties

        /// <summary>
        /// Reads and writes mHeightDeck.Expression directly, with no backing field, no equality
        /// check and no SetValue call. This property raises nothing itself, and mHeightDeck must be
        /// non-null before either accessor runs, or a NullReferenceException is thrown.
        /// </summary>
        public string mHeightDeckExpression
        {
            get { return mHeightDeck.Expression; }
            set
            {
                // Null or empty strings are passed through to mHeightDeck.Expression without any
                // check here.
                mHeightDeck.Expression = value;
            }
        }
        /// <summary>
        /// Unlike the Expression properties, this one owns its state in _isLongitudinalStiffened
        /// and routes every real change through SetValue.
        /// </summary>
        public bool mIsLongitudinalStiffened
        {
            get { return _isLongitudinalStiffened; }
            set
            {
                // bool.Equals compares values, so assigning the value already held returns before
                // SetValue and the field is left untouched.
                if (value.Equals(_isLongitudinalStiffened))
                {
                    return;
                }
                // The field goes by ref so SetValue can store the value itself. The lambda
                // identifies this property without a hard-coded name string, so a rename keeps the
                // two in step.
                SetValue<bool>(ref _isLongitudinalStiffened, value, () => mIsLongitudinalStiffened);
            }
        }
        /// <summary>
        /// Same pattern as mIsLongitudinalStiffened, with its own field; neither flag is checked
        /// against the other here.
        /// </summary>
        public bool mIsShellOrStrengthDeck
        {
            get { return _isShellOrStrengthDeck; }
            set
            {
                if (value.Equals(_isShellOrStrengthDeck))
                {
                    return;
                }
                SetValue<bool>(ref _isShellOrStrengthDeck, value, () => mIsShellOrStrengthDeck);
            }
        }


        /// <summary>
        /// double.Equals differs from == at two edges. NaN counts as equal to NaN, so writing NaN
        /// over a stored NaN returns early. 0.0 and -0.0 count as equal, so switching the sign of a
        /// stored zero is dropped.
        /// </summary>
        public double mIy
        {
            get { return _iy; }
            set
            {
                if (value.Equals(_iy))
                {
                    return;
                }
                // SetValue is reached only when the value really differs. Repeated identical
                // assignments therefore cost nothing past the comparison.
                SetValue<double>(ref _iy, value, () => mIy);
            }
        }
        /// <summary>
        /// Independent of mIy; each has its own field and is set separately.
        /// </summary>
        public double mIz
        {
            get { return _iz; }
            set
            {
                if (value.Equals(_iz))
                {
                    return;
                }
                SetValue<double>(ref _iz, value, () => mIz);
            }
        }

        /// <summary>
        /// XmlIgnore keeps mKappaPillar out of XML in both directions. After a round trip it is not
        /// restored from the document and holds whatever its field has at that point.
        /// </summary>
        [XmlIgnore]
        public double mKappaPillar
        {
            get { return _kappaPillar; }
            set
            {
                if (value.Equals(_kappaPillar))
                {
                    return;
                }
                SetValue<double>(ref _kappaPillar, value, () => mKappaPillar);
            }
        }

        /// <summary>
        /// Backed by _iksp, whose name differs from the property's; searches for the field must use
        /// that spelling.
        /// </summary>
        public double mKsp
        {
            get { return _iksp; }
            set
            {
                if (value.Equals(_iksp))
                {
                    return;
                }
                // The lambda names mKsp, not the field, so whatever SetValue does with it refers
                // to the public property name.
                SetValue<double>(ref _iksp, value, () => mKsp);
            }
        }
        /// <summary>
        /// Backed by _iksPillar; like mKsp, the field name carries an extra leading letter.
        /// </summary>
        public double mKsPillar
        {
            get { return _iksPillar; }
            set
            {
                if (value.Equals(_iksPillar))
                {
                    return;
                }
                SetValue<double>(ref _iksPillar, value, () => mKsPillar);
            }
        }

        /// <summary>
        /// mLambda and mLambda0 keep separate fields, and neither setter reads or updates the
        /// other.
        /// </summary>
        [XmlIgnore]
        public double mLambda
        {
            get { return _lambda; }
            set
            {
                if (value.Equals(_lambda))
                {
                    return;
                }
                SetValue<double>(ref _lambda, value, () => mLambda);
            }
        }

        [XmlIgnore]
        public double mLambda0
        {
            get { return _lambda0; }
            set
            {
                if (value.Equals(_lambda0))
                {
                    return;
                }
                SetValue<double>(ref _lambda0, value, () => mLambda0);
            }
        }

        /// <summary>
        /// Forwards to mLength.Expression in the same way mHeightDeckExpression forwards to
        /// mHeightDeck. mLength must exist before this is read or written.
        /// </summary>
        public string mLengthExpression
        {
            get { return mLength.Expression; }
            set
            {
                mLength.Expression = value;
            }
        }
        /// <summary>
        /// Forwards to mLsPillar.Expression; a null mLsPillar makes both get and set throw.
        /// </summary>
        public string mLsPillarExpression
        {
            get { return mLsPillar.Expression; }
            set
            {
                mLsPillar.Expression = value;
            }
        }
        /// <summary>
        /// mMa2 (field _ma2) and mMA (field _ma) are distinct values despite their similar names.
        /// </summary>
        [XmlIgnore]
        public double mMa2
        {
            get { return _ma2; }
            set
            {
                if (value.Equals(_ma2))
                {
                    return;
                }
                SetValue<double>(ref _ma2, value, () => mMa2);
            }
        }
        /// <summary>
        /// Marked XmlIgnore, unlike mMB below, so only one of the two is kept when the object is
        /// serialized.
        /// </summary>
        [XmlIgnore]
        public double mMA
        {
            get { return _ma; }
            set
            {
                if (value.Equals(_ma))
                {
                    return;
                }
                SetValue<double>(ref _ma, value, () => mMA);
            }
        }
        /// <summary>
        /// Has no XmlIgnore, so its value is written out and read back with the object.
        /// </summary>
        public double mMaxTakeOffWeight
        {
            get { return _maxtakeoffweight; }
            set
            {
                if (value.Equals(_maxtakeoffweight))
                {
                    return;
                }
                SetValue<double>(ref _maxtakeoffweight, value, () => mMaxTakeOffWeight);
            }
        }
        /// <summary>
        /// Serialized, in contrast to mMA above, mMbMax and mMbPillar below.
        /// </summary>
        public double mMB
        {
            get { return _mb; }
            set
            {
                if (value.Equals(_mb))
                {
                    return;
                }
                SetValue<double>(ref _mb, value, () => mMB);
            }
        }
        /// <summary>
        /// Ignored by XmlSerializer; a value set here is not persisted in XML.
        /// </summary>
        [XmlIgnore]
        public double mMbMax
        {
            get { return _mbmax; }
            set
            {
                if (value.Equals(_mbmax))
                {
                    return;
                }
                SetValue<double>(ref _mbmax, value, () => mMbMax);
            }
        }
        [XmlIgnore]
        public double mMbPillar
        {
            get { return _mbPillar; }
            set
            {
                if (value.Equals(_mbPillar))
                {
                    return;
                }
                SetValue<double>(ref _mbPillar, value, () => mMbPillar);
            }
        }
        /// <summary>
        /// mMmax has its own field and is not derived in this setter from any other property.
        /// </summary>
        [XmlIgnore]
        public double mMmax
        {
            get { return _mmax; }
            set
            {
                if (value.Equals(_mmax))
                {
                    return;
                }
                SetValue<double>(ref _mmax, value, () => mMmax);
            }
        }
        /// <summary>
        /// mMSWfmax, mMSWfmin, mMSWmax and mMSWmin are all serialized, and each keeps its own
        /// field. No setter here checks that a min value stays at or below its max.
        /// </summary>
        public double mMSWfmax
        {
            get { return _mswfmax; }
            set
            {
                if (value.Equals(_mswfmax))
                {
                    return;
                }
                SetValue<double>(ref _mswfmax, value, () => mMSWfmax);
            }
        }
        /// <summary>
        /// Any double is accepted, including negatives and NaN; only the Equals check filters
        /// assignments.
        /// </summary>
        public double mMSWfmin
        {
            get { return _mswfmin; }
            set
            {
                if (value.Equals(_mswfmin))
                {
                    return;
                }
                SetValue<double>(ref _mswfmin, value, () => mMSWfmin);
            }
        }
        public double mMSWmax
        {
            get { return _mswmax; }
            set
            {
                if (value.Equals(_mswmax))
                {
                    return;
                }
                SetValue<double>(ref _mswmax, value, () => mMSWmax);
            }
        }
        public double mMSWmin
        {
            get { return _mswmin; }
            set
            {
                if (value.Equals(_mswmin))
                {
                    return;
                }
                SetValue<double>(ref _mswmin, value, () => mMSWmin);
            }
        }
        /// <summary>
        /// The eight mMT and mMWV properties that follow are all XmlIgnore. Their values live only
        /// in memory, each in its own field.
        /// </summary>
        [XmlIgnore]
        public double mMTfhog
        {
            get { return _mtfhog; }
            set
            {
                if (value.Equals(_mtfhog))
                {
                    return;
                }
                SetValue<double>(ref _mtfhog, value, () => mMTfhog);
            }
        }
        [XmlIgnore]
        public double mMTfsag
        {
            get { return _mtfsag; }
            set
            {
                if (value.Equals(_mtfsag))
                {
                    return;
                }
                SetValue<double>(ref _mtfsag, value, () => mMTfsag);
            }
        }
        /// <summary>
        /// Independent of mMTfhog and mMTfsag; setting one leaves the others unchanged.
        /// </summary>
        [XmlIgnore]
        public double mMThog
        {
            get { return _mthog; }
            set
            {
                if (value.Equals(_mthog))
                {
                    return;
                }
                SetValue<double>(ref _mthog, value, () => mMThog);
            }
        }
        [XmlIgnore]
        public double mMTsag
        {
            get { return _mtsag; }
            set
            {
                if (value.Equals(_mtsag))
                {
                    return;
                }
                SetValue<double>(ref _mtsag, value, () => mMTsag);
            }
        }
        /// <summary>
        /// mMWH is likewise excluded from XML and stored in _mwh.
        /// </summary>
        [XmlIgnore]
        public double mMWH
        {
            get { return _mwh; }
            set
            {
                if (value.Equals(_mwh))
                {
                    return;
                }
                SetValue<double>(ref _mwh, value, () => mMWH);
            }
        }
        [XmlIgnore]
        public double mMWVfhog
        {
            get { return _mwvfhog; }
            set
            {
                if (value.Equals(_mwvfhog))
                {
                    return;
                }
                SetValue<double>(ref _mwvfhog, value, () => mMWVfhog);
            }
        }
        [XmlIgnore]
        public double mMWVfsag
        {
            get { return _mwvfsag; }
            set
            {
                if (value.Equals(_mwvfsag))
                {
                    return;
                }
                SetValue<double>(ref _mwvfsag, value, () => mMWVfsag);
            }
        }
        /// <summary>
        /// mMWVhog and mMWVsag mirror the f-prefixed pair above but use separate fields.
        /// </summary>
        [XmlIgnore]
        public double mMWVhog
        {
            get { return _mwvhog; }
            set
            {
                if (value.Equals(_mwvhog))
                {
                    return;
                }
                SetValue<double>(ref _mwvhog, value, () => mMWVhog);
            }
        }
        [XmlIgnore]
        public double mMWVsag
        {
            get { return _mwvsag; }
            set
            {
                if (value.Equals(_mwvsag))
                {
                    return;
                }
                SetValue<double>(ref _mwvsag, value, () => mMWVsag);
            }
        }
        /// <summary>
        /// mN1 through mN4 are serialized doubles, each with its own field and the same equality
        /// guard.
        /// </summary>
        public double mN1
        {
            get { return _n1; }
            set
            {
                if (value.Equals(_n1))
                {
                    return;
                }
                SetValue<double>(ref _n1, value, () => mN1);
            }
        }
        public double mN2
        {
            get { return _n2; }
            set
            {
                if (value.Equals(_n2))
                {
                    return;
                }
                SetValue<double>(ref _n2, value, () => mN2);
            }
        }
        public double mN3
        {
            get { return _n3; }
            set
            {
                if (value.Equals(_n3))
                {
                    return;
                }
                SetValue<double>(ref _n3, value, () => mN3);
            }
        }
        public double mN4
        {
            get { return _n4; }
            set
            {
                if (value.Equals(_n4))
                {
                    return;
                }
                SetValue<double>(ref _n4, value, () => mN4);
            }
        }
        /// <summary>
        /// The one int property in this block. int.Equals is exact, so any different count reaches
        /// SetValue, and zero or negative counts are stored as given.
        /// </summary>
        public int mNWheels
        {
            get { return _nwheels; }
            set
            {
                if (value.Equals(_nwheels))
                {
                    return;
                }
                // The type argument is int here to match _nwheels; the other value setters pass
                // double.
                SetValue<int>(ref _nwheels, value, () => mNWheels);
            }
        }
        /// <summary>
        /// The pressure-style values from mPAaw through mPDa are all XmlIgnore and are not kept
        /// across serialization.
        /// </summary>
        [XmlIgnore]
        public double mPAaw
        {
            get { return _pAaw; }
            set
            {
                if (value.Equals(_pAaw))
                {
                    return;
                }
                SetValue<double>(ref _pAaw, value, () => mPAaw);
            }
        }
        [XmlIgnore]
        public double mPAfw
        {
            get { return _pAfw; }
            set
            {
                if (value.Equals(_pAfw))
                {
                    return;
                }
                SetValue<double>(ref _pAfw, value, () => mPAfw);
            }
        }
        [XmlIgnore]
        public double mPAsw
        {
            get { return _pAsw; }
            set
            {
                if (value.Equals(_pAsw))
                {
                    return;
                }
                SetValue<double>(ref _pAsw, value, () => mPAsw);
            }
        }
        [XmlIgnore]
        public double mPBH
        {
            get { return _pBH; }
            set
            {
                if (value.Equals(_pBH))
                {
                    return;
                }
                SetValue<double>(ref _pBH, value, () => mPBH);
            }
        }
        [XmlIgnore]
        public double mPBK
        {
            get { return _pBK; }
            set
            {
                if (value.Equals(_pBK))
                {
                    return;
                }
                SetValue<double>(ref _pBK, value, () => mPBK);
            }
        }
        /// <summary>
        /// mPC has its own field _pC and is set independently of mPD and mPDa.
        /// </summary>
        [XmlIgnore]
        public double mPC
        {
            get { return _pC; }
            set
            {
                if (value.Equals(_pC))
                {
                    return;
                }
                SetValue<double>(ref _pC, value, () => mPC);
            }
        }
        [XmlIgnore]
        public double mPD
        {
            get { return _pD; }
            set
            {
                if (value.Equals(_pD))
                {
                    return;
                }
                SetValue<double>(ref _pD, value, () => mPD);
            }
        }
        [XmlIgnore]
        public double mPDa
        {
            get { return _pDa; }
            set
            {
                if (value.Equals(_pDa))
                {
                    return;
                }
                SetValue<double>(ref _pDa, value, () => mPDa);
            }
        }
        /// <summary>
        /// mPDesign has no XmlIgnore, so it is persisted, unlike the ignored neighbours before it.
        /// </summary>
        public double mPDesign
        {
            get { return _pDesign; }
            set
            {
                if (value.Equals(_pDesign))
                {
                    return;
                }
                SetValue<double>(ref _pDesign, value, () => mPDesign);
            }
        }
        /// <summary>
        /// The three mPDstat properties keep three separate fields. These setters never copy a
        /// value from one to another.
        /// </summary>
        public double mPDstat
        {
            get { return _pDstat; }
            set
            {
                // The test reads _pDstat_in, not _pDstat, so it depends on the last input given
                // here alone. For example, with _pDstat_in at 5, assigning 5 returns early
                // whatever _pDstat holds. Assigning 6 passes 6 to SetValue, then records 6 in
                // _pDstat_in.
                if (value.Equals(_pDstat_in))
                {
                    return;
                }
                // SetValue stores into _pDstat, the field the getter returns, while the early-exit
                // test uses _pDstat_in.
                SetValue<double>(ref _pDstat, value, () => mPDstat);
                // Recorded after SetValue, so the next call compares against this input. If
                // SetValue throws, _pDstat_in keeps its previous value and the same input will be
                // retried.
                _pDstat_in = value;
            }
        }

        /// <summary>
        /// Serialized, with its own field _pDstat_result; assigning mPDstat does not change it
        /// here.
        /// </summary>
        public double mPDstat_Result
        {
            get { return _pDstat_result; }
            set
            {
                if (value.Equals(_pDstat_result))
                {
                    return;
                }
                SetValue<double>(ref _pDstat_result, value, () => mPDstat_Result);
            }
        }
        /// <summary>
        /// Also serialized and stored apart in _pDstat_usedforcalculation with a plain equality
        /// guard on that field.
        /// </summary>
        public double mPDstat_UsedForCalculation
        {
            get { return _pDstat_usedforcalculation; }
            set
            {
                if (value.Equals(_pDstat_usedforcalculation))
                {
                    return;
                }
                SetValue<double>(ref _pDstat_usedforcalculation, value, () => mPDstat_UsedForCalculation);
            }
        }

        /// <summary>
        /// XmlIgnore, so unlike the three mPDstat properties above it is not persisted.
        /// </summary>
        [XmlIgnore]
        public double mPDdyn
        {
            get { return _pDdyn; }
            set
            {
                if (value.Equals(_pDdyn))
                {
                    return;
                }
                SetValue<double>(ref _pDdyn, value, () => mPDdyn);
            }
        }

        /// <summary>
        /// Kept only in memory in _phiPillar, like mKappaPillar and mMbPillar.
        /// </summary>
        [XmlIgnore]
        public double mPhiPillar
        {
            get { return _phiPillar; }
            set
            {
                if (value.Equals(_phiPillar))
                {
                    return;
                }
                SetValue<double>(ref _phiPillar, value, () => mPhiPillar);
            }
        }
        /// <summary>
        /// mPin is serialized and guarded against equal assignments like the other doubles.
        /// </summary>
        public double mPin
        {
            get { return _pin; }
            set
            {
                if (value.Equals(_pin))
                {
                    return;
                }
                SetValue<double>(ref _pin, value, () => mPin);
            }
        }
        /// <summary>
        /// mPL is excluded from XML and stored in _pL.
        /// </summary>
        [XmlIgnore]
        public double mPL
        {
            get { return _pL; }
            set
            {
                if (value.Equals(_pL))
                {
                    return;
                }
                SetValue<double>(ref _pL, value, () => mPL);
            }
        }
        /// <summary>
        /// mPlateField has no XmlIgnore, so it is written and read back with the object.
        /// </summary>
        public double mPlateField
        {
            get { return _plateField; }
            set
            {
                if (value.Equals(_plateField))
                {
                    return;
                }
                SetValue<double>(ref _plateField, value, () => mPlateField);
            }
        }
        /// <summary>
        /// mPNT is XmlIgnore and independent of mPWT and the mPT group.
        /// </summary>
        [XmlIgnore]
        public double mPNT
        {
            get { return _pNT; }
            set
            {
                if (value.Equals(_pNT))
                {
                    return;
                }
                SetValue<double>(ref _pNT, value, () => mPNT);
            }
        }
        /// <summary>
        /// mPS, mPSstat and mPSdyn are three independent fields. Nothing here derives mPS from the
        /// other two.
        /// </summary>
        [XmlIgnore]
        public double mPS
        {
            get { return _ps; }
            set
            {
                if (value.Equals(_ps))
                {
                    return;
                }
                SetValue<double>(ref _ps, value, () => mPS);
            }
        }
        [XmlIgnore]
        public double mPSstat
        {
            get { return _psstat; }
            set
            {
                if (value.Equals(_psstat))
                {
                    return;
                }
                SetValue<double>(ref _psstat, value, () => mPSstat);
            }
        }
        [XmlIgnore]
        public double mPSdyn
        {
            get { return _psdyn; }
            set
            {
                if (value.Equals(_psdyn))
                {
                    return;
                }
                SetValue<double>(ref _psdyn, value, () => mPSdyn);
            }
        }
        /// <summary>
        /// mPT, the mPT1heel and mPT1up families, mPT2stat and the mPT3 family are all XmlIgnore,
        /// each with its own field.
        /// </summary>
        [XmlIgnore]
        public double mPT
        {
            get { return _pt; }
            set
            {
                if (value.Equals(_pt))
                {
                    return;
                }
                SetValue<double>(ref _pt, value, () => mPT);
            }
        }
        /// <summary>
        /// mPT1heel is stored on its own and is not recomputed here when mPT1heelstat or
        /// mPT1heeldyn changes.
        /// </summary>
        [XmlIgnore]
        public double mPT1heel
        {
            get { return _pt1heel; }
            set
            {
                if (value.Equals(_pt1heel))
                {
                    return;
                }
                SetValue<double>(ref _pt1heel, value, () => mPT1heel);
            }
        }
        [XmlIgnore]
        public double mPT1heelstat
        {
            get { return _pt1heelstat; }
            set
            {
                if (value.Equals(_pt1heelstat))
                {
                    return;
                }
                SetValue<double>(ref _pt1heelstat, value, () => mPT1heelstat);
            }
        }
        [XmlIgnore]
        public double mPT1heeldyn
        {
            get { return _pt1heeldyn; }
            set
            {
                if (value.Equals(_pt1heeldyn))
                {
                    return;
                }
                SetValue<double>(ref _pt1heeldyn, value, () => mPT1heeldyn);
            }
        }
        /// <summary>
        /// The up family mirrors the heel family with separate fields, so assigning one never
        /// alters its counterpart.
        /// </summary>
        [XmlIgnore]
        public double mPT1up
        {
            get { return _pt1up; }
            set
            {
                if (value.Equals(_pt1up))
                {
                    return;
                }
                SetValue<double>(ref _pt1up, value, () => mPT1up);
            }
        }
        [XmlIgnore]
        public double mPT1upstat
        {
            get { return _pt1upstat; }
            set
            {
                if (value.Equals(_pt1upstat))
                {
                    return;
                }
                SetValue<double>(ref _pt1upstat, value, () => mPT1upstat);
            }
        }
        [XmlIgnore]
        public double mPT1updyn
        {
            get { return _pt1updyn; }
            set
            {
                if (value.Equals(_pt1updyn))
                {
                    return;
                }
                SetValue<double>(ref _pt1updyn, value, () => mPT1updyn);
            }
        }
        /// <summary>
        /// Only a stat value exists for PT2 in this block, stored in _pt2stat.
        /// </summary>
        [XmlIgnore]
        public double mPT2stat
        {
            get { return _pt2stat; }
            set
            {
                if (value.Equals(_pt2stat))
                {
                    return;
                }
                SetValue<double>(ref _pt2stat, value, () => mPT2stat);
            }
        }
        /// <summary>
        /// mPT3 is held apart from mPT3stat and mPT3dyn in the same way as mPS.
        /// </summary>
        [XmlIgnore]
        public double mPT3
        {
            get { return _pt3; }
            set
            {
                if (value.Equals(_pt3))
                {
                    return;
                }
                SetValue<double>(ref _pt3, value, () => mPT3);
            }
        }
        [XmlIgnore]
        public double mPT3stat
        {
            get { return _pt3stat; }
            set
            {
                if (value.Equals(_pt3stat))
                {
                    return;
                }
                SetValue<double>(ref _pt3stat, value, () => mPT3stat);
            }
        }
        [XmlIgnore]
        public double mPT3dyn
        {
            get { return _pt3dyn; }
            set
            {
                if (value.Equals(_pt3dyn))
                {
                    return;
                }
                SetValue<double>(ref _pt3dyn, value, () => mPT3dyn);
            }
        }
        /// <summary>
        /// mPtyre is serialized, in contrast to the XmlIgnore pressure values around it.
        /// </summary>
        public double mPtyre
        {
            get { return _ptyre; }
            set
            {
                if (value.Equals(_ptyre))
                {
                    return;
                }
                SetValue<double>(ref _ptyre, value, () => mPtyre);
            }
        }
        /// <summary>
        /// mPWT, mPWTstat and mPWTdyn are XmlIgnore and kept in separate fields.
        /// </summary>
        [XmlIgnore]
        public double mPWT
        {
            get { return _pWT; }
            set
            {
                if (value.Equals(_pWT))
                {
                    return;
                }
                SetValue<double>(ref _pWT, value, () => mPWT);
            }
        }
        [XmlIgnore]
        public double mPWTstat
        {
            get { return _pWTstat; }
            set
            {
                if (value.Equals(_pWTstat))
                {
                    return;
                }
                SetValue<double>(ref _pWTstat, value, () => mPWTstat);
            }
        }
        [XmlIgnore]
        public double mPWTdyn
        {
            get { return _pWTdyn; }
            set
            {
                if (value.Equals(_pWTdyn))
                {
                    return;
                }
                SetValue<double>(ref _pWTdyn, value, () => mPWTdyn);
            }
        }
        /// <summary>
        /// mQ is serialized and guarded by double.Equals like the other values.
        /// </summary>
        public double mQ
        {
            get { return _q; }
            set
            {
                if (value.Equals(_q))
                {
                    return;
                }
                SetValue<double>(ref _q, value, () => mQ);
            }
        }
        /// <summary>
        /// The six QSW properties that follow are all serialized, each with its own field. The pos
        /// and neg values are not compared or combined in these setters.
        /// </summary>
        public double mQSWfposMN
        {
            get { return _qswfposMN; }
            set
            {
                if (value.Equals(_qswfposMN))
                {
                    return;
                }
                SetValue<double>(ref _qswfposMN, value, () => mQSWfposMN);
            }
        }
        public double mQSWfnegMN
        {
            get { return _qswfnegMN; }
            set
            {
                if (value.Equals(_qswfnegMN))
                {
                    return;
                }
                SetValue<double>(ref _qswfnegMN, value, () => mQSWfnegMN);
            }
        }
        /// <summary>
        /// mQSWfMN is stored independently of mQSWfposMN and mQSWfnegMN.
        /// </summary>
        public double mQSWfMN
        {
            get { return _qswfMN; }
            set
            {
                if (value.Equals(_qswfMN))
                {
                    return;
                }
                SetValue<double>(ref _qswfMN, value, () => mQSWfMN);
            }
        }
        public double mQSWMN
        {
            get { return _qswMN; }
            set
            {
                if (value.Equals(_qswMN))
                {
                    return;
                }
                SetValue<double>(ref _qswMN, value, () => mQSWMN);
            }
        }
        public double mQSWposMN
        {
            get { return _qswposMN; }
            set
            {
                if (value.Equals(_qswposMN))
                {
                    return;
                }
                SetValue<double>(ref _qswposMN, value, () => mQSWposMN);
            }
        }
        /// <summary>
        /// Same behaviour as the other QSW properties despite the multi-line getter.
        /// </summary>
        public double mQSWnegMN
        {
            get
            {
                return _qswnegMN;
            }
            set
            {
                if (value.Equals(_qswnegMN))
                {
                    return;
                }
                SetValue<double>(ref _qswnegMN, value, () => mQSWnegMN);
            }
        }

        /// <summary>
        /// mQT closes the block as an XmlIgnore value held in _qt, so it is not persisted.
        /// </summary>
        [XmlIgnore]
        public double mQT
        {
            get { return _qt; }
            set
            {
                if (value.Equals(_qt))
                {
                    return;
                }
                SetValue<double>(ref _qt, value, () => mQT);
            }
        }
        #endregion
    }
}
