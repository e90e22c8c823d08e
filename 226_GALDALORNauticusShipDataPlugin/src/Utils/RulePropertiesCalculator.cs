/*
 * Computes rule stress concentration factors for one end connection record and exposes the
 * computation as a command. The constructor stores the record and picks the rule command set from
 * the first ship data in the current workspace. It then builds the Calculate command, which is
 * enabled only when a record was given. SetRuleProperties copies the record into a temporary
 * rule-side end connection and passes it, with the current rule version, to the chosen commands.
 * The returned Ka and Kb values at points A and B are written back into the record's rule fields.
 */
using System;
using System.Linq;
using System.Windows.Input;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.ShipRules.GALRETO;
using GALDALOR.ShipRules.HSR;
using EndConnectionProperties = GALDALOR.ShipRules.GALRETO.EndConnectionProperties;
using static GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS;

namespace GALDALOR.Nauticus.ShipData.Plugin.Utils
{
    public class RulePropertiesCalculator
    {
        /// <summary>
        /// Data-set row that supplies the geometry and receives the results; a null row disables
        /// Calculate.
        /// </summary>
        private readonly EndConnection _endCon;

        //Rules:
        public IEndConnectionPropertiesRV5Commands EndConnectionPropertiesRV5Commands { get; }
        public IEndConnectionPropertiesHSRCommands EndConnectionPropertiesHSRCommands { get; }

        public RulePropertiesCalculator(EndConnection endCon)
        {
            _endCon = endCon;

            var workSpaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            if (workSpaceService != null)
            {
                // Only the first ShipData child of the current workspace is considered.
                var shipdatad =
                    workSpaceService.CurrentWorkspace.Children.OfType<global::GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData>()
                        .FirstOrDefault();
                if (shipdatad != null)
                {
                    // This version is used only to pick the command instance, and
                    // SetRuleProperties reads it afresh on each call.
                    int ruleVersion = shipdatad.ApplicableRules.RuleVersion;

                    //Create correct implementation of IEndConnectionPropertiesRV5Commands:
                    // If GalreTo or ObbeBexOffshore, then should be the same rules:
                    try
                    {
                        // GalreTo and ObbeBexOffshore share the RV5 rule commands; RV5 is
                        // tested first, so it wins if both flags are set.
                        if (shipdatad.ApplicableRules.IsGalreTo ||
                            shipdatad.ApplicableRules.IsObbeBexOffshore)
                        {
                            EndConnectionPropertiesRV5Commands =
                                GALRETOCommands_EndConnectionProperties.GetInstance(ruleVersion);
                        }
                        else if (shipdatad.ApplicableRules.IsCsrH)
                        {
                            EndConnectionPropertiesHSRCommands = HSRCommands_EndConnectionProperties.GetInstance(ruleVersion);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed rule load is logged with a user message and leaves both command
                        // properties null, so later SetRuleProperties calls write nothing.
                        LogService.ErrorMessage("End connections", "Fail to load rules for calculating end connection properties.", ex);
                    }
                }
            }

            Calculate = new DelegateCommand(SetRuleProperties, CanSetRuleProperties);
        }

        public ICommand Calculate { get; }

        public void SetRuleProperties()
        {
            try
            {
                // The temporary object is rebuilt from the record on every call, so edits made to
                // the record since the last run are picked up.
                MEndConnection endConnection = CreateTemporaryMEndConnection();
                // Stays 0 when no workspace service or ship data is found.
                int ruleVersion = 0;
                var workSpaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
                if (workSpaceService != null)
                {
                    var shipdatad =
                        workSpaceService.CurrentWorkspace.Children.OfType<global::GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData>()
                            .FirstOrDefault();
                    if (shipdatad != null) { ruleVersion = shipdatad.ApplicableRules.RuleVersion; }
                }

                // The constructor sets at most one of the two command properties, so only one
                // branch can run. With neither set, the rule fields keep their old values.
                if (_endCon != null && EndConnectionPropertiesRV5Commands != null)
                {
                    EndConnectionProperties properties = EndConnectionPropertiesRV5Commands.GetEndConnectionProperties(endConnection, ruleVersion);
                    _endCon.mKaPointA_Rule = properties.Ka_PointA;
                    _endCon.mKaPointB_Rule = properties.Ka_PointB;
                    _endCon.mKbPointA_Rule = properties.Kb_PointA;
                    _endCon.mKbPointB_Rule = properties.Kb_PointB;
                }
                else if (_endCon != null && EndConnectionPropertiesHSRCommands != null)
                {
                    var properties = EndConnectionPropertiesHSRCommands.GetEndConnectionProperties(endConnection, ruleVersion);
                    _endCon.mKaPointA_Rule = properties.Ka_PointA;
                    _endCon.mKaPointB_Rule = properties.Ka_PointB;
                    _endCon.mKbPointA_Rule = properties.Kb_PointA;
                    _endCon.mKbPointB_Rule = properties.Kb_PointB;
                }
            }
            catch (Exception ex)
            {
                // On any error the four rule factors are reset to 0 after logging.
                LogService.Error("Failed in EndConnectionRulePropertiesCalculator.SetRuleProperties", ex);
                _endCon.mKaPointA_Rule = 0;
                _endCon.mKaPointB_Rule = 0;
                _endCon.mKbPointA_Rule = 0;
                _endCon.mKbPointB_Rule = 0;
            }
        }

        /// <summary>
        /// Only a non-null record is required, so missing rule commands still leave the command
        /// enabled, and running it then changes nothing.
        /// </summary>
        private bool CanSetRuleProperties()
        {
            return _endCon != null;
        }

        /// <summary>
        /// Maps the record's fields onto a new MEndConnection. Enum-like fields stored as integers
        /// are cast, and fields the record lacks get fixed defaults.
        /// </summary>
        private MEndConnection CreateTemporaryMEndConnection()
        {
            EHeelType mHeelType = EHeelType.CONVENTIONAL;
            // A collar plate forces TIGHTCOLLAR whatever heel type is stored; otherwise the stored
            // integer is cast to EHeelType. The initial CONVENTIONAL is therefore always replaced.
            if (_endCon.mCollarPlate) { mHeelType = EHeelType.TIGHTCOLLAR; }
            else { mHeelType = (EHeelType)_endCon.mHeelType; }

            MEndConnection mEndConnection = new MEndConnection();
            mEndConnection.ScriptName = false;
            // ScriptId is "EndConn" plus the record id; for example, id 12 gives "EndConn12".
            mEndConnection.ScriptId = "EndConn" + _endCon.mId.ToString();
            mEndConnection.Name = _endCon.mName;
            mEndConnection.XPos = 0; // not used

            mEndConnection.IsEndConnSpecified = true; // (Not shown in GUI)
            mEndConnection.ScallopRadius = 0; // (Not shown in GUI)
            mEndConnection.DistStiffEdgeAndFaceEnd = 8; // (Not shown in GUI)

            // tri bracket:
            mEndConnection.TriBracketToeScallop = _endCon.mTriBracketToeScallop;
            mEndConnection.TriBracketBottom = _endCon.mTriBracketBottom;
            mEndConnection.TriBracketTop = _endCon.mTriBracketTop;
            mEndConnection.TriBracketHeight = _endCon.mTriBracketHeight;

            //support stiffener:
            mEndConnection.DoubleSkin = false; // (Not shown in GUI)
            mEndConnection.SupportStiffener = (ESuppStiffener)_endCon.mSupportStiffener;
            mEndConnection.SuppStiffHeight = _endCon.mSuppStiffHeight;
            // The support stiffener thickness is taken from the record's web stiffener thickness
            // field.
            mEndConnection.SuppStiffThickness = _endCon.mWebStiffenerThickness;

            // Toe/Heel
            mEndConnection.WeldedTo = (EWeldedTo)_endCon.mWeldedTo;
            mEndConnection.SoftToelength = _endCon.mSoftToeLength;
            mEndConnection.SoftToeRadius = _endCon.mSoftToeRadius;
            mEndConnection.HeelType = mHeelType;
            mEndConnection.HeelTypeRadius = 0; //(Not shown in GUI)

            // Forward Bracket
            mEndConnection.BracketLenghtFwd = _endCon.mBracketLengthFwd;
            mEndConnection.BracketThicknessFwd = _endCon.mFwdBracketThickness;
            mEndConnection.BracketRadiusFwd = _endCon.mBracketRadiusFwd;
            // Bracket type integers are cast to EBracketType without a range check, so a stored
            // value outside the enum passes through as an unnamed enum value.
            mEndConnection.BracketTypeFwd = (EBracketType)_endCon.mBracketTypeFwd;

            // Backward Bracket
            mEndConnection.BracketLenghtAft = _endCon.mBracketLengthAft;
            mEndConnection.BracketThicknessAft = _endCon.mAftBracketThickness;
            mEndConnection.BracketRadiusAft = _endCon.mBracketRadiusAft;
            mEndConnection.BracketTypeAft = (EBracketType)_endCon.mBracketTypeAft;

            // Below here not used in GUI, default values used
            // Factors
            mEndConnection.OverWriteGeomSCFs = false;
            mEndConnection.OverwriteThicknessEffect = false;
            mEndConnection.OverwriteUnsymmetricProf = false;
            mEndConnection.OverwriteRelDefFactor = false;
            mEndConnection.Ka_1 = 0;
            mEndConnection.Kb_1 = 0;
            mEndConnection.Ka_2 = 0;
            mEndConnection.Kb_2 = 0;
            mEndConnection.ThicknessEffect = 0;
            mEndConnection.UnsymmetricalProfileFactor = 0;
            mEndConnection.RelDefHomogenous = 0;
            mEndConnection.RelDefAlternate = 0;
            mEndConnection.RelDefBallast = 0;
            mEndConnection.RelDefHeavyBallast = 0;

            mEndConnection.DistStiffEdgeIsSet = true;

            // Effective span
            mEndConnection.OverwriteEffSpan = false;
            // The effective span and x_e below are likewise not overwritten and are zeroed.
            mEndConnection.EffectiveSpan = 0;

            /* Forward/Backward stiffenerHeight h_HS*/
            mEndConnection.h_HS_IsSet = true;
            mEndConnection.h_HS_Aft = _endCon.mMh_HS_Aft;
            mEndConnection.h_HS_Fwd = _endCon.mMh_HS_Fwd;

            mEndConnection.OverwriteXe = false;
            mEndConnection.x_e = 0;

            return mEndConnection;
        }
    }
}
