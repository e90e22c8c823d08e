using System;
using System.Diagnostics;
using System.IO;
using System.Data;
using System.Collections;
using System.Collections.Generic;

using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CsisModel.Interfaces;



namespace GALDALOR.Nauticus.Hull.CsisModel {
    /// <summary>
    /// CSIS ship data provider.
    /// </summary>
    /// <remarks>
    /// To get values of attributes an aggregate interface similar to the database access
    /// of USFOS model data should be used. The main IDs of these functions are defined
    /// in the <see cref="AttrShip"/> enumerator as follows:
    /// <list type="bullet">
    /// <item><description><term><see cref="GetBool(AttrShip)"/> </term><description> For boolean data types.</description></item>
    /// <item><description><term><see cref="GetDouble(AttrShip)"/> </term><description> For double data types.</description></item>
    /// <item><description><term><see cref="GetLong(AttrShip)"/> </term><description> For long data types.</description></item>
    /// <item><description><term><see cref="GetString(AttrShip)"/> </term><description> For string data types.</description></item>
    /// </list>
    /// All vessel information is stored in a XML file, and access to the information in the file is handled
    /// by the <see cref="ShipDataDS"/> class.
    /// </remarks>
    /// <seealso cref="AttrShip"/>
    /// <seealso cref="CsisUWSIM"/>
    public class CsisShipData : ICsisShipData
    {
        ShipDataDS      _ds;
        string          _vesselId;
        static string   _sourceFile = "ShipData.xml";
        DataViewManager _dataViewManager;

        /// <summary>
        /// Id of vessel
        /// </summary>
        public string VesselId
        {
            get    { return (_vesselId); }
            set    { _vesselId = value;  }
        }

        #region Constructors & Destructors
        /// <summary>
        /// Empty constructor. Initialize the class with no data.
        /// </summary>
        public CsisShipData()
        {
        }

        /// <summary>
        /// Initiates a new instance of the <see cref="CsisShipData"/> class
        /// using a specified <paramref name="vesselId"/>.
        /// </summary>
        /// <param name="vesselId">Id of vessel.</param>
        public CsisShipData(string vesselId)
        {
            _vesselId = vesselId;
            _ds = new ShipDataDS();
            Misc.DefineDefaultValue(_ds, "mShipID", _vesselId);
        }


        #endregion Constructors

        #region public read-only properties
       
        /// <summary>
        /// Is current Vessel descibed by 1A1 rules?
        /// </summary>
        /// <returns>true if vessel is 1A1, false if vessel is 1B or 90 m below</returns>
        public bool Is1A1()
        {
            // Rule categories up to 20 count as 1A1; the higher codes mapped in RuleCategoryEnum
            // (30 and up) are all outside it.
            return (csisShipDataDSF.GetRuleCategory(_ds) <= 20);
        }

        /// <summary>
        /// Is current vessel a large ship, that is 1A1 and having ship type
        /// that is in the range from (including) ore- and bulk carrier
        /// to (including) LNG Carrier. (According to name convention in 1A1 rules, 'tankers' include bulk carriers.)
        /// </summary>
        /// <returns>true if vessel is classified as 1A1 and is a tanker or bulk, else false</returns>
        public bool IsLargeShip()
        {
            return (csisShipDataDSF.IsLargeShip(_ds));
        }
        
        /// <summary>
        /// Is current vessel a small ship, that is 1A1 and not a large ship.
        /// </summary>
        /// <returns>true if vessel is classified as 1A1 and is not tanker or bulk, else false</returns>
        public bool IsSmallShip()
        {
            return (csisShipDataDSF.IsSmallShip(_ds));
        }
        
        /// <summary>
        /// Is the current Vessel classified by CSR (Common Structural Rules) for Tankers?
        /// </summary>
        /// <returns>true or false</returns>
        public bool IsCSRTank()
        {
            return (csisShipDataDSF.IsCSRTank(_ds));
        }

        /// <summary>
        /// Is the current Vessel classified by CSR (Common Structural Rules) for Bulk carriers?
        /// </summary>
        /// <returns>true or false</returns>
        public bool IsCSRBulk()
        {
            return (csisShipDataDSF.IsCSRBulk(_ds));
        }

        public bool IsCSR_H()
        {
            return (csisShipDataDSF.IsCSR_H(_ds));
        }

		public bool IsGALRETO()
		{
			// Rule category codes: 30 CSR tank, 40 CSR bulk, 50 CSR_H, 60 RV5, 70 offshore, 80
			// HSLC, 90 RUNAV, 100 RUYACHT, as RuleCategoryEnum maps them.
			return (csisShipDataDSF.GetRuleCategory(_ds) == 60);
		}

		public bool IsOBBEBEX_Offshore()
        {
            return (csisShipDataDSF.GetRuleCategory(_ds) == 70);
        }

        public bool IsOBBEBEX_HSLC()
        {
            return (csisShipDataDSF.GetRuleCategory(_ds) == 80);
        }

        public bool IsOBBEBEX_RUNAV()
        {
            return (csisShipDataDSF.GetRuleCategory(_ds) == 90);
        }
		
		public bool IsOBBEBEX_RUYACHT()
        {
            return (csisShipDataDSF.GetRuleCategory(_ds) == 100);
        }

		/// <summary>
		/// Gets a value indicating whether this instance is a gas tanker liquified natural
		/// </summary>
		public bool IsGasTanker_Membrane
		{
			get
			{
				// Each notation is checked for null before it is read, because reading a null
				// typed column throws StrongTypingException.
				return
					IsGALRETO()
					&& (!CVesselClassNotationsAttr.IsmShipTypeNotationNull() 
					&& CVesselClassNotationsAttr.mShipTypeNotation == (int)ShipTypeNotationsRV5.Types.TankerForLiquefiedGas)
					&& (!CVesselClassNotationsAttr.IsmAdditionalNotationNull()
					&& CVesselClassNotationsAttr.mAdditionalNotation == (int)ShipTypeNotationsRV5.AdditionalNotations.Liquid_Natural_Gas);
			}
		}
        
		/// <summary>
        /// This vessel is a tanker? This means any kind of tanker incl. LNG
        /// (According to name convention in 1A1 rules, 'tankers' include bulk carriers.)
        /// </summary>
        /// <returns>true or false</returns>
        public bool IsTanker()
        {
            // CSR tank decides true before any other flag, and CSR bulk decides false, so the
            // mTanker value is ignored under either CSR category.
            if (csisShipDataDSF.IsCSRTank(_ds))
            {
                return true;
            }
            if (csisShipDataDSF.IsCSRBulk(_ds))
            {
                return false;
            }  
            
            // A container flag overrides a non-zero tanker code.
            if (IsContainer())
            {
                return false;
            }

            return ( 
                    (GetLong(AttrShip.IDAL_SHIP_TANKER) > 0)             // General tanker
				  );
        }

        /// <summary>
        /// Get the tanker type.
        /// Returns 'none' if vessel is not classified as a tanker.
        /// </summary>
        /// <returns></returns>
        public GALDALOR.Nauticus.Hull.CsisModel.Tankers.Types GetTankerType()
        {
            if (IsTanker())
            {
                // The tanker type is asked for only after IsTanker, so a stored type on a
                // non-tanker reads as none.
                return (GALDALOR.Nauticus.Hull.CsisModel.Tankers.Types)csisShipDataDSF.GetTankerType(_ds);
            }
            return GALDALOR.Nauticus.Hull.CsisModel.Tankers.Types.none;
        }

        /// <summary>
        /// This vessel is a chemical tanker?
        /// </summary>
        /// <returns>true or false</returns>
        public bool IsChemicalTanker()
        {
            Tankers.Types type =  GetTankerType();
            return ((type == Tankers.Types.Chemicals) || (type == Tankers.Types.ChemicalsAndOil));
        }

        /// <summary>
        /// This vessel is a product tanker?
        /// </summary>
        /// <returns>true or false</returns>
        public bool IsProductTanker()
        {
            return (GetTankerType() == Tankers.Types.OilProducts);
        }

        /// <summary>
        /// This vessel is a tanker for liquefied gas?
        /// </summary>
        /// <returns>true or false</returns>
        public bool IsTankerForLiquefiedGas()
        {
			// Under RV5 the membrane ship type notation alone decides; the additional notation is
			// not checked here, unlike IsGasTanker_Membrane.
			if( IsGALRETO() )
			{
				return !CVesselClassNotationsAttr.IsmShipTypeNotationNull()
					&& CVesselClassNotationsAttr.mShipTypeNotation == (int)ShipTypeNotationsRV5.Types.TankerForLiquefiedGas;
			}

			// Outside RV5 only 1A1 vessels can count as gas tankers.
			return (Is1A1() && GetTankerType() == Tankers.Types.LiquefiedGas);
		}

        
        /// <summary>
        /// This vessel is a supply vessel?
        /// </summary>
        /// <returns>true or false</returns>
        public bool IsSupplyVessel()
        {
            // Tanker, bulk and container each exclude supply, so a supply flag counts only for a
            // vessel that is none of them.
            if (IsTanker())
            {
                return false;
            }

            if (IsBulkCarrier())
            {
                return false;
            }  
            
            if (IsContainer())
            {
                return false;
            }            
            return (GetBool(AttrShip.IDAB_SHIP_SUPPLY));
        }
        
        /// <summary>
        /// This vessel is a bulk carrier? 
        /// (According to name convention in 1A1 rules, 'tankers' include bulk carriers.)
        /// Solely determined by data field IDAL_SHIP_BULKCARRIER.
        /// </summary>
        /// <returns>true or false</returns>
        public bool IsBulkCarrier()
        {
			// RV5 vessels are never bulk carriers here, even if the bulk carrier code is set.
			if(csisShipDataDSF.IsGALRETO(_ds))
			{
				return false;
			}

            // The offshore check comes before the CSR checks, so an offshore 1A1 unit is never a
            // bulk carrier.
            if (IsOffshoreUnit())
            {
                return false;
            }

            if (csisShipDataDSF.IsCSRTank(_ds))
            {
                return false;
            }

            if (csisShipDataDSF.IsCSRBulk(_ds))
            {
                return true;
            }

            return (
                    (GetLong(AttrShip.IDAL_SHIP_BULKCARRIER) > 0)            // General bulkcarrier
                   );
        }

		public bool IsDryCargo()
		{
			// Dry cargo applies only to RV5 vessels; under other rules it is always false.
			if (!csisShipDataDSF.IsGALRETO(_ds))
			{
				return false;
			}

			if (CVesselClassNotationsAttr.IsmDryCargoNull())
			{
				return false;
			}

			// Any dry cargo value above none counts as dry cargo.
			return CVesselClassNotationsAttr.mDryCargo > (int)Enums.DryCargoNotationsEnum.none;
		}

		public Enums.DryCargoNotationsEnum GetDryCargoType()
		{
			if (IsDryCargo())
			{
				return (Enums.DryCargoNotationsEnum)CVesselClassNotationsAttr.mDryCargo;
			}

			return Enums.DryCargoNotationsEnum.none;
		}

		public Enums.DryCargoStrengthNotations.Types GetDryCargoStrength()
		{
			if (IsDryCargo() && !CVesselClassNotationsAttr.IsmDryCargoStrengthNotationNull())
			{
				return (Enums.DryCargoStrengthNotations.Types)CVesselClassNotationsAttr.mDryCargoStrengthNotation;
			}

			return Enums.DryCargoStrengthNotations.Types.none;
		}

		/// <summary>
		/// This vessel is a OBBEBEX-RU-OFFSHORE type offshore unit.
		/// </summary>
		/// <returns>One of the types in <see cref="GALDALOR.Nauticus.Hull.CsisModel.Enums.ShipTypeObbeBexOffshoreEnum"/>, or <see cref="GALDALOR.Nauticus.Hull.CsisModel.Enums.ShipTypeObbeBexOffshoreEnum.None"/> if not defined.</returns>
		public Enums.ShipTypeObbeBexOffshoreEnum GetOBBEBEXOffshoreShipType()
		{
			// The offshore ship type is read only under the OBBEBEX offshore category; elsewhere
			// it is None even when stored.
			return IsOBBEBEX_Offshore() &&  !CVesselClassNotationsAttr.IsmObbeBexOffshoreShipTypeNull()
				? (Enums.ShipTypeObbeBexOffshoreEnum)CVesselClassNotationsAttr.mObbeBexOffshoreShipType
				: Enums.ShipTypeObbeBexOffshoreEnum.None;
		}

		/// <summary>
		/// This vessel is a GALDALOR offshore unit.
		/// </summary>

		public Enums.ObbeBexOffshoreUnitTypeEnum GetOBBEBEXOffshoreUnitType()
		{
			return IsOBBEBEX_Offshore() && !CVesselClassNotationsAttr.IsmObbeBexOffshoreUnitTypeNull()
				? (Enums.ObbeBexOffshoreUnitTypeEnum)CVesselClassNotationsAttr.mObbeBexOffshoreUnitType
				: Enums.ObbeBexOffshoreUnitTypeEnum.None;
		}

		public bool IsOSVNone()
		{
			if ( !csisShipDataDSF.IsGALRETO(_ds))
			{
				return false;
			}
			
			if ( CVesselClassNotationsAttr.IsmShipTypeNotationNull())
			{
				return false;
			}

			if ( CVesselClassNotationsAttr.IsmAdditionalNotationNull())
			{
				return false;
			}

			ShipTypeNotationsRV5.Types shipType = (ShipTypeNotationsRV5.Types)CVesselClassNotationsAttr.mShipTypeNotation;
			if ( shipType == ShipTypeNotationsRV5.Types.OffshoreServiceVessel )
			{
				// For a plain offshore service vessel only additional notation 0 qualifies as OSV
				// None.
				if ( CVesselClassNotationsAttr.mAdditionalNotation == 0 )
				{
					return true;
				}
			}
			else if (shipType == ShipTypeNotationsRV5.Types.OffshoreService_Standby )
			{
				ShipTypeNotationsRV5.AdditionalNotations addNotation = (ShipTypeNotationsRV5.AdditionalNotations)CVesselClassNotationsAttr.mAdditionalNotation;
				// For the combined OSV and standby type, 0 and None_S both count as OSV None.
				if ( addNotation == 0 || addNotation == ShipTypeNotationsRV5.AdditionalNotations.None_S )
				{
					return true;
				}
			}

			return false;
		}

		public bool IsOSVPlus()
		{
			if ( !csisShipDataDSF.IsGALRETO(_ds))
			{
				return false;
			}
			
			if ( CVesselClassNotationsAttr.IsmShipTypeNotationNull())
			{
				return false;
			}

			if ( CVesselClassNotationsAttr.IsmAdditionalNotationNull())
			{
				return false;
			}

			ShipTypeNotationsRV5.Types shipType = (ShipTypeNotationsRV5.Types)CVesselClassNotationsAttr.mShipTypeNotation;
			if ( shipType == ShipTypeNotationsRV5.Types.OffshoreServiceVessel )
			{
				// For a plain offshore service vessel only additional notation 8 qualifies as OSV
				// Plus.
				if ( CVesselClassNotationsAttr.mAdditionalNotation == 8 )
				{
					return true;
				}
			}
			else if (shipType == ShipTypeNotationsRV5.Types.OffshoreService_Standby )
			{
				ShipTypeNotationsRV5.AdditionalNotations addNotation = (ShipTypeNotationsRV5.AdditionalNotations)CVesselClassNotationsAttr.mAdditionalNotation;
				// For the combined type, Plus_None and Plus_S count as OSV Plus.
				if ( addNotation == ShipTypeNotationsRV5.AdditionalNotations.Plus_None || addNotation == ShipTypeNotationsRV5.AdditionalNotations.Plus_S )
				{
					return true;
				}
			}

			return false;
		}

		public bool IsStandbyVesselNone()
		{
			if ( !csisShipDataDSF.IsGALRETO(_ds))
			{
				return false;
			}
			
			if ( CVesselClassNotationsAttr.IsmShipTypeNotationNull())
			{
				return false;
			}

			if ( CVesselClassNotationsAttr.IsmAdditionalNotationNull())
			{
				return false;
			}

			ShipTypeNotationsRV5.Types shipType = (ShipTypeNotationsRV5.Types)CVesselClassNotationsAttr.mShipTypeNotation;
			if ( shipType == ShipTypeNotationsRV5.Types.StandbyVessel)
			{
				// For a plain standby vessel only additional notation 0 counts as standby None.
				if ( CVesselClassNotationsAttr.mAdditionalNotation == 0 )
				{
					return true;
				}
			}
			else if (shipType == ShipTypeNotationsRV5.Types.OffshoreService_Standby )
			{
				ShipTypeNotationsRV5.AdditionalNotations addNotation = (ShipTypeNotationsRV5.AdditionalNotations)CVesselClassNotationsAttr.mAdditionalNotation;
				// For the combined type, 0 and Plus_None count as standby None.
				if ( addNotation == 0 || addNotation == ShipTypeNotationsRV5.AdditionalNotations.Plus_None )
				{
					return true;
				}
			}

			return false;
		}

		public bool IsStandbyVesselS()
		{
			if ( !csisShipDataDSF.IsGALRETO(_ds))
			{
				return false;
			}
			
			if ( CVesselClassNotationsAttr.IsmShipTypeNotationNull())
			{
				return false;
			}

			if ( CVesselClassNotationsAttr.IsmAdditionalNotationNull())
			{
				return false;
			}

			ShipTypeNotationsRV5.Types shipType = (ShipTypeNotationsRV5.Types)CVesselClassNotationsAttr.mShipTypeNotation;
			if ( shipType == ShipTypeNotationsRV5.Types.StandbyVessel)
			{
				// For a plain standby vessel only additional notation 9 counts as standby S.
				if ( CVesselClassNotationsAttr.mAdditionalNotation == 9 )
				{
					return true;
				}
			}
			else if (shipType == ShipTypeNotationsRV5.Types.OffshoreService_Standby )
			{
				ShipTypeNotationsRV5.AdditionalNotations addNotation = (ShipTypeNotationsRV5.AdditionalNotations)CVesselClassNotationsAttr.mAdditionalNotation;
				// For the combined type, None_S and Plus_S count as standby S.
				if ( addNotation == ShipTypeNotationsRV5.AdditionalNotations.None_S || addNotation == ShipTypeNotationsRV5.AdditionalNotations.Plus_S )
				{
					return true;
				}
			}

			return false;
		}

		public bool IsSteelFendersFitted()
		{
			if (!csisShipDataDSF.IsGALRETO(_ds))
			{
				return false;
			}

			if (CVesselClassNotationsAttr.IsmIsSteelFendersFittedNull())
			{
				return false;
			}
				
			return CVesselClassNotationsAttr.mIsSteelFendersFitted;
		}

		public int RescueZoneFrom()
		{
			if (!csisShipDataDSF.IsGALRETO(_ds))
			{
				// Zero stands for both a non-RV5 vessel and a missing value, so callers cannot
				// tell the two apart.
				return 0;
			}

			if (CVesselClassNotationsAttr.IsmRescueZoneFromNull())
			{
				return 0;
			}

			return CVesselClassNotationsAttr.mRescueZoneFrom;
		}

		public int RescueZoneTo()
		{
			if (!csisShipDataDSF.IsGALRETO(_ds))
			{
				return 0;
			}

			if (CVesselClassNotationsAttr.IsmRescueZoneToNull())
			{
				return 0;
			}

			return CVesselClassNotationsAttr.mRescueZoneTo;
		}


        /// <summary>
        /// This vessel is a container vessel?
        /// </summary>
        /// <returns>true or false</returns>
        public bool IsContainer()
        {
            // Offshore and every CSR category exclude container, so the container flag counts only
            // outside them.
            if (IsOffshoreUnit())
            {
                return false;
            }

            if (csisShipDataDSF.IsCSRTank(_ds))
            {
                return false;
            }

			if (csisShipDataDSF.IsCSRBulk(_ds))
			{
				return false;
			}

			if (csisShipDataDSF.IsCSR_H(_ds))
			{
				return false;
			}

			return (GetBool(AttrShip.IDAB_SHIP_CONTAINER));
        }
        
		/// <remarks>
		/// Backward compatible with USFOS CSIS BaseShip.IsContainerOrSlenderShip
		/// </remarks>
		public bool IsContainerOrSlenderShip()
		{
			// Define container ship and slender vessel...
			return (IsContainer() || 
				// ...container ship
				GetBool(AttrShip.IDAB_SHIP_LARGE_DECK_OPENINGS) || GetBool(AttrShip.IDAB_SHIP_CB_LESS_THAN_07)
				// ...or slender vessel...
				);
		}


        /// <summary>
        /// Is current Vessel a HSLC (1A1 with valid data in HSLC-attributes)
        /// </summary>
        /// <returns>true if vessel is 1A1, has a HSLC-code and valid data in attribute HSLC</returns>
        public bool IsHSLC()
        {
            // HSLC needs 1A1 and a positive HSLC code; a null code counts as not HSLC.
            if ((Is1A1() && !CVesselClassNotationsAttr.IsmHSLCNull() && (CVesselClassNotationsAttr.mHSLC > 0)))
            {
                return true;
            }
            return false;
        }



        /// <summary>
        /// This vessel is defined as an offshore unit or not.
        /// USFOS uses this to determine max allowable load for HS beam in SectScanFillForm.
        /// </summary>

        public bool IsOffshoreUnit()
        {
            // Offshore unit needs 1A1 and the offshore flag set; a null flag counts as not
            // offshore.
            if ((Is1A1() && !CVesselClassNotationsAttr.IsmOffshoreShipNull() && (CVesselClassNotationsAttr.mOffshoreShip)))
            {
                return true;
            }
            return false;
        }

        #endregion public read-only properties

        #region public read-only properties
        /// <summary>
        /// Get the plain data underlying the class.
        /// </summary>
        public ShipDataDS DataSet
        {
            get { return _ds; }
        }
        #endregion

        /// <summary>
        /// Get the default file name (without path) of the ShipData
        /// that the USFOS simulation model should use.
        /// </summary>
        public static string DefaultFileName
        {
            get { return _sourceFile; }
        }
        /// <summary>
        /// Returns the default file name (with path) of the ShipData
        /// for vessel <paramref name="vesselId"/>.
        /// </summary>
        /// <param name="vesselId">Identification of vessel to get file name for.</param>
        /// <returns>Full path to default file name</returns>
        public static string GetDefaultFileName(string vesselId)
        {
            return (Path.Combine(HullPath.CsisDir(vesselId), _sourceFile));
        }
        /// <summary>
        /// Return the timestamp of the latest modifications made
        /// </summary>
        public DateTime LastModifiedUTC
        {
            get
            {
                return (Misc.LastModifiedUTC(_ds.Fingerprint));
            }
        }


        /// <summary>
        /// Rule edition expressed as YYYYMM when the rule edition took effect.
        /// </summary>
        /// <returns>
        /// YYYYMM or zero if vessel is not specified according to any rule edition (zero if unknown).
        /// </returns>
        public int RuleEdition
        {
            get
            {
                // A null rule edition reads as 0, which is below every YYYYMM edition, so edition
                // checks like >= 201807 fail for it.
                return (CVesselPrincipleDataAttr.IsmRuleEditionNull() ? 0 : CVesselPrincipleDataAttr.mRuleEdition);
            }
        }

        /// <summary>
        /// Returns the rule category enumerator according to the current rule category code.
        /// </summary>
        public RuleCategories RuleCategoryEnum
        {
            get
            {
                // The category is read without a null check; a null value throws
                // StrongTypingException from this getter.
                int category = CVesselClassNotationsAttr.mRuleCategory;
                switch (category)
                {
                    case 60:
                        return RuleCategories.GALRETO;

                    case 70:
                        return RuleCategories.OBBEBEX_Offshore;

                    case 80:
                        return RuleCategories.OBBEBEX_HSLC;

                    case 90:
                        return RuleCategories.OBBEBEX_RUNAV;

                    case 100:
                        return RuleCategories.OBBEBEX_RUYACHT;

                    case 50:
                        return RuleCategories.CSR_H;

                    case 30:
                        return RuleCategories.CSR_Tank;

                    case 40:
                        return RuleCategories.CSR_Bulk;

                    default:
                        // Any code not listed, including the 1A1 range up to 20, maps to DNVmax.
                        return RuleCategories.DNVmax;
                }
            }
        }

        /// <summary>
        /// Returns the rule service code enumerator.
        /// </summary>
        public RestrictedServiceTypes ServiceCode
        {
            get
            {
                if (CVesselClassNotationsAttr.IsmServiceCodeNull())
                {
                    return RestrictedServiceTypes.none;
                }

                return (RestrictedServiceTypes)CVesselClassNotationsAttr.mServiceCode;
            }
        }

        /// <summary>
        /// Returns the HSLC service code enumerator.
        /// </summary>
        public HSLCRestrictedServiceTypes HSLCServiceCode
        {
            get
            {
                // A null HSLC service code and any unknown code both fall back to R0.
                if (CVesselClassNotationsAttr.IsmHSLCServiceCodeNull())
                {
                    return HSLCRestrictedServiceTypes.R0;
                }

                switch (CVesselClassNotationsAttr.mHSLCServiceCode)
                {
                    case (int)ShipDataDSF.OBBEBEX_HSLC_R.R0:
                        return HSLCRestrictedServiceTypes.R0;

                    case (int)ShipDataDSF.OBBEBEX_HSLC_R.R1:
                        return HSLCRestrictedServiceTypes.R1;

                    case (int)ShipDataDSF.OBBEBEX_HSLC_R.R2:
                        return HSLCRestrictedServiceTypes.R2;

                    case (int)ShipDataDSF.OBBEBEX_HSLC_R.R3:
                        return HSLCRestrictedServiceTypes.R3;

                    case (int)ShipDataDSF.OBBEBEX_HSLC_R.R4:
                        return HSLCRestrictedServiceTypes.R4;

                    case (int)ShipDataDSF.OBBEBEX_HSLC_R.R5:
                        return HSLCRestrictedServiceTypes.R5;

                    case (int)ShipDataDSF.OBBEBEX_HSLC_R.R6:
                        return HSLCRestrictedServiceTypes.R6;

                    default:
                        return HSLCRestrictedServiceTypes.R0;
                }
            }            
        }
    
        public RUNAVRestrictedServiceTypes RUNAVServiceCode
        {
            get
            {
                if (CVesselClassNotationsAttr.IsmRUNAVServiceCodeNull())
                {
                    return RUNAVRestrictedServiceTypes.R0;
                }

                // A null or unknown RUNAV service code falls back to R0.
                switch (CVesselClassNotationsAttr.mRUNAVServiceCode)
                {
                    case (int)ShipDataDSF.OBBEBEX_RUNAV_R.R0:
                        return RUNAVRestrictedServiceTypes.R0;

                    case (int)ShipDataDSF.OBBEBEX_RUNAV_R.R1:
                        return RUNAVRestrictedServiceTypes.R1;

                    case (int)ShipDataDSF.OBBEBEX_RUNAV_R.R2:
                        return RUNAVRestrictedServiceTypes.R2;

                    case (int)ShipDataDSF.OBBEBEX_RUNAV_R.R3:
                        return RUNAVRestrictedServiceTypes.R3;

                    case (int)ShipDataDSF.OBBEBEX_RUNAV_R.R4:
                        return RUNAVRestrictedServiceTypes.R4;

                    case (int)ShipDataDSF.OBBEBEX_RUNAV_R.RE:
                        return RUNAVRestrictedServiceTypes.RE;

                    default:
                        return RUNAVRestrictedServiceTypes.R0;
                }
            }
        }
		public RUYACHTRestrictedServiceTypes RUYACHTServiceCode
		{
			get
			{
					if (CVesselClassNotationsAttr.IsmRUYACHTServiceCodeNull())
					{
						return RUYACHTRestrictedServiceTypes.R0;
					}

					// Only R0, R1, R3 and RE are mapped; any other stored code, R2 included, reads
					// as R0.
					switch (CVesselClassNotationsAttr.mRUYACHTServiceCode)
					{
						case (int)ShipDataDSF.OBBEBEX_RUYACHT_R.R0:
							return RUYACHTRestrictedServiceTypes.R0;

						case (int)ShipDataDSF.OBBEBEX_RUYACHT_R.R1:
							return RUYACHTRestrictedServiceTypes.R1;

						case (int)ShipDataDSF.OBBEBEX_RUYACHT_R.R3:
							return RUYACHTRestrictedServiceTypes.R3;

						case (int)ShipDataDSF.OBBEBEX_RUYACHT_R.RE:
							return RUYACHTRestrictedServiceTypes.RE;

						default:
							return RUYACHTRestrictedServiceTypes.R0;
					}
			}
        }

        public bool IsPatrolM
        { 
            get
            {
				bool isPatrolM = false;
				// Null HSLC notations give false for both patrol checks rather than throwing.
				if (!CVesselClassNotationsAttr.IsmNotationsHSLCNull())
				{
					isPatrolM = CVesselClassNotationsAttr.mNotationsHSLC == (int)ShipDataDSF.OBBEBEX_NotationsHSLC.PatrolM;
				}
				return isPatrolM;
			}
        }
    
        public bool IsPatrolS
        { 
            get
            {
				bool isPatrolS = false;
				if (!CVesselClassNotationsAttr.IsmNotationsHSLCNull())
				{
					isPatrolS = CVesselClassNotationsAttr.mNotationsHSLC == (int)ShipDataDSF.OBBEBEX_NotationsHSLC.PatrolS;
				}
				return isPatrolS;
			}
        }

		/// <summary>
		/// Gets a value indicating whether [is special operations applicable].
		/// </summary>
		/// <value>
		///   <c>true</c> if [is special operations applicable]; otherwise, <c>false</c>.
		/// </value>
		/// <remarks>
		/// Special operationsis only available as of rev 7, i.e. No. 2018.07
		/// </remarks>
		public bool IsSpecialOperationsApplicable
		{
			get
			{
				bool returnValue = false;
				// Special operations count only for RV5 vessels with rule edition 201807 or later;
				// a null edition reads as 0 and fails.
				if (IsGALRETO() && RuleEdition >= 201807)
				{
					if (!CVesselClassNotationsAttr.IsmSpecialOperationsApplicableNull())
						returnValue = CVesselClassNotationsAttr.mSpecialOperationsApplicable;
				}

				return returnValue;
			}
		}

		#region public methods

		/// <summary>
		/// Load the CSIS data for vessel <paramref name="vesselId"/>.
		/// </summary>
		/// <param name="vesselId">Unique vessel Id.</param>
		/// <returns>
		/// <c>True</c> if data was loaded, false if there is no file to load from and therefore default values are used.
		/// </returns>
		public bool LoadData(string vesselId)
		{
			_vesselId = vesselId;

			if (_ds == null)
			{
				_ds = new ShipDataDS();
			}

			Misc.DefineDefaultValue(_ds, "mShipID", _vesselId);

			string name = GetDefaultFileName(_vesselId);
			// With no file the data set is cleared and a fresh vessel row is made, so callers can
			// tell by the false return that defaults are in use.
			if (File.Exists(name))
			{
				ReadFile(name);
				return true;
			}
			else
			{
				_ds.Clear();
				// The CVessel getter creates the row when the table is empty, which it always is
				// right after Clear.
				ShipDataDS.CVessel row = CVessel;
				row.mShipID =vesselId;
				row.mName = "Vessel ID: " + vesselId;
				// Date is written as yyyy-MM-dd with zero padding, for example 2024-03-07.
				row.mDate = DateTime.Now.Year.ToString("D4")
					+ '-' + DateTime.Now.Month.ToString("D2")
					+ '-' + DateTime.Now.Day.ToString("D2");
				row.mSignature = Environment.UserName;
				return false;
			}
		}

		/// <summary>
		/// Import ship data from a file
		/// </summary>
		/// <param name="filename">File containing Ship data XML</param>
		/// <param name="vesselId">Id of the vessel to import the data to</param>
		/// <param name="vesselName">Name of the vessel to import the data to</param>
		/// <returns>ShipData DataSet</returns>
		/// <remarks>This function is called by  file ImportShipData Service</remarks>
		internal static ShipDataDS ImportFile(string filename, string vesselId, string vesselName)
		{
			ShipDataDS ds = new ShipDataDS();
			Misc.DefineDefaultValue(ds, "mShipID", vesselId);

			// BeginInit and EndInit bracket the read and the id rewrite so the data set is treated
			// as one initialisation.
			ds.BeginInit();

				// Wait to clear until ok read file
				ds.ReadXml(filename);
				MigrateV20_ShipDataDSF.MigrateToCurrentVersion(ds);
			

				// Import will add another "vessel" to our file than the one we session is based on, 
				// move the CVessel data to our new VessId.
				if(ds.CVesselTable != null && ds.CVesselTable.Count > 0 && ds.CVesselTable[0].mShipID != vesselId)
				{
					string oldId = ds.CVesselTable[0].mShipID;
					foreach (DataTable tb in ds.Tables)
					{
						if (tb.Columns.Contains("mShipID"))
						{
							foreach (DataRow row in tb.Rows)
							{
								// The direct string cast throws InvalidCastException if mShipID
								// holds DBNull in any row.
								if (oldId == (string)row["mShipID"])
									row["mShipID"] = vesselId;
							}
						}
					}
					// C_OID is emptied so the imported vessel row does not carry the identity of
					// the vessel it came from.
					ds.CVesselTable[0].C_OID = "";
					ds.CVesselTable[0].mName = vesselName;
					ds.CVesselTable[0].mComment = (ds.CVesselTable[0].IsmCommentNull() ? "" : ds.CVesselTable[0].mComment) + " Imported from Id '" + oldId + "'.";
				}
			ds.EndInit();
			return ds;
		}

		public ShipDataDS.CMaterialsRow GetMaterial(int refIdToCMaterials)
		{
			try
			{
				return _ds?.CMaterials?.FindBymId(refIdToCMaterials);
			}
			catch
			{
				/* ok as missing is ok */
			}

			return null;
		}

		public ShipDataDS.CMaterialsRow[] Materials
		{
			get
			{
				return _ds?.CMaterials?.Select() as ShipDataDS.CMaterialsRow[];
			}
		}

		public ShipDataDS.CMaterialsRow[] GetMaterialsWithYield(int yield)
		{
			try
			{
				return _ds?.CMaterials?.Select($"mYield = '{yield}'") as ShipDataDS.CMaterialsRow[];
			}
			catch
			{
				/* ok as missing is ok */
			}

			return new ShipDataDS.CMaterialsRow[0];
		}

		internal void MergeDS(string vesselId, ShipDataDS ds)
		{
			VesselId = vesselId;

			if (_ds == null)
			{
				_ds = new ShipDataDS();
			}

			if (ds != null)
			{
				_ds.BeginInit();
				// Clear runs only when a data set was given; a null ds keeps the current data but
				// still changes VesselId.
				_ds.Clear();
				// No AcceptChanges follows, so merged rows keep whatever row state they had in ds.
				_ds.Merge(ds, true, MissingSchemaAction.Add);
				_ds.EndInit();
			}
		}

		public void ReadFile(string filename)
		{
			// Only asserts; reading goes on with an empty vessel id, and the id matters later when
			// row accessors search by mShipID.
			Trace.Assert(VesselId != "", "WARNING: VesselID not defined when reading '" + filename + "'.");

			ShipDataDS ds = new ShipDataDS();

			if (File.Exists(filename))
			{
				// Wait to clear until ok read file
				ds.ReadXml(filename);
				MigrateV20_ShipDataDSF.MigrateToCurrentVersion(ds);
			}
			else
			{
				throw new FileNotFoundException("Ship datafile '" + filename + "' does not exist.");
			}

			if (_ds == null)
			{
				_ds = new ShipDataDS();
			}

			_ds.BeginInit();

			// Change in access to ShipData.xml (see below)
			_ds.Clear();

			// Note: Means that "defaults" like baseline geometry only are merged in when missing in actual case.
			_ds.Merge(ds, true, MissingSchemaAction.Add);
			// Marking all merged rows unchanged means a later save compares against the file as
			// read, not against an empty set.
			_ds.AcceptChanges();

			_ds.EndInit();
		}

		public void ReadStream(Stream stream)
		{
			Trace.Assert(_vesselId != "", "WARNING: VesselID not defined when reading stream.");

			if (_ds == null)
			{
				_ds = new ShipDataDS();
			}

			ShipDataDS ds = new ShipDataDS();

			try
			{
				// Note: Does NOT EnforceConstraints.
				ds.ReadXml(stream);
				MigrateV20_ShipDataDSF.MigrateToCurrentVersion(ds);
			}
			catch (ConstraintException)
			{
				// Reached only when ReadXml threw ConstraintException; the stream is re-read from
				// its start with constraints off, so it must be seekable or the Seek inside
				// TryFixConstraints throws.
				ds = TryFixConstraints(stream);
			}

			_ds.BeginInit();

			// Change in access to ShipData.xml:
			// Previously, USFOS always did have an active connection to the data source. 
			// This is no longer true, and it will not be valid due to multiple access from different applications. 
			// The ship geometry is now always re-read from ShipData.xml when the model data 
			// used is based on the actual set of ShipData.xml
			_ds.Clear();

			_ds.Merge(ds, true, MissingSchemaAction.Add);
			_ds.AcceptChanges();

			_ds.EndInit();
		}

		// Try to auto-correct some common errors seen on scanned files
		// Example: Scam result file have ship registered with ID=0. Each ship get a new ID automatically
		// But if no ship registered at all, the SANS or MINI setups get ID=0 wich cause crash when loading file.
		// This fix will rename the ID=0 to some valid ID within valid range, so that at least Flatstack will load stack file.
		private static ShipDataDS TryFixConstraints(Stream stream)
		{
			ShipDataDS ds = new ShipDataDS();

			// The backup is taken before any repair so the copy holds the bytes exactly as they
			// were read; a failed backup is logged and never stops the repair.
			TrySaveBackup(stream);

			try
			{
				// Probaly we can fix this...
				ds.EnforceConstraints = false;

				// The first read in ReadStream left the stream at or near its end, so it must be
				// rewound before reading again.
				stream.Seek(0, SeekOrigin.Begin);
				ds.ReadXml(stream);
				MigrateV20_ShipDataDSF.MigrateToCurrentVersion(ds);

				foreach (DataTable table in ds.Tables)
				{
					// Rows are collected first and deleted after all constraints of the table are
					// checked, because deleting while enumerating table.Rows would change the
					// collection being walked.
					var rowsToBeDeleted = new List<DataRow>();

					foreach (var c in table.Constraints)
					{
						var uniqueCostraint = c as UniqueConstraint;
						if (uniqueCostraint != null)
						{
							foreach (var col in uniqueCostraint.Columns)
							{
								// A fresh list per column means each unique column is checked on
								// its own; a multi-column unique constraint is treated as several
								// single-column ones, so rows can be removed that the combined key
								// would have allowed.
								var used = new ArrayList();
								CheckUnique(table, rowsToBeDeleted, col, used);
							}
						}
					}

					if (rowsToBeDeleted.Count > 0)
					{
						foreach (var row in rowsToBeDeleted)
						{
							Console.WriteLine("ERROR: ShipData file contains violation of constraints: Program will try to fix by remove row from " +
								row.Table.TableName + ".");
							// Delete on a row that was never accepted removes it outright, so the
							// later EnforceConstraints check no longer sees it.
							row.Delete();
						}
					}
				}

				// Turning constraints back on re-validates every table; if the row removals above
				// did not clear all violations this throws and is rethrown as the
				// ConstraintException below.
				ds.EnforceConstraints = true;
			}
			catch (Exception exc)
			{
				throw new ConstraintException("ShipData.xml file contain violations of constraints that could not be fixed automatically.", exc);
			}

			return ds;
		}

		// Save a backup of the file with corrupt constraints so it can be analyzed
		private static void TrySaveBackup(Stream stream)
		{
			try
			{
				string name = (stream as FileStream)?.Name;
				// Only a FileStream has a file name to put the backup next to; other streams get
				// no backup.
				if (string.IsNullOrEmpty(name)) return;

				name += ".corrupt";

				//  just try to save first if corrupt file for analysis.
				if (!File.Exists(name) && stream.CanSeek)
				{
					stream.Seek(0, SeekOrigin.Begin);
					using (var outFile = File.Create(name))
					{
						stream.CopyTo(outFile);
					}
				}
			}
			catch (Exception exc)
			{
				Console.WriteLine("Fail to make backup of corrupt ShipData.xml. " + exc.Message);
			}
		}

		private static void CheckUnique(DataTable table, List<DataRow> toBeDeleted, DataColumn col, ArrayList used)
		{
			foreach (DataRow row in table.Rows)
			{
				// A row already marked by an earlier column is skipped so it is neither counted as
				// the holder of a value nor added twice.
				if (toBeDeleted.Contains(row))
					continue;

				// A null in a unique column is treated as a violation and the row is removed.
				if (row.IsNull(col))
				{
					toBeDeleted.Add(row);
					continue;
				}

				var value = row[col];
				// The first row with a value keeps it; every later row with the same value is
				// removed. Example: values 3, 5, 3 keep rows one and two and remove row three.
				if (!used.Contains(value))
				{
					used.Add(value);
				}
				else
				{
					toBeDeleted.Add(row);
				}
			}
		}

		/// <summary>
		/// Replace the loaded data with a new, empty data set for a vessel
		/// </summary>
		/// <param name="vesselId">Id of the new vessel</param>
		/// <param name="vesselName">Name of the new vessel</param>
		[Obsolete("This method will probably be removed", false)]
		public void LoadEmptyData(string vesselId, string vesselName)
		{
			ShipDataDS ds = NewShipData(vesselId, vesselName);

			_ds.BeginInit();

			// Change in access to ShipData.xml (see below)
			_ds.Clear();

			// Note: Means that "defaults" like baseline geometry only are merged in when missing in actual case.
			_ds.Merge(ds);
			_ds.AcceptChanges();

			_ds.EndInit();
		}
	

		/// <summary>
		/// Store ShipDataDS to file
		/// </summary>
		/// <param name="filename">File to store ship data to</param>
		public void WriteFile(string filename)
		{
			// Nothing is written while there is no vessel row, so a file without a vessel is never
			// produced.
			if (_ds != null && _ds.CVesselTable.Count > 0)
			{
				DirectoryInfo dirInfo = new DirectoryInfo(Path.GetDirectoryName(filename));

				if (!dirInfo.Exists)
				{
					dirInfo.Create();
				}

				FileInfo fileInfo = new FileInfo(filename);
				// A read-only target is made writable first, since WriteXml would otherwise fail
				// to open it.
				if (fileInfo.Exists && fileInfo.IsReadOnly) fileInfo.IsReadOnly = false;

				// The fingerprint is stamped before writing so the file carries the new stamp that
				// LastModifiedUTC reads.
				Misc.UpdateFingerprint(_ds.Fingerprint, "5.0");

				_ds.WriteXml(filename);
				// AcceptChanges runs only after a successful write, so an exception from WriteXml
				// leaves the pending changes in place.
				_ds.AcceptChanges();
			}
		}

		/// <summary>
		/// Store ShipDataDS to stream
		/// </summary>
		/// <param name="stream">Stream to store ship data to</param>
		public void WriteStream(Stream stream)
		{
			if (_ds != null)
			{
				_ds.BeginInit();
				Misc.UpdateFingerprint(_ds.Fingerprint, "5.0");

				_ds.WriteXml(stream);
				_ds.AcceptChanges();

				_ds.EndInit();
			}
		
		}
		
		/// <summary>
		/// Store ShipDataDS to file with Id as filename
		/// </summary>
		public void WriteFile() 

		{
			// Both null and empty ids are rejected because the id becomes part of the directory
			// path.
			if(VesselId == null || VesselId == "")
			{
					throw new Exception("VesselID not defined. Can't write ship data file.");
			}
			else 
			{
				string DataFile = Path.Combine(HullPath.CsisDir(VesselId), DefaultFileName);
				WriteFile(DataFile);
			}

		}

		[Obsolete("This method will probably be removed", false)]
		internal static ShipDataDS NewShipData(string vesselId, string vesselName)
		{
			ShipDataDS ds = new ShipDataDS();

			// Careful editing name because code will use these names as identifiers at places

			#region Create CVessel
			// Create Vessel
			ShipDataDS.CVessel rowVessel = ds.CVesselTable.NewCVessel();
			rowVessel.mShipID = vesselId;
			rowVessel.mName = vesselName;
			rowVessel.mSignature = "new";
			rowVessel.mDate = DateTime.Now.Year.ToString("D4")
					+ '-' + DateTime.Now.Month.ToString("D2")
					+ '-' + DateTime.Now.Day.ToString("D2");

			ds.CVesselTable.AddCVessel(rowVessel);
			#endregion
			
			#region Create CVesselShipDataAttr
			ShipDataDS.CVesselShipDataAttr rowShipData = ds.CVesselShipDataAttrTable.NewCVesselShipDataAttr();
			rowShipData.mShipID = vesselId;
			ds.CVesselShipDataAttrTable.AddCVesselShipDataAttr(rowShipData);
			#endregion		
			#region Create CVesselClassNotationsAttr
			ShipDataDS.CVesselClassNotationsAttr rowClassNotations = ds.CVesselClassNotationsAttrTable.NewCVesselClassNotationsAttr();
			rowClassNotations.mShipID = vesselId;
			ds.CVesselClassNotationsAttrTable.AddCVesselClassNotationsAttr(rowClassNotations);
			#endregion	
			#region Create CVesselPrincipleDataAttr
			ShipDataDS.CVesselPrincipleDataAttr rowPrinciple = ds.CVesselPrincipleDataAttrTable.NewCVesselPrincipleDataAttr();
			rowPrinciple.mShipID = vesselId;
			ds.CVesselPrincipleDataAttrTable.AddCVesselPrincipleDataAttr(rowPrinciple);
			#endregion	
			#region Create CVesselFlareAttr
			ShipDataDS.CVesselFlareAttr rowFlare = ds.CVesselFlareAttrTable.NewCVesselFlareAttr();
			rowFlare.mShipID = vesselId;
			ds.CVesselFlareAttrTable.AddCVesselFlareAttr(rowFlare);
			#endregion
			#region Create CVesselMaterialAttr
			ShipDataDS.CVesselMaterialAttr rowMaterial = ds.CVesselMaterialAttrTable.NewCVesselMaterialAttr();
			rowMaterial.mShipID = vesselId;
			ds.CVesselMaterialAttrTable.AddCVesselMaterialAttr(rowMaterial);
			#endregion		
					
			return ds;
		}

		#endregion public methods

        #region Collection properties
        /// <summary>
        /// The default <see cref="DataViewManager"/> associated with the used <see cref="DataSet"/> DataSet. 
        /// (Read-only access.)
        /// </summary>
        /// <returns>
        /// The <see cref="System.Data.DataViewManager"/>.
        /// </returns>
        public DataViewManager DataViewManager
        {
            get
            {
                if (_dataViewManager == null)
                {
                    _dataViewManager = new DataViewManager(DataSet);
                }
                return _dataViewManager;
            }
        }
        /// <summary>
        /// An instance of the ShipDataDS.<c>CVessel</c> class that acts as a rowset
        /// of one row to be used to access the CVessel data.
        /// If there are more than one rows in the table
        /// <c>CVessel</c> in the underlying ShipDataDS.Tables collection, it will contain a valid reference to
        /// the row having the same ShipID as current vessel (<c>_vesselId</c>).
        /// </summary>
        /// <exception cref="NoNullAllowedException">
        /// Thrown if the <c>CVessel</c> is accessed and
        /// the table in the underlying ShipDataDS.Tables collection has more than 0 rows, the row having requested Id is found but a
        /// key in this row has a value equal to null.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// Thrown if the <c>CVessel</c> is accessed and
        /// the table in the underlying DataSet.Tables collection has more than one row, but none of the rows have a ShipID (<c>VesselId</c>) equal
        /// to current vessel.
        /// </exception>
        /// <seealso cref="DataTableCollection"/>
        /// <seealso cref="DataRow"/>
        public ShipDataDS.CVessel CVessel
        {
            get
            {
                if (_ds != null)
                {
                    // A single row is returned whatever its mShipID, so a file with one row of
                    // another vessel is still read as this vessel.
                    if (_ds.CVesselTable.Count == 1)
                    {
                        return (_ds.CVesselTable[0]);
                    }
                    else if (_ds.CVesselTable.Count > 1)
                    {
                        // With several rows the one matching VesselId is searched for.
                        return ((ShipDataDS.CVessel)Misc.FindSingleRow(_ds.CVesselTable, "mShipID", VesselId));
                    }
                    else
                    {
                        // Optionally, if row doesn't exist, create it...
                        Trace.Assert(VesselId != "",
                           "Vessel is not defined.",
                           "A new datarow can't be created as long as vessel ID is unkonown");

                        ShipDataDS.CVessel rowVessel = _ds.CVesselTable.NewCVessel();
                        rowVessel.mShipID = VesselId;
                        _ds.CVesselTable.AddCVessel(rowVessel);
                        return rowVessel;
                    }
                }
                else
                {
                    // Trace.Assert only reports; execution goes on and null is returned, so
                    // callers that dereference the result throw NullReferenceException.
                    Trace.Assert(false,
                       "Data not loaded.",
                       "CsisShipData have not loaded any data.");
                    return (null);
                }
            }
        }

        /// <summary>
        /// An instance of the ShipDataDS.<c>CVesselClassNotationsAttr</c> class that acts as a rowset
        /// of one row to be used to access the CVesselClassNotationsAttr data.
        /// If there are more than one rows in the table
        /// <c>CVesselClassNotationsAttr</c> in the underlying ShipDataDS.Tables collection, it will contain a valid reference to
        /// the row having the same ShipID as current vessel (<c>_vesselId</c>).
        /// </summary>
        /// <exception cref="NoNullAllowedException">
        /// Thrown if the <c>CVesselClassNotationsAttr</c> is accessed and
        /// the table in the underlying ShipDataDS.Tables collection has more than 0 rows, the row having requested Id is found but a
        /// key in this row has a value equal to null.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// Thrown if the <c>CVesselClassNotationsAttr</c> is accessed and
        /// the table in the underlying DataSet.Tables collection has more than one row, but none of the rows have a ShipID (<c>VesselId</c>) equal
        /// to current vessel.
        /// </exception>
        /// <seealso cref="DataTableCollection"/>
        /// <seealso cref="DataRow"/>
        public ShipDataDS.CVesselClassNotationsAttr CVesselClassNotationsAttr
        {
            get
            {
                if (_ds != null)
                {
                    if (_ds.CVesselClassNotationsAttrTable.Count == 1)
                    {
                        return (_ds.CVesselClassNotationsAttrTable[0]);
                    }
                    else if (_ds.CVesselClassNotationsAttrTable.Count > 1)
                    {
                        return ((ShipDataDS.CVesselClassNotationsAttr)Misc.FindSingleRow(_ds.CVesselClassNotationsAttrTable, "mShipID", VesselId));
                    }
                    else
                    {
                        // Optionally, if row doesn't exist, create it...
                        Trace.Assert(VesselId != "",
                           "Vessel is not defined.",
                           "A new datarow can't be created as long as vessel ID is unkonown");

                        ShipDataDS.CVesselClassNotationsAttr rowVesselClassNotationsAttr = _ds.CVesselClassNotationsAttrTable.NewCVesselClassNotationsAttr();
                        rowVesselClassNotationsAttr.mShipID = VesselId;
                        _ds.CVesselClassNotationsAttrTable.AddCVesselClassNotationsAttr(rowVesselClassNotationsAttr);
                        return rowVesselClassNotationsAttr;
                    }
                }
                else
                {
                    Trace.Assert(false,
                       "Data not loaded.",
                       "CsisShipData have not loaded any data.");
                    return (null);
                }
            }
        }

        /// <summary>
        /// An instance of the ShipDataDS.<c>CVesselFlareAttr</c> class that acts as a rowset
        /// of one row to be used to access the CVesselFlareAttr data.
        /// If there are more than one rows in the table
        /// <c>CVesselFlareAttr</c> in the underlying ShipDataDS.Tables collection, it will contain a valid reference to
        /// the row having the same ShipID as current vessel (<c>_vesselId</c>).
        /// </summary>
        /// <exception cref="NoNullAllowedException">
        /// Thrown if the <c>CVesselFlareAttr</c> is accessed and
        /// the table in the underlying ShipDataDS.Tables collection has more than 0 rows, the row having requested Id is found but a
        /// key in this row has a value equal to null.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// Thrown if the <c>CVesselFlareAttr</c> is accessed and
        /// the table in the underlying DataSet.Tables collection has more than one row, but none of the rows have a ShipID (<c>VesselId</c>) equal
        /// to current vessel.
        /// </exception>
        /// <seealso cref="DataTableCollection"/>
        /// <seealso cref="DataRow"/>
        public ShipDataDS.CVesselFlareAttr CVesselFlareAttr
        {
            get
            {
                if (_ds != null)
                {
                    if (_ds.CVesselFlareAttrTable.Count == 1)
                    {
                        return (_ds.CVesselFlareAttrTable[0]);
                    }
                    else if (_ds.CVesselFlareAttrTable.Count > 1)
                    {
                        return ((ShipDataDS.CVesselFlareAttr)Misc.FindSingleRow(_ds.CVesselFlareAttrTable, "mShipID", VesselId));
                    }
                    else
                    {
                        // Optionally, if row doesn't exist, create it...
                        Trace.Assert(VesselId != "",
                           "Vessel is not defined.",
                           "A new datarow can't be created as long as vessel ID is unkonown");

                        ShipDataDS.CVesselFlareAttr rowVesselFlareAttr = _ds.CVesselFlareAttrTable.NewCVesselFlareAttr();
                        rowVesselFlareAttr.mShipID = VesselId;
                        _ds.CVesselFlareAttrTable.AddCVesselFlareAttr(rowVesselFlareAttr);
                        return rowVesselFlareAttr;
                    }
                }
                else
                {
                    Trace.Assert(false,
                       "Data not loaded.",
                       "CsisShipData have not loaded any data.");
                    return (null);
                }
            }
        }

        /// <summary>
        /// An instance of the ShipDataDS.<c>CVesselShipDataAttr</c> class that acts as a rowset
        /// of one row to be used to access the CVesselShipDataAttr data.
        /// If there are more than one rows in the table
        /// <c>CVesselShipDataAttr</c> in the underlying ShipDataDS.Tables collection, it will contain a valid reference to
        /// the row having the same ShipID as current vessel (<c>_vesselId</c>).
        /// </summary>
        /// <exception cref="NoNullAllowedException">
        /// Thrown if the <c>CVesselShipDataAttr</c> is accessed and
        /// the table in the underlying ShipDataDS.Tables collection has more than 0 rows, the row having requested Id is found but a
        /// key in this row has a value equal to null.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// Thrown if the <c>CVesselShipDataAttr</c> is accessed and
        /// the table in the underlying DataSet.Tables collection has more than one row, but none of the rows have a ShipID (<c>VesselId</c>) equal
        /// to current vessel.
        /// </exception>
        /// <seealso cref="DataTableCollection"/>
        /// <seealso cref="DataRow"/>
        public ShipDataDS.CVesselShipDataAttr CVesselShipDataAttr
        {
            get
            {
                if (_ds != null)
                {
                    if (_ds.CVesselShipDataAttrTable.Count == 1)
                    {
                        return (_ds.CVesselShipDataAttrTable[0]);
                    }
                    else if (_ds.CVesselShipDataAttrTable.Count > 1)
                    {
                        return ((ShipDataDS.CVesselShipDataAttr)Misc.FindSingleRow(_ds.CVesselShipDataAttrTable, "mShipID", VesselId));
                    }
                    else
                    {
                        // Optionally, if row doesn't exist, create it...
                        Trace.Assert(VesselId != "",
                           "Vessel is not defined.",
                           "A new datarow can't be created as long as vessel ID is unkonown");

                        ShipDataDS.CVesselShipDataAttr rowVesselShipDataAttr = _ds.CVesselShipDataAttrTable.NewCVesselShipDataAttr();
                        rowVesselShipDataAttr.mShipID = VesselId;
                        _ds.CVesselShipDataAttrTable.AddCVesselShipDataAttr(rowVesselShipDataAttr);
                        return rowVesselShipDataAttr;
                    }
                }
                else
                {
                    Trace.Assert(false,
                       "Data not loaded.",
                       "CsisShipData have not loaded any data.");
                    return (null);
                }
            }
        }

        /// <summary>
        /// An instance of the ShipDataDS.<c>CVesselPrincipleDataAttr</c> class that acts as a rowset
        /// of one row to be used to access the CVesselPrincipleDataAttr data.
        /// If there are more than one rows in the table
        /// <c>CVesselPrincipleDataAttr</c> in the underlying ShipDataDS.Tables collection, it will contain a valid reference to
        /// the row having the same ShipID as current vessel (<c>_vesselId</c>).
        /// </summary>
        /// <exception cref="NoNullAllowedException">
        /// Thrown if the <c>CVesselPrincipleDataAttr</c> is accessed and
        /// the table in the underlying ShipDataDS.Tables collection has more than 0 rows, the row having requested Id is found but a
        /// key in this row has a value equal to null.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// Thrown if the <c>CVesselPrincipleDataAttr</c> is accessed and
        /// the table in the underlying DataSet.Tables collection has more than one row, but none of the rows have a ShipID (<c>VesselId</c>) equal
        /// to current vessel.
        /// </exception>
        /// <seealso cref="DataTableCollection"/>
        /// <seealso cref="DataRow"/>
        public ShipDataDS.CVesselPrincipleDataAttr CVesselPrincipleDataAttr
        {
            get
            {
                if (_ds != null)
                {
                    if (_ds.CVesselPrincipleDataAttrTable.Count == 1)
                    {
                        return (_ds.CVesselPrincipleDataAttrTable[0]);
                    }
                    else if (_ds.CVesselPrincipleDataAttrTable.Count > 1)
                    {
                        return ((ShipDataDS.CVesselPrincipleDataAttr)Misc.FindSingleRow(_ds.CVesselPrincipleDataAttrTable, "mShipID", VesselId));
                    }
                    else
                    {
                        // Optionally, if row doesn't exist, create it...
                        Trace.Assert(VesselId != "",
                           "Vessel is not defined.",
                           "A new datarow can't be created as long as vessel ID is unkonown");

                        ShipDataDS.CVesselPrincipleDataAttr rowVesselPrincipleDataAttr = _ds.CVesselPrincipleDataAttrTable.NewCVesselPrincipleDataAttr();
                        rowVesselPrincipleDataAttr.mShipID = VesselId;
                        _ds.CVesselPrincipleDataAttrTable.AddCVesselPrincipleDataAttr(rowVesselPrincipleDataAttr);
                        return rowVesselPrincipleDataAttr;
                    }
                }
                else
                {
                    Trace.Assert(false,
                       "Data not loaded.",
                       "CsisShipData have not loaded any data.");
                    return (null);
                }
            }
        }

        /// <summary>
        /// An instance of the ShipDataDS.<c>CVesselEndBhdAttr</c> class that acts as a rowset
        /// of one row to be used to access the CVesselEndBhdAttr data.
        /// If there are more than one rows in the table
        /// <c>CVesselEndBhdAttr</c> in the underlying ShipDataDS.Tables collection, it will contain a valid reference to
        /// the row having the same ShipID as current vessel (<c>_vesselId</c>).
        /// </summary>
        /// <exception cref="NoNullAllowedException">
        /// Thrown if the <c>CVesselEndBhdAttr</c> is accessed and
        /// the table in the underlying ShipDataDS.Tables collection has more than 0 rows, the row having requested Id is found but a
        /// key in this row has a value equal to null.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// Thrown if the <c>CVesselEndBhdAttr</c> is accessed and
        /// the table in the underlying DataSet.Tables collection has more than one row, but none of the rows have a ShipID (<c>VesselId</c>) equal
        /// to current vessel.
        /// </exception>
        /// <seealso cref="DataTableCollection"/>
        /// <seealso cref="DataRow"/>
        public ShipDataDS.CVesselEndBhdAttr CVesselEndBhdAttr
        {
            get
            {
                if (_ds != null)
                {
                    if (_ds.CVesselEndBhdAttrTable.Count == 1)
                    {
                        return (_ds.CVesselEndBhdAttrTable[0]);
                    }
                    else if (_ds.CVesselEndBhdAttrTable.Count > 1)
                    {
                        return ((ShipDataDS.CVesselEndBhdAttr)Misc.FindSingleRow(_ds.CVesselEndBhdAttrTable, "mShipID", VesselId));
                    }
                    else
                    {
                        // Optionally, if row doesn't exist, create it...
                        Trace.Assert(VesselId != "",
                           "Vessel is not defined.",
                           "A new datarow can't be created as long as vessel ID is unkonown");

                        ShipDataDS.CVesselEndBhdAttr rowVesselEndBhdAttr = _ds.CVesselEndBhdAttrTable.NewCVesselEndBhdAttr();
                        rowVesselEndBhdAttr.mShipID = VesselId;
                        _ds.CVesselEndBhdAttrTable.AddCVesselEndBhdAttr(rowVesselEndBhdAttr);
                        return rowVesselEndBhdAttr;
                    }
                }
                else
                {
                    Trace.Assert(false,
                       "Data not loaded.",
                       "CsisShipData have not loaded any data.");
                    return (null);
                }
            }
        }

        /// <summary>
        /// An instance of the ShipDataDS.<c>CVesselMomentAttr</c> class that acts as a rowset
        /// of one row to be used to access the CVesselMomentAttr data.
        /// If there are more than one rows in the table
        /// <c>CVesselMomentAttr</c> in the underlying ShipDataDS.Tables collection, it will contain a valid reference to
        /// the row having the same ShipID as current vessel (<c>_vesselId</c>).
        /// </summary>
        /// <exception cref="NoNullAllowedException">
        /// Thrown if the <c>CVesselMomentAttr</c> is accessed and
        /// the table in the underlying ShipDataDS.Tables collection has more than 0 rows, the row having requested Id is found but a
        /// key in this row has a value equal to null.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// Thrown if the <c>CVesselMomentAttr</c> is accessed and
        /// the table in the underlying DataSet.Tables collection has more than one row, but none of the rows have a ShipID (<c>VesselId</c>) equal
        /// to current vessel.
        /// </exception>
        /// <seealso cref="DataTableCollection"/>
        /// <seealso cref="DataRow"/>
        public ShipDataDS.CVesselMomentAttr CVesselMomentAttr
        {
            get
            {
                if (_ds != null)
                {
                    if (_ds.CVesselMomentAttrTable.Count == 1)
                    {
                        return (_ds.CVesselMomentAttrTable[0]);
                    }
                    else if (_ds.CVesselMomentAttrTable.Count > 1)
                    {
                        return ((ShipDataDS.CVesselMomentAttr)Misc.FindSingleRow(_ds.CVesselMomentAttrTable, "mShipID", VesselId));
                    }
                    else
                    {
                        // Optionally, if row doesn't exist, create it...
                        Trace.Assert(VesselId != "",
                           "Vessel is not defined.",
                           "A new datarow can't be created as long as vessel ID is unkonown");

                        ShipDataDS.CVesselMomentAttr rowVesselMomentAttr = _ds.CVesselMomentAttrTable.NewCVesselMomentAttr();
                        rowVesselMomentAttr.mShipID = VesselId;
                        _ds.CVesselMomentAttrTable.AddCVesselMomentAttr(rowVesselMomentAttr);
                        return rowVesselMomentAttr;
                    }
                }
                else
                {
                    Trace.Assert(false,
                       "Data not loaded.",
                       "CsisShipData have not loaded any data.");
                    return (null);
                }
            }
        }

        /// <summary>
        /// An instance of the ShipDataDS.<c>CVesselMaterialAttr</c> class that acts as a rowset
        /// of one row to be used to access the CVesselMaterialAttr data.
        /// If there are more than one rows in the table
        /// <c>CVesselMaterialAttr</c> in the underlying ShipDataDS.Tables collection, it will contain a valid reference to
        /// the row having the same ShipID as current vessel (<c>_vesselId</c>).
        /// </summary>
        /// <exception cref="NoNullAllowedException">
        /// Thrown if the <c>CVesselMaterialAttr</c> is accessed and
        /// the table in the underlying ShipDataDS.Tables collection has more than 0 rows, the row having requested Id is found but a
        /// key in this row has a value equal to null.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// Thrown if the <c>CVesselMaterialAttr</c> is accessed and
        /// the table in the underlying DataSet.Tables collection has more than one row, but none of the rows have a ShipID (<c>VesselId</c>) equal
        /// to current vessel.
        /// </exception>
        /// <seealso cref="DataTableCollection"/>
        /// <seealso cref="DataRow"/>
        public ShipDataDS.CVesselMaterialAttr CVesselMaterialAttr
        {
            get
            {
                if (_ds != null)
                {
                    if (_ds.CVesselMaterialAttrTable.Count == 1)
                    {
                        return (_ds.CVesselMaterialAttrTable[0]);
                    }
                    else if (_ds.CVesselMaterialAttrTable.Count > 1)
                    {
                        return ((ShipDataDS.CVesselMaterialAttr)Misc.FindSingleRow(_ds.CVesselMaterialAttrTable, "mShipID", VesselId));
                    }
                    else
                    {
                        // Optionally, if row doesn't exist, create it...
                        Trace.Assert(VesselId != "",
                           "Vessel is not defined.",
                           "A new datarow can't be created as long as vessel ID is unkonown");

                        ShipDataDS.CVesselMaterialAttr rowVesselMaterialAttr = _ds.CVesselMaterialAttrTable.NewCVesselMaterialAttr();
                        rowVesselMaterialAttr.mShipID = VesselId;
                        _ds.CVesselMaterialAttrTable.AddCVesselMaterialAttr(rowVesselMaterialAttr);
                        return rowVesselMaterialAttr;
                    }
                }
                else
                {
                    Trace.Assert(false,
                       "Data not loaded.",
                       "CsisShipData have not loaded any data.");
                    return (null);
                }
            }
        }

        /// <summary>
        /// An instance of the ShipDataDS.<c>CVesselHSLCAttr</c> class that acts as a rowset
        /// of one row to be used to access the CVesselHSLCAttr data.
        /// If there are more than one rows in the table
        /// <c>CVesselHSLCAttr</c> in the underlying ShipDataDS.Tables collection, it will contain a valid reference to
        /// the row having the same ShipID as current vessel (<c>_vesselId</c>).
        /// </summary>
        /// <exception cref="NoNullAllowedException">
        /// Thrown if the <c>CVesselHSLCAttr</c> is accessed and
        /// the table in the underlying ShipDataDS.Tables collection has more than 0 rows, the row having requested Id is found but a
        /// key in this row has a value equal to null.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// Thrown if the <c>CVesselHSLCAttr</c> is accessed and
        /// the table in the underlying DataSet.Tables collection has more than one row, but none of the rows have a ShipID (<c>VesselId</c>) equal
        /// to current vessel.
        /// </exception>
        /// <seealso cref="DataTableCollection"/>
        /// <seealso cref="DataRow"/>
        public ShipDataDS.CVesselHSLCAttr CVesselHSLCAttr
        {
            get
            {
                if (_ds != null)
                {
                    if (_ds.CVesselHSLCAttrTable.Count == 1)
                    {
                        return (_ds.CVesselHSLCAttrTable[0]);
                    }
                    else if (_ds.CVesselHSLCAttrTable.Count > 1)
                    {
                        return ((ShipDataDS.CVesselHSLCAttr)Misc.FindSingleRow(_ds.CVesselHSLCAttrTable, "mShipID", VesselId));
                    }
                    else
                    {
                        // Optionally, if row doesn't exist, create it...
                        Trace.Assert(VesselId != "",
                           "Vessel is not defined.",
                           "A new datarow can't be created as long as vessel ID is unkonown");

                        ShipDataDS.CVesselHSLCAttr rowVesselHSLCAttr = _ds.CVesselHSLCAttrTable.NewCVesselHSLCAttr();
                        rowVesselHSLCAttr.mShipID = VesselId;
                        _ds.CVesselHSLCAttrTable.AddCVesselHSLCAttr(rowVesselHSLCAttr);
                        return rowVesselHSLCAttr;
                    }
                }
                else
                {
                    Trace.Assert(false,
                       "Data not loaded.",
                       "CsisShipData have not loaded any data.");
                    return (null);
                }
            }
        } // CVesselHSLCAttr


		/// <summary>
		/// An instance of the ShipDataDS.<c>CCIceClassDataAttrRow</c> class that acts as a rowset
		/// of one row to be used to access the CCIceClassDataAttrRow data.
		/// If there are more than one rows in the table
		/// <c>CCIceClassDataAttrRow</c> in the underlying ShipDataDS.Tables collection, it will contain a valid reference to
		/// the rows.
		/// </summary>
		/// <exception cref="NoNullAllowedException">
		/// Thrown if the <c>CCIceClassDataAttrRow</c> is accessed and
		/// the table in the underlying ShipDataDS.Tables collection has more than 0 rows, the row having requested Id is found but a
		/// key in this row has a value equal to null.
		/// </exception>
		/// <exception cref="ArgumentException">
		/// Thrown if the <c>CCIceClassDataAttrRow</c> is accessed and
		/// the table in the underlying DataSet.Tables collection has more than one row, but none of the rows have a ShipID (<c>VesselId</c>) equal
		/// to current vessel.
		/// </exception>
		/// <seealso cref="DataTableCollection"/>
		/// <seealso cref="DataRow"/>
		public ShipDataDS.CIceClassDataAttrRow CIceClassDataAttr
		{
			get
			{
				if (_ds != null)
				{
					// The ice class table is never keyed by vessel; the first row is used whatever
					// the count.
					if (_ds.CIceClassDataAttr.Count >= 1)
					{
						return _ds.CIceClassDataAttr[0];
					}
					else
					{
						var rowCIceClassDataAttr = _ds.CIceClassDataAttr.NewCIceClassDataAttrRow();
						// A new ice class row gets id 1, which is also the value used when no row
						// exists yet.
						rowCIceClassDataAttr.mIceClassDataId = 1;
						_ds.CIceClassDataAttr.AddCIceClassDataAttrRow(rowCIceClassDataAttr);
						return rowCIceClassDataAttr;
					}
				}
				else
				{
					Trace.Assert(false,
					   "Data not loaded.",
					   "CsisShipData have not loaded any data.");
					return null;
				}
			}
		}
		#endregion Collection properties

		#region Special access to selected collection values

		/// <summary>
		/// Is steel coil load active?
		/// </summary>
		/// <returns>Is steel coil load active.</returns>
		public bool HasSteelCoilLoads
		{
			get
			{
				if ((_ds != null)  &&
					(!CVesselClassNotationsAttr.IsmSteelCoilLoadActiveNull()) &&
					( CVesselClassNotationsAttr.mSteelCoilLoadActive))
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Is large deck opennings?
		/// </summary>
		/// <returns>Is large deck opennings.</returns>
		public bool HasLargeDeckOpenings
		{
			get
			{
				if ((_ds != null) && 
					(!CVesselClassNotationsAttr.IsmLargeDeckOpeningsNull()) &&
					( CVesselClassNotationsAttr.mLargeDeckOpenings))
				{
					return true;
				}
				return false;
			}
		}

		public bool IsSPMValid
		{
			get
			{
				bool returnValue = false;
				// A null rule edition reads as 0 and a null mLrule gives false, so neither throws
				// StrongTypingException.
				if ( csisShipDataDSF.IsGALRETO(_ds) && RuleEdition >= (int)ShipDataDSF.RuleEdition.ED202407
					&& !CVesselPrincipleDataAttr.IsmLruleNull() && CVesselPrincipleDataAttr.mLrule > 90.0)
				{
					returnValue = true;
				}

				return returnValue;
			}
		}

		public bool IsBCLIQValid
		{
			get
			{
				bool returnValue = false;
				if ( csisShipDataDSF.IsGALRETO(_ds) && IsDryCargo())
				{
					returnValue = true;
				}

				return returnValue;
			}
		}

		public bool IsCSRCombinationCarrierValid
		{
			get
			{
				bool returnValue = false;
				// Combination carrier applies only to CSR_H vessels that also count as bulk
				// carriers.
				if ( csisShipDataDSF.IsCSR_H(_ds) && IsBulkCarrier())
				{
					returnValue = true;
				}

				return returnValue;
			}
		}

		public bool IsCSRCombinationCarrier
		{
			get
			{
				bool returnValue = false;
				if ( IsCSRCombinationCarrierValid && csisShipDataDSF.IsCombinationCarrier(_ds))
				{
					returnValue = true;
				}

				return returnValue;
			}
		}
		#endregion Special access to selected collection values

		#region Special interfaces to CsisShipData Attributes

		/// <summary>
		/// <para>
		/// Get the bool value of model data attribute <paramref name="attributeId"/>.
		/// </para>
		/// <para>
		/// Returns 0 if there are more than one rows in the table corresponding to
		/// the requested VesselId. In this case, the method <c>firstOrDefault</c>.
		/// </para>
		/// </summary>
		/// <param name="attributeId">
		/// Model data attribute ID.
		/// </param>
		/// <returns>
		/// The data value of model data attribute <paramref name="attributeId"/>.
		/// </returns>
		/// <seealso cref="AttrShip"/>
		/// <seealso cref="FindRowId"/>
		public bool GetBool(AttrShip attributeId)
		{
			// Every read returns false when the column is null, since StrongTypingException is
			// swallowed below.
			bool value = false;

			try
			{
				switch (attributeId)
				{
					case AttrShip.IDAB_SHIP_BILGE:
						value = CVesselShipDataAttr.mBilge;
						break;
					case AttrShip.IDAB_SHIP_ROLLD:
						value = CVesselShipDataAttr.mRollDamping;
						break;
					case AttrShip.IDAB_SHIP_ORE:
						value = CVesselClassNotationsAttr.mOre;
						break;
					case AttrShip.IDAB_SHIP_BARGE:
						value = CVesselClassNotationsAttr.mBarge;
						break;
					case AttrShip.IDAB_SHIP_CONTAINER:
						value = CVesselClassNotationsAttr.mContainer;
						break;
					case AttrShip.IDAB_SHIP_SUPPLY:
						value = CVesselClassNotationsAttr.mSupply;
						break;
					case AttrShip.IDAB_SHIP_TUG:
						value = CVesselClassNotationsAttr.mTug;
						break;
					case AttrShip.IDAB_SHIP_HL:
						value = CVesselClassNotationsAttr.mRuleRegisterNotHL;
						break;
					case AttrShip.IDAB_SHIP_GND:
						value = CVesselClassNotationsAttr.mRuleRegisterNotGND;
						break;
					case AttrShip.IDAB_SHIP_IBPLUS:
						value = CVesselClassNotationsAttr.mRuleRegisterNotIBPLUS;
						break;
					case AttrShip.IDAB_SHIP_PWDK:
						value = CVesselClassNotationsAttr.mRuleRegisterNotPWDK;
						break;
					case AttrShip.IDAB_SAGGING_MIN_HOGGING:
						value = CVesselMomentAttr.mSaggingMinHogging;
						break;
					case AttrShip.IDAB_SHIP_ENTIRE_SHIP:
						value = CVesselMaterialAttr.mEntireShipHS;
						break;
					case AttrShip.IDAB_SHIP_LARGE_DECK_OPENINGS:
						value = CVesselClassNotationsAttr.mLargeDeckOpenings;
						break;
					case AttrShip.IDAB_SHIP_CB_LESS_THAN_07:
						value = CVesselClassNotationsAttr.mCBLessThan07;
						break;
					case AttrShip.IDAB_SHIP_DWFREEBOARD:
						value = CVesselShipDataAttr.mDWFreeboard;
						break;
					case AttrShip.IDAB_SHIP_OFFSHORESHIP:
						value = CVesselClassNotationsAttr.mOffshoreShip;
						break;
					case AttrShip.IDAB_SHIP_OFFSHORE_OSC102REQ:
						value = CVesselMomentAttr.mOffshoreOSC102Req;
						break;
					case AttrShip.IDAB_SHIP_OFFSHORE_USEOSC102:
						value = CVesselMomentAttr.mOffshoreUseOSC102;
						break;
					case AttrShip.IDAB_SHIP_OFFSHORE_DRILLING:
						value = CVesselClassNotationsAttr.mOffshoreDrilling;
						break;
					case AttrShip.IDAB_SHIP_OFFSHORE_PRODUCTION:
						value = CVesselClassNotationsAttr.mOffshoreProduction;
						break;
					case AttrShip.IDAB_SHIP_OFFSHORE_STORAGE:
						value = CVesselClassNotationsAttr.mOffshoreStorage;
						break;
					case AttrShip.IDAB_SHIP_OFFSHORE_OFFLOADING:
						value = CVesselClassNotationsAttr.mOffshoreOffloading;
						break;
					case AttrShip.IDAB_SHIP_OFFSHORE_WELL:
						value = CVesselClassNotationsAttr.mOffshoreWell;
						break;
					case AttrShip.IDAB_SHIP_OFFSHORE_ACCOMODATION:
						value = CVesselClassNotationsAttr.mOffshoreAccomodation;
						break;
					case AttrShip.IDAB_SHIP_OFFSHORE_FIRE:
						value = CVesselClassNotationsAttr.mOffshoreFire;
						break;
					case AttrShip.IDAB_SHIP_OFFSHORE_SUPPORT:
						value = CVesselClassNotationsAttr.mOffshoreSupport;
						break;
					case AttrShip.IDAB_SHIP_OFFSHORE_CRANE:
						value = CVesselClassNotationsAttr.mOffshoreCrane;
						break;
					case AttrShip.IDAB_SHIP_NOMP:
						value = CVesselClassNotationsAttr.mNoMP;
						break;
					case AttrShip.IDAB_SHIP_ROMAX_OPT:
						value = CVesselClassNotationsAttr.mUseMaxCargoDensity;
						break;
					case AttrShip.IDAB_SHIP_EMPTYHOLDS_OPT:
						value = CVesselClassNotationsAttr.mEmptyHoldsOpt;
						break;
					case AttrShip.IDAB_SHIP_ESP:
						value = CVesselClassNotationsAttr.mEnhServiceProgram;
						break;
					default:
						// Ids without a fixed column are looked up as dynamic attributes; a value
						// that cannot convert to bool throws FormatException or
						// InvalidCastException, which is not caught.
						Object val = csisShipDataDSF.GetDynamicAttribute(_ds, VesselId, attributeId);
						if (val != null)
						{
							value = Convert.ToBoolean(val);
						}
						else
						{
							Trace.Assert(false,
								"CsisShipData.GetBool failed. Unknown attribute [" + attributeId.ToString() + "].");
						}			
						break;
				}
			}
			catch (StrongTypingException)
			{
				// No value in row
			}

			return value;
		} // GetBool

		/// <summary>
		/// <para>
		/// Set the bool value of model data attribute <paramref name="attributeId"/>.
		/// </para>
		/// <para>
		/// If there are more than on rows in the table corresponding to
		/// the requested VesselId, the method <c>SetFirst</c> will be used.
		/// </para>
		/// </summary>
		/// <param name="attributeId">
		/// Model data attribute ID.
		/// </param>
		/// <param name="value">
		/// The data value to be set model data attribute <paramref name="attributeId"/> to.
		/// </param>
		/// <returns>
		/// The value <c>0</c> if set <paramref name="attributeId"/> was successful, and 
		/// a value larger than <c>0</c> if non-valid request are given.
		/// </returns>
		/// <seealso cref="AttrShip"/>
		public int SetBool(AttrShip attributeId, bool value)
		{
			// Writes are not wrapped in try; a missing row is created by the row getters, and an
			// unknown id returns 1.
			int returnValue = 0;

			switch (attributeId)
			{
				case AttrShip.IDAB_SHIP_BILGE:
					CVesselShipDataAttr.mBilge = value;
					break;
				case AttrShip.IDAB_SHIP_ROLLD:
					CVesselShipDataAttr.mRollDamping = value;
					break;
				case AttrShip.IDAB_SHIP_ORE:
					CVesselClassNotationsAttr.mOre = value;
					break;
				case AttrShip.IDAB_SHIP_BARGE:
					CVesselClassNotationsAttr.mBarge = value;
					break;
				case AttrShip.IDAB_SHIP_CONTAINER:
					CVesselClassNotationsAttr.mContainer = value;
					break;
				case AttrShip.IDAB_SHIP_SUPPLY:
					CVesselClassNotationsAttr.mSupply = value;
					break;
				case AttrShip.IDAB_SHIP_TUG:
					CVesselClassNotationsAttr.mTug = value;
					break;
				case AttrShip.IDAB_SHIP_HL:
					CVesselClassNotationsAttr.mRuleRegisterNotHL = value;
					break;
				case AttrShip.IDAB_SHIP_GND:
					CVesselClassNotationsAttr.mRuleRegisterNotGND = value;
					break;
				case AttrShip.IDAB_SHIP_IBPLUS:
					CVesselClassNotationsAttr.mRuleRegisterNotIBPLUS = value;
					break;
				case AttrShip.IDAB_SHIP_PWDK:
					CVesselClassNotationsAttr.mRuleRegisterNotPWDK = value;
					break;
				case AttrShip.IDAB_SAGGING_MIN_HOGGING:
					CVesselMomentAttr.mSaggingMinHogging = value;
					break;
				case AttrShip.IDAB_SHIP_ENTIRE_SHIP:
					CVesselMaterialAttr.mEntireShipHS = value;
					break;
				case AttrShip.IDAB_SHIP_LARGE_DECK_OPENINGS:
					CVesselClassNotationsAttr.mLargeDeckOpenings = value;
					break;
				case AttrShip.IDAB_SHIP_CB_LESS_THAN_07:
					CVesselClassNotationsAttr.mCBLessThan07 = value;
					break;
				case AttrShip.IDAB_SHIP_DWFREEBOARD:
					CVesselShipDataAttr.mDWFreeboard = value;
					break;
				case AttrShip.IDAB_SHIP_OFFSHORESHIP:
					CVesselClassNotationsAttr.mOffshoreShip = value;
					break;
				case AttrShip.IDAB_SHIP_OFFSHORE_OSC102REQ:
					CVesselMomentAttr.mOffshoreOSC102Req = value;
					break;
				case AttrShip.IDAB_SHIP_OFFSHORE_USEOSC102:
					CVesselMomentAttr.mOffshoreUseOSC102 = value;
					break;
				case AttrShip.IDAB_SHIP_OFFSHORE_DRILLING:
					CVesselClassNotationsAttr.mOffshoreDrilling = value;
					break;
				case AttrShip.IDAB_SHIP_OFFSHORE_PRODUCTION:
					CVesselClassNotationsAttr.mOffshoreProduction = value;
					break;
				case AttrShip.IDAB_SHIP_OFFSHORE_STORAGE:
					CVesselClassNotationsAttr.mOffshoreStorage = value;
					break;
				case AttrShip.IDAB_SHIP_OFFSHORE_OFFLOADING:
					CVesselClassNotationsAttr.mOffshoreOffloading = value;
					break;
				case AttrShip.IDAB_SHIP_OFFSHORE_WELL:
					CVesselClassNotationsAttr.mOffshoreWell = value;
					break;
				case AttrShip.IDAB_SHIP_OFFSHORE_ACCOMODATION:
					CVesselClassNotationsAttr.mOffshoreAccomodation = value;
					break;
				case AttrShip.IDAB_SHIP_OFFSHORE_FIRE:
					CVesselClassNotationsAttr.mOffshoreFire = value;
					break;
				case AttrShip.IDAB_SHIP_OFFSHORE_SUPPORT:
					CVesselClassNotationsAttr.mOffshoreSupport = value;
					break;
				case AttrShip.IDAB_SHIP_OFFSHORE_CRANE:
					CVesselClassNotationsAttr.mOffshoreCrane = value;
					break;
				case AttrShip.IDAB_SHIP_NOMP:
					CVesselClassNotationsAttr.mNoMP = value;
					break;
				case AttrShip.IDAB_SHIP_ROMAX_OPT:
					CVesselClassNotationsAttr.mUseMaxCargoDensity = value;
					break;
				case AttrShip.IDAB_SHIP_EMPTYHOLDS_OPT:
					CVesselClassNotationsAttr.mEmptyHoldsOpt = value;
					break;
				case AttrShip.IDAB_SHIP_ESP:
					CVesselClassNotationsAttr.mEnhServiceProgram = value;
					break;
				default:
					Trace.Assert(false,
						"CsisShipData.SetBool failed. Unknown attribute [" + attributeId.ToString() + "]. ");
					returnValue = 1;
					break;
			}
			return returnValue;
		} // SetBool



		/// <summary>
		/// Get the double value of model data attribute <paramref name="attributeId"/>.
		/// </summary>
		/// <param name="attributeId">Model data attribute ID.</param>
		/// <returns>
		/// The data value of model data attribute <paramref name="attributeId"/>.
		/// </returns>
		/// <seealso cref="AttrShip"/>
		public double GetDouble(AttrShip attributeId)
		{
			double value = 0.0;

			try
			{
				switch (attributeId)
				{
					case AttrShip.IDAD_SHIP_LBP:
						value = CVesselPrincipleDataAttr.mLpp;
						break;
					case AttrShip.IDAD_SHIP_L:
						value = CVesselPrincipleDataAttr.mLrule;
						break;
					case AttrShip.IDAD_SHIP_B:
						value = CVesselPrincipleDataAttr.mB;
						break;
					case AttrShip.IDAD_SHIP_BWL:
						value = CVesselPrincipleDataAttr.mBwl;
						break;
					case AttrShip.IDAD_SHIP_BWL2:
						value = CVesselPrincipleDataAttr.mBwl2;
						break;
					case AttrShip.IDAD_SHIP_BUW:
						value = CVesselPrincipleDataAttr.mBUW;
						break;			
					case AttrShip.IDAD_SHIP_LCG:
						value = CVesselPrincipleDataAttr.mLCG;
						break;
					case AttrShip.IDAD_SHIP_D:
						value = CVesselPrincipleDataAttr.mD;
						break;
					case AttrShip.IDAD_SHIP_T:
						value = CVesselPrincipleDataAttr.mT;
						break;
					case AttrShip.IDAD_SHIP_CB:
						value = CVesselPrincipleDataAttr.mCb;
						break;
					case AttrShip.IDAD_SHIP_CBHSLC:
						value = CVesselPrincipleDataAttr.mCbHSLC;
						break;
					case AttrShip.IDAD_SHIP_CWP:
						value = CVesselPrincipleDataAttr.mCwp;
						break;
					case AttrShip.IDAD_SHIP_V:
						value = CVesselShipDataAttr.mV;
						break;
					case AttrShip.IDAD_SHIP_TMA:
						value = CVesselShipDataAttr.mTma;
						break;
					case AttrShip.IDAD_SHIP_TMF:
						value = CVesselShipDataAttr.mTmf;
						break;
					case AttrShip.IDAD_SHIP_THBA:
						value = CVesselShipDataAttr.mThba;
						break;
					case AttrShip.IDAD_SHIP_THBF:
						value = CVesselShipDataAttr.mThbf;
						break;
					case AttrShip.IDAD_SHIP_TR:
						value = CVesselShipDataAttr.mTr;
						break;
					case AttrShip.IDAD_SHIP_GM:
						value = CVesselShipDataAttr.mGm;
						break;
					case AttrShip.IDAD_SHIP_DECKS:
						value = CVesselShipDataAttr.mDecks;
						break;
					case AttrShip.IDAD_SHIP_RODC:
						value = CVesselShipDataAttr.mRoDC;
						break;
					case AttrShip.IDAD_SHIP_TD:
						value = CVesselShipDataAttr.mTd;
						break;
					case AttrShip.IDAD_SHIP_RO:
						value = CVesselClassNotationsAttr.mRuleRegisterNotRO;
						break;
					case AttrShip.IDAD_SHIP_GRAB_WEIGHT:
						value = CVesselClassNotationsAttr.mGrabWeight;
						break;
					case AttrShip.IDAD_SHIP_E:
						value = CVesselMaterialAttr.mE;
						break;
					case AttrShip.IDAD_SHIP_SIGMAF_DECK:
						value = CVesselMaterialAttr.mSigmaFDeck;
						break;
					case AttrShip.IDAD_SHIP_SIGMAF_BOTT:
						value = CVesselMaterialAttr.mSigmaFBott;
						break;
					case AttrShip.IDAD_SHIP_SIGMAF_MID:
						value = CVesselMaterialAttr.mSigmaFMid;
						break;
					case AttrShip.IDAD_SHIP_UTFACT_SWSAG:
						value = CVesselMomentAttr.mUtfactSWSag;
						break;
					case AttrShip.IDAD_SHIP_UTFACT_SWHOG:
						value = CVesselMomentAttr.mUtfactSWHog;
						break;
					case AttrShip.IDAD_SHIP_SWSAG:
						value = CVesselMomentAttr.mSWSag;
						break;
					case AttrShip.IDAD_SHIP_SWHOG:
						value = CVesselMomentAttr.mSWHog;
						break;
					case AttrShip.IDAD_SHIP_WMSAG:
						value = CVesselMomentAttr.mWMSag;
						break;
					case AttrShip.IDAD_SHIP_WMHOG:
						value = CVesselMomentAttr.mWMHog;
						break;
					case AttrShip.IDAD_SHIP_DECK_AREA:
						value = CVesselFlareAttr.mDeckArea;
						break;
					case AttrShip.IDAD_SHIP_WL_AREA:
						value = CVesselFlareAttr.mWLArea;
						break;
					case AttrShip.IDAD_SHIP_ZDECKFP:
						value = CVesselFlareAttr.mZDeckFP;
						break;
					case AttrShip.IDAD_SHIP_CAF:
						value = CVesselFlareAttr.mCaf;
						break;
					case AttrShip.IDAD_SHIP_HS_STEEL_BOTTOM:
						value = CVesselMaterialAttr.mHSSteelBottom;
						break;
					case AttrShip.IDAD_SHIP_HS_STEEL_DECK:
						value = CVesselMaterialAttr.mHSSteelDeck;
						break;
					case AttrShip.IDAD_SHIP_HORIZONTAL_WAVE:
						value = CVesselMomentAttr.mHorizontalWave;
						break;
					case AttrShip.IDAD_SHIP_TORSIONAL_BIMOMENT_WAVE:
						value = CVesselMomentAttr.mTorsionalBimomentWave;
						break;
					case AttrShip.IDAD_SHIP_TORSIONAL_BIMOMENT_STILL_WATER:
						value = CVesselMomentAttr.mTorsionalBimomentSW;
						break;
					case AttrShip.IDAD_SHIP_ROMAX:
						value = CVesselClassNotationsAttr.mMaxCargoDensity;
						break;
					case AttrShip.IDAD_SHIP_BSAFT:
						value = CVesselHSLCAttr.mBsaft;
						break;
					case AttrShip.IDAD_SHIP_BSMID:
						value = CVesselHSLCAttr.mBsmid;
						break;
					case AttrShip.IDAD_SHIP_BSFWD:
						value = CVesselHSLCAttr.mBsfwd;
						break;
					case AttrShip.IDAD_SHIP_EW:
						value = CVesselHSLCAttr.mEw;
						break;
					case AttrShip.IDAD_SHIP_BTN:
						value = CVesselHSLCAttr.mBtn;
						break;
					case AttrShip.IDAD_SHIP_ZWET:
						value = CVesselHSLCAttr.mZWet;
						break;
					case AttrShip.IDAD_SHIP_BDIST:
						value = CVesselHSLCAttr.mBdist;
						break;
					case AttrShip.IDAD_SHIP_FY:
						value = CVesselHSLCAttr.mFy;
						break;
					case AttrShip.IDAD_SHIP_ZNEUTRAL:
						value = CVesselHSLCAttr.mZNeutral;
						break;
					case AttrShip.IDAD_SHIP_DISPLACEMENTHSLC:
						value = CVesselHSLCAttr.mDisplacementHSLC;
						break;
					case AttrShip.IDAD_SHIP_ACG:
						value = CVesselHSLCAttr.mAcg;
						break;
					case AttrShip.IDAD_SHIP_BCG:
						value = CVesselHSLCAttr.mBcg;
						break;
					case AttrShip.IDAD_SHIP_LLL:
						value = CVesselPrincipleDataAttr.mLll;
						break;
					case AttrShip.IDAD_SHIP_FWD_X_OF_LLL:
						value = CVesselPrincipleDataAttr.mFwdXofLll;
						break;
					case AttrShip.IDAD_SHIP_SWHOG_HARBOUR:
						value = CVesselMomentAttr.mSWHogHarbour;
						break;
					case AttrShip.IDAD_SHIP_SWSAG_HARBOUR:
						value = CVesselMomentAttr.mSWSagHarbour;
						break;
					case AttrShip.IDAD_SHIP_FAT_DESIGNLIFE:
						value = CVesselShipDataAttr.mFatDesignlife;
						break;
					case AttrShip.IDAD_SHIP_FAT_FE:
						value = CVesselShipDataAttr.mFatFE;
						break;
					case AttrShip.IDAD_SHIP_SWFAT_FULLOAD:
						value = CVesselMomentAttr.mSWFatFullLoad;
						break;
					case AttrShip.IDAD_SHIP_SWFAT_BALLAST:
						value = CVesselMomentAttr.mSWFatBallast;
						break;
					case AttrShip.IDAD_SHIP_SWFAT_HBALLAST:
						value = CVesselMomentAttr.mSWFatHBallast;
						break;
					case AttrShip.IDAD_SHIP_SWFAT_ALTERNATE:
						value = CVesselMomentAttr.mSWFatAlternate;
						break;
					case AttrShip.IDAD_SHIP_SWFAT_HOMO:
						value = CVesselMomentAttr.mSWFatHomogenous;
						break;
					case AttrShip.IDAD_SHIP_SW_FLOOD_SAG:
						value = CVesselMomentAttr.mSWFloodSag;
						break;
					case AttrShip.IDAD_SHIP_SW_FLOOD_HOG:
						value = CVesselMomentAttr.mSWFloodHog;
						break;
					case AttrShip.IDAD_SHEAR_STILLWATER_POS_HARBOUR:
						value = CVesselMomentAttr.mShearSWPositiveHarbour;
						break;
					case AttrShip.IDAD_SHEAR_STILLWATER_NEG_HARBOUR:
						value = CVesselMomentAttr.mShearSWNegativeHarbour;
						break;
					case AttrShip.IDAD_SHEAR_WAVE_POS_HARBOUR:
						value = CVesselMomentAttr.mShearWPositiveHarbour;
						break;
					case AttrShip.IDAD_SHEAR_WAVE_NEG_HARBOUR:
						value = CVesselMomentAttr.mShearWNegativeHarbour;
						break;
					case AttrShip.IDAD_SHEAR_STILLWATER_POS:
						value = CVesselMomentAttr.mShearSWPositive;
						break;
					case AttrShip.IDAD_SHEAR_STILLWATER_NEG:
						value = CVesselMomentAttr.mShearSWNegative;
						break;
					case AttrShip.IDAD_SHEAR_WAVE_POS:
						value = CVesselMomentAttr.mShearWPositive;
						break;
					case AttrShip.IDAD_SHEAR_WAVE_NEG:
						value = CVesselMomentAttr.mShearWNegative;
						break;
					case AttrShip.IDAD_SHEAR_STILLWATER_POS_FLOOD:
						value = CVesselMomentAttr.mShearSWPositiveFlood;
						break;
					case AttrShip.IDAD_SHEAR_STILLWATER_NEG_FLOOD:
						value = CVesselMomentAttr.mShearSWNegativeFlood;
						break;
					case AttrShip.IDAD_SHEAR_WAVE_POS_FLOOD:
						value = CVesselMomentAttr.mShearWPositiveFlood;
						break;
					case AttrShip.IDAD_SHEAR_WAVE_NEG_FLOOD:
						value = CVesselMomentAttr.mShearWNegativeFlood;
						break;
					case AttrShip.IDAD_SHIP_SW_TORSION:
						value = CVesselMomentAttr.mSW_Torsion;
						break;
					case AttrShip.IDAD_SHIP_WAVE_FAT_FULLOAD:
						value = CVesselMomentAttr.mWave_FAT_FullLoad;
						break;
					case AttrShip.IDAD_SHIP_WAVE_FAT_BALLAST:
						value = CVesselMomentAttr.mWave_FAT_Ballast;
						break;
					case AttrShip.IDAD_SHIP_WAVE_FAT_HBALLAST:
						value = CVesselMomentAttr.mWave_FAT_HBallast;
						break;
					case AttrShip.IDAD_SHIP_WAVE_FAT_ALTERNATE:
						value = CVesselMomentAttr.mWave_FAT_Alternate;
						break;
					case AttrShip.IDAD_SHIP_WAVE_FAT_HOMO:
						value = CVesselMomentAttr.mWave_FAT_Homo;
						break;
					case AttrShip.IDAD_SHIP_WAVE_FAT_HORIZONTAL:
						value = CVesselMomentAttr.mWave_FAT_Horizontal;
						break;
					case AttrShip.IDAD_SHIP_WAVE_FAT_TORSION:
						value = CVesselMomentAttr.mWave_FAT_Torsion;
						break;
					case AttrShip.IDAD_SHIP_WAVE_FAT_SAG:
						value = CVesselMomentAttr.mWave_FAT_SAG;
						break;
					case AttrShip.IDAD_SHIP_WAVE_FAT_HOG:
						value = CVesselMomentAttr.mWave_FAT_HOG;
						break;
					case AttrShip.IDAD_SHIP_WAVE_HARBOUR_SAG:
						value = CVesselMomentAttr.mWave_Harbour_SAG;
						break;
					case AttrShip.IDAD_SHIP_WAVE_HARBOUR_HOG:
						value = CVesselMomentAttr.mWave_Harbour_HOG;
						break;
					case AttrShip.IDAD_SHIP_WAVE_FLOOD_SAG:
						value = CVesselMomentAttr.mWave_Flood_SAG;
						break;
					case AttrShip.IDAD_SHIP_WAVE_FLOOD_HOG:
						value = CVesselMomentAttr.mWave_Flood_HOG;
						break;
					case AttrShip.IDAD_SHIP_WAVE_TORSION:
						value = CVesselMomentAttr.mWave_Torsion;
						break;
					case AttrShip.IDAD_SHIP_TNBA:
						value = CVesselShipDataAttr.mTnba;
						break;
					case AttrShip.IDAD_SHIP_TNBF:
						value = CVesselShipDataAttr.mTnbf;
						break;
					case AttrShip.IDAS_SHIP_SECTSCA_LOADCONDID:
						// This string id falls through with value 0.0 and no dynamic lookup; it
						// must be read with GetString.
						Trace.Assert(false,
							"CsisShipData.GetString failed. " +
							"Attribute IDAD_SHIP_SECTSCA_LOADCONDID [" + attributeId.ToString() + "] is actually not a double value. Use GetString.");
						break;
					default:
						object val = csisShipDataDSF.GetDynamicAttribute(_ds, VesselId, attributeId);
						if(val != null)
						{
							value = Convert.ToDouble(val);
						}
						else
						{
							Trace.Assert(false,
							    "CsisShipData.GetDouble failed. Unknown attribute [" + attributeId.ToString() + "].");
						}						
						break;
				}
			}
			catch (StrongTypingException)
			{}
			return value;
		} // GetDouble

		/// <summary>
		/// Set the double value of model data attribute <paramref name="attributeId"/>
		/// to <paramref name="value"/>.
		/// </summary>
		/// <param name="attributeId">
		/// Model data attribute ID.
		/// </param>
		/// <param name="value">
		/// The data value to be set model data attribute <paramref name="attributeId"/> to.
		/// </param>
		/// <returns>
		/// The value <c>0</c> if set <paramref name="attributeId"/> was successful, and 
		/// a value larger than <c>0</c> if non-valid request are given.
		/// </returns>
		/// <seealso cref="AttrShip"/>
		public int SetDouble(AttrShip attributeId, double value)
		{
			int returnValue = 0;

			switch (attributeId)
			{
				case AttrShip.IDAD_SHIP_LBP:
					CVesselPrincipleDataAttr.mLpp = value;
					break;
				case AttrShip.IDAD_SHIP_L:
					CVesselPrincipleDataAttr.mLrule = value;
					break;
				case AttrShip.IDAD_SHIP_B:
					CVesselPrincipleDataAttr.mB = value;
					break;
				case AttrShip.IDAD_SHIP_BWL:
					CVesselPrincipleDataAttr.mBwl = value;
					break;
				case AttrShip.IDAD_SHIP_BWL2:
					CVesselPrincipleDataAttr.mBwl2 = value;
					break;
				case AttrShip.IDAD_SHIP_BUW:
					CVesselPrincipleDataAttr.mBUW = value;
					break;
				case AttrShip.IDAD_SHIP_LCG:
					CVesselPrincipleDataAttr.mLCG = value;
					break;
				case AttrShip.IDAD_SHIP_D:
					CVesselPrincipleDataAttr.mD = value;
					break;
				case AttrShip.IDAD_SHIP_T:
					CVesselPrincipleDataAttr.mT = value;
					break;
				case AttrShip.IDAD_SHIP_CB:
					CVesselPrincipleDataAttr.mCb = value;
					break;
				case AttrShip.IDAD_SHIP_CBHSLC:
					CVesselPrincipleDataAttr.mCbHSLC = value;
					break;
				case AttrShip.IDAD_SHIP_CWP:
					CVesselPrincipleDataAttr.mCwp = value;
					break;
				case AttrShip.IDAD_SHIP_V:
					CVesselShipDataAttr.mV = value;
					break;
				case AttrShip.IDAD_SHIP_TMA:
					CVesselShipDataAttr.mTma = value;
					break;
				case AttrShip.IDAD_SHIP_TMF:
					CVesselShipDataAttr.mTmf = value;
					break;
				case AttrShip.IDAD_SHIP_THBA:
					CVesselShipDataAttr.mThba = value;
					break;
				case AttrShip.IDAD_SHIP_THBF:
					CVesselShipDataAttr.mThbf = value;
					break;
				case AttrShip.IDAD_SHIP_TR:
					CVesselShipDataAttr.mTr = value;
					break;
				case AttrShip.IDAD_SHIP_GM:
					CVesselShipDataAttr.mGm = value;
					break;
				case AttrShip.IDAD_SHIP_DECKS:
					// Decks are stored as int, so the value is truncated toward zero: 2.9 becomes
					// 2, -1.5 becomes -1.
					CVesselShipDataAttr.mDecks = (int)value;
					break;
				case AttrShip.IDAD_SHIP_RODC:
					CVesselShipDataAttr.mRoDC = value;
					break;
				case AttrShip.IDAD_SHIP_TD:
					CVesselShipDataAttr.mTd = value;
					break;
				case AttrShip.IDAD_SHIP_RO:
					CVesselClassNotationsAttr.mRuleRegisterNotRO = value;
					break;
				case AttrShip.IDAD_SHIP_GRAB_WEIGHT:
					CVesselClassNotationsAttr.mGrabWeight = value;
					break;
				case AttrShip.IDAD_SHIP_E:
					CVesselMaterialAttr.mE = value;
					break;
				case AttrShip.IDAD_SHIP_SIGMAF_DECK:
					CVesselMaterialAttr.mSigmaFDeck = value;
					break;
				case AttrShip.IDAD_SHIP_SIGMAF_BOTT:
					CVesselMaterialAttr.mSigmaFBott = value;
					break;
				case AttrShip.IDAD_SHIP_SIGMAF_MID:
					CVesselMaterialAttr.mSigmaFMid = value;
					break;
				case AttrShip.IDAD_SHIP_UTFACT_SWSAG:
					CVesselMomentAttr.mUtfactSWSag = value;
					break;
				case AttrShip.IDAD_SHIP_UTFACT_SWHOG:
					CVesselMomentAttr.mUtfactSWHog = value;
					break;
				case AttrShip.IDAD_SHIP_SWSAG:
					CVesselMomentAttr.mSWSag = value;
					break;
				case AttrShip.IDAD_SHIP_SWHOG:
					CVesselMomentAttr.mSWHog = value;
					break;
				case AttrShip.IDAD_SHIP_WMSAG:
					CVesselMomentAttr.mWMSag = value;
					break;
				case AttrShip.IDAD_SHIP_WMHOG:
					CVesselMomentAttr.mWMHog = value;
					break;
				case AttrShip.IDAD_SHIP_DECK_AREA:
					CVesselFlareAttr.mDeckArea = value;
					break;
				case AttrShip.IDAD_SHIP_WL_AREA:
					CVesselFlareAttr.mWLArea = value;
					break;
				case AttrShip.IDAD_SHIP_ZDECKFP:
					CVesselFlareAttr.mZDeckFP = value;
					break;
				case AttrShip.IDAD_SHIP_CAF:
					CVesselFlareAttr.mCaf = value;
					break;
				case AttrShip.IDAD_SHIP_HS_STEEL_BOTTOM:
					CVesselMaterialAttr.mHSSteelBottom = value;
					break;
				case AttrShip.IDAD_SHIP_HS_STEEL_DECK:
					CVesselMaterialAttr.mHSSteelDeck = value;
					break;
				case AttrShip.IDAD_SHIP_HORIZONTAL_WAVE:
					CVesselMomentAttr.mHorizontalWave = value;
					break;
				case AttrShip.IDAD_SHIP_TORSIONAL_BIMOMENT_WAVE:
					CVesselMomentAttr.mTorsionalBimomentWave = value;
					break;
				case AttrShip.IDAD_SHIP_TORSIONAL_BIMOMENT_STILL_WATER:
					CVesselMomentAttr.mTorsionalBimomentSW = value;
					break;
				case AttrShip.IDAD_SHIP_ROMAX:
					CVesselClassNotationsAttr.mMaxCargoDensity = value;
					break;
				// Only some HSLC fields are settable here; mCbHSLC is set via
				// CVesselPrincipleDataAttr above and the rest go to the default branch.
				case AttrShip.IDAD_SHIP_DISPLACEMENTHSLC:
					CVesselHSLCAttr.mDisplacementHSLC = value;
					break;
				case AttrShip.IDAD_SHIP_ACG:
					CVesselHSLCAttr.mAcg = value;
					break;
				case AttrShip.IDAD_SHIP_BCG:
					CVesselHSLCAttr.mBcg = value;
					break;
				case AttrShip.IDAD_SHIP_BSFWD:
					CVesselHSLCAttr.mBsfwd = value;
					break;
				case AttrShip.IDAD_SHIP_BSAFT:
					CVesselHSLCAttr.mBsaft = value;
					break;
				case AttrShip.IDAD_SHIP_BSMID:
					CVesselHSLCAttr.mBsmid = value;
					break;
				case AttrShip.IDAD_SHIP_EW:
					CVesselHSLCAttr.mEw = value;
					break;
				case AttrShip.IDAD_SHIP_ZWET:
					CVesselHSLCAttr.mZWet = value;
					break;
				case AttrShip.IDAD_SHIP_BDIST:
					CVesselHSLCAttr.mBdist = value;
					break;
				case AttrShip.IDAD_SHIP_ZNEUTRAL:
					CVesselHSLCAttr.mZNeutral = value;
					break;
				case AttrShip.IDAD_SHIP_BTN:
					CVesselHSLCAttr.mBtn = value;
					break;
				case AttrShip.IDAD_SHIP_FY:
					CVesselHSLCAttr.mFy = value;
					break;
				case AttrShip.IDAD_SHIP_LLL:
					CVesselPrincipleDataAttr.mLll = value;
					break;
				case AttrShip.IDAD_SHIP_FWD_X_OF_LLL:
					CVesselPrincipleDataAttr.mFwdXofLll = value;
					break;
				case AttrShip.IDAD_SHIP_SWHOG_HARBOUR:
					CVesselMomentAttr.mSWHogHarbour = value;
					break;
				case AttrShip.IDAD_SHIP_SWSAG_HARBOUR:
					CVesselMomentAttr.mSWSagHarbour = value;
					break;
				case AttrShip.IDAD_SHIP_FAT_DESIGNLIFE:
					CVesselShipDataAttr.mFatDesignlife = value;
					break;
				case AttrShip.IDAD_SHIP_FAT_FE:
					CVesselShipDataAttr.mFatFE = value;
					break;
				case AttrShip.IDAD_SHIP_SWFAT_FULLOAD:
					CVesselMomentAttr.mSWFatFullLoad = value;
					break;
				case AttrShip.IDAD_SHIP_SWFAT_BALLAST:
					CVesselMomentAttr.mSWFatBallast = value;
					break;
				case AttrShip.IDAD_SHIP_SWFAT_HBALLAST:
					CVesselMomentAttr.mSWFatHBallast = value;
					break;
				case AttrShip.IDAD_SHIP_SWFAT_ALTERNATE:
					CVesselMomentAttr.mSWFatAlternate = value;
					break;
				case AttrShip.IDAD_SHIP_SWFAT_HOMO:
					CVesselMomentAttr.mSWFatHomogenous = value;
					break;
				case AttrShip.IDAD_SHIP_SW_FLOOD_SAG:
					CVesselMomentAttr.mSWFloodSag = value;
					break;
				case AttrShip.IDAD_SHIP_SW_FLOOD_HOG:
					CVesselMomentAttr.mSWFloodHog = value;
					break;
				case AttrShip.IDAD_SHEAR_STILLWATER_POS_HARBOUR:
					CVesselMomentAttr.mShearSWPositiveHarbour = value;
					break;
				case AttrShip.IDAD_SHEAR_STILLWATER_NEG_HARBOUR:
					CVesselMomentAttr.mShearSWNegativeHarbour = value;
					break;
				case AttrShip.IDAD_SHEAR_WAVE_POS_HARBOUR:
					CVesselMomentAttr.mShearWPositiveHarbour = value;
					break;
				case AttrShip.IDAD_SHEAR_WAVE_NEG_HARBOUR:
					CVesselMomentAttr.mShearWNegativeHarbour = value;
					break;
				case AttrShip.IDAD_SHEAR_STILLWATER_POS:
					CVesselMomentAttr.mShearSWPositive = value;
					break;
				case AttrShip.IDAD_SHEAR_STILLWATER_NEG:
					CVesselMomentAttr.mShearSWNegative = value;
					break;
				case AttrShip.IDAD_SHEAR_WAVE_POS:
					CVesselMomentAttr.mShearWPositive = value;
					break;
				case AttrShip.IDAD_SHEAR_WAVE_NEG:
					CVesselMomentAttr.mShearWNegative = value;
					break;
				case AttrShip.IDAD_SHEAR_STILLWATER_POS_FLOOD:
					CVesselMomentAttr.mShearSWPositiveFlood = value;
					break;
				case AttrShip.IDAD_SHEAR_STILLWATER_NEG_FLOOD:
					CVesselMomentAttr.mShearSWNegativeFlood = value;
					break;
				case AttrShip.IDAD_SHEAR_WAVE_POS_FLOOD:
					CVesselMomentAttr.mShearWPositiveFlood = value;
					break;
				case AttrShip.IDAD_SHEAR_WAVE_NEG_FLOOD:
					CVesselMomentAttr.mShearWNegativeFlood = value;
					break;
				case AttrShip.IDAD_SHIP_SW_TORSION:
					CVesselMomentAttr.mSW_Torsion = value;
					break;
				case AttrShip.IDAD_SHIP_WAVE_FAT_FULLOAD:
					CVesselMomentAttr.mWave_FAT_FullLoad = value;
					break;
				case AttrShip.IDAD_SHIP_WAVE_FAT_BALLAST:
					CVesselMomentAttr.mWave_FAT_Ballast = value;
					break;
				case AttrShip.IDAD_SHIP_WAVE_FAT_HBALLAST:
					CVesselMomentAttr.mWave_FAT_HBallast = value;
					break;
				case AttrShip.IDAD_SHIP_WAVE_FAT_ALTERNATE:
					CVesselMomentAttr.mWave_FAT_Alternate = value;
					break;
				case AttrShip.IDAD_SHIP_WAVE_FAT_HOMO:
					CVesselMomentAttr.mWave_FAT_Homo = value;
					break;
				case AttrShip.IDAD_SHIP_WAVE_FAT_HORIZONTAL:
					CVesselMomentAttr.mWave_FAT_Horizontal = value;
					break;
				case AttrShip.IDAD_SHIP_WAVE_FAT_TORSION:
					CVesselMomentAttr.mWave_FAT_Torsion = value;
					break;
				case AttrShip.IDAD_SHIP_WAVE_FAT_SAG:
					CVesselMomentAttr.mWave_FAT_SAG = value;
					break;
				case AttrShip.IDAD_SHIP_WAVE_FAT_HOG:
					CVesselMomentAttr.mWave_FAT_HOG = value;
					break;
				case AttrShip.IDAD_SHIP_WAVE_HARBOUR_SAG:
					CVesselMomentAttr.mWave_Harbour_SAG = value;
					break;
				case AttrShip.IDAD_SHIP_WAVE_HARBOUR_HOG:
					CVesselMomentAttr.mWave_Harbour_HOG = value;
					break;
				case AttrShip.IDAD_SHIP_WAVE_FLOOD_SAG:
					CVesselMomentAttr.mWave_Flood_SAG = value;
					break;
				case AttrShip.IDAD_SHIP_WAVE_FLOOD_HOG:
					CVesselMomentAttr.mWave_Flood_HOG = value;
					break;
				case AttrShip.IDAD_SHIP_WAVE_TORSION:
					CVesselMomentAttr.mWave_Torsion = value;
					break;
				case AttrShip.IDAD_SHIP_TNBA:
					CVesselShipDataAttr.mTnba = value;
					break;
				case AttrShip.IDAD_SHIP_TNBF:
					CVesselShipDataAttr.mTnbf = value;
					break;
				// This id asserts but still returns 0, so callers see success although nothing was
				// stored.
				case AttrShip.IDAS_SHIP_SECTSCA_LOADCONDID:
					Trace.Assert(false,
						"CsisShipData.SetString failed. " +
						"Attribute IDAD_SHIP_SECTSCA_LOADCONDID [" + attributeId.ToString() + "] is actually not a double value. Use SetString.");
					break;
				default:
					Trace.Assert(false,
						"CsisShipData.SetDouble failed. Unknown attribute [" + attributeId.ToString() + "]. ");
					returnValue = 1;
					break;
			}
			return returnValue;
		} // SetDouble

		/// <summary>
		/// Get the int value of model data attribute <paramref name="attributeId"/>.
		/// </summary>
		/// <param name="attributeId">Model data attribute ID.</param>
		/// <returns>
		/// The data value of model data attribute <paramref name="attributeId"/>.
		/// </returns>
		/// <seealso cref="AttrShip"/>
		public int GetLong(AttrShip attributeId)
		{
			int value = 0;

			try
			{
				switch (attributeId)
				{
					case AttrShip.IDAL_SHIP_RULE_CLASS_CODE:
						value = CVesselPrincipleDataAttr.mRuleClassCode;
						break;
					case AttrShip.IDAL_SHIP_TANKER:
						value = CVesselClassNotationsAttr.mTanker;
						break;
					case AttrShip.IDAL_SHIP_BULKCARRIER:
						value = CVesselClassNotationsAttr.mBulkCarrier;
						break;
					case AttrShip.IDAL_SHIP_ICECODE:
						value = CVesselClassNotationsAttr.mIceCode;
						break;
					case AttrShip.IDAL_SHIP_ES:
						value = CVesselClassNotationsAttr.mES;
						break;
					case AttrShip.IDAL_SHIP_SERVICE_CODE:
						value = CVesselClassNotationsAttr.mServiceCode;
						break;
					case AttrShip.IDAL_SHIP_ICMBT:
						value = CVesselClassNotationsAttr.mIcmBT;
						break;
					case AttrShip.IDAL_SHIP_ICMCT:
						value = CVesselClassNotationsAttr.mIcmCT;
						break;
					case AttrShip.IDAL_SHIP_ICMCH:
						value = CVesselClassNotationsAttr.mIcmCH;
						break;
					case AttrShip.IDAL_SHIP_RULE_EDITION:
						value = CVesselPrincipleDataAttr.mRuleEdition;
						break;
					case AttrShip.IDAL_SHIP_HSLC:
						value = CVesselClassNotationsAttr.mHSLC;
						break;
					case AttrShip.IDAL_SHIP_HSLC_TYPE:
						value = CVesselHSLCAttr.mHSLCType;
						break;
					case AttrShip.IDAL_SHIP_HSLC_SERVICE_CODE:
						value = CVesselClassNotationsAttr.mHSLCServiceCode;
						break;
					case AttrShip.IDAL_SHIP_HSLC_SHIP_TYPE:
						value = CVesselClassNotationsAttr.mHSLCShipType;
						break;
					case AttrShip.IDAL_SHIP_HSLC_HULL_TYPE:
						value = CVesselClassNotationsAttr.mHSLCHullType;
						break;
					case AttrShip.IDAL_SHIP_FREEBOARD:
						value = CVesselShipDataAttr.mBFreeboard;
						break;
					case AttrShip.IDAL_SHIP_RULE_CATEGORY:
						value = CVesselClassNotationsAttr.mRuleCategory;
						break;
					case AttrShip.IDAL_SHIP_IBGRAB:
						value = CVesselClassNotationsAttr.mGrabLoadingIBx;
						break;
					// IDAL_SHIP_RULE_APPLIED has no column and is always read as a dynamic
					// attribute.
					case AttrShip.IDAL_SHIP_RULE_APPLIED:
					default:
						Object val = csisShipDataDSF.GetDynamicAttribute(_ds, VesselId, attributeId);
						if (val != null)
						{
							// Convert.ToInt32 rounds a double value to the nearest even integer at
							// .5, for example 2.5 gives 2 and 3.5 gives 4.
							value = Convert.ToInt32(val);
						}
						else
						{
							Trace.Assert(false,
								"CsisShipData.GetLong failed. Unknown attribute [" + attributeId.ToString() + "].");
						}								
						break;
				}
			}
			catch (StrongTypingException)
			{}
			return value;
		} // GetLong

		/// <summary>
		/// <para>
		/// Set the int value of model data attribute <paramref name="attributeId"/>
		/// to <paramref name="value"/>.
		/// </para>
		/// <para>
		/// If there are more than on rows in the table corresponding to
		/// the requested VesselId, the method <c>SetFirst</c> will be used.
		/// </para>
		/// </summary>
		/// <param name="attributeId">
		/// Model data attribute ID.
		/// </param>
		/// <param name="value">
		/// The data value to be set model data attribute <paramref name="attributeId"/> to.
		/// </param>
		/// <returns>
		/// The value <c>0</c> if set <paramref name="attributeId"/> was successful, and 
		/// a value larger than <c>0</c> if non-valid request are given.
		/// </returns>
		/// <seealso cref="AttrShip"/>
		public int SetLong(AttrShip attributeId, int value)
		{
			// The assert only checks null; an empty id passes it.
			Trace.Assert(VesselId != null, "CsisShipData.SetLong: Vessel ID not defined.");
			int returnValue = 0;

			switch (attributeId)
			{
				case AttrShip.IDAL_SHIP_RULE_CLASS_CODE:
					CVesselPrincipleDataAttr.mRuleClassCode = value;
					break;
				case AttrShip.IDAL_SHIP_TANKER:
					CVesselClassNotationsAttr.mTanker = value;
					break;
				case AttrShip.IDAL_SHIP_BULKCARRIER:
					CVesselClassNotationsAttr.mBulkCarrier = value;
					break;
				case AttrShip.IDAL_SHIP_ICECODE:
					CVesselClassNotationsAttr.mIceCode = value;
					break;
				case AttrShip.IDAL_SHIP_ES:
					CVesselClassNotationsAttr.mES = value;
					break;
				case AttrShip.IDAL_SHIP_SERVICE_CODE:
					CVesselClassNotationsAttr.mServiceCode = value;
					break;
				// IDAL_SHIP_HSLC and IDAL_SHIP_HSLC_TYPE can be read but not set; they fall to the
				// default branch and return 1.
				case AttrShip.IDAL_SHIP_HSLC_SERVICE_CODE:
					CVesselClassNotationsAttr.mHSLCServiceCode = value;
					break;
				case AttrShip.IDAL_SHIP_HSLC_SHIP_TYPE:
					CVesselClassNotationsAttr.mHSLCShipType = value;
					break;
				case AttrShip.IDAL_SHIP_HSLC_HULL_TYPE:
					CVesselClassNotationsAttr.mHSLCHullType = value;
					break;
				case AttrShip.IDAL_SHIP_ICMBT:
					CVesselClassNotationsAttr.mIcmBT = value;
					break;
				case AttrShip.IDAL_SHIP_ICMCT:
					CVesselClassNotationsAttr.mIcmCT = value;
					break;
				case AttrShip.IDAL_SHIP_ICMCH:
					CVesselClassNotationsAttr.mIcmCH = value;
					break;
				case AttrShip.IDAL_SHIP_RULE_EDITION:
					CVesselPrincipleDataAttr.mRuleEdition = value;
					break;
				case AttrShip.IDAL_SHIP_FREEBOARD:
					CVesselShipDataAttr.mBFreeboard = value;
					break;
				case AttrShip.IDAL_SHIP_RULE_CATEGORY:
					CVesselClassNotationsAttr.mRuleCategory = value;
					break;
				case AttrShip.IDAL_SHIP_IBGRAB:
					CVesselClassNotationsAttr.mGrabLoadingIBx = value;
					break;
				// RULE_APPLIED is read-only here: it is read dynamically but setting it returns 1.
				case AttrShip.IDAL_SHIP_RULE_APPLIED:
				default:
					Trace.Assert(false,
						"CsisShipData.SetLong failed. Unknown attribute [" + attributeId.ToString() + "]. ");
					returnValue = 1;
					break;
			}
			return returnValue;
		} // SetLong

		/// <summary>
		/// <para>
		/// Get the string value of model data attribute <paramref name="attributeId"/>.
		/// </para>
		/// <para>
		/// If there are more than one rows in the table corresponding to
		/// the requested VesselId, the method <c>GetFirst</c> will be used.
		/// </para>
		/// </summary>
		/// <param name="attributeId">Model data attribute ID.</param>
		/// <returns>
		/// The data value of model data attribute <paramref name="attributeId"/> on string format.
		/// </returns>
		/// <seealso cref="AttrShip"/>
		public string GetString(AttrShip attributeId)
		{
			string value= "";

			try
			{
				switch (attributeId)
				{
					case AttrShip.IDAS_SHIP_ID_NO:
						// A null typed string column throws StrongTypingException, so the empty
						// default string is returned instead.
						value = CVessel.mShipID;
						break;
					case AttrShip.IDAS_SHIP_ID_TEXT:
						value = CVessel.mName;
						break;
					case AttrShip.IDAS_SHIP_COMMENT:
						value = CVessel.mComment;
						break;
					case AttrShip.IDAS_SHIP_SIGNATURE:
						value = CVessel.mSignature;
						break;
					case AttrShip.IDAS_SHIP_DATE:
						value = CVessel.mDate;
						break;
					case AttrShip.IDAS_SHIP_RULE_CLASS_TEXT:
						value = CVesselPrincipleDataAttr.mRuleClassText;
						break;
					case AttrShip.IDAS_SHIP_AFTPEAKBHD:
						value = CVesselEndBhdAttr.mAftPeakBhd;
						break;
					case AttrShip.IDAS_SHIP_FOREPEAKBHD:
						value = CVesselEndBhdAttr.mForePeakBhd;
						break;
					case AttrShip.IDAS_SHIP_ENGINEFWDEND:
						value = CVesselEndBhdAttr.mEngineFwdEnd;
						break;
					case AttrShip.IDAS_SHIP_FR_START_HS:
						value = CVesselMaterialAttr.mFrameStartHS;
						break;
					case AttrShip.IDAS_SHIP_FR_END_HS:
						value = CVesselMaterialAttr.mFrameEndHS;
						break;
					case AttrShip.IDAS_SHIP_EMPTYHOLDS:
						value = CVesselClassNotationsAttr.mEmptyHolds;
						break;
					case AttrShip.IDAS_SHIP_WATERBALLASTHOLDS_HARBOUR:
						value = CVesselClassNotationsAttr.mWaterBallastHoldsHarbour;
						break;
					case AttrShip.IDAS_SHIP_WATERBALLASTHOLDS_SEA:
						value = CVesselClassNotationsAttr.mWaterBallastHoldsSea;
						break;
					case AttrShip.IDAS_SHIP_CYLINDRICAL_CARGO_HOLD_AREA_AFT:
						value = CVesselClassNotationsAttr.mCylindricalCargoAreaAft;
						break;
					case AttrShip.IDAS_SHIP_CYLINDRICAL_CARGO_HOLD_AREA_FWD:
						value = CVesselClassNotationsAttr.mCylindricalCargoAreaFwd;
						break;
					// The rule edition id asserts and returns the empty string; it must be read
					// with GetLong.
					case AttrShip.IDAL_SHIP_RULE_EDITION:
						Trace.Assert(false,
							"CsisShipData.GetString failed. " +
							"Attribute IDAS_SHIP_RULE_EDITION [" + attributeId.ToString() + "] is actually not a string value. Use GetLong.");
						break;
					case AttrShip.IDAS_SHIP_SECTSCA_LOADCONDID:
					default:
						Object val = csisShipDataDSF.GetDynamicAttribute(_ds, VesselId, attributeId);
						if (val != null)
						{
							value = Convert.ToString(val);
						}
						else
						{
							Trace.Assert(false,
								"CsisShipData.GetString failed. Unknown attribute [" + attributeId.ToString() + "].");
						}								
						break;
				}
			}
			catch (StrongTypingException)
			{}
			return value;
		} // GetString

		/// <summary>
		/// <para>
		/// Set the model data attribute <paramref name="attributeId"/> to the
		/// string value <paramref name="value"/>.
		/// </para>
		/// <para>
		/// If there are more than one rows in the table corresponding to
		/// the requested VesselId, the method <c>SetFirst</c> will be used.
		/// </para>
		/// </summary>
		/// <param name="attributeId">
		/// Model data attribute ID.
		/// </param>
		/// <param name="value">
		/// The data value to be set model data attribute <paramref name="attributeId"/> to.
		/// </param>
		/// <returns>
		/// The value <c>0</c> if set <paramref name="attributeId"/> was successful, and 
		/// a value larger than <c>0</c> if non-valid request are given.
		/// </returns>
		/// <seealso cref="AttrShip"/>
		public int SetString(AttrShip attributeId, string value)
		{
			int returnValue = 0;

			switch (attributeId)
			{
				case AttrShip.IDAS_SHIP_ID_NO:
					// Changing the vessel row id does not change VesselId or any other table's
					// mShipID, so lookups with several rows may no longer find this row.
					CVessel.mShipID = value;
					break;
				case AttrShip.IDAS_SHIP_ID_TEXT:
					CVessel.mName = value;
					break;
				case AttrShip.IDAS_SHIP_COMMENT:
					CVessel.mComment = value;
					break;
				case AttrShip.IDAS_SHIP_SIGNATURE:
					CVessel.mSignature = value;
					break;
				case AttrShip.IDAS_SHIP_DATE:
					CVessel.mDate = value;
					break;
				case AttrShip.IDAS_SHIP_RULE_CLASS_TEXT:
					CVesselPrincipleDataAttr.mRuleClassText = value;
					break;
				case AttrShip.IDAS_SHIP_AFTPEAKBHD:
					CVesselEndBhdAttr.mAftPeakBhd = value;
					break;
				case AttrShip.IDAS_SHIP_FOREPEAKBHD:
					CVesselEndBhdAttr.mForePeakBhd = value;
					break;
				case AttrShip.IDAS_SHIP_ENGINEFWDEND:
					CVesselEndBhdAttr.mEngineFwdEnd = value;
					break;
				case AttrShip.IDAS_SHIP_FR_START_HS:
					CVesselMaterialAttr.mFrameStartHS = value;
					break;
				case AttrShip.IDAS_SHIP_FR_END_HS:
					CVesselMaterialAttr.mFrameEndHS = value;
					break;
				case AttrShip.IDAS_SHIP_EMPTYHOLDS:
					CVesselClassNotationsAttr.mEmptyHolds = value;
					break;
				case AttrShip.IDAS_SHIP_WATERBALLASTHOLDS_HARBOUR:
					CVesselClassNotationsAttr.mWaterBallastHoldsHarbour = value;
					break;
				case AttrShip.IDAS_SHIP_WATERBALLASTHOLDS_SEA:
					CVesselClassNotationsAttr.mWaterBallastHoldsSea = value;
					break;
				case AttrShip.IDAS_SHIP_CYLINDRICAL_CARGO_HOLD_AREA_AFT:
					CVesselClassNotationsAttr.mCylindricalCargoAreaAft = value;
					break;
				case AttrShip.IDAS_SHIP_CYLINDRICAL_CARGO_HOLD_AREA_FWD:
					CVesselClassNotationsAttr.mCylindricalCargoAreaFwd = value;
					break;
				// This id asserts but returns 0, so callers see success although nothing was
				// stored.
				case AttrShip.IDAL_SHIP_RULE_EDITION:
					Trace.Assert(false,
						"CsisShipData.SetString failed. " +
						"Attribute IDAS_SHIP_RULE_EDITION [" + attributeId.ToString() + "] is actually not a string value. Use GetLong.");
					break;
				// This id has no column and is stored as a dynamic attribute; both a false return
				// and an exception give 1.
				case AttrShip.IDAS_SHIP_SECTSCA_LOADCONDID:
					try
					{
						if(!csisShipDataDSF.SetDynamicAttribute(_ds, VesselId, attributeId, value))
						{
							Trace.Assert(false,
								"CsisShipData.SetString as dynamic attribute failed. [" + attributeId.ToString() + "].");
							returnValue = 1;
						}
					}
					catch
					{
						Trace.Assert(false,
							"CsisShipData.SetString failed. Failed to set attribute [" + attributeId.ToString() + "] as dynamic attribute.");
						returnValue = 1;
					}					
					break;
				default:
					Trace.Assert(false,
						"CsisShipData.SetString failed. Unknown attribute [" + attributeId.ToString() + "]. ");
					returnValue = 1;
					break;
			}
			return returnValue;
		} // SetString
		#endregion
		public DeepestEqWLDamage DeepestEqWLDamageProvider { get; private set; }
        public IDeepestEquilibriumWaterlineDataProvider DeepestEqWLDamageData
        {
            set
            {
                // Each set creates a new provider, so a reference to the old one keeps the old
                // data source.
                DeepestEqWLDamageProvider = new DeepestEqWLDamage { DataProvider = value };
            }
        }

    } // CsisShipData
} // GALDALOR.Nauticus.Hull.CsisModel
