/*
 * Builds one readable class notation string for a ship from the codes and flags in its
 * CVesselClassNotationsAttr row. ClassNotationInfo tests ship categories in a fixed if/else-if
 * chain, so only the first matching category is used. It writes that branch's prefix and then
 * calls private Append helpers, each of which adds a fragment only when its column is non-null and
 * set. All helpers write to the same StringBuilder, so the order of the calls is the order of the
 * text. Nothing is kept between calls.
 */
using System.Text;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CsisModel.Vessel;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;

namespace GALDALOR.Nauticus.Hull.CsisModel
{
  /// <summary>
  /// This class has most of the information regarding class notation of CsisShipData in one place
  /// </summary>
  public class ClassNotations
  {
    /// <summary>
    /// Forwards the ship's ShipData to the main overload; ship itself is read directly, so it must
    /// not be null.
    /// </summary>
    public static string ClassNotationInfo(CsisShip ship)
    {
      return ClassNotationInfo(ship.ShipData);
    }

    /// <summary>
    /// Branch order matters: a ship that passes several Is... tests, for example both CSR bulk and
    /// CSR_H, only gets the text of the earliest branch. The final else is the default "1A1"
    /// layout. Fragments from most branches end with a trailing space, while the MELVENIX offshore,
    /// HSLC and RUNAV branches put the space before each fragment instead.
    /// </summary>
    public static string ClassNotationInfo(CsisShipData shipData)
    {
      StringBuilder strNotation = new StringBuilder();
      if (shipData.IsCSRBulk())
      {
        strNotation.Append("1A1 CSR ");
        int iBC = shipData.CVesselClassNotationsAttr.mBulkCarrier;
        // Codes above GreenNotations use the ClassNotationsBulk short text; a code equal to or
        // below it, including GreenNotations itself, falls back to the generic "Bulk Carrier ".
        if (iBC > (int)ClassNotationsBulkEdition.GreenNotations)
        {
          strNotation.Append($"{ClassNotationsBulk.ShortText(iBC)} ");
        }
        else
        {
          strNotation.Append($"Bulk Carrier ");
        }
      }
      else if (shipData.IsCSRTank())
      {
        strNotation.Append("1A1 CSR ");
        // Unlike the other tanker lines, this one ends with ". " rather than a plain space.
        strNotation.Append($"Tanker {Tankers.ShortText(shipData.CVesselClassNotationsAttr.mTanker)}. ");
        // HL is written only when both columns are non-null, HL is true and RO is positive; RO is
        // printed with two decimals, so 1.5 becomes "HL (1.50) ".
        if (!shipData.CVesselClassNotationsAttr.IsmRuleRegisterNotHLNull() &&
          !shipData.CVesselClassNotationsAttr.IsmRuleRegisterNotRONull() &&
          shipData.CVesselClassNotationsAttr.mRuleRegisterNotHL &&
          shipData.CVesselClassNotationsAttr.mRuleRegisterNotRO > 0.0)
        {
          strNotation.Append($"HL ({shipData.CVesselClassNotationsAttr.mRuleRegisterNotRO:F2}) ");
        }
      }
      else if (shipData.IsCSR_H())
      {
        strNotation.Append("CSR BC & OT ");
        // The tanker test comes first, so a ship that is both tanker and bulk carrier gets only
        // the tanker text and none of the hold, density, MP or grab fragments.
        if (shipData.IsTanker())
        {
          strNotation.Append($"Tanker {Tankers.ShortText(shipData.CVesselClassNotationsAttr.mTanker)} ");
        }
        else if (shipData.IsBulkCarrier())
        {
          int iBC = shipData.CVesselClassNotationsAttr.mBulkCarrier;
          if (iBC > (int)ClassNotationsBulkEdition.GreenNotations)
          {
            strNotation.Append($"{ClassNotationsBulk.ShortText(iBC)} ");
          }
          else
          {
            strNotation.Append($"Bulk Carrier ");
          }
          // Hold fragments appear in this fixed order: empty holds, ballast holds, cargo density,
          // No MP, GRAB.
          AppendHoldsEmpty(shipData, strNotation);
          AppendHoldsBallastSea(shipData, strNotation);
          AppendMaxCargoDesity(shipData, strNotation);
          AppendNoMP(shipData, strNotation);
          AppendGRAB(shipData, strNotation);
        }
        // AppendIceClass skips a null mIceCode and prints only the IceClassPAX1
        // codes it lists; any other value adds nothing.
        AppendIceClass(shipData, strNotation);
      }
      else if (shipData.IsGALRETO())
      {
        strNotation.Append("MELVENIX ");
        // A null or None ship type skips all type-dependent notations, leaving just "MELVENIX"
        // followed by any ice class.
        if (!shipData.CVesselClassNotationsAttr.IsmShipTypeNotationNull() && shipData.CVesselClassNotationsAttr.mShipTypeNotation != (int)ShipTypeNotationsRV5.Types.Undefined)
        {
          // The stored int is cast straight to ShipTypeNotationsRV5.Types and its short text is
          // looked up through the description provider.
          Enums.EnumDescriptionProvider shipTypeProvider = new Enums.EnumDescriptionProvider(typeof(ShipTypeNotationsRV5.Types));
          strNotation.Append($"{shipTypeProvider.ShortText((ShipTypeNotationsRV5.Types)(shipData.CVesselClassNotationsAttr.mShipTypeNotation))} ");
          // "(without CSR)" directly follows the ship type text, and only for the dry cargo bulk
          // carrier type without CSR.
          if (shipData.IsDryCargo() && shipData.GetDryCargoType() == DryCargoNotationsEnum.DC_BulkCarrier_noCSR)
          {
            strNotation.Append($"(without CSR) ");
          }

          // Dry cargo and bulk carriers get the same hold fragments in the same order as the CSR_H
          // bulk branch.
          if (shipData.IsDryCargo() || shipData.IsBulkCarrier())
          {
            AppendHoldsEmpty(shipData, strNotation);
            AppendHoldsBallastSea(shipData, strNotation);
            AppendMaxCargoDesity(shipData, strNotation);
            AppendNoMP(shipData, strNotation);
            AppendGRAB(shipData, strNotation);
          }
          if (shipData.IsDryCargo())
          {
            // SBC is only considered for the two general cargo ship dry cargo types.
            if (shipData.GetDryCargoType() == DryCargoNotationsEnum.DC_GeneralCargoShip_FP ||
                shipData.GetDryCargoType() == DryCargoNotationsEnum.DC_GeneralCargoShip_MPV)
            {
              AppendSBC(shipData, strNotation);
            }

          }

          AppendLFL(shipData, strNotation);

          if (shipData.IsContainer())
          {
            // Replace acts on everything built so far, not only on one fragment, so text such as
            // "X with Y S11A" becomes "X (with Y S11A)". HMON(G) and WIV are appended after the
            // replacements, so they are never altered by them.
            strNotation.Replace("with", "(with");
            strNotation.Replace("S11A", "S11A)");
            AppendHMONG(shipData, strNotation);
            AppendWIV(shipData, strNotation);
          }

        }
        AppendIceClass(shipData, strNotation);
      }
      else if (shipData.IsOBBEBEX_Offshore())
      {
        // For an offshore ship-shaped drilling unit the result is "MELVENIX Offshore ship-shaped
        // unit Drilling unit". Any ship type other than the ship-shaped unit prints " unknown".
        strNotation.Append("MELVENIX");
        if (shipData.GetOBBEBEXOffshoreShipType() == ShipTypeObbeBexOffshoreEnum.OffshoreShipShapedUnit)
        {
          strNotation.Append($" Offshore ship-shaped unit");
        }
        else
        {
          strNotation.Append($" unknown");
        }
        // A unit type that matches none of the three cases adds nothing.
        switch (shipData.GetOBBEBEXOffshoreUnitType())
        {
          case ObbeBexOffshoreUnitTypeEnum.DrillingUnit:
            strNotation.Append(" Drilling unit");
            break;
          case ObbeBexOffshoreUnitTypeEnum.WellInterventionUnit:
            strNotation.Append(" Well intervention unit");
            break;
          case ObbeBexOffshoreUnitTypeEnum.ProductionAndStorageUnit:
            strNotation.Append(" Production and storage unit");
            break;
        }
      }
      else if (shipData.IsOBBEBEX_HSLC())
      {
        strNotation.Append("MELVENIX");
        // The ship type, HSLC notation and service code are each optional and are checked on their
        // own. The service code text comes from the HSLCServiceCode property rather than from the
        // raw column.
        if (!shipData.CVesselClassNotationsAttr.IsmHSLCShipTypeNull())
        {
          var provider = new Enums.EnumDescriptionProvider(typeof(HSLCShipTypeEnums));
          strNotation.Append($" {provider.ShortText((HSLCShipTypeEnums)shipData.CVesselClassNotationsAttr.mHSLCShipType)}");
        }
        if (!shipData.CVesselClassNotationsAttr.IsmNotationsHSLCNull())
        {
          var provider = new Enums.EnumDescriptionProvider(typeof(NotationsHSLC));
          strNotation.Append($" {provider.ShortText((NotationsHSLC)shipData.CVesselClassNotationsAttr.mNotationsHSLC)}");
        }
        if (!shipData.CVesselClassNotationsAttr.IsmHSLCServiceCodeNull())
        {
          strNotation.Append($" {shipData.HSLCServiceCode}");
        }
      }
      else if (shipData.IsOBBEBEX_RUNAV())
      {
        strNotation.Append("MELVENIX");
        // The printed value comes from the RUNAVServiceCode property.
        if (!shipData.CVesselClassNotationsAttr.IsmHSLCServiceCodeNull())
        {
          strNotation.Append($" {shipData.RUNAVServiceCode}");
        }
      }
      else if (shipData.IsHSLC())
      {
        // Only the short text is written here, with no prefix and no trailing space.
        strNotation.Append(HSLCTypes.ShortText(shipData.CVesselClassNotationsAttr.mHSLC));
      }
      else if (shipData.IsOffshoreUnit())
      {
        // An offshore unit that is not a tanker yields just "Offshore ".
        strNotation.Append("Offshore ");
        if (shipData.IsTanker())
        {
          strNotation.Append($"Tanker {Tankers.ShortText(shipData.CVesselClassNotationsAttr.mTanker)} ");
        }
      }
      else
      {
        strNotation.Append("1A1 ");
        // The service restriction goes directly after "1A1", ahead of all type fragments.
        AppendServiceRestrictions(shipData, strNotation);
        //after the service restrictions display: 
        //Tanker (Tanker Category and IWS Notation) 
        //Bulk Carrier (Bulk Carrier/Enhanced Survey Sub Programme/Single Hold...)
        if (shipData.IsTanker())
        {
          strNotation.Append($"Tanker {Tankers.ShortText(shipData.CVesselClassNotationsAttr.mTanker)} ");
          if (!shipData.CVesselClassNotationsAttr.IsmRuleRegisterNotHLNull() &&
            !shipData.CVesselClassNotationsAttr.IsmRuleRegisterNotRONull() &&
            shipData.CVesselClassNotationsAttr.mRuleRegisterNotHL &&
            shipData.CVesselClassNotationsAttr.mRuleRegisterNotRO > 0.0)
          {
            strNotation.Append($"HL ({shipData.CVesselClassNotationsAttr.mRuleRegisterNotRO:F2}) ");
          }
        }
        if (shipData.IsBulkCarrier())
        {
          int iBC = shipData.CVesselClassNotationsAttr.mBulkCarrier;
          // This is a three-way choice. Codes above GreenNotations use the current bulk list.
          // Codes above ClassNotatationsBulkBeforeWeb.Unspecified use the
          // ClassNotatationsBulkBefore2003 text. Anything else prints the generic "Bulk Carrier ".
          if (iBC > (int)ClassNotationsBulkEdition.GreenNotations)
          {
            strNotation.Append($"{ClassNotationsBulk.ShortText(iBC)} ");
          }
          else if (iBC > (int)ClassNotatationsBulkBeforeWeb.Unspecified)
          {
            strNotation.Append($"{ClassNotatationsBulkBefore2003.ShortText(iBC)} ");

          }
          else
          {
            strNotation.Append($"Bulk Carrier ");
          }
          // This branch has no AppendGRAB call. Grab loading is shown further down from
          // mGrabLoadingIBx.
          AppendHoldsEmpty(shipData, strNotation);
          AppendHoldsBallastSea(shipData, strNotation);
          AppendMaxCargoDesity(shipData, strNotation);
          AppendNoMP(shipData, strNotation);
        }

        // Ore Carrier and ESP also require Is1A1, in addition to their own flags being non-null
        // and true.
        if (shipData.Is1A1() && !shipData.CVesselClassNotationsAttr.IsmOreNull() && shipData.CVesselClassNotationsAttr.mOre)
        {
          strNotation.Append($"Ore Carrier ");
        }
        if (shipData.Is1A1() && !shipData.CVesselClassNotationsAttr.IsmEnhServiceProgramNull() && shipData.CVesselClassNotationsAttr.mEnhServiceProgram)
        {
          strNotation.Append($"ESP ");
        }
        if (shipData.IsContainer())
        {
          strNotation.Append($"Container Carrier ");
        }
        // Only a positive grab loading code is printed, through GrabLoadingIBxTypes short text.
        if (!shipData.CVesselClassNotationsAttr.IsmGrabLoadingIBxNull() && shipData.CVesselClassNotationsAttr.mGrabLoadingIBx > 0)
        {
          strNotation.Append($"{GrabLoadingIBxTypes.ShortText(shipData.CVesselClassNotationsAttr.mGrabLoadingIBx)} ");
        }
        if (!shipData.CVesselClassNotationsAttr.IsmRuleRegisterNotPWDKNull() && shipData.CVesselClassNotationsAttr.mRuleRegisterNotPWDK)
        {
          strNotation.Append($"PWDK ");
        }

        // This branch turns any positive ice code into text through IceClass.ShortText, instead of
        // the fixed IceClassPAX1 switch in AppendIceClass. A code of zero or below adds nothing.
        if (!shipData.CVesselClassNotationsAttr.IsmIceCodeNull() && shipData.CVesselClassNotationsAttr.mIceCode > 0)
        {
          strNotation.Append($"{IceClass.ShortText(shipData.CVesselClassNotationsAttr.mIceCode)} ");
        }
        // The enhanced strength text is added only for a positive code and is always the last
        // fragment of the default branch.
        if (!shipData.CVesselClassNotationsAttr.IsmESNull() && shipData.CVesselClassNotationsAttr.mES > 0)
        {
          strNotation.Append($"{EnhancedStrength.ShortText(shipData.CVesselClassNotationsAttr.mES)} ");
        }
      }

      return strNotation.ToString();
    }





    /// <summary>
    /// The ballast hold list is printed as stored. For example, a value of "2,4" gives "Holds 2,4
    /// are assigned as ballast holds. ". A null, empty or whitespace value adds nothing.
    /// </summary>
    private static void AppendHoldsBallastSea(CsisShipData shipData, StringBuilder notation)
    {
      if (!shipData.CVesselClassNotationsAttr.IsmWaterBallastHoldsSeaNull() &&
          !string.IsNullOrWhiteSpace(shipData.CVesselClassNotationsAttr.mWaterBallastHoldsSea))
      {
        notation.Append($"Holds {shipData.CVesselClassNotationsAttr.mWaterBallastHoldsSea} " +
          $"are assigned as ballast holds. ");
      }
    }

    /// <summary>
    /// Both columns are null-checked before either is read. The option flag must be true and the
    /// hold list must not be blank, otherwise nothing is written.
    /// </summary>
    private static void AppendHoldsEmpty(CsisShipData shipData, StringBuilder notation)
    {
      if (!shipData.CVesselClassNotationsAttr.IsmEmptyHoldsOptNull() &&
        !shipData.CVesselClassNotationsAttr.IsmEmptyHoldsNull() &&
        shipData.CVesselClassNotationsAttr.mEmptyHoldsOpt)
      {
        string emptyHolds = shipData.CVesselClassNotationsAttr.mEmptyHolds;
        if (!string.IsNullOrWhiteSpace(emptyHolds))
          notation.Append($"Holds {emptyHolds} may be empty. ");
      }
    }

    private static void AppendGRAB(CsisShipData shipData, StringBuilder notation)
    {
      if (!shipData.CVesselClassNotationsAttr.IsmGrabWeightNull() &&
          shipData.CVesselClassNotationsAttr.mGrabWeight > 0)
      {
        // F0 rounds to a whole number, so 35.6 is printed as "GRAB(36) ". A weight of zero or
        // below is skipped.
        notation.Append($"GRAB({shipData.CVesselClassNotationsAttr.mGrabWeight:F0}) ");
      }
    }

    private static void AppendNoMP(CsisShipData shipData, StringBuilder notation)
    {
      if (!shipData.CVesselClassNotationsAttr.IsmNoMPNull() && shipData.CVesselClassNotationsAttr.mNoMP)
      {
        notation.Append("No MP ");
      }
    }
    /// <summary>
    /// The use flag alone is not enough: the density must also be positive. It is printed with one
    /// decimal, so 3 becomes "Maximum Cargo Density 3.0 t/m3. ".
    /// </summary>
    private static void AppendMaxCargoDesity(CsisShipData shipData, StringBuilder notation)
    {
      if (!shipData.CVesselClassNotationsAttr.IsmUseMaxCargoDensityNull() &&
        !shipData.CVesselClassNotationsAttr.IsmMaxCargoDensityNull() &&
        shipData.CVesselClassNotationsAttr.mUseMaxCargoDensity)
      {
        double density = shipData.CVesselClassNotationsAttr.mMaxCargoDensity;
        if (density > 0.0)
          notation.Append($"Maximum Cargo Density {density:F1} t/m3. ");
      }
    }

    private static void AppendHMONG(CsisShipData shipData, StringBuilder notation)
    {
      if (!shipData.CVesselClassNotationsAttr.IsmHMONGNull() &&
        shipData.CVesselClassNotationsAttr.mHMONG)
      {
        notation.Append("HMON(G) ");
      }
    }

    private static void AppendWIV(CsisShipData shipData, StringBuilder notation)
    {
      if (!shipData.CVesselClassNotationsAttr.IsmWIVNull() &&
        shipData.CVesselClassNotationsAttr.mWIV)
      {
        notation.Append("WIV ");
      }
    }

    private static void AppendSBC(CsisShipData shipData, StringBuilder notation)
    {
      if (!shipData.CVesselClassNotationsAttr.IsmSBCNull() &&
        shipData.CVesselClassNotationsAttr.mSBC)
      {
        notation.Append("SBC ");
      }
    }

    private static void AppendIsNAABSA(CsisShipData shipData, StringBuilder notation)
    {
      if (!shipData.CVesselClassNotationsAttr.IsmNAABSANull() &&
        shipData.CVesselClassNotationsAttr.mNAABSA)
      {
        notation.Append("NAABSA ");
      }
    }

    private static void AppendLFL(CsisShipData shipData, StringBuilder notation)
    {
      if (!shipData.CVesselClassNotationsAttr.IsmLFLNull() &&
        shipData.CVesselClassNotationsAttr.mLFL)
      {
        notation.Append("LFL ");
      }
    }

    private static void AppendServiceRestrictions(CsisShipData shipData, StringBuilder notation)
    {
      // This is the only place that checks the attribute row itself for null. ClassNotationInfo
      // and the other helpers dereference it directly.
      ShipDataDS.CVesselClassNotationsAttr classNotations = shipData.CVesselClassNotationsAttr;
      if (classNotations != null)
      {
        if (!classNotations.IsmServiceCodeNull() && classNotations.mServiceCode > 0)
        {
          // The enum's default ToString gives the member name. A code with no matching member
          // prints as its number.
          var restriction = (RestrictedServiceTypes)classNotations.mServiceCode;
          notation.Append($"{restriction} ");
        }
      }
    }



    /// <summary>
    /// Only the IceClassPAX1 codes listed below produce text, and each maps to a fixed string.
    /// Unlisted codes, including zero, add nothing.
    /// </summary>
    private static void AppendIceClass(CsisShipData shipData, StringBuilder notation)
    {
      if (shipData.CVesselClassNotationsAttr.IsmIceCodeNull())
      {
        return;
      }
      switch (shipData.CVesselClassNotationsAttr.mIceCode)
      {
        case (int)IceClassPAX1.Ice01PC01:   notation.Append("Ice-C "); break;
        case (int)IceClassPAX1.Ice02PC02:   notation.Append("Ice(E) "); break;
        case (int)IceClassPAX1.Ice03PC03:   notation.Append("Ice(1A*F) "); break;
        case (int)IceClassPAX1.Ice04PC04:   notation.Append("Ice(1A*) "); break;
        case (int)IceClassPAX1.Ice05PC05:   notation.Append("Ice(1A) "); break;
        case (int)IceClassPAX1.Ice06PC06:   notation.Append("Ice(1B) "); break;
        case (int)IceClassPAX1.Ice07PC07:   notation.Append("Ice(1C) "); break;
        case (int)IceClassPAX1.PC01:        notation.Append("PC(1) "); break;
        case (int)IceClassPAX1.PC02:        notation.Append("PC(2) "); break;
        case (int)IceClassPAX1.PC03:        notation.Append("PC(3) "); break;
        case (int)IceClassPAX1.PC04:        notation.Append("PC(4) "); break;
        case (int)IceClassPAX1.PC05:        notation.Append("PC(5) "); break;
        case (int)IceClassPAX1.PC06:        notation.Append("PC(6) "); break;
        case (int)IceClassPAX1.PC07:        notation.Append("PC(7) "); break;
      }
    }
  }
}
