/*
 * Turns the stored end connection data of a stiffener into display settings and text labels. The
 * two CheckAndDraw overloads read the same measures, one from an EndConnection record and one from
 * a template view model in millimetres. Each picks one of a fixed set of argument patterns for
 * SetDefaultEndConnectionType on the target view model, and sets IsFlipped for supported stiffener
 * codes 1 to 4. CheckBracketTypeEnum, CheckDoubleSkinEnum and CheckHeelTypeEnum turn numeric or
 * boolean codes into strings held in this class and read back through the Enum properties; the
 * heel check also writes matching flags onto the record and the view model's first image. The
 * methods share only these fields, so each label or flag reflects the latest call that wrote it,
 * and no method needs another to run first.
 */
using GALDALOR.Nauticus.Libraries.Plugin.ViewModels;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.Libraries.Plugin.Utils
{
    //This class describes what the end connections stiffeners look like.Whether they are Bracket, Smallwebframe, etc. Also
    //It determines what the bracket at the stiffeners look like, Triangular, Circular.
    public class CheckEndConnection
    {
        private int _bracketType;
        private int _heelType;
        private int _suppStiffType;

        /// <summary>
        /// Text labels written by the Check methods and read through the matching Enum properties;
        /// each stays null until the method that writes it has run on this instance.
        /// </summary>
        private string _bracketTypeA;
        private string _tBracketTypeF;
        private string _tDoubleSkinEnum;
        /// <summary>
        /// Written only by CheckHeelTypeEnum, which does not reset it, so an unknown heel code
        /// leaves the previous label in place.
        /// </summary>
        private string _tHeelTypeEnum;
        /// <summary>
        /// Only the template overload of CheckAndDraw writes this, and it only ever clears it to an
        /// empty string.
        /// </summary>
        private string _tStiffTypeEnum;
        /// <summary>
        /// Set by CheckAndDraw: false for supported stiffener codes 1 and 3, true for codes 2 and
        /// 4, and left as it was for code 0 or any other code.
        /// </summary>
        private bool _isFlipped;

        /// <summary>
        /// Only the three integer codes get explicit starting values here; the string fields stay
        /// null, so the string properties return null before any Check method runs.
        /// </summary>
        public CheckEndConnection()
        {
            _heelType = 0;
            _suppStiffType = 0;
            _bracketType = 0;
        }

        public int BracketType
        {
            get { return _bracketType; }
            set { _bracketType = value; }
        }

        public int SuppStiffType
        {
            get { return _suppStiffType; }
            set { _suppStiffType = value; }
        }

        public int HeelType
        {
            get { return _heelType; }
            set { _heelType = value; }
        }

        /// <summary>
        /// Holds "NoBracket", "Triangular" or "Circular" after CheckBracketTypeEnum, or an empty
        /// string when the aft code is outside 0 to 2.
        /// </summary>
        public string BracketTypeAEnum
        {
            get { return _bracketTypeA; }
            set { _bracketTypeA = value; }
        }
        /// <summary>
        /// Same set of values as BracketTypeAEnum, taken from the forward bracket code.
        /// </summary>
        public string BracketTypeFEnum
        {
            get { return _tBracketTypeF; }
            set { _tBracketTypeF = value; }
        }

        /// <summary>
        /// Holds "DoubleSkin" or "SingleSkin" once CheckDoubleSkinEnum has run.
        /// </summary>
        public string DoubleSkinEnum
        {
            get { return _tDoubleSkinEnum; }
            set { _tDoubleSkinEnum = value; }
        }

        /// <summary>
        /// Holds "Conventional", "Soft Heel" or "Tight Collar" after a handled heel code; the
        /// labels with two words keep their space.
        /// </summary>
        public string HeelTypeEnum
        {
            get { return _tHeelTypeEnum; }
            set { _tHeelTypeEnum = value; }
        }

        public string StiffTypeEnum
        {
            get { return _tStiffTypeEnum; }
            set { _tStiffTypeEnum = value; }
        }

        /// <summary>
        /// Read this after CheckAndDraw; the method sets it as a side effect and does not return
        /// it.
        /// </summary>
        public bool IsFlipped
        {
            get { return _isFlipped; }
            set { _isFlipped = value; }
        }

        /// <summary>
        /// Chooses the view model's default end connection layout from an EndConnection record and
        /// does nothing when the view model is null. In every SetDefaultEndConnectionType call the
        /// third argument is hasSoftToe and the eighth is false. The first argument is true only
        /// for codes 3 and 4. For codes 1 and 2 with a non-zero height, the fourth to seventh
        /// arguments are true exactly when forward length, forward radius, aft length and aft
        /// radius are non-zero. Combinations that no branch matches make no call, so the view model
        /// keeps its earlier state.
        /// </summary>
        public void CheckAndDraw(EndConnectionViewModel sEndConnectionViewModel, EndConnection eC, bool hasSoftToe)
        {
            if (null == sEndConnectionViewModel)
                return;

            // Codes 0 to 4 are handled; any other code falls through the switch with no call and
            // IsFlipped unchanged.
            switch (eC.mSupportStiffener)
            {
                // Code 0 ignores every measure and does not touch IsFlipped, so the flag keeps
                // whatever an earlier call left.
                case 0:
                    sEndConnectionViewModel.SetDefaultEndConnectionType(false, false, hasSoftToe, false, false, false,
                        false, false);
                    break;
                case 1:
                {
                    // Codes 1 and 2 run identical branches and differ only in this flag.
                    _isFlipped = false;
                    // With a non-zero height the four bracket measures must match one of six exact
                    // zero or non-zero patterns. For example, aft length 300 with forward length
                    // and both radii at 0 matches none of them, so no call is made.
                    if (eC.mSuppStiffHeight != 0)
                    {
                        if ((eC.mBracketLengthAft == 0) && (eC.mBracketLengthFwd == 0) && (eC.mBracketRadiusAft == 0) &&
                            (eC.mBracketRadiusFwd == 0))
                        {
                            // No bracket measures at all: only the second argument, which marks
                            // the height as present, is true.
                            sEndConnectionViewModel.SetDefaultEndConnectionType(false, true, hasSoftToe, false, false,
                                false, false, false);
                        }

                        else if ((eC.mBracketLengthAft == 0) && (eC.mBracketLengthFwd != 0) && (eC.mBracketRadiusAft == 0) && (eC.mBracketRadiusFwd == 0))
                        {
                            sEndConnectionViewModel.SetDefaultEndConnectionType(false, true, hasSoftToe, true, false, false, false, false);
                        }

                        else if ((eC.mBracketLengthAft == 0) && (eC.mBracketLengthFwd != 0) && (eC.mBracketRadiusAft == 0) && (eC.mBracketRadiusFwd != 0))
                        {
                            sEndConnectionViewModel.SetDefaultEndConnectionType(false, true, hasSoftToe, true, true, false,
                                false, false);
                        }

                        else if ((eC.mBracketLengthAft != 0) && (eC.mBracketLengthFwd == 0) && (eC.mBracketRadiusAft != 0) && (eC.mBracketRadiusFwd == 0))
                        {
                            // Aft length and aft radius without forward values set the sixth and
                            // seventh arguments, the aft counterparts of the fourth and fifth.
                            sEndConnectionViewModel.SetDefaultEndConnectionType(false, true, hasSoftToe, false, false, true, true, false);
                        }

                        // This check and the next stand apart from the else-if chain. Each needs
                        // both lengths non-zero, while every pattern in the chain has one length
                        // zero, so at most one call happens per invocation.
                        if ((eC.mBracketLengthAft != 0) && (eC.mBracketLengthFwd != 0) && (eC.mBracketRadiusAft == 0) && (eC.mBracketRadiusFwd == 0))
                        {
                            sEndConnectionViewModel.SetDefaultEndConnectionType(false, true, hasSoftToe, true, false, true, false, false);
                        }

                        if((eC.mBracketLengthAft != 0) && (eC.mBracketLengthFwd != 0) && (eC.mBracketRadiusAft != 0) && (eC.mBracketRadiusFwd != 0))
                        {
                            sEndConnectionViewModel.SetDefaultEndConnectionType(false, true, hasSoftToe, true, true, true, true, false);
                        }
                    }
                    else if ((eC.mSuppStiffHeight == 0) && (eC.mBracketLengthAft != 0))
                    {
                        // Reached when the height is zero and the aft length is non-zero. Forward
                        // measures are not read here, so the fourth argument stays false even with
                        // a forward length. Zero height with zero aft length makes no call.
                        sEndConnectionViewModel.SetDefaultEndConnectionType(false, false, hasSoftToe, false, false, true, false, false);
                    }
                    break;
                }
                case 2:
                {
                    // Same branches as code 1; only IsFlipped differs.
                    _isFlipped = true;
                    if (eC.mSuppStiffHeight != 0)
                    {
                        if ((eC.mBracketLengthAft == 0) && (eC.mBracketLengthFwd == 0) && (eC.mBracketRadiusAft == 0) &&
                            (eC.mBracketRadiusFwd == 0))
                        {
                            sEndConnectionViewModel.SetDefaultEndConnectionType(false, true, hasSoftToe, false, false,
                                false, false, false);
                        }

                        else if ((eC.mBracketLengthAft == 0) && (eC.mBracketLengthFwd != 0) && (eC.mBracketRadiusAft == 0) && (eC.mBracketRadiusFwd == 0))
                        {
                            sEndConnectionViewModel.SetDefaultEndConnectionType(false, true, hasSoftToe, true, false, false, false, false);
                        }

                        else if ((eC.mBracketLengthAft == 0) && (eC.mBracketLengthFwd != 0) && (eC.mBracketRadiusAft == 0) && (eC.mBracketRadiusFwd != 0))
                        {
                            sEndConnectionViewModel.SetDefaultEndConnectionType(false, true, hasSoftToe, true, true, false,
                                false, false);
                        }

                        else if ((eC.mBracketLengthAft != 0) && (eC.mBracketLengthFwd == 0) && (eC.mBracketRadiusAft != 0) && (eC.mBracketRadiusFwd == 0))
                        {
                            sEndConnectionViewModel.SetDefaultEndConnectionType(false, true, hasSoftToe, false, false, true,
                                true, false);
                        }

                        if ((eC.mBracketLengthAft != 0) && (eC.mBracketLengthFwd != 0) && (eC.mBracketRadiusAft == 0) && (eC.mBracketRadiusFwd == 0))
                        {
                            sEndConnectionViewModel.SetDefaultEndConnectionType(false, true, hasSoftToe, true, false, true, false, false);
                        }

                        if((eC.mBracketLengthAft != 0) && (eC.mBracketLengthFwd != 0) && (eC.mBracketRadiusAft != 0) && (eC.mBracketRadiusFwd != 0))
                        {
                            sEndConnectionViewModel.SetDefaultEndConnectionType(false, true, hasSoftToe, true, true, true, true, false);
                        }
                    }
                    else if ((eC.mSuppStiffHeight == 0) && (eC.mBracketLengthAft != 0))
                    {
                        sEndConnectionViewModel.SetDefaultEndConnectionType(false, false, hasSoftToe, false, false, true, false, false);
                    }
                    break;
                }
                case 3:
                    // Codes 3 and 4 ignore the supported stiffener height and depend on the tri
                    // bracket measures instead.
                    _isFlipped = false;
                    // All three tri bracket measures must be non-zero; if any is zero no call is
                    // made.
                    if ((eC.mTriBracketBottom != 0) && (eC.mTriBracketHeight != 0) && (eC.mTriBracketTop != 0))
                    {
                        // Each break below leaves the whole switch, so the first test that matches
                        // wins. For example, aft length 200, forward length 0 and both radii 0
                        // pass this test, and the fourth argument is set with the fifth false.
                        if ((eC.mBracketLengthFwd != 0) || (eC.mBracketLengthAft != 0))
                        {
                            if ((eC.mBracketRadiusAft == 0) && (eC.mBracketRadiusFwd == 0))
                            {
                                sEndConnectionViewModel.SetDefaultEndConnectionType(true, true, hasSoftToe, true, false,
                                    false, false, false);
                                break;
                            }
                        }

                        // Reached when both lengths are zero or a radius is non-zero. With a
                        // length present and either radius non-zero, the fifth argument is set as
                        // well.
                        if ((eC.mBracketLengthAft != 0) || (eC.mBracketLengthFwd != 0))
                        {
                            if ((eC.mBracketRadiusAft != 0) || (eC.mBracketRadiusFwd != 0))
                            {
                                sEndConnectionViewModel.SetDefaultEndConnectionType(true, true, hasSoftToe, true, true,
                                    false, false, false);
                                break;
                            }
                        }

                        // Both lengths zero with a non-zero radius matches none of the three
                        // tests, so no call is made.
                        if ((eC.mBracketLengthAft == 0) && (eC.mBracketLengthFwd == 0) && (eC.mBracketRadiusAft == 0) &&
                            (eC.mBracketRadiusFwd == 0))
                        {
                            sEndConnectionViewModel.SetDefaultEndConnectionType(true, true, hasSoftToe, false, false,
                                false, false, false);
                        }
                    }
                    break;
                case 4:
                    // Same tests as code 3, with IsFlipped set to true.
                    _isFlipped = true;
                    if ((eC.mTriBracketBottom != 0) && (eC.mTriBracketHeight != 0) && (eC.mTriBracketTop != 0))
                    {
                        if ((eC.mBracketLengthFwd != 0) || (eC.mBracketLengthAft != 0))
                        {
                            if ((eC.mBracketRadiusAft == 0) && (eC.mBracketRadiusFwd == 0))
                            {
                                sEndConnectionViewModel.SetDefaultEndConnectionType(true, true, hasSoftToe, true, false,
                                    false, false, false);
                                break;
                            }
                        }

                        if ((eC.mBracketLengthAft != 0) || (eC.mBracketLengthFwd != 0))
                        {
                            if ((eC.mBracketRadiusAft != 0) || (eC.mBracketRadiusFwd != 0))
                            {
                                sEndConnectionViewModel.SetDefaultEndConnectionType(true, true, hasSoftToe, true, true,
                                    false, false, false);
                                break;
                            }
                        }

                        if ((eC.mBracketLengthAft == 0) && (eC.mBracketLengthFwd == 0) && (eC.mBracketRadiusAft == 0) &&
                            (eC.mBracketRadiusFwd == 0))
                        {
                            sEndConnectionViewModel.SetDefaultEndConnectionType(true, true, hasSoftToe, false, false,
                                false, false, false);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Works like the EndConnection overload but reads a template view model, comparing each
        /// ValueInMillimeter exactly with zero, so even a tiny non-zero value counts as present.
        /// Once the target view model is known to be non-null, it clears StiffTypeEnum to an empty
        /// string, even if the switch then matches no case.
        /// </summary>
        public void CheckAndDraw(EndConnectionViewModel sEndConnectionViewModel, TemplateEndConnectionViewModel eC,
            bool hasSoftToe)
        {
            if (null == sEndConnectionViewModel)
                return;

            _tStiffTypeEnum = "";
            // Case handling matches the EndConnection overload: codes 1 and 2 use the height and
            // bracket patterns, codes 3 and 4 the tri bracket measures, and code 0 makes the
            // all-false call.
            switch (eC.SupportedStiffener)
            {
                case 0:
                    sEndConnectionViewModel.SetDefaultEndConnectionType(false, false, hasSoftToe, false, false, false,
                        false, false);
                    break;
                case 1:
                {
                    _isFlipped = false;
                    // For example, height 250 with forward length 150, forward radius 50 and both
                    // aft values 0 takes the third pattern below, setting the fourth and fifth
                    // arguments.
                    if (eC.SupportedStiffenerHeight.ValueInMillimeter != 0)
                    {
                        if ((eC.AftBracketLength.ValueInMillimeter == 0) && (eC.FwdBracketLength.ValueInMillimeter == 0) &&
                            (eC.AftBracketRadius.ValueInMillimeter == 0) && (eC.FwdBracketRadius.ValueInMillimeter == 0))
                        {
                            sEndConnectionViewModel.SetDefaultEndConnectionType(false, true, hasSoftToe, false, false,
                                false, false, false);
                        }

                        else if ((eC.AftBracketLength.ValueInMillimeter == 0) && (eC.FwdBracketLength.ValueInMillimeter != 0)
                                 && (eC.AftBracketRadius.ValueInMillimeter == 0) && (eC.FwdBracketRadius.ValueInMillimeter == 0))
                        {
                            sEndConnectionViewModel.SetDefaultEndConnectionType(false, true, hasSoftToe, true, false,
                                false, false, false);
                        }

                        else if ((eC.AftBracketLength.ValueInMillimeter == 0) && (eC.FwdBracketLength.ValueInMillimeter != 0)
                                 && (eC.AftBracketRadius.ValueInMillimeter == 0) && (eC.FwdBracketRadius.ValueInMillimeter != 0))
                        {
                            sEndConnectionViewModel.SetDefaultEndConnectionType(false, true, hasSoftToe, true, true, false,
                                false, false);
                        }

                        else if ((eC.AftBracketLength.ValueInMillimeter != 0) && (eC.FwdBracketLength.ValueInMillimeter == 0)
                                 && (eC.AftBracketRadius.ValueInMillimeter != 0) && (eC.FwdBracketRadius.ValueInMillimeter == 0))
                        {
                            sEndConnectionViewModel.SetDefaultEndConnectionType(false, true, hasSoftToe, false, false,
                                true, true, false);
                        }

                        // At most one of this check and the next can pass, because the chain above
                        // always has one length at zero.
                        if ((eC.AftBracketLength.ValueInMillimeter != 0) && (eC.FwdBracketLength.ValueInMillimeter != 0) &&
                            (eC.AftBracketRadius.ValueInMillimeter == 0) && (eC.FwdBracketRadius.ValueInMillimeter == 0))
                        {
                            sEndConnectionViewModel.SetDefaultEndConnectionType(false, true, hasSoftToe, true, false, true,
                                false, false);
                        }

                        if ((eC.AftBracketLength.ValueInMillimeter != 0) && (eC.FwdBracketLength.ValueInMillimeter != 0) &&
                            (eC.AftBracketRadius.ValueInMillimeter != 0) && (eC.FwdBracketRadius.ValueInMillimeter != 0))
                        {
                            sEndConnectionViewModel.SetDefaultEndConnectionType(false, true, hasSoftToe, true, true, true,
                                true, false);
                        }
                    }
                    else if ((eC.SupportedStiffenerHeight.ValueInMillimeter == 0) && (eC.AftBracketLength.ValueInMillimeter != 0))
                    {
                        // The forward measures are not consulted when the height is zero; only the
                        // aft length decides whether a call is made.
                        sEndConnectionViewModel.SetDefaultEndConnectionType(false, false, hasSoftToe, false, false, true, false, false);
                    }
                    break;
                }
                case 2:
                {
                    // Same branches as code 1, with only IsFlipped set differently.
                    _isFlipped = true;
                    if (eC.SupportedStiffenerHeight.ValueInMillimeter != 0)
                    {
                        if ((eC.AftBracketLength.ValueInMillimeter == 0) && (eC.FwdBracketLength.ValueInMillimeter == 0) &&
                            (eC.AftBracketRadius.ValueInMillimeter == 0) && (eC.FwdBracketRadius.ValueInMillimeter == 0))
                        {
                            sEndConnectionViewModel.SetDefaultEndConnectionType(false, true, hasSoftToe, false, false,
                                false, false, false);
                        }

                        else if ((eC.AftBracketLength.ValueInMillimeter == 0) && (eC.FwdBracketLength.ValueInMillimeter != 0)
                                 && (eC.AftBracketRadius.ValueInMillimeter == 0) && (eC.FwdBracketRadius.ValueInMillimeter == 0))
                        {
                            sEndConnectionViewModel.SetDefaultEndConnectionType(false, true, hasSoftToe, true, false,
                                false, false, false);
                        }

                        else if ((eC.AftBracketLength.ValueInMillimeter == 0) && (eC.FwdBracketLength.ValueInMillimeter != 0)
                                 && (eC.AftBracketRadius.ValueInMillimeter == 0) && (eC.FwdBracketRadius.ValueInMillimeter != 0))
                        {
                            sEndConnectionViewModel.SetDefaultEndConnectionType(false, true, hasSoftToe, true, true, false,
                                false, false);
                        }

                        else if ((eC.AftBracketLength.ValueInMillimeter != 0) && (eC.FwdBracketLength.ValueInMillimeter == 0)
                                 && (eC.AftBracketRadius.ValueInMillimeter != 0) && (eC.FwdBracketRadius.ValueInMillimeter == 0))
                        {
                            sEndConnectionViewModel.SetDefaultEndConnectionType(false, true, hasSoftToe, false, false,
                                true, true, false);
                        }

                        if ((eC.AftBracketLength.ValueInMillimeter != 0) && (eC.FwdBracketLength.ValueInMillimeter != 0) &&
                            (eC.AftBracketRadius.ValueInMillimeter == 0) && (eC.FwdBracketRadius.ValueInMillimeter == 0))
                        {
                            sEndConnectionViewModel.SetDefaultEndConnectionType(false, true, hasSoftToe, true, false, true,
                                false, false);
                        }

                        if ((eC.AftBracketLength.ValueInMillimeter != 0) && (eC.FwdBracketLength.ValueInMillimeter != 0) &&
                            (eC.AftBracketRadius.ValueInMillimeter != 0) && (eC.FwdBracketRadius.ValueInMillimeter != 0))
                        {
                            sEndConnectionViewModel.SetDefaultEndConnectionType(false, true, hasSoftToe, true, true, true,
                                true, false);
                        }
                    }
                    else if ((eC.SupportedStiffenerHeight.ValueInMillimeter == 0) && (eC.AftBracketLength.ValueInMillimeter != 0))
                    {
                        sEndConnectionViewModel.SetDefaultEndConnectionType(false, false, hasSoftToe, false, false, true, false, false);
                    }
                    break;
                }
                case 3:
                    _isFlipped = false;
                    // Any zero among the three tri bracket heights skips every call for codes 3
                    // and 4.
                    if ((eC.TriBracketHeightBottom.ValueInMillimeter != 0) && (eC.TriBracketHeight.ValueInMillimeter != 0) &&
                        (eC.TriBracketHeightTop.ValueInMillimeter != 0))
                    {
                        // The breaks below exit the switch. Lengths of 0 and 120 with both radii 0
                        // stop at this first test.
                        if ((eC.FwdBracketLength.ValueInMillimeter != 0) || (eC.AftBracketLength.ValueInMillimeter != 0))
                        {
                            if ((eC.AftBracketRadius.ValueInMillimeter == 0) && (eC.FwdBracketRadius.ValueInMillimeter == 0))
                            {
                                sEndConnectionViewModel.SetDefaultEndConnectionType(true, true, hasSoftToe, true, false,
                                    false, false, false);
                                break;
                            }
                        }

                        if ((eC.AftBracketLength.ValueInMillimeter != 0) || (eC.FwdBracketLength.ValueInMillimeter != 0))
                        {
                            if ((eC.AftBracketRadius.ValueInMillimeter != 0) || (eC.FwdBracketRadius.ValueInMillimeter != 0))
                            {
                                sEndConnectionViewModel.SetDefaultEndConnectionType(true, true, hasSoftToe, true, true,
                                    false, false, false);
                                break;
                            }
                        }

                        // Zero lengths with a non-zero radius reach here and fail this test too,
                        // leaving the view model untouched.
                        if ((eC.AftBracketLength.ValueInMillimeter == 0) && (eC.FwdBracketLength.ValueInMillimeter == 0) &&
                            (eC.AftBracketRadius.ValueInMillimeter == 0) && (eC.FwdBracketRadius.ValueInMillimeter == 0))
                        {
                            sEndConnectionViewModel.SetDefaultEndConnectionType(true, true, hasSoftToe, false, false,
                                false, false, false);
                        }
                    }
                    break;
                case 4:
                    // Same tests as code 3, with IsFlipped set to true.
                    _isFlipped = true;
                    if ((eC.TriBracketHeightBottom.ValueInMillimeter != 0) && (eC.TriBracketHeight.ValueInMillimeter != 0) &&
                        (eC.TriBracketHeightTop.ValueInMillimeter != 0))
                    {
                        if ((eC.FwdBracketLength.ValueInMillimeter != 0) || (eC.AftBracketLength.ValueInMillimeter != 0))
                        {
                            if ((eC.AftBracketRadius.ValueInMillimeter == 0) && (eC.FwdBracketRadius.ValueInMillimeter == 0))
                            {
                                sEndConnectionViewModel.SetDefaultEndConnectionType(true, true, hasSoftToe, true, false,
                                    false, false, false);
                                break;
                            }
                        }

                        if ((eC.AftBracketLength.ValueInMillimeter != 0) || (eC.FwdBracketLength.ValueInMillimeter != 0))
                        {
                            if ((eC.AftBracketRadius.ValueInMillimeter != 0) || (eC.FwdBracketRadius.ValueInMillimeter != 0))
                            {
                                sEndConnectionViewModel.SetDefaultEndConnectionType(true, true, hasSoftToe, true, true,
                                    false, false, false);
                                break;
                            }
                        }

                        if ((eC.AftBracketLength.ValueInMillimeter == 0) && (eC.FwdBracketLength.ValueInMillimeter == 0) &&
                            (eC.AftBracketRadius.ValueInMillimeter == 0) && (eC.FwdBracketRadius.ValueInMillimeter == 0))
                        {
                            sEndConnectionViewModel.SetDefaultEndConnectionType(true, true, hasSoftToe, false, false,
                                false, false, false);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Maps the aft and forward bracket codes 0, 1 and 2 to "NoBracket", "Triangular" and
        /// "Circular". Both labels are reset first, so a code outside 0 to 2 gives an empty string
        /// instead of the previous label.
        /// </summary>
        public void CheckBracketTypeEnum(EndConnection eC)
        {
            _bracketTypeA = "";
            _tBracketTypeF = "";

            switch (eC.mBracketTypeAft)
            {
                case 0:
                    _bracketTypeA = "NoBracket";
                    break;
                case 1:
                    _bracketTypeA = "Triangular";
                    break;
                case 2:
                    _bracketTypeA = "Circular";
                    break;
            }

            // The forward code is mapped independently of the aft one. For example, aft code 1
            // with forward code 5 gives "Triangular" and an empty forward label.
            switch (eC.mBracketTypeFwd)
            {
                case 0:
                    _tBracketTypeF = "NoBracket";
                    break;
                case 1:
                    _tBracketTypeF = "Triangular";
                    break;
                case 2:
                    _tBracketTypeF = "Circular";
                    break;
            }

        }

        /// <summary>
        /// Every call overwrites the label, so it is never null after this method has run.
        /// </summary>
        public void CheckDoubleSkinEnum(EndConnection eC)
        {
            if (eC.mDoubleSkin)
            {
                _tDoubleSkinEnum = "DoubleSkin";
            }
            else
            {
                _tDoubleSkinEnum = "SingleSkin";
            }
        }

        /// <summary>
        /// Maps heel code 0, 1 or 2 to one of three mutually exclusive flags and writes the same
        /// flags to the record and to the first entry of the view model's EndConnectionImages,
        /// which must already exist. The heel label is not reset first, so a code outside 0 to 2
        /// changes neither object and keeps the old label, or null.
        /// </summary>
        public void CheckHeelTypeEnum(EndConnectionViewModel endConnectionViewModel, EndConnection eC)
        {
            switch (eC.mHeelType)
            {
                // Each case sets its own flag true and the other two false on both objects, so
                // after any handled code exactly one of the three is set on each.
                case 0:
                    eC.ConventionalHeel = true;
                    eC.SoftHeel = false;
                    eC.TightCollar = false;
                    endConnectionViewModel.EndConnectionImages[0].ConventionalHeel = true;
                    endConnectionViewModel.EndConnectionImages[0].SoftHeel = false;
                    endConnectionViewModel.EndConnectionImages[0].TightCollar = false;
                    _tHeelTypeEnum = "Conventional";
                    break;

                case 1:
                    eC.SoftHeel = true;
                    eC.ConventionalHeel = false;
                    eC.TightCollar = false;
                    endConnectionViewModel.EndConnectionImages[0].SoftHeel = true;
                    endConnectionViewModel.EndConnectionImages[0].ConventionalHeel = false;
                    endConnectionViewModel.EndConnectionImages[0].TightCollar = false;
                    // The labels for codes 1 and 2 contain a space, unlike "Conventional" and the
                    // bracket labels, so code that compares against them must use this exact text.
                    _tHeelTypeEnum = "Soft Heel";
                    break;

                case 2:
                    eC.TightCollar = true;
                    eC.ConventionalHeel = false;
                    eC.SoftHeel = false;
                    endConnectionViewModel.EndConnectionImages[0].TightCollar = true;
                    endConnectionViewModel.EndConnectionImages[0].SoftHeel = false;
                    endConnectionViewModel.EndConnectionImages[0].ConventionalHeel = false;
                    _tHeelTypeEnum = "Tight Collar";
                    break;
            }

        }

    }
}
