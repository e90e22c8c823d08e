/*
 * Gives the effective length of a stiffener's end connection on the aft or forward side. For a
 * double-skin connection the requested side is used directly. For a single skin, both sides are
 * computed and the smaller is returned. Each side first checks the support stiffener: a web
 * stiffener or tripping bracket on that side takes its own formula, and any other value uses the
 * side's bracket length by bracket type. Soft toes are delegated to SoftToe.GetEffectiveLength,
 * and circular brackets to CircularBracket.GetEffectiveLength.
 */
namespace GALDALOR.ShipRules.GALRETO.EffectiveSpan;

using GALDALOR.Nauticus.Hull.CrossSection;
using System;
using EBracketType = GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS.EBracketType;
using ESuppStiffener = GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS.ESuppStiffener;

public class EndConnectionEffectiveShearLengthCalculator : IEffectiveBracketLengthCalculator
{
    /// <summary>
    /// This toe height is passed to every soft-toe and circular-bracket calculation in this class.
    /// </summary>
    private const double ToeHeight = 15;
    /// <summary>
    /// This is passed as the height only where the bottom and top widths given to SoftToe are both
    /// SuppStiffHeight.
    /// </summary>
    private const double AnyHeightBecauseStiffenerHeigthIsConstant = 100;

    public double EffectiveBracketLengthAft(MEndConnection endConnection)
    {
        // Only a single-skin connection ignores which side was asked for.
        if (!endConnection.DoubleSkin)
        {
            return EffectiveBracketLengthForSingleSkin(endConnection);
        }

        return GetEffectiveLengthAft(endConnection);
    }

    public double EffectiveBracketLengthFwd(MEndConnection endConnection)
    {
        if (!endConnection.DoubleSkin)
        {
            return EffectiveBracketLengthForSingleSkin(endConnection);
        }

        return GetEffectiveLengthFwd(endConnection);
    }

    private static double EffectiveBracketLengthForSingleSkin(MEndConnection endConnection)
    {
        // Example: support stiffener SUPPWEBSTIFFAFT, height 300, aft triangular bracket 400, and
        // no forward bracket type. The aft side gives 300 + 400 = 700 and the forward side gives
        // 0, so the result is 0.
        return Math.Min(GetEffectiveLengthAft(endConnection), GetEffectiveLengthFwd(endConnection));
    }

    private static double GetEffectiveLengthAft(MEndConnection endConnection)
    {
        // Only the aft web stiffener and tripping bracket are handled on the aft side. Any other support stiffener value
        // falls through to the plain bracket length.
        switch (endConnection.SupportStiffener)
        {
            case ESuppStiffener.SUPPWEBSTIFFAFT:
                return GetWebStiffenerEffectiveLengthAft(endConnection);
            case ESuppStiffener.TRIBRACKETAFT:
                return GetTrippingBracketEffectiveLength(endConnection);
        }

        return GetBracketEffectiveLenghtAft(endConnection);
    }

    private static double GetEffectiveLengthFwd(MEndConnection endConnection)
    {
        switch (endConnection.SupportStiffener)
        {
            // Only the forward web stiffener and tripping bracket are handled on the forward side. Other values fall through
            // to the plain bracket length.
            case ESuppStiffener.SUPPWEBSTIFFFWD:
                return GetWebStiffenerEffectiveLengthFwd(endConnection);
            case ESuppStiffener.TRIBRACKETFWD:
                return GetTrippingBracketEffectiveLength(endConnection);
        }

        return GetBracketEffectiveLenghtFwd(endConnection);
    }

    private static double GetTrippingBracketEffectiveLength(MEndConnection endConnection)
    {
        // Without a soft toe, the tripping bracket counts only its bottom width.
        if (!endConnection.SoftToe)
        {
            return endConnection.TriBracketBottom;
        }

        return SoftToe.GetEffectiveLength(
            endConnection.TriBracketBottom,
            endConnection.TriBracketTop,
            endConnection.TriBracketHeight,
            endConnection.SoftToelength,
            ToeHeight,
            endConnection.SoftToeRadius);
    }

    private static double GetWebStiffenerEffectiveLengthAft(MEndConnection endConnection)
    {
        if (!endConnection.SoftToe)
        {
            // Without a soft toe, the web stiffener's height adds to the bracket length on the
            // same side.
            return endConnection.SuppStiffHeight + GetBracketEffectiveLenghtAft(endConnection);
        }

        return GetStiffenerWithSoftToeEffectiveLength(endConnection);
    }

    private static double GetWebStiffenerEffectiveLengthFwd(MEndConnection endConnection)
    {
        if (!endConnection.SoftToe)
        {
            return endConnection.SuppStiffHeight + GetBracketEffectiveLenghtFwd(endConnection);
        }

        return GetStiffenerWithSoftToeEffectiveLength(endConnection);
    }

    /// <summary>
    /// Both the aft and forward web stiffeners with a soft toe use this one formula, so the bracket
    /// type does not enter.
    /// </summary>
    private static double GetStiffenerWithSoftToeEffectiveLength(MEndConnection endConnection)
    {
        return SoftToe.GetEffectiveLength(
            endConnection.SuppStiffHeight,
            endConnection.SuppStiffHeight,
            AnyHeightBecauseStiffenerHeigthIsConstant,
            endConnection.SoftToelength,
            ToeHeight,
            endConnection.SoftToeRadius);
    }

    private static double GetBracketEffectiveLenghtAft(MEndConnection endConnection)
    {
        switch (endConnection.BracketTypeAft)
        {
            case EBracketType.TRIANGULAR:
                // A triangular bracket counts its full length.
                return endConnection.BracketLenghtAft;
            case EBracketType.CIRCULAR:
                // A circular bracket's length is reduced by the shared toe height and its radius.
                return CircularBracket.GetEffectiveLength(endConnection.BracketLenghtAft, ToeHeight, endConnection.BracketRadiusAft);
            // Bracket types other than triangular and circular contribute no length.
            default:
                return 0;
        }
    }

    private static double GetBracketEffectiveLenghtFwd(MEndConnection endConnection)
    {
        switch (endConnection.BracketTypeFwd)
        {
            case EBracketType.TRIANGULAR:
                return endConnection.BracketLenghtFwd;
            case EBracketType.CIRCULAR:
                return CircularBracket.GetEffectiveLength(endConnection.BracketLenghtFwd, ToeHeight, endConnection.BracketRadiusFwd);
            default:
                return 0;
        }
    }
}
