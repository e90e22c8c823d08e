/*
 * Wraps one moment or shear-force curve row of the ship data set as a workspace object. It keeps
 * field copies of the row's descriptive strings and flags, and each property setter writes a
 * changed value back to the row. SetNewCMomentAndShearForceCurveValues binds the row and copies
 * its columns in, and UpdateFromCSISCurve rebuilds the CurveValues list from the row's child value
 * rows. Detaching the object deletes the row and attaching it again restores it, which keeps the
 * table in step with the workspace. The pair properties ask the parent Curves collection for a
 * sister curve and use the answer to choose display text for a master/slave pair.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Xml.Serialization;
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.ProfileLibrary;


namespace GALDALOR.Nauticus.ShipData.Plugin.Model
{
    [Serializable]
    public class Curve : WorkspaceObject
    {
        public Curve() {
            Init();
        }
        
        /// <summary>
        /// Runs from the constructor, so every instance is scripted under the name Curve.
        /// </summary>
        private void Init()
        {
            ScriptableName = "Curve";
        }
            
        #region Fields


        /// <summary>
        /// Backing row that every M... setter writes into. It must be bound before any of those
        /// setters run, because they dereference it without a null check.
        /// </summary>
        private ShipDataDS.CMomentAndShearForceCurves _CMomentAndShearForceCurves;
        private string _c_OID;

        /// <summary>
        /// Field copies of the row's columns. The getters read these fields and never read the row.
        /// </summary>
        private string _mshipType;
        private string _mstillWaterOrWave;
        private string _mdescription;
        private string _mCurveType;
        private string _mcondition;
        private string _mhogOrSag;
        private string _mbendingOrShear;
        private bool _mallowRuleCurve;
        private bool _mallowUserCurve;



        #endregion


        #region Properties
        /// <summary>
        /// Created on first read, so the CurveValues getter never returns null.
        /// </summary>
        private RelationalList<CurveValue> _curveValues;

        /// <summary>
        /// Left out of XML serialization.
        /// </summary>
        [XmlIgnore]
        public CsisShipData CsisShipData { get; set; }


        public ShipDataDS.CMomentAndShearForceCurves CMomentAndShearForceCurves
        {
            get { return _CMomentAndShearForceCurves; }
            set { _CMomentAndShearForceCurves = value; }
        }

        public RelationalList<CurveValue> CurveValues
        {
            get
            {
                if (_curveValues == null)
                {
                    _curveValues = new RelationalList<CurveValue>(this, "CurveValues", true);
                }
                return _curveValues;
            }
            set { _curveValues = value; }
        }

        /// <summary>
        /// Does nothing when no row is bound. Otherwise it copies the description and replaces
        /// CurveValues with a new list holding one CurveValue per child CCurveValues row, in the
        /// order GetCCurveValuesRows yields them.
        /// </summary>
        public void UpdateFromCSISCurve()
        {
            if (CMomentAndShearForceCurves == null)
                return;

            using (new InitializationScope(false, false))
            {
                this.MDescription = CMomentAndShearForceCurves.mDescription;
                // The whole list is replaced rather than cleared, so the previous CurveValue
                // objects are not removed from it one by one.
                CurveValues = new RelationalList<CurveValue>(this, "CurveValues", true);
    
                foreach (ShipDataDS.CCurveValues row in CMomentAndShearForceCurves.GetCCurveValuesRows())
                {
                    CurveValue cv = new CurveValue();
                    // SetNewCurveValues binds the row first, and the five columns are then also
                    // assigned through the CurveValue properties.
                    cv.SetNewCurveValues(row);
                    cv.MFrame = row.mFrame;
                    cv.MIsUserDefined = row.mIsUserDefined;
                    cv.MValueByRule = row.mValueByRule;
                    cv.MValueByUser = row.mValueByUser;
                    cv.MXAP = row.mXAP;
                    CurveValues.Add(cv);
                }
            }

        }
        
        /// <summary>
        /// This is a workaround to fix what is probabbly a bug in Csis3.dll. The property CurveIDs in CCurveValues
        /// must update the ID in CMomentAndShearForceCurves, but does not 
        /// </summary>
        public string C_OID
        {
            get { return _c_OID; }
            set
            {
                // The row is written only when SetValue returns true, so assigning an unchanged
                // value leaves the row untouched.
                if (SetValue(ref _c_OID, value, PropertyChangedFlags.NonScriptable, "C_OID"))
                {
                    _CMomentAndShearForceCurves.C_OID = value;
                }
            }
        }
        /// <summary>
        /// Follows the same write-on-change pattern as the other string properties. A value equal
        /// to the field is not pushed to the row, even if the row holds something else.
        /// </summary>
        public string MShipType
        {
            get { return _mshipType; }
            set
            {
                if (SetValue(ref _mshipType, value, PropertyChangedFlags.NonScriptable, "MShipType"))
                {
                    _CMomentAndShearForceCurves.mShipType = value;
                }
            }
        }

        public string MStillWaterOrWave
        {
            get { return _mstillWaterOrWave; }
            set
            {
                if (SetValue(ref _mstillWaterOrWave, value, PropertyChangedFlags.NonScriptable, "MStillWaterOrWave"))
                {
                    _CMomentAndShearForceCurves.mStillWaterOrWave = value;
                }
            }
        }

        public string MDescription
        {
            get { return _mdescription; }
            set
            {
                
                if (SetValue(ref _mdescription, value, PropertyChangedFlags.NonScriptable, "MDescription"))
                {
                    _CMomentAndShearForceCurves.mDescription = value;
                }
            }
        }

        //The dedscription changes after we have initialized the curve pair to the 
        //master/slave ones. This is a clumsy way to fix the display.
        public string DescriptionVisual
        {
            get {
                if (!IsMasterOfPair)
                    return _mdescription;

                // Only a master is relabelled, and only when it is described Maximum hogging, the
                // description GetSisterCurve pairs with Minimum hogging. Every other case returns
                // the stored description unchanged.
                if (_mdescription == "Maximum hogging")
                    return "Max/Min hogging";
                else
                    return _mdescription;
            }
        }
            

        public string MCurveType
        {
            get { return _mCurveType; }
            set
            {
                if (SetValue(ref _mCurveType, value, PropertyChangedFlags.NonScriptable, "MCurveType"))
                {
                    _CMomentAndShearForceCurves.mCurveType = value;
                }
            }
        }

        public string MCondition
        {
            get { return _mcondition; }
            set
            {
                if (SetValue(ref _mcondition, value, PropertyChangedFlags.NonScriptable, "MCondition"))
                {
                    _CMomentAndShearForceCurves.mCondition = value;
                }
            }
        }

        public string MHogOrSag
        {
            get { return _mhogOrSag; }
            set
            {
                if (SetValue(ref _mhogOrSag, value, PropertyChangedFlags.NonScriptable, "MHogOrSag"))
                {
                    _CMomentAndShearForceCurves.mHogOrSag = value;
                }
            }
        }

        public string HogOrSagVisual
        {
            get
            {
                if (!IsMasterOfPair)
                    return _mhogOrSag;

                // IsMasterOfPair requires Hogging or Positive, so a master shows Hog&Sag when it
                // is Hogging and Pos&Neg when it is Positive.
                if (_mhogOrSag == (string)(StringEnum)CSRCurveHogOrSag.Hogging || _mhogOrSag == (string)(StringEnum)CSRCurveHogOrSag.Sagging)
                    return "Hog&Sag";
                else
                    return "Pos&Neg";
            }
        }

        public string MBendingOrShear
        {
            get { return _mbendingOrShear; }
            set
            {
                if (SetValue(ref _mbendingOrShear, value, PropertyChangedFlags.NonScriptable, "MBendingOrShear"))
                {
                    _CMomentAndShearForceCurves.mBendingOrShear = value;
                }
            }
        }

        public bool MAllowRuleCurve
        {
            get { return _mallowRuleCurve; }
            set
            {
                // Also writes when the row's column is still DBNull. This way the first assignment
                // fills the row even if the value equals the field's default of false.
                if (SetValue(ref _mallowRuleCurve, value, PropertyChangedFlags.NonScriptable, "MAllowRuleCurve") || _CMomentAndShearForceCurves.IsmAllowRuleCurveNull())
                {
                    _CMomentAndShearForceCurves.mAllowRuleCurve = value;
                }
            }
        }

        public bool MAllowUserCurve
        {
            get { return _mallowUserCurve; }
            set
            {
                // Same DBNull rule as MAllowRuleCurve, applied to the user-curve flag.
                if (SetValue(ref _mallowUserCurve, value, PropertyChangedFlags.NonScriptable, "MAllowUserCurve") || _CMomentAndShearForceCurves.IsmAllowUserCurveNull())
                {
                    _CMomentAndShearForceCurves.mAllowUserCurve = value;
                }
            }
        }



        #endregion

        /// <summary>
        /// Binds the row first, because each setter below writes back into it. Each assignment that
        /// differs from the current field therefore echoes the same value back to the row.
        /// </summary>
        public void SetNewCMomentAndShearForceCurveValues(ShipDataDS.CMomentAndShearForceCurves CMomentValues)
        {
            _CMomentAndShearForceCurves = CMomentValues;

            MShipType = CMomentAndShearForceCurves.mShipType;
            MDescription = CMomentAndShearForceCurves.mDescription;
            MStillWaterOrWave = CMomentAndShearForceCurves.mStillWaterOrWave;
            MHogOrSag = CMomentAndShearForceCurves.mHogOrSag;
            MBendingOrShear = CMomentAndShearForceCurves.mBendingOrShear;
            MCondition = CMomentAndShearForceCurves.mCondition;
            // The flags are copied only when the column is not null, since reading a null typed
            // column throws. Otherwise the field keeps its current value.
            if (!CMomentAndShearForceCurves.IsmAllowRuleCurveNull())
            {
                MAllowRuleCurve = CMomentAndShearForceCurves.mAllowRuleCurve;
            }
            if (!CMomentAndShearForceCurves.IsmAllowUserCurveNull())
            {
                MAllowUserCurve = CMomentAndShearForceCurves.mAllowUserCurve;
            }
            C_OID = CMomentAndShearForceCurves.C_OID;
            MCurveType = CMomentAndShearForceCurves.mCurveType;

        }

        /// <summary>
        /// A row in the Deleted state, as OnDetached leaves it, is restored to its last accepted
        /// values by RejectChanges. Trace.Fail then reports if the restored flags, bending/shear or
        /// condition differ from the fields.
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            if (_CMomentAndShearForceCurves != null)
            {
                if (_CMomentAndShearForceCurves.RowState == global::System.Data.DataRowState.Deleted)
                {
                    _CMomentAndShearForceCurves.RejectChanges();
                    // Value proped from rules...
                    if (_CMomentAndShearForceCurves.mAllowRuleCurve != MAllowRuleCurve ||
                        _CMomentAndShearForceCurves.mAllowUserCurve != MAllowUserCurve ||
                        _CMomentAndShearForceCurves.mBendingOrShear != MBendingOrShear ||
                        _CMomentAndShearForceCurves.mCondition != MCondition)
                    {
                        System.Diagnostics.Trace.Fail("Check values of attached deleted curve. Why changed?");
                    }
                   
                    
                }
                else
                {
                    // Do not detach...
                   
                    if (_CMomentAndShearForceCurves != null && _CMomentAndShearForceCurves.RowState == global::System.Data.DataRowState.Detached)
                    {
                        System.Diagnostics.Trace.Fail("Detached row. Find out why or implement restore of CMomentAndShearForceCurve row!");
                    }
                }
            }
        }

        protected override void OnDetached()
        {
            base.OnDetached();
            CurveValues.Clear(); // So that deletion also is propagated to table! Otherwise crash in CSIS.

            if (_CMomentAndShearForceCurves != null && // Could be null if we are not yet initialied.
                _CMomentAndShearForceCurves.Table.IsInitialized &&
                _CMomentAndShearForceCurves.RowState != global::System.Data.DataRowState.Detached)
            {
                // Delete would remove an Added row outright and make it Detached. Accepting it
                // first means Delete only marks it Deleted, which OnAttached can then undo with
                // RejectChanges.
                if (_CMomentAndShearForceCurves.RowState == global::System.Data.DataRowState.Added)
                    _CMomentAndShearForceCurves.AcceptChanges();
                _CMomentAndShearForceCurves.Delete();
                if (_CMomentAndShearForceCurves.RowState == global::System.Data.DataRowState.Detached)
                {
                    System.Diagnostics.Trace.Fail("Detached row! Should only be deleted.");
                }
            }

        }

        /// <summary>
        /// True for any curve with ship type UserCurve, for fatigue curves marked User defined, and
        /// for every Special operations curve. NewCurveValue and IsCurvePresentableAsPair rely on
        /// it.
        /// </summary>
        public bool IsUserCurve
        {
            get
            {
                if (MShipType == "UserCurve" ||
                    (MCondition == "Fatigue" && MHogOrSag == "User defined") ||
                    MCondition == "Special operations")
                    return true;
                else
                    return false;
            }
        }

        public bool IsSpecialOperationsCurve
        {
            get
            {
                return MCondition == (string)(StringEnum)CSRCurveCondition.SpecialOperations;
            }
        }

        /// <summary>
        /// Throws for curves that are not user curves. Otherwise it creates a child CCurveValues
        /// row in the bound row's data set, links it to that row, marks it user-defined with mK and
        /// both values at zero, and adds it to the table. The returned wrapper is not added to
        /// CurveValues here.
        /// </summary>
        public CurveValue NewCurveValue()
        {
            if (!IsUserCurve)
            {
                throw new Exception("Can't edit rule curve");
            }

            ShipDataDS.CCurveValues cv =
                ((ShipDataDS)this.CMomentAndShearForceCurves.Table.DataSet).CCurveValuesTable.NewCCurveValues();

            cv.CMomentAndShearForceCurves = this.CMomentAndShearForceCurves;
            cv.mIsUserDefined = true;
            cv.mK = 0;
            cv.mValueByRule = 0;
            cv.mValueByUser = 0;

            ((ShipDataDS)this.CMomentAndShearForceCurves.Table.DataSet).CCurveValuesTable.AddCCurveValues(cv);

            return new CurveValue {CurveValueRow = cv};
        }

        /// <summary>
        /// Returns null when the parent is not a Curves collection or when GetSisterCurve finds no
        /// presentable partner. It is recomputed on every read, so each pair property triggers a
        /// fresh search of the siblings.
        /// </summary>
        public Curve SisterCurve
        {
            get
            {
                var cis = (this.GetParent() as Curves)?.GetSisterCurve(this);
                return cis;
            }
        }
        public bool IsPartOfPair
        {
            get { return SisterCurve != null; }
        }
        /// <summary>
        /// Hogging or Positive with a sister counts as master. Sagging, Negative or MinHogging with
        /// a sister counts as slave, so a curve with any other hog/sag value is neither.
        /// </summary>
        public bool IsMasterOfPair
        {
            get
            {
                return (
                    (MHogOrSag == (string)(StringEnum)CSRCurveHogOrSag.Hogging || MHogOrSag == (string)(StringEnum)CSRCurveHogOrSag.Positive) &&
                    SisterCurve != null);
            }
        }

        public bool IsSlaveOfPair
        {
            get
            {
                return (
                   (MHogOrSag == (string)(StringEnum)CSRCurveHogOrSag.Sagging || 
                        MHogOrSag == (string)(StringEnum)CSRCurveHogOrSag.Negative ||
                        MHogOrSag == (string)(StringEnum)CSRCurveHogOrSag.MinHogging) &&
                   SisterCurve != null);
            }
        }
    }
}
