/*
 * Defines part of a change-tracked data model: numeric, flag, text-expression and integer-coded
 * selector values. Most properties keep a private backing field. Their setter returns early when
 * the new value equals the stored one; otherwise it passes the field, the value and a lambda
 * naming the property to SetValue from GenericDataBaseModel. The expression properties instead
 * read and write the Expression of a member object. The read-only enum views and Is flags are
 * computed from the same integer fields, so they never hold state of their own. Properties without
 * XmlIgnore are picked up by XmlSerializer; the rest live only in memory.
 */
using System;
using System.Xml.Serialization;
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model
{
    public partial class RulesData : GenericDataBaseModel
    {

        /// <summary>
        /// Has no field of its own: reading and writing go straight to mYPos.Expression. mYPos must
        /// be assigned before either accessor runs. There is no equality guard, so every assignment
        /// is forwarded even when the text is unchanged. Without XmlIgnore, XmlSerializer writes
        /// and reads this string with the rest of the object.
        /// </summary>
        public string mYPosExpression
        {
            get { return mYPos.Expression; }
            set { mYPos.Expression = value; }
        }
        /// <summary>
        /// Same pass-through as mYPosExpression, but on mZPos. It is also persisted, because it is
        /// not marked XmlIgnore.
        /// </summary>
        public string mZPosExpression
        {
            get { return mZPos.Expression; }
            set { mZPos.Expression = value; }
        }
        /// <summary>
        /// Shows the setter pattern used throughout this class. The Equals guard skips SetValue
        /// when nothing changes. Because double.Equals treats NaN as equal to NaN, assigning NaN
        /// over NaN returns early. 0.0 and -0.0 also compare equal, so switching only the sign of
        /// zero is ignored and the stored sign stays as it was.
        /// </summary>
        public double mMSWhog
        {
            get
            {
                return _mMSWhog;
            }
            set
            {
                if (value.Equals(_mMSWhog))
                {
                    return;
                }
                SetValue(ref _mMSWhog, value, () => mMSWhog);
            }
        }

        /// <summary>
        /// Persisted companion of mMSWhog, using the same guard-then-SetValue setter.
        /// </summary>
        public double mMSWsag
        {
            get
            {
                return _mMSWsag;
            }
            set
            {
                if (value.Equals(_mMSWsag))
                {
                    return;
                }
                SetValue(ref _mMSWsag, value, () => mMSWsag);
            }
        }

        /// <summary>
        /// Persisted, with the same guard; mQSWneg below is its counterpart and is stored in a
        /// separate field.
        /// </summary>
        public double mQSWpos
        {
            get
            {
                return _mQSWpos;
            }
            set
            {
                if (value.Equals(_mQSWpos))
                {
                    return;
                }
                SetValue(ref _mQSWpos, value, () => mQSWpos);
            }
        }
        /// <summary>
        /// Independent of mQSWpos. Nothing here keeps the two consistent or forces a sign, so a
        /// negative or positive value is stored exactly as given.
        /// </summary>
        public double mQSWneg
        {
            get
            {
                return _mQSWneg;
            }
            set
            {
                if (value.Equals(_mQSWneg))
                {
                    return;
                }
                SetValue(ref _mQSWneg, value, () => mQSWneg);
            }
        }

        /// <summary>
        /// XmlIgnore keeps this out of XmlSerializer in both directions. After a document is loaded
        /// it does not come back from the file, so it has to be set again in code.
        /// </summary>
        [XmlIgnore]
        public double MWVS11Ahog
        {
            get
            {
                return _mwvs11ahog;
            }
            set
            {
                if (value.Equals(_mwvs11ahog))
                {
                    return;
                }
                SetValue(ref _mwvs11ahog, value, () => MWVS11Ahog);
            }
        }

        /// <summary>
        /// Not persisted, like MWVS11Ahog; it has its own field, so setting one does not touch the
        /// other.
        /// </summary>
        [XmlIgnore]
        public double MWVS11Asag
        {
            get
            {
                return _mwvs11asag;
            }
            set
            {
                if (value.Equals(_mwvs11asag))
                {
                    return;
                }
                SetValue(ref _mwvs11asag, value, () => MWVS11Asag);
            }
        }


        /// <summary>
        /// The backing field has the enum type itself, because SetValue takes it by ref with a
        /// StiffenerTypeEnum value. XmlSerializer writes enums by member name, so renaming a
        /// StiffenerTypeEnum member makes saved files that use the old name fail to load.
        /// </summary>
        public StiffenerTypeEnum mProfileType
        {
            get
            {
                return _profileType;
            }
            set
            {
                if (value.Equals(_profileType))
                {
                    return;
                }
                SetValue(ref _profileType, value, () => mProfileType);
            }
        }
        /// <summary>
        /// Read-only view of the same field as mProfileType. No cast is needed because the field is
        /// already a StiffenerTypeEnum. Changes have to be made through mProfileType.
        /// </summary>
        [XmlIgnore]
        public StiffenerTypeEnum ProfileTypeEnum
        {
            get
            {
                return _profileType;
            }
        }

        /// <summary>
        /// In-memory only (XmlIgnore), with the same guarded setter.
        /// </summary>
        [XmlIgnore]
        public double QWVS11Apos
        {
            get
            {
                return _qwvs11apos;
            }
            set
            {
                if (value.Equals(_qwvs11apos))
                {
                    return;
                }
                SetValue(ref _qwvs11apos, value, () => QWVS11Apos);
            }
        }

        /// <summary>
        /// Separate field from QWVS11Apos, also not persisted.
        /// </summary>
        [XmlIgnore]
        public double QWVS11Aneg
        {
            get
            {
                return _qwvs11aneg;
            }
            set
            {
                if (value.Equals(_qwvs11aneg))
                {
                    return;
                }
                SetValue(ref _qwvs11aneg, value, () => QWVS11Aneg);
            }
        }


        /// <summary>
        /// Persisted as a plain int. This part defines no enum view or range check for it, so any
        /// integer is stored.
        /// </summary>
        public int mSurfaceType
        {
            get
            {
                return _surfaceType;
            }
            set
            {
                if (value.Equals(_surfaceType))
                {
                    return;
                }
                SetValue(ref _surfaceType, value, () => mSurfaceType);
            }
        }
        /// <summary>
        /// Declared as double, not bool, so the guard compares it numerically. 1 and 1.0 are equal,
        /// but any other value is kept as a distinct number.
        /// </summary>
        public double mIsPillar
        {
            get
            {
                return _misPillar;
            }
            set
            {
                if (value.Equals(_misPillar))
                {
                    return;
                }
                SetValue(ref _misPillar, value, () => mIsPillar);
            }
        }
        /// <summary>
        /// Not persisted. Its value exists only while the object is in memory.
        /// </summary>
        [XmlIgnore]
        public double mIyhog
        {
            get
            {
                return _mIyhog;
            }
            set
            {
                if (value.Equals(_mIyhog))
                {
                    return;
                }
                SetValue(ref _mIyhog, value, () => mIyhog);
            }
        }
        /// <summary>
        /// Not persisted; it pairs with mIyhog but has its own field.
        /// </summary>
        [XmlIgnore]
        public double mIysag
        {
            get
            {
                return _mIysag;
            }
            set
            {
                if (value.Equals(_mIysag))
                {
                    return;
                }
                SetValue(ref _mIysag, value, () => mIysag);
            }
        }
        /// <summary>
        /// Persisted, like the other mS11A members in this run that lack XmlIgnore (mS11AIy,
        /// mS11Aqv, mS11Atoff).
        /// </summary>
        public double mS11AN
        {
            get
            {
                return _mS11AN;
            }
            set
            {
                if (value.Equals(_mS11AN))
                {
                    return;
                }
                SetValue(ref _mS11AN, value, () => mS11AN);
            }
        }
        /// <summary>
        /// Persisted double with the usual guard before SetValue.
        /// </summary>
        public double mS11AIy
        {
            get
            {
                return _mS11AIy;
            }
            set
            {
                if (value.Equals(_mS11AIy))
                {
                    return;
                }
                SetValue(ref _mS11AIy, value, () => mS11AIy);
            }
        }
        /// <summary>
        /// Persisted. Setting it does not update any other member of this part.
        /// </summary>
        public double mLoadCenterZ
        {
            get
            {
                return _mLoadCenterZ;
            }
            set
            {
                if (value.Equals(_mLoadCenterZ))
                {
                    return;
                }
                SetValue(ref _mLoadCenterZ, value, () => mLoadCenterZ);
            }
        }
        /// <summary>
        /// Persisted. No range or sign check is applied before the value is stored.
        /// </summary>
        public double mReH
        {
            get
            {
                return _mReH;
            }
            set
            {
                if (value.Equals(_mReH))
                {
                    return;
                }
                SetValue(ref _mReH, value, () => mReH);
            }
        }

        /// <summary>
        /// Persisted double; the guard returns early on an unchanged value.
        /// </summary>
        public double mS11Aqv
        {
            get
            {
                return _mS11Aqv;
            }
            set
            {
                if (value.Equals(_mS11Aqv))
                {
                    return;
                }
                SetValue(ref _mS11Aqv, value, () => mS11Aqv);
            }
        }
        /// <summary>
        /// Last persisted member of the mS11A run. The members from mS11ASighg down to
        /// mS11ATaupermneg are all XmlIgnore.
        /// </summary>
        public double mS11Atoff
        {
            get
            {
                return _mS11Atoff;
            }
            set
            {
                if (value.Equals(_mS11Atoff))
                {
                    return;
                }
                SetValue(ref _mS11Atoff, value, () => mS11Atoff);
            }
        }

        /// <summary>
        /// Starts a run of XmlIgnore mS11A values. None of them is written to or read from XML, so
        /// after loading they keep whatever the object had rather than saved values.
        /// </summary>
        [XmlIgnore]
        public double mS11ASighg
        {
            get
            {
                return _mS11ASighg;
            }
            set
            {
                if (value.Equals(_mS11ASighg))
                {
                    return;
                }
                SetValue(ref _mS11ASighg, value, () => mS11ASighg);
            }
        }

        /// <summary>
        /// Not persisted. It is independent of mS11ASighg even though the names overlap.
        /// </summary>
        [XmlIgnore]
        public double mS11ASighghog
        {
            get
            {
                return _mS11ASighghog;
            }
            set
            {
                if (value.Equals(_mS11ASighghog))
                {
                    return;
                }
                SetValue(ref _mS11ASighghog, value, () => mS11ASighghog);
            }
        }

        /// <summary>
        /// Not persisted; it has its own field, separate from the hog variant.
        /// </summary>
        [XmlIgnore]
        public double mS11ASighgsag
        {
            get
            {
                return _mS11ASighgsag;
            }
            set
            {
                if (value.Equals(_mS11ASighgsag))
                {
                    return;
                }
                SetValue(ref _mS11ASighgsag, value, () => mS11ASighgsag);
            }
        }

        /// <summary>
        /// Not persisted; it follows the same guarded setter.
        /// </summary>
        [XmlIgnore]
        public double mS11ASigeqhog
        {
            get
            {
                return _mS11ASigeqhog;
            }
            set
            {
                if (value.Equals(_mS11ASigeqhog))
                {
                    return;
                }
                SetValue(ref _mS11ASigeqhog, value, () => mS11ASigeqhog);
            }
        }

        /// <summary>
        /// Not persisted; it is the counterpart field of mS11ASigeqhog.
        /// </summary>
        [XmlIgnore]
        public double mS11ASigeqsag
        {
            get
            {
                return _mS11ASigeqsag;
            }
            set
            {
                if (value.Equals(_mS11ASigeqsag))
                {
                    return;
                }
                SetValue(ref _mS11ASigeqsag, value, () => mS11ASigeqsag);
            }
        }

        /// <summary>
        /// Not persisted. Nothing in this part compares it with the other mS11ASig values.
        /// </summary>
        [XmlIgnore]
        public double mS11ASigpermhog
        {
            get
            {
                return _mS11ASigpermhog;
            }
            set
            {
                if (value.Equals(_mS11ASigpermhog))
                {
                    return;
                }
                SetValue(ref _mS11ASigpermhog, value, () => mS11ASigpermhog);
            }
        }

        /// <summary>
        /// Not persisted; it follows the same guarded setter.
        /// </summary>
        [XmlIgnore]
        public double mS11ASigpermsag
        {
            get
            {
                return _mS11ASigpermsag;
            }
            set
            {
                if (value.Equals(_mS11ASigpermsag))
                {
                    return;
                }
                SetValue(ref _mS11ASigpermsag, value, () => mS11ASigpermsag);
            }
        }

        /// <summary>
        /// Not persisted. It is the first of the XmlIgnore mS11ATau values.
        /// </summary>
        [XmlIgnore]
        public double mS11ATauhg
        {
            get
            {
                return _mS11ATauhg;
            }
            set
            {
                if (value.Equals(_mS11ATauhg))
                {
                    return;
                }
                SetValue(ref _mS11ATauhg, value, () => mS11ATauhg);
            }
        }

        /// <summary>
        /// Not persisted; it is kept apart from mS11ATauhgneg.
        /// </summary>
        [XmlIgnore]
        public double mS11ATauhgpos
        {
            get
            {
                return _mS11ATauhgpos;
            }
            set
            {
                if (value.Equals(_mS11ATauhgpos))
                {
                    return;
                }
                SetValue(ref _mS11ATauhgpos, value, () => mS11ATauhgpos);
            }
        }

        /// <summary>
        /// Not persisted; no sign is enforced on the stored value.
        /// </summary>
        [XmlIgnore]
        public double mS11ATauhgneg
        {
            get
            {
                return _mS11ATauhgneg;
            }
            set
            {
                if (value.Equals(_mS11ATauhgneg))
                {
                    return;
                }
                SetValue(ref _mS11ATauhgneg, value, () => mS11ATauhgneg);
            }
        }

        /// <summary>
        /// Not persisted; it follows the same guarded setter.
        /// </summary>
        [XmlIgnore]
        public double mS11ATaueqpos
        {
            get
            {
                return _mS11ATaueqpos;
            }
            set
            {
                if (value.Equals(_mS11ATaueqpos))
                {
                    return;
                }
                SetValue(ref _mS11ATaueqpos, value, () => mS11ATaueqpos);
            }
        }

        /// <summary>
        /// Not persisted; it is the counterpart of mS11ATaueqpos.
        /// </summary>
        [XmlIgnore]
        public double mS11ATaueqneg
        {
            get
            {
                return _mS11ATaueqneg;
            }
            set
            {
                if (value.Equals(_mS11ATaueqneg))
                {
                    return;
                }
                SetValue(ref _mS11ATaueqneg, value, () => mS11ATaueqneg);
            }
        }

        /// <summary>
        /// Not persisted; it follows the same guarded setter.
        /// </summary>
        [XmlIgnore]
        public double mS11ATaupermpos
        {
            get
            {
                return _mS11ATaupermpos;
            }
            set
            {
                if (value.Equals(_mS11ATaupermpos))
                {
                    return;
                }
                SetValue(ref _mS11ATaupermpos, value, () => mS11ATaupermpos);
            }
        }

        /// <summary>
        /// Not persisted. It is the last mS11ATau member.
        /// </summary>
        [XmlIgnore]
        public double mS11ATaupermneg
        {
            get
            {
                return _mS11ATaupermneg;
            }
            set
            {
                if (value.Equals(_mS11ATaupermneg))
                {
                    return;
                }
                SetValue(ref _mS11ATaupermneg, value, () => mS11ATaupermneg);
            }
        }

        /// <summary>
        /// Bool version of the guarded setter. Equals on bool returns early when the flag is
        /// already in the requested state. It is not persisted.
        /// </summary>
        [XmlIgnore]
        public bool mCN_WIV
        {
            get
            {
                return _mCN_WIV;
            }
            set
            {
                if (value.Equals(_mCN_WIV))
                {
                    return;
                }
                SetValue(ref _mCN_WIV, value, () => mCN_WIV);
            }
        }
        /// <summary>
        /// Not persisted. Setting it does not change mCN_WIV or any other flag.
        /// </summary>
        [XmlIgnore]
        public bool mCN_HMONG
        {
            get
            {
                return _mCN_HMONG;
            }
            set
            {
                if (value.Equals(_mCN_HMONG))
                {
                    return;
                }
                SetValue(ref _mCN_HMONG, value, () => mCN_HMONG);
            }
        }


        /// <summary>
        /// Not persisted. Nothing here ties this flag to mWIV_GammaDU: toggling it leaves the
        /// number below untouched.
        /// </summary>
        [XmlIgnore]
        public bool mWIV_UseGammaDU
        {
            get
            {
                return _mWIV_UseGammaDU;
            }
            set
            {
                if (value.Equals(_mWIV_UseGammaDU))
                {
                    return;
                }
                SetValue(ref _mWIV_UseGammaDU, value, () => mWIV_UseGammaDU);
            }
        }

        /// <summary>
        /// Not persisted. It holds its value whatever mWIV_UseGammaDU is set to.
        /// </summary>
        [XmlIgnore]
        public double mWIV_GammaDU
        {
            get
            {
                return _mWIV_GammaDU;
            }
            set
            {
                if (value.Equals(_mWIV_GammaDU))
                {
                    return;
                }
                SetValue(ref _mWIV_GammaDU, value, () => mWIV_GammaDU);
            }
        }

        /// <summary>
        /// Not persisted; it follows the same guarded setter.
        /// </summary>
        [XmlIgnore]
        public double mWIV_V
        {
            get
            {
                return _mWIV_V;
            }
            set
            {
                if (value.Equals(_mWIV_V))
                {
                    return;
                }
                SetValue(ref _mWIV_V, value, () => mWIV_V);
            }
        }

        /// <summary>
        /// Not persisted; it follows the same guarded setter.
        /// </summary>
        [XmlIgnore]
        public double mWIV_Alpha
        {
            get
            {
                return _mWIV_Alpha;
            }
            set
            {
                if (value.Equals(_mWIV_Alpha))
                {
                    return;
                }
                SetValue(ref _mWIV_Alpha, value, () => mWIV_Alpha);
            }
        }

        /// <summary>
        /// Unlike the other WIV flags above, this one is persisted because it lacks XmlIgnore. The
        /// values mWIV_MD through mWIV_MR that follow are persisted too.
        /// </summary>
        public bool mWIV_UseWIVLevel2
        {
            get
            {
                return _mWIV_UseWIVLevel2;
            }
            set
            {
                if (value.Equals(_mWIV_UseWIVLevel2))
                {
                    return;
                }
                SetValue(ref _mWIV_UseWIVLevel2, value, () => mWIV_UseWIVLevel2);
            }
        }

        /// <summary>
        /// Persisted double with the usual guard.
        /// </summary>
        public double mWIV_MD
        {
            get
            {
                return _mWIV_MD;
            }
            set
            {
                if (value.Equals(_mWIV_MD))
                {
                    return;
                }
                SetValue(ref _mWIV_MD, value, () => mWIV_MD);
            }
        }

        /// <summary>
        /// Persisted. No code here relates it to mWIV_MD or mWIV_M.
        /// </summary>
        public double mWIV_MSW
        {
            get
            {
                return _mWIV_MSW;
            }
            set
            {
                if (value.Equals(_mWIV_MSW))
                {
                    return;
                }
                SetValue(ref _mWIV_MSW, value, () => mWIV_MSW);
            }
        }

        /// <summary>
        /// Persisted; it follows the same guarded setter.
        /// </summary>
        public double mWIV_MWV
        {
            get
            {
                return _mWIV_MWV;
            }
            set
            {
                if (value.Equals(_mWIV_MWV))
                {
                    return;
                }
                SetValue(ref _mWIV_MWV, value, () => mWIV_MWV);
            }
        }

        /// <summary>
        /// Persisted. Setting the parts above does not recompute this value.
        /// </summary>
        public double mWIV_M
        {
            get
            {
                return _mWIV_M;
            }
            set
            {
                if (value.Equals(_mWIV_M))
                {
                    return;
                }
                SetValue(ref _mWIV_M, value, () => mWIV_M);
            }
        }

        /// <summary>
        /// Persisted; it follows the same guarded setter.
        /// </summary>
        public double mWIV_MR
        {
            get
            {
                return _mWIV_MR;
            }
            set
            {
                if (value.Equals(_mWIV_MR))
                {
                    return;
                }
                SetValue(ref _mWIV_MR, value, () => mWIV_MR);
            }
        }

        /// <summary>
        /// Starts the XmlIgnore mPt5Ch2 values. Each has its own field and is not restored from
        /// XML.
        /// </summary>
        [XmlIgnore]
        public double mPt5Ch2_GammaS
        {
            get
            {
                return _mPt5Ch2_GammaS;
            }
            set
            {
                if (value.Equals(_mPt5Ch2_GammaS))
                {
                    return;
                }
                SetValue(ref _mPt5Ch2_GammaS, value, () => mPt5Ch2_GammaS);
            }
        }

        /// <summary>
        /// Not persisted; it follows the same guarded setter.
        /// </summary>
        [XmlIgnore]
        public double mPt5Ch2_GammaW
        {
            get
            {
                return _mPt5Ch2_GammaW;
            }
            set
            {
                if (value.Equals(_mPt5Ch2_GammaW))
                {
                    return;
                }
                SetValue(ref _mPt5Ch2_GammaW, value, () => mPt5Ch2_GammaW);
            }
        }

        /// <summary>
        /// Not persisted; it is stored separately from mPt5Ch2_GammaW.
        /// </summary>
        [XmlIgnore]
        public double mPt5Ch2_GammaW2
        {
            get
            {
                return _mPt5Ch2_GammaW2;
            }
            set
            {
                if (value.Equals(_mPt5Ch2_GammaW2))
                {
                    return;
                }
                SetValue(ref _mPt5Ch2_GammaW2, value, () => mPt5Ch2_GammaW2);
            }
        }

        /// <summary>
        /// Not persisted. No code in this part derives it from the HMON or general variants below.
        /// </summary>
        [XmlIgnore]
        public double mPt5Ch2_GammaWH
        {
            get
            {
                return _mPt5Ch2_GammaWH;
            }
            set
            {
                if (value.Equals(_mPt5Ch2_GammaWH))
                {
                    return;
                }
                SetValue(ref _mPt5Ch2_GammaWH, value, () => mPt5Ch2_GammaWH);
            }
        }

        /// <summary>
        /// Not persisted; it is independent of mPt5Ch2_GammaWH.
        /// </summary>
        [XmlIgnore]
        public double mPt5Ch2_GammaWH_HMON
        {
            get
            {
                return _mPt5Ch2_GammaWH_HMON;
            }
            set
            {
                if (value.Equals(_mPt5Ch2_GammaWH_HMON))
                {
                    return;
                }
                SetValue(ref _mPt5Ch2_GammaWH_HMON, value, () => mPt5Ch2_GammaWH_HMON);
            }
        }

        /// <summary>
        /// Not persisted; it is independent of mPt5Ch2_GammaWH.
        /// </summary>
        [XmlIgnore]
        public double mPt5Ch2_GammaWH_general
        {
            get
            {
                return _mPt5Ch2_GammaWH_general;
            }
            set
            {
                if (value.Equals(_mPt5Ch2_GammaWH_general))
                {
                    return;
                }
                SetValue(ref _mPt5Ch2_GammaWH_general, value, () => mPt5Ch2_GammaWH_general);
            }
        }

        /// <summary>
        /// Not persisted. It is a separate field from mWIV_GammaDU, so changing one leaves the
        /// other as it was.
        /// </summary>
        [XmlIgnore]
        public double mPt5Ch2_GammadU
        {
            get
            {
                return _mPt5Ch2_GammadU;
            }
            set
            {
                if (value.Equals(_mPt5Ch2_GammadU))
                {
                    return;
                }
                SetValue(ref _mPt5Ch2_GammadU, value, () => mPt5Ch2_GammadU);
            }
        }

        /// <summary>
        /// Pass-through to mTminFlatPlateKeel.Expression, with no equality guard. Unlike
        /// mYPosExpression it is marked XmlIgnore, so XmlSerializer does not carry the text through
        /// this property. The target object must be non-null.
        /// </summary>
        [XmlIgnore]
        public string mTminFlatPlateKeelExpression
        {
            get { return mTminFlatPlateKeel.Expression; }
            set { mTminFlatPlateKeel.Expression = value; }
        }
        /// <summary>
        /// Same pass-through and XmlIgnore pattern, on mTminShellZLowerzC0.
        /// </summary>
        [XmlIgnore]
        public string mTminShellZLowerzC0Expression
        {
            get { return mTminShellZLowerzC0.Expression; }
            set { mTminShellZLowerzC0.Expression = value; }
        }
        /// <summary>
        /// Same pass-through and XmlIgnore pattern, on mTminShellZGreaterzC0.
        /// </summary>
        [XmlIgnore]
        public string mTminShellZGreaterzC0Expression
        {
            get { return mTminShellZGreaterzC0.Expression; }
            set { mTminShellZGreaterzC0.Expression = value; }
        }
        /// <summary>
        /// Same pass-through and XmlIgnore pattern, on mTminChainLocker.
        /// </summary>
        [XmlIgnore]
        public string mTminChainLockerExpression
        {
            get { return mTminChainLocker.Expression; }
            set { mTminChainLocker.Expression = value; }
        }
        /// <summary>
        /// Same pass-through and XmlIgnore pattern, on mTminOther.
        /// </summary>
        [XmlIgnore]
        public string mTminOtherExpression
        {
            get { return mTminOther.Expression; }
            set { mTminOther.Expression = value; }
        }
        /// <summary>
        /// Same pass-through and XmlIgnore pattern, on mZC0.
        /// </summary>
        [XmlIgnore]
        public string mZC0Expression
        {
            get { return mZC0.Expression; }
            set { mZC0.Expression = value; }
        }


        /// <summary>
        /// Persisted double with the usual guard.
        /// </summary>
        public double mRuNaval_Alpha
        {
            get
            {
                return _ruNaval_Alpha;
            }
            set
            {
                if (value.Equals(_ruNaval_Alpha))
                {
                    return;
                }
                SetValue(ref _ruNaval_Alpha, value, () => mRuNaval_Alpha);
            }
        }


        /// <summary>
        /// Holds the raw integer code that is persisted; BeamTypeEnum below is a read-only typed
        /// view of it.
        /// </summary>
        public int mBeamType
        {
            get
            {
                return _beamType;
            }
            set
            {
                if (value.Equals(_beamType))
                {
                    return;
                }
                SetValue(ref _beamType, value, () => mBeamType);
            }
        }

        /// <summary>
        /// A plain cast from int to enum does not check the value. A stored code with no matching
        /// EBeamType member comes back as that numeric enum value instead of throwing. There is no
        /// setter, so changes go through mBeamType.
        /// </summary>
        [XmlIgnore]
        public BeamTypeClass.EBeamType BeamTypeEnum
        {
            get
            {
                return (BeamTypeClass.EBeamType)_beamType;

            }
        }

        /// <summary>
        /// Raw persisted code behind RuNaval_CPTypeEnum. Its setter only calls SetValue and raises
        /// no extra names.
        /// </summary>
        public int mRuNaval_CPType
        {
            get
            {
                return _ruNaval_CPType;
            }
            set
            {
                if (value.Equals(_ruNaval_CPType))
                {
                    return;
                }
                SetValue(ref _ruNaval_CPType, value, () => mRuNaval_CPType);
            }
        }

        /// <summary>
        /// Unchecked cast of the stored code; undefined codes pass through as numeric enum values.
        /// </summary>
        [XmlIgnore]
        public RuNavalCPTypeClass.ERuNavalCPType RuNaval_CPTypeEnum
        {
            get
            {
                return (RuNavalCPTypeClass.ERuNavalCPType)_ruNaval_CPType;

            }
        }

        /// <summary>
        /// Persisted integer code. The Is flags below and RuNaval_DeckLoadTypeEnum are computed
        /// from it.
        /// </summary>
        public int mRuNaval_DeckLoadType
        {
            get
            {
                return _ruNaval_DeckLoadType;
            }
            set
            {
                if (value.Equals(_ruNaval_DeckLoadType))
                {
                    return;
                }
                SetValue(ref _ruNaval_DeckLoadType, value, () => mRuNaval_DeckLoadType);
                // The computed flags have no fields or setters of their own. The setter therefore
                // passes RaisePropertyChanged the name of each one that reads this code, plus its
                // own name. Any new property derived from mRuNaval_DeckLoadType needs its name
                // added here too.
                RaisePropertyChanged("mRuNaval_DeckLoadType");
                RaisePropertyChanged("IsRuNavalDistributedLoad");
                RaisePropertyChanged("IsRuNavalAxleLoad");
                RaisePropertyChanged("IsRuNavalHelicopterLoad");
                RaisePropertyChanged("IsRuNavalAxleOrHelicopterLoad");
                RaisePropertyChanged("IsRuNavalDistributedOrHelicopterLoad");
            }
        }

        /// <summary>
        /// Unchecked cast of the stored code, like the other enum views. There is no setter.
        /// </summary>
        [XmlIgnore]
        public RuNavalDeckLoadTypeClass.ERuNavalDeckLoadType RuNaval_DeckLoadTypeEnum
        {
            get
            {
                return (RuNavalDeckLoadTypeClass.ERuNavalDeckLoadType)_ruNaval_DeckLoadType;

            }
        }

        /// <summary>
        /// True only for code 0.
        /// </summary>
        [XmlIgnore]
        public bool IsRuNavalDistributedLoad
        {
            get
            {
                return (mRuNaval_DeckLoadType == 0);
            }
        }

        /// <summary>
        /// True only for code 1.
        /// </summary>
        [XmlIgnore]
        public bool IsRuNavalAxleLoad
        {
            get
            {
                return (mRuNaval_DeckLoadType == 1);
            }
        }

        /// <summary>
        /// True only for code 2.
        /// </summary>
        [XmlIgnore]
        public bool IsRuNavalHelicopterLoad
        {
            get
            {
                return (mRuNaval_DeckLoadType == 2);
            }
        }

        /// <summary>
        /// Covers codes 1 and 2. For example, code 2 makes this true along with
        /// IsRuNavalHelicopterLoad and IsRuNavalDistributedOrHelicopterLoad. Any code outside 0 to
        /// 2, such as 5, leaves every Is flag false.
        /// </summary>
        [XmlIgnore]
        public bool IsRuNavalAxleOrHelicopterLoad
        {
            get
            {
                return (mRuNaval_DeckLoadType == 1 || mRuNaval_DeckLoadType == 2);
            }
        }

        /// <summary>
        /// Covers codes 0 and 2. Code 1 makes it false, while IsRuNavalAxleLoad and
        /// IsRuNavalAxleOrHelicopterLoad are true.
        /// </summary>
        [XmlIgnore]
        public bool IsRuNavalDistributedOrHelicopterLoad
        {
            get
            {
                return (mRuNaval_DeckLoadType == 0 || mRuNaval_DeckLoadType == 2);
            }
        }



        /// <summary>
        /// Persisted integer code. Unlike the deck-load setter, it raises no extra property names.
        /// </summary>
        public int mRuNaval_DeckType
        {
            get
            {
                return _ruNaval_DeckType;
            }
            set
            {
                if (value.Equals(_ruNaval_DeckType))
                {
                    return;
                }
                SetValue(ref _ruNaval_DeckType, value, () => mRuNaval_DeckType);
            }
        }

        /// <summary>
        /// Unchecked cast of the stored code to ERuNavalDeckType. It is read-only, so writes go
        /// through mRuNaval_DeckType.
        /// </summary>
        [XmlIgnore]
        public RuNavalDeckTypeClass.ERuNavalDeckType RuNaval_DeckTypeEnum
        {
            get
            {
                return (RuNavalDeckTypeClass.ERuNavalDeckType)_ruNaval_DeckType;

            }
        }

    }
}
