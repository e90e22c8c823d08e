/*
 * Holds a vessel's general ship data as bindable properties and keeps them in step with a
 * CsisShipData record. Assigning CsisShipData copies each stored field into the properties and
 * turns missing values into 0. Afterwards most plain setters write straight back into the record.
 * The length parameters reach it through the data-flow callback PerformAction, once OnAttached has
 * referenced them. For HSLC ships, a service speed change rebuilds Ew and the three Bs breadths
 * from the parent ShipData's main dimensions as one multi-source Geometry update.
 */
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;
using static GALDALOR.Sesam.Commons.ApplicationCore.EnumerableExtensions;

namespace GALDALOR.Nauticus.ShipData.Plugin.Model
{
    public class GeneralShipData : WorkspaceObject
    {
        private double deadriseAngle;
        /// <summary>
        /// Backing holders for the length parameters. Each is created on the first read of its
        /// property, so it is the getter call, not construction, that brings it into existence.
        /// </summary>
        private RelationalProperty<LengthParameter> bsaft;
        private RelationalProperty<LengthParameter> bsfwd;
        private RelationalProperty<LengthParameter> bsmid;
        private RelationalProperty<LengthParameter> ew;
        private RelationalProperty<LengthParameter> btn;
        private RelationalProperty<LengthParameter> zWet;
        private RelationalProperty<LengthParameter> zNeutral;
        private RelationalProperty<LengthParameter> bdist;
        private double designAcceleration;
        private double alat;
        private double fy;
        private bool bilge;
        private RelationalProperty<LengthParameter> _deepestEqWlDamagedProperty;
        private RelationalProperty<LengthParameter> _tFeProperty;
        private RelationalProperty<LengthParameter> _tFfProperty;
        private RelationalProperty<LengthParameter> _tdProperty;
        private RelationalProperty<LengthParameter> _thbaProperty;
        private RelationalProperty<LengthParameter> _thbfProperty;
        private RelationalProperty<LengthParameter> _tmaProperty;
        private RelationalProperty<LengthParameter> _tmfProperty;
        private RelationalProperty<LengthParameter> _tnbaProperty;
        private RelationalProperty<LengthParameter> _tnbfProperty;
        private RelationalProperty<LengthParameter> _zBulkheadDeckProperty;
        /// <summary>
        /// The record that the CsisShipData setter loads from and that most setters write into. It
        /// has to be assigned before any write-through setter runs, including the ones the load
        /// itself calls.
        /// </summary>
        private CsisShipData csisShipData;
        private ApplicableRules applicableRules;
        private bool dWFreeboard;
        private bool freeboardA;
        private bool freeboardB;
        private bool freeboardB100;
        private bool freeboardB60;
        private int noOfDecks;
        private bool gT3ContDecks;
        private bool rollDamping;
        private double serviceSpeed;
        private double lifeTime;
        private double displacement;
        private RelationalProperty<LengthParameter> gmDefault;

        // Hook into the PropertyChanged event when the value is set.
        private void OnApplicableRulesPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The three names are the three inputs that NumberOfIslands_Enabled reads. The handler
            // only re-raises that property so bound views query it again; it copies no values.
            if (e == null)
            {
                return;
            }

            if (e.PropertyName == @"HasLargeDeckOpenings" ||
                e.PropertyName == @"RuleCategory" ||
                e.PropertyName == @"RuleVersion")
            {
                RaisePropertyChanged(nameof(NumberOfIslands_Enabled));
            }
        }

        /// <summary>
        /// Moves the change subscription from the old rules object to the new one, so only the
        /// current object triggers NumberOfIslands_Enabled notifications. Assigning the same
        /// instance returns early, so the handler is not added a second time.
        /// </summary>
        public ApplicableRules ApplicableRules
        {
            get => applicableRules;
            set
            {
                if (applicableRules == value)
                {
                    return;
                }

                // Unsubscribe from the PropertyChanged event if there is existing value.
                if (applicableRules != null)
                {
                    applicableRules.PropertyChanged -= OnApplicableRulesPropertyChanged;
                }

                applicableRules = value;

                // Subscribe to the PropertyChanged event of the new value.
                if (applicableRules != null)
                {
                    applicableRules.PropertyChanged += OnApplicableRulesPropertyChanged;
                }

                applicableRules = value;
            }
        }

        public CsisShipData CsisShipData
        {
            get => csisShipData;
            set
            {
                // Most values are loaded through the public setters, which also write them back. A
                // field missing in the record is therefore stored back as 0: a null deadrise angle
                // becomes 0 both in DeadriseAngle and in mDeadriseAngle. The length parameters
                // only get their metre value here and are not written back.
                csisShipData = value;
                // The field is set through SetValue rather than through ServiceSpeed. Loading
                // therefore opens no undo scope, does not rewrite mV and does not notify Cw.
                SetValue(ref serviceSpeed, csisShipData.CVesselShipDataAttr.mV, nameof(ServiceSpeed), PropertyChangedFlags.NoUndo);
                // Example: with mDecks at 4 and the in-memory flag false, the NoOfDecks setter
                // writes true into mGT3ContDecks. The next line then reads that written value, so
                // the loaded flag ends up true.
                NoOfDecks = csisShipData.CVesselShipDataAttr.mDecks;
                GT3ContDecks = !csisShipData.CVesselShipDataAttr.IsmGT3ContDecksNull() && csisShipData.CVesselShipDataAttr.mGT3ContDecks;
                // The service speed is loaded without the HSLC breadth reset, so the stored Ew and
                // breadths read below are kept; NoOfDecks is set before these lines, so its side
                // effect (the automatic GT3ContDecks flag) runs before the stored flag is read.
                Tma.ValueInMeter = csisShipData.CVesselShipDataAttr.mTma;
                Tmf.ValueInMeter = csisShipData.CVesselShipDataAttr.mTmf;
                DWFreeboard = csisShipData.CVesselShipDataAttr.mDWFreeboard;
                Bilge = csisShipData.CVesselShipDataAttr.mBilge;
                RollDamping = csisShipData.CVesselShipDataAttr.mRollDamping;
                DeadriseAngle = csisShipData.CVesselShipDataAttr.IsmDeadriseAngleNull()? 0 : csisShipData.CVesselShipDataAttr.mDeadriseAngle;
                DesignAcceleration = csisShipData.CVesselShipDataAttr.IsmDesignAccelerationNull()? 0 : csisShipData.CVesselShipDataAttr.mDesignAcceleration;
                Alat = csisShipData.CVesselShipDataAttr.IsmAlatNull()? 0 : csisShipData.CVesselShipDataAttr.mAlat;
                Bsaft.ValueInMeter = csisShipData.CVesselShipDataAttr.IsmBsaftNull()? 0 : csisShipData.CVesselShipDataAttr.mBsaft;
                Bsfwd.ValueInMeter = csisShipData.CVesselShipDataAttr.IsmBsfwdNull()? 0 : csisShipData.CVesselShipDataAttr.mBsfwd;
                Bsmid.ValueInMeter = csisShipData.CVesselShipDataAttr.IsmBsmidNull()? 0 : csisShipData.CVesselShipDataAttr.mBsmid;
                // A missing Ew is derived from the rule length when there is one. For example,
                // Lrule 120 gives Ew 30 m, and that derived value is written into mEw so the
                // record keeps it. With neither value present, Ew is 0 and mEw stays missing.
                if (csisShipData.CVesselShipDataAttr.IsmEwNull())
                {
                    if (csisShipData.CVesselPrincipleDataAttr.IsmLruleNull())
                    {
                        Ew.ValueInMeter = 0;
                    }
                    else
                    {
                        Ew.ValueInMeter = csisShipData.CVesselPrincipleDataAttr.mLrule * 0.25;
                        CsisShipData.CVesselShipDataAttr.mEw = Ew.ValueInMeter;
                    }
                }
                else
                {
                    Ew.ValueInMeter = csisShipData.CVesselShipDataAttr.mEw;
                }
                ZWet.ValueInMeter = csisShipData.CVesselShipDataAttr.IsmZWetNull()? 0 : csisShipData.CVesselShipDataAttr.mZWet;
                ZNeutral.ValueInMeter = csisShipData.CVesselShipDataAttr.IsmZNeutralNull()? 0 : csisShipData.CVesselShipDataAttr.mZNeutral;
                Btn.ValueInMeter = csisShipData.CVesselShipDataAttr.IsmBtnNull()? 0 : csisShipData.CVesselShipDataAttr.mBtn;
                Fy = csisShipData.CVesselShipDataAttr.IsmFyNull()? 0 : csisShipData.CVesselShipDataAttr.mFy;
                Bdist.ValueInMeter = csisShipData.CVesselShipDataAttr.IsmBdistNull()? 0 : csisShipData.CVesselShipDataAttr.mBdist;
                DeepestEqWLDamaged.ValueInMeter = csisShipData.CVesselShipDataAttr.IsmDeepestEqWLDamagedNull()? 0 : csisShipData.CVesselShipDataAttr.mDeepestEqWLDamaged;
                TFe.ValueInMeter = csisShipData.CVesselShipDataAttr.IsmT_FeNull()? 0 : csisShipData.CVesselShipDataAttr.mT_Fe;
                TFf.ValueInMeter = csisShipData.CVesselShipDataAttr.IsmT_FfNull()? 0 : csisShipData.CVesselShipDataAttr.mT_Ff;
                ZBulkheadDeck.ValueInMeter = csisShipData.CVesselShipDataAttr.IsmZBulkheadDeckNull()? 0 : csisShipData.CVesselShipDataAttr.mZBulkheadDeck;
                Tnba.ValueInMeter = csisShipData.CVesselShipDataAttr.IsmTnbaNull()? 0 : csisShipData.CVesselShipDataAttr.mTnba;
                Tnbf.ValueInMeter = csisShipData.CVesselShipDataAttr.IsmTnbfNull()? 0 : csisShipData.CVesselShipDataAttr.mTnbf;
                Thba.ValueInMeter = csisShipData.CVesselShipDataAttr.IsmThbaNull()? 0 : csisShipData.CVesselShipDataAttr.mThba;
                Thbf.ValueInMeter = csisShipData.CVesselShipDataAttr.IsmThbfNull()? 0 : csisShipData.CVesselShipDataAttr.mThbf;
                Td.ValueInMeter = csisShipData.CVesselShipDataAttr.IsmTdNull()? 0 : csisShipData.CVesselShipDataAttr.mTd;
                // The integer mBFreeboard selects one of four flags: 1 is A, 2 is B, 3 is B60 and
                // 4 is B100. Any other value leaves all four false. The setters given false leave
                // the code untouched, and the one given true writes back the same code.
                FreeboardA = csisShipData.CVesselShipDataAttr.mBFreeboard == 1;
                FreeboardB = csisShipData.CVesselShipDataAttr.mBFreeboard == 2;
                FreeboardB60 = csisShipData.CVesselShipDataAttr.mBFreeboard == 3;
                FreeboardB100 = csisShipData.CVesselShipDataAttr.mBFreeboard == 4;
                LifeTime = csisShipData.CVesselShipDataAttr.IsmFatDesignlifeNull()? 0 : csisShipData.CVesselShipDataAttr.mFatDesignlife;
                GmDefault.ValueInMeter = csisShipData.CVesselShipDataAttr.IsmGmNull()? 0 : csisShipData.CVesselShipDataAttr.mGm;
                Displacement = csisShipData.CVesselShipDataAttr.IsmDisplacementHSLCNull()? 0 : csisShipData.CVesselShipDataAttr.mDisplacementHSLC;
                // A missing island count loads as 1 before the cast to the enum. The
                // NumberOfIslands setter then writes that 1 back into mNumberOfIslands.
                NumberOfIslands = (NumberOfIslands) (csisShipData.CVesselPrincipleDataAttr.IsmNumberOfIslandsNull()
                   ? 1 : csisShipData.CVesselPrincipleDataAttr.mNumberOfIslands);
            }
        }

        /// <summary>
        /// Created lazily like the other ??= parameters. Unlike Bsfwd and its siblings, its first
        /// creation raises no property change.
        /// </summary>
        public LengthParameter GmDefault => (gmDefault ??= new RelationalProperty<LengthParameter>
            (this, nameof(GmDefault), CreateParameter<LengthParameter>)).Value;
        public double LifeTime
        {
            get => lifeTime;
            set
            {
                // The record field is written before SetValue and without any comparison, so the
                // record is updated even when an equal value is assigned. The other plain setters
                // below follow the same order.
                csisShipData.CVesselShipDataAttr.mFatDesignlife = value;
                SetValue(ref lifeTime, value, nameof(LifeTime), PropertyChangedFlags.NoUndo);
            }
        }

        public double Displacement
        {
            get => displacement;
            set
            {
                csisShipData.CVesselShipDataAttr.mDisplacementHSLC = value;
                SetValue(ref displacement, value, nameof(Displacement), PropertyChangedFlags.NoUndo);
            }
        }

        public LengthParameter Thba => (_thbaProperty ??=
        new RelationalProperty<LengthParameter>(this, nameof(Thba),
            CreateParameter<LengthParameter>)).Value;

        public double ServiceSpeed
        {
            get => serviceSpeed;
            set
            {
                // Only HSLC ships recompute the breadths. For the others, the speed is just stored
                // in mV and in the field, and geometry is left alone.
                if (IsHSLC)
                {
                    // The speed is committed before UpdateHSLC_fromServiceSpeed runs because
                    // IsSlammingSpeed reads the serviceSpeed field; swapping the order would test
                    // the old speed. The four parameter targets are collected first and started as
                    // one multi-source Geometry update. That update sits inside a single undo
                    // scope, which reaches Complete only if nothing before it throws.
                    using (var ut = BeginUndoScope())
                    {
                        csisShipData.CVesselShipDataAttr.mV = value;
                        SetValue(ref serviceSpeed, value, nameof(ServiceSpeed), PropertyChangedFlags.NoUndo);

                        var dictionary = new Dictionary<ParameterWithScriptingExpression, string>();
                        var serviceSpeedLength = new LengthParameter(value);
                        UpdateHSLC_fromServiceSpeed(serviceSpeedLength.ValueInMeter, dictionary);
                        ParameterWithScriptingExpression.StartDataFlowUpdateMultiSource(dictionary, nameof(DataFlowChannel.Geometry));
                        ut.Complete();
                    }
                    // Runs after the undo scope is disposed, and only on the HSLC path. It
                    // announces Cw so its getter is read again.
                    UpdateCw();
                }
                else
                {
                    csisShipData.CVesselShipDataAttr.mV = value;
                    SetValue(ref serviceSpeed, value, nameof(ServiceSpeed), PropertyChangedFlags.NoUndo);
                }

                // Raised on both paths, in addition to whatever SetValue reports for the field.
                RaisePropertyChanged(nameof(ServiceSpeed));
            }
        }

        /// <summary>
        /// Fills dict with target expressions for Ew and the three Bs parameters, based on the
        /// parent's main dimensions. The dict arrives empty from ServiceSpeed and gets four
        /// distinct keys, so Add never meets a duplicate.
        /// </summary>
        private void UpdateHSLC_fromServiceSpeed(double valueInMeter, Dictionary<ParameterWithScriptingExpression, string> dict)
        {
            var mainDimensions = (GetParent() as ShipData)?.MainDimensions;
            // When the parent is not a ShipData or has no main dimensions, nothing is added, and
            // the caller starts its data-flow update with an empty dictionary.
            if (mainDimensions == null)
            {
                return;
            }

            // if we are in slamming speed then we need to update Ew,BsMid,BsFwd, BsAft
            if (IsSlammingSpeed(mainDimensions.L.ValueInMeter))
            {
                // ew is min 0.25l
                dict.Add(Ew, (mainDimensions.L.ValueInMeter * 0.25).ToString(CultureInfo.InvariantCulture) + " m");
                // bs is entire beam
                dict.Add(Bsfwd, mainDimensions.Bwl.Expression);
                dict.Add(Bsmid, mainDimensions.Bwl.Expression);
                dict.Add(Bsaft, mainDimensions.Bwl.Expression);
            }
            // otherwise reset ew and bs
            else
            {
                // Below the threshold, all four are set to a literal zero length.
                dict.Add(Ew, "0 m");
                dict.Add(Bsfwd, "0 m");
                dict.Add(Bsmid, "0 m");
                dict.Add(Bsaft, "0 m");
            }
        }

        public int NoOfDecks
        {
            get => noOfDecks;
            set
            {
                csisShipData.CVesselShipDataAttr.mDecks = value;
                SetValue(ref noOfDecks, value, nameof(NoOfDecks), PropertyChangedFlags.NoUndo);
                // The flag is only switched on here, never cleared. Any deck count of 4 or more
                // turns it on and 3 does not. Going from 5 decks down to 2 leaves GT3ContDecks
                // true.
                if (!GT3ContDecks && value > 3)
                {
                    GT3ContDecks = true;
                }
            }
        }

        public bool GT3ContDecks
        {
            get => gT3ContDecks;
            set
            {
                csisShipData.CVesselShipDataAttr.mGT3ContDecks = value;
                SetValue(ref gT3ContDecks, value, nameof(GT3ContDecks), PropertyChangedFlags.NoUndo);
            }
        }

        /// <summary>
        /// Reading this creates the holder on first use without a change notification. The load in
        /// CsisShipData relies on that, since it assigns ValueInMeter through the getter.
        /// </summary>
        public LengthParameter Tma => (_tmaProperty ??=
                                     new RelationalProperty<LengthParameter>(this, nameof(Tma),
                                         CreateParameter<LengthParameter>)).Value;

        public LengthParameter Tmf => (_tmfProperty ??=
                                          new RelationalProperty<LengthParameter>(this, nameof(Tmf),
                                              CreateParameter<LengthParameter>)).Value;

        public LengthParameter DeepestEqWLDamaged => (_deepestEqWlDamagedProperty ??=
                                  new RelationalProperty<LengthParameter>(this, nameof(DeepestEqWLDamaged),
                                      CreateParameter<LengthParameter>)).Value;
        public LengthParameter TFe => (_tFeProperty ??=
                                          new RelationalProperty<LengthParameter>(this, nameof(TFe),
                                              CreateParameter<LengthParameter>)).Value;
        public LengthParameter TFf => (_tFfProperty ??=
                                          new RelationalProperty<LengthParameter>(this, nameof(TFf),
                                              CreateParameter<LengthParameter>)).Value;
        public LengthParameter ZBulkheadDeck => (_zBulkheadDeckProperty ??=
                                          new RelationalProperty<LengthParameter>(this, nameof(ZBulkheadDeck),
                                              CreateParameter<LengthParameter>)).Value;
        public LengthParameter Tnba => (_tnbaProperty ??=
                                          new RelationalProperty<LengthParameter>(this, nameof(Tnba),
                                              CreateParameter<LengthParameter>)).Value;

        public double DeadriseAngle
        {
            get => deadriseAngle;
            set
            {
                csisShipData.CVesselShipDataAttr.mDeadriseAngle = value;
                SetValue(ref deadriseAngle, value, nameof(DeadriseAngle), PropertyChangedFlags.NoUndo);
            }
        }

        public double DesignAcceleration
        {
            get => designAcceleration;
            set
            {
                csisShipData.CVesselShipDataAttr.mDesignAcceleration = value;
                SetValue(ref designAcceleration, value, nameof(DesignAcceleration), PropertyChangedFlags.NoUndo);
            }
        }

        public double Alat
        {
            get => alat;
            set
            {
                csisShipData.CVesselShipDataAttr.mAlat = value;
                SetValue(ref alat, value, nameof(Alat), PropertyChangedFlags.NoUndo);
            }
        }

        public double Fy
        {
            get => fy;
            set
            {
                csisShipData.CVesselShipDataAttr.mFy = value;
                SetValue(ref fy, value, nameof(Fy), PropertyChangedFlags.NoUndo);
            }
        }

        public bool DWFreeboard
        {
            get => dWFreeboard;
            set
            {
                csisShipData.CVesselShipDataAttr.mDWFreeboard = value;
                SetValue(ref dWFreeboard, value, nameof(DWFreeboard), PropertyChangedFlags.NoUndo);
            }
        }

        public bool FreeboardA
        {
            get => freeboardA;
            set
            {
                SetValue(ref freeboardA, value, nameof(FreeboardA), PropertyChangedFlags.NoUndo);
                // Only a true value writes the code. Setting false leaves mBFreeboard as it was,
                // so the stored code follows the last of the four flags that was set true.
                if (freeboardA)
                {
                    csisShipData.CVesselShipDataAttr.mBFreeboard = 1;
                }
            }

        }

        public bool FreeboardB
        {
            get => freeboardB;
            set
            {
                SetValue(ref freeboardB, value, nameof(FreeboardB), PropertyChangedFlags.NoUndo);
                if (freeboardB)
                {
                    csisShipData.CVesselShipDataAttr.mBFreeboard = 2;
                }
            }

        }

        public bool FreeboardB60
        {
            get => freeboardB60;
            set
            {
                SetValue(ref freeboardB60, value, nameof(FreeboardB60), PropertyChangedFlags.NoUndo);
                if (freeboardB60)
                {
                    csisShipData.CVesselShipDataAttr.mBFreeboard = 3;
                }
            }
        }

        public bool FreeboardB100
        {
            get => freeboardB100;
            set
            {
                SetValue(ref freeboardB100, value, nameof(FreeboardB100), PropertyChangedFlags.NoUndo);
                if (freeboardB100)
                {
                    csisShipData.CVesselShipDataAttr.mBFreeboard = 4;
                }
            }
        }

        public bool Bilge
        {
            get => bilge;
            set
            {
                csisShipData.CVesselShipDataAttr.mBilge = value;
                SetValue(ref bilge, value, nameof(Bilge), PropertyChangedFlags.NoUndo);
            }
        }

        public bool RollDamping
        {
            get => rollDamping;
            set
            {
                csisShipData.CVesselShipDataAttr.mRollDamping = value;
                SetValue(ref rollDamping, value, nameof(RollDamping), PropertyChangedFlags.NoUndo);
            }

        }

        public LengthParameter Bsfwd
        {
            get
            {
                // Unlike the ??= parameters, the first creation also raises a Bsfwd change; later
                // reads return the existing value without notifying. Bsmid, Bsaft, Ew, ZWet,
                // ZNeutral, Btn and Bdist behave the same way.
                if (bsfwd != null) return bsfwd.Value;
                bsfwd = new RelationalProperty<LengthParameter>(this, nameof(Bsfwd),
                    CreateParameter<LengthParameter>);
                RaisePropertyChanged(nameof(Bsfwd));
                return bsfwd.Value;
            }
        }

        public LengthParameter Bsmid
        {
            get
            {
                if (bsmid != null) return bsmid.Value;
                bsmid = new RelationalProperty<LengthParameter>(this, nameof(Bsmid),
                    CreateParameter<LengthParameter>);
                RaisePropertyChanged(nameof(Bsmid));
                return bsmid.Value;
            }
        }
        public LengthParameter Bsaft
        {
            get
            {
                if (bsaft != null) return bsaft.Value;
                bsaft = new RelationalProperty<LengthParameter>(this, nameof(Bsaft),
                    CreateParameter<LengthParameter>);
                RaisePropertyChanged(nameof(Bsaft));
                return bsaft.Value;
            }
        }

        public LengthParameter Ew
        {
            get
            {
                if (ew != null) return ew.Value;
                ew = new RelationalProperty<LengthParameter>(this, nameof(Ew),
                    CreateParameter<LengthParameter>);
                RaisePropertyChanged(nameof(Ew));
                return ew.Value;
            }
        }

        public double Cw
        {
            get
            {
                // L falls back to 0 when the parent is not a ShipData or has no main dimensions.
                // The record's HSLC service code and its two patrol flags are passed along with L.
                // The result is computed on each read and is not cached.
                var mainDimensions = ((GetParent() as ShipData)?.MainDimensions);
                var l = mainDimensions?.L.ValueInMeter ?? 0;
                var hvlcServiceCode =
                    csisShipDataDSF.CalculateCw(csisShipData.HSLCServiceCode, csisShipData.IsPatrolM,
                        csisShipData.IsPatrolS, l);

                return hvlcServiceCode;

            }
        }

        public LengthParameter ZWet
        {
            get
            {
                if (zWet != null) return zWet.Value;
                zWet = new RelationalProperty<LengthParameter>(this, nameof(ZWet),
                    CreateParameter<LengthParameter>);
                RaisePropertyChanged(nameof(ZWet));
                return zWet.Value;
            }
        }

        public LengthParameter ZNeutral
        {
            get
            {
                if (zNeutral != null) return zNeutral.Value;
                zNeutral = new RelationalProperty<LengthParameter>(this, nameof(ZNeutral),
                    CreateParameter<LengthParameter>);
                RaisePropertyChanged(nameof(ZNeutral));
                return zNeutral.Value;
            }
        }

        public LengthParameter Btn
        {
            get
            {
                if (btn != null) return btn.Value;
                btn = new RelationalProperty<LengthParameter>(this, nameof(Btn),
                    CreateParameter<LengthParameter>);
                RaisePropertyChanged(nameof(Btn));
                return btn.Value;
            }
        }

        public LengthParameter Bdist
        {
            get
            {
                if (bdist != null) return bdist.Value;
                bdist = new RelationalProperty<LengthParameter>(this, nameof(Bdist),
                    CreateParameter<LengthParameter>);
                RaisePropertyChanged(nameof(Bdist));
                return bdist.Value;
            }
        }

        public LengthParameter Tnbf => (_tnbfProperty ??=
                                          new RelationalProperty<LengthParameter>(this, nameof(Tnbf),
                                              CreateParameter<LengthParameter>)).Value;
        public LengthParameter Thbf => (_thbfProperty ??=
                                          new RelationalProperty<LengthParameter>(this, nameof(Thbf),
                                              CreateParameter<LengthParameter>)).Value;
        public LengthParameter Td => (_tdProperty ??=
                                          new RelationalProperty<LengthParameter>(this, nameof(Td),
                                              CreateParameter<LengthParameter>)).Value;

        /// <summary>
        /// A missing record counts as not HSLC.
        /// </summary>
        private bool IsHSLC => csisShipData?.IsOBBEBEX_HSLC() ?? false;
        private NumberOfIslands _numberOfIslands;

        public NumberOfIslands NumberOfIslands
        {
            get => _numberOfIslands;
            set
            {
                // The enum is stored in the record as its integer value.
                csisShipData.CVesselPrincipleDataAttr.mNumberOfIslands = (int)value;
                SetValue(ref _numberOfIslands, value, nameof(NumberOfIslands), PropertyChangedFlags.NoUndo);
            }
        }

        /// <summary>
        /// All three conditions must hold: the HSLC rule category, an edition of at least 202107 as
        /// a plain integer comparison, and large deck openings. The values are read from the
        /// record, not from ApplicableRules.
        /// </summary>
        public bool NumberOfIslands_Enabled => csisShipData.RuleCategoryEnum == RuleCategories.OBBEBEX_HSLC
                                               && csisShipData.RuleEdition >= 202107
                                               && csisShipData.HasLargeDeckOpenings;

        protected override void OnAttached()
        {
            // Registers under the Geometry channel with a newly generated GUID string as its key,
            // so each attach uses a fresh key. Reading each property below creates any holder not
            // yet made. For the eight self-notifying parameters, that first read also raises their
            // change. All twenty parameters are referenced before base.OnAttached runs.
            DataFlowService.Service.Register(nameof(DataFlowChannel.Geometry), Guid.NewGuid().ToString(), this);
            AddReference(Tma);
            AddReference(Tmf);
            AddReference(DeepestEqWLDamaged);
            AddReference(TFe);
            AddReference(TFf);
            AddReference(ZBulkheadDeck);
            AddReference(Tnba);
            AddReference(Tnbf);
            AddReference(Thba);
            AddReference(Thbf);
            AddReference(Td);
            AddReference(Btn);
            AddReference(ZWet);
            AddReference(Bdist);
            AddReference(ZNeutral);
            AddReference(Bsfwd);
            AddReference(Bsmid);
            AddReference(Bsaft);
            AddReference(Ew);
            AddReference(GmDefault);
            base.OnAttached();
        }

        protected override void OnDetached()
        {
            // Clears both the source references and the target references of the data-flow entry
            // before the base detach runs.
            DataFlowEntry.ClearReferences();
            DataFlowEntry.ClearTargetReferences();
            base.OnDetached();
        }

        public override void UpdateDataFlowRelations()
        {
            // Every child is passed to AddReference. A child that is not an IDataFlowSource is
            // passed as null by the as-cast.
            GetChildren().ForEach(e => AddReference(e as IDataFlowSource));
        }

        public override void PerformAction(IDataFlowSource[] sourceArray)
        {
            // Receives the parameters that changed in one data-flow pass and copies each one's
            // metre value into its record field. Parameters not in the array are left alone, so
            // one pass can update any mix of fields. The twelve checks before the HSLC test run
            // for every ship.
            if (sourceArray.Contains(Tma))
            {
                csisShipData.CVesselShipDataAttr.mTma = Tma.ValueInMeter;
            }
            if (sourceArray.Contains(Tmf))
            {
                csisShipData.CVesselShipDataAttr.mTmf = Tmf.ValueInMeter;
            }
            if (sourceArray.Contains(TFe))
            {
                csisShipData.CVesselShipDataAttr.mT_Fe = TFe.ValueInMeter;
            }
            if (sourceArray.Contains(TFf))
            {
                csisShipData.CVesselShipDataAttr.mT_Ff = TFf.ValueInMeter;
            }
            if (sourceArray.Contains(ZBulkheadDeck))
            {
                csisShipData.CVesselShipDataAttr.mZBulkheadDeck = ZBulkheadDeck.ValueInMeter;
            }
            if (sourceArray.Contains(DeepestEqWLDamaged))
            {
                csisShipData.CVesselShipDataAttr.mDeepestEqWLDamaged = DeepestEqWLDamaged.ValueInMeter;
            }
            if (sourceArray.Contains(Tnba))
            {
                csisShipData.CVesselShipDataAttr.mTnba = Tnba.ValueInMeter;
            }
            if (sourceArray.Contains(Tnbf))
            {
                csisShipData.CVesselShipDataAttr.mTnbf = Tnbf.ValueInMeter;
            }
            if (sourceArray.Contains(Thba))
            {
                csisShipData.CVesselShipDataAttr.mThba = Thba.ValueInMeter;
            }
            if (sourceArray.Contains(Thbf))
            {
                csisShipData.CVesselShipDataAttr.mThbf = Thbf.ValueInMeter;
            }
            if (sourceArray.Contains(Td))
            {
                csisShipData.CVesselShipDataAttr.mTd = Td.ValueInMeter;
            }
            if (sourceArray.Contains(GmDefault))
            {
                csisShipData.CVesselShipDataAttr.mGm = GmDefault.ValueInMeter;
            }

            // The eight parameters below are copied into the record here only for HSLC ships. For
            // other ships their edited values stay in the parameters, and the record keeps its
            // previous numbers. The breadth and Ew copies also raise a property change, so views
            // refresh after the update that ServiceSpeed starts.
            if (IsHSLC)
            {
                if (sourceArray.Contains(Btn))
                {
                    csisShipData.CVesselShipDataAttr.mBtn = Btn.ValueInMeter;
                }
                if (sourceArray.Contains(ZWet))
                {
                    csisShipData.CVesselShipDataAttr.mZWet = ZWet.ValueInMeter;
                }
                if (sourceArray.Contains(Bdist))
                {
                    csisShipData.CVesselShipDataAttr.mBdist = Bdist.ValueInMeter;
                }
                if (sourceArray.Contains(ZNeutral))
                {
                    csisShipData.CVesselShipDataAttr.mZNeutral = ZNeutral.ValueInMeter;
                }
                if (sourceArray.Contains(Bsaft))
                {
                    csisShipData.CVesselShipDataAttr.mBsaft = Bsaft.ValueInMeter;
                    RaisePropertyChanged(nameof(Bsaft));
                }
                if (sourceArray.Contains(Bsmid))
                {
                    csisShipData.CVesselShipDataAttr.mBsmid = Bsmid.ValueInMeter;
                    RaisePropertyChanged(nameof(Bsmid));
                }
                if (sourceArray.Contains(Bsfwd))
                {
                    csisShipData.CVesselShipDataAttr.mBsfwd = Bsfwd.ValueInMeter;
                    RaisePropertyChanged(nameof(Bsfwd));
                }
                if (sourceArray.Contains(Ew))
                {
                    csisShipData.CVesselShipDataAttr.mEw = Ew.ValueInMeter;
                    RaisePropertyChanged(nameof(Ew));
                }
            }
        }

        internal bool IsSlammingSpeed(double l_meter)
        {
            // The ratio is speed over the square root of L. For example, L 64 m gives a root of 8,
            // so a speed of 24 gives exactly 3 and counts as slamming. With L at 0, a positive
            // speed divides to infinity and counts, while a speed of 0 gives NaN, which fails the
            // comparison.
            var froudeNumber = serviceSpeed / Math.Sqrt(l_meter);
            return froudeNumber >= 3;
        }

        internal void UpdateCw()
        {
            // Only raises the notification. The Cw getter does the calculation when it is read.
            RaisePropertyChanged(nameof(Cw));
        }
        private bool IsRUNAV => csisShipData?.IsOBBEBEX_RUNAV() ?? false;
    }
}
