/*
 * Maps compartment load types between three forms: a position index from 0 to 21, the
 * CompLoadTypeEnum value and a short display label. TypeFromIndex and IndexFromType are two switch
 * tables that mirror each other, so a change to one must be made in the other too; any value
 * outside them is cast straight through. ShortText labels a type, and its int overload goes
 * through TypeFromIndex first. Each DataSource property passes a fixed, ordered subset of types to
 * GetDataSource, which pairs each type's integer with its label in a new ArrayList built on every
 * get, with no cached state.
 */
using System.ComponentModel.Design;
using System.Collections;
using System.Linq;

namespace GALDALOR.Nauticus.Hull.CsisModel
{
	/// <summary>
	/// Holds no instance fields; every member other than the constructor is static, so callers use
	/// the type name directly.
	/// </summary>
	public class CompLoadType
	{
		/// <summary>
		/// Has an empty body; an instance carries no state and adds nothing over the static
		/// members.
		/// </summary>
		public CompLoadType()
		{
		}

		/// <summary>
		/// Number of entries
		/// </summary>
		public static int Count
		{
			// Matches the 22 explicit cases, 0 through 21, in TypeFromIndex and IndexFromType.
			// Members that ShortText labels but those tables skip, such as FuelGas, LflFuel,
			// Vehicle or the BCLIQ values, are not counted here. Callers looping from 0 to Count -
			// 1 therefore only ever see the tabled types.
			get { return 22; }
		}

		/// <summary>
		/// Utility method to convert from int to type
		/// Inputs: O-P format
		/// </summary> 
		static public CompLoadTypeEnum TypeFromIndex (int iIndex) 
		{
			// Every branch of the switch below assigns type, default included, so this starting
			// value only satisfies definite assignment and is never what decides the result.
			CompLoadTypeEnum type = CompLoadTypeEnum.Undefined;

			// Turns a position into its enum member. For example, 5 gives Bulk and 21 gives
			// MinimumWB, and IndexFromType(Bulk) gives 5 back. This pairing must stay identical to
			// IndexFromType, or a saved index will reload as a different load type.
			switch (iIndex)
			{
				case 0: type = CompLoadTypeEnum.Undefined; break;
				case 1: type = CompLoadTypeEnum.WB; break;
				case 2: type = CompLoadTypeEnum.Oil; break;
				case 3: type = CompLoadTypeEnum.Liquid; break;
				case 4: type = CompLoadTypeEnum.HeavyLiquid; break;
				case 5: type = CompLoadTypeEnum.Bulk; break;
				case 6: type = CompLoadTypeEnum.Ore; break;
				case 7: type = CompLoadTypeEnum.HeavyBulk; break;
				case 8: type = CompLoadTypeEnum.HeavyBulkHoldsEmpty; break;
				case 9: type = CompLoadTypeEnum.EmptyHold; break;
				case 10: type = CompLoadTypeEnum.FuelOil; break;
				case 11: type = CompLoadTypeEnum.HeavyFuelOil; break;
				case 12: type = CompLoadTypeEnum.FreshWater; break;
				case 13: type = CompLoadTypeEnum.LubeOil; break;
				case 14: type = CompLoadTypeEnum.ContainerLoad; break;
				case 15: type = CompLoadTypeEnum.HCAdjacent; break;
				case 16: type = CompLoadTypeEnum.FilledBulkHold; break;
				case 17: type = CompLoadTypeEnum.GenCargo; break;
				case 18: type = CompLoadTypeEnum.SteelCoil; break;
				case 19: type = CompLoadTypeEnum.Flooded; break;
				case 20: type = CompLoadTypeEnum.Vapour; break;
				case 21: type = CompLoadTypeEnum.MinimumWB; break;
				// An index outside 0 to 21, negative ones included, is cast directly to the enum.
				// C# does not throw on such a cast, so the result may be a named member or a value
				// with no name, depending on the enum's own numbering.
				default: type = (CompLoadTypeEnum) iIndex; break;
			}
			return type;
		}

		/// <summary>
		/// Utility method to convert type to int
		/// Output: O-P format
		/// </summary>  
		static public int IndexFromType (CompLoadTypeEnum type) 
		{
			// The starting 0 is overwritten on every path, since the default branch also assigns.
			int iIndex = 0;

			// Reverse of TypeFromIndex, case for case: Undefined gives 0, WB gives 1, and so on up
			// to MinimumWB giving 21.
			switch (type)
			{
				case CompLoadTypeEnum.Undefined: 
					iIndex = 0; 
					break;
				case CompLoadTypeEnum.WB: 
					iIndex = 1; 
					break;
				case CompLoadTypeEnum.Oil: 
					iIndex = 2; 
					break;
				case CompLoadTypeEnum.Liquid: 
					iIndex = 3; 
					break;
				case CompLoadTypeEnum.HeavyLiquid: 
					iIndex = 4; 
					break;
				case CompLoadTypeEnum.Bulk: 
					iIndex = 5; 
					break;
				case CompLoadTypeEnum.Ore: 
					iIndex = 6; 
					break;
				case CompLoadTypeEnum.HeavyBulk: 
					iIndex = 7; 
					break;
				case CompLoadTypeEnum.HeavyBulkHoldsEmpty: 
					iIndex = 8; 
					break;
				case CompLoadTypeEnum.EmptyHold: 
					iIndex = 9; 
					break;
				case CompLoadTypeEnum.FuelOil: 
					iIndex = 10; 
					break;
				case CompLoadTypeEnum.HeavyFuelOil: 
					iIndex = 11; 
					break;
				case CompLoadTypeEnum.FreshWater: 
					iIndex = 12; 
					break;
				case CompLoadTypeEnum.LubeOil: 
					iIndex = 13; 
					break;
				case CompLoadTypeEnum.ContainerLoad: 
					iIndex = 14; 
					break;
				case CompLoadTypeEnum.HCAdjacent: 
					iIndex = 15; 
					break;
				case CompLoadTypeEnum.FilledBulkHold: 
					iIndex = 16; 
					break;
				case CompLoadTypeEnum.GenCargo: 
					iIndex = 17; 
					break;
				case CompLoadTypeEnum.SteelCoil: 
					iIndex = 18; 
					break;
				case CompLoadTypeEnum.Flooded: 
					iIndex = 19; 
					break;
				case CompLoadTypeEnum.Vapour: 
					iIndex = 20; 
					break;
				case CompLoadTypeEnum.MinimumWB: 
					iIndex = 21; 
					break;
				default: 
					// Types that have no case here return their own underlying integer. A round
					// trip through TypeFromIndex then relies on the plain cast in its default
					// branch.
					iIndex = (int) type; 
					break;
			}
			return iIndex;
		}

		/// <summary>
		/// Utility method returning short but descriptive text for each type
		/// </summary>
		static public string ShortText (CompLoadTypeEnum type)
		{
			// Acts as the fallback label: the switch has no default branch, so any type without a
			// case, including unnamed cast values, keeps this text.
			string text = "<Undefined>";
			switch (type)
			{
				case CompLoadTypeEnum.Undefined: 
					text = "<Undefined>"; 
					break;
				case CompLoadTypeEnum.WB: 
					text = "Water ballast"; 
					break;
				case CompLoadTypeEnum.Oil: 
					text = "Oil cargo"; 
					break;
				case CompLoadTypeEnum.Liquid: 
					text = "Liquid cargo"; 
					break;
				case CompLoadTypeEnum.HeavyLiquid: 
					text = "Heavy liquid"; 
					break;
				case CompLoadTypeEnum.Bulk: 
					text = "Bulk cargo"; 
					break;
				case CompLoadTypeEnum.Ore: 
					text = "Ore cargo"; 
					break;
				case CompLoadTypeEnum.HeavyBulk: 
					text = "Heavy bulk"; 
					break;
				case CompLoadTypeEnum.HeavyBulkHoldsEmpty: 
					text = "Hbulk, empty holds"; 
					break;
				// This member and its label appear only here; TypeFromIndex and IndexFromType have
				// no case for it, so its index is its plain integer value.
				case CompLoadTypeEnum.HeavyBulkAnyHoldsEmpty: 
					text = "Heavy bulk, empty holds"; 
					break;
				case CompLoadTypeEnum.EmptyHold: 
					text = "Empty hold"; 
					break;
				case CompLoadTypeEnum.HCAdjacent: 
					text = "HC Adjacent"; 
					break;
				case CompLoadTypeEnum.ContainerLoad: 
					text = "Containers"; 
					break;
				case CompLoadTypeEnum.FuelOil: 
					text = "Fuel oil"; 
					break;
				case CompLoadTypeEnum.HeavyFuelOil: 
					text = "Heavy fuel oil"; 
					break;
				case CompLoadTypeEnum.FreshWater: 
					text = "Fresh water"; 
					break;
				case CompLoadTypeEnum.LubeOil: 
					text = "Lube oil"; 
					break;
				case CompLoadTypeEnum.FilledBulkHold: 
					text = "Filled bulk hold"; 
					break;
				case CompLoadTypeEnum.GenCargo: 
					text = "General cargo"; 
					break;
				case CompLoadTypeEnum.SteelCoil: 
					text = "Steel coil"; 
					break;
				// Vehicle, Trailer, Sea and MinLoad are labelled here but are absent from both
				// index tables and from every list below.
				case CompLoadTypeEnum.Vehicle: 
					text = "Vehicle load"; 
					break;
				case CompLoadTypeEnum.Trailer: 
					text = "Road trailer"; 
					break;
				case CompLoadTypeEnum.Sea: 
					text = "Sea load"; 
					break;
				case CompLoadTypeEnum.MinLoad: 
					text = "Minimum"; 
					break;
				case CompLoadTypeEnum.Flooded: 
					text = "Flooded"; 
					break;
				case CompLoadTypeEnum.Vapour: 
					text = "Vapour pressure"; 
					break;
				case CompLoadTypeEnum.MinimumWB:
					text = "Minimum water ballast";
					break;
				// FuelGas and LflFuel are outside the index tables, yet they appear in the
				// gas-fuelled and LFL-fuelled lists below. Their entries there carry their cast
				// integer.
				case CompLoadTypeEnum.FuelGas:
					text = "Fuel gas";
					break;
				case CompLoadTypeEnum.LflFuel:
					text = "LFL Fuel";
					break;
				// The three BCLIQ members get labels here but belong to none of the lists in this
				// class.
				case CompLoadTypeEnum.BCLIQ2:
					text = "BCLIQ(Cat2)";
					break;
				case CompLoadTypeEnum.BCLIQ2_R:
					text = "BCLIQ(Cat2-R)";
					break;
				case CompLoadTypeEnum.BCLIQ1:
					text = "BCLIQ(Cat1)";
					break;
			}
			// Always returns a non-null string, because every path leaves text set to a literal.
			return text;
		}

		/// <summary>
		/// Utility method returning short but descriptive text for each index
		/// </summary>
		static public string ShortText (int iIndex)
		{
			// Chains the two lookups. For example, 3 becomes Liquid and then "Liquid cargo". An
			// index that maps to a member with no case here yields "<Undefined>".
			return ShortText (TypeFromIndex (iIndex));
		}

		/// <summary>
		/// Utility method returning as an ArrayList the enums values and descriptive text for a list of enums
		/// The numerical values will correspond to our internal O-P format
		/// </summary>

		private static ArrayList GetDataSource(params CompLoadTypeEnum[] entries)
		{
			// Keeps the order of the arguments and builds a new CompLoadTypeEntry for each one.
			// The number stored is the enum cast to int, not the result of IndexFromType. ToArray
			// copies the projection into a fixed array, which the ArrayList constructor then
			// copies again, so each call returns an independent list that a caller may change
			// freely.
			return new ArrayList(entries.Select(entry => new CompLoadTypeEntry((int)entry, ShortText(entry))).ToArray());
		}


		/// <summary>
		/// Utility method returning as an ArrayList the enums values and descriptive text for all types
		/// The numerical values will correspond to our internal O-P format
		/// </summary>
		static public ArrayList DataSource
		{
			get 
			{ 
				// Holds 17 entries: the tabled types 1 to 21 minus HeavyBulkHoldsEmpty, GenCargo,
				// Flooded, Vapour and MinimumWB, followed by Undefined. As in every list in this
				// class, Undefined comes last, so its "<Undefined>" label ends up at the bottom.
				return GetDataSource(
					CompLoadTypeEnum.WB,
					CompLoadTypeEnum.Oil,
					CompLoadTypeEnum.Liquid,
					CompLoadTypeEnum.HeavyLiquid,
					CompLoadTypeEnum.Bulk,
					CompLoadTypeEnum.Ore,
					CompLoadTypeEnum.HeavyBulk,
					CompLoadTypeEnum.EmptyHold,
					CompLoadTypeEnum.FuelOil,
					CompLoadTypeEnum.HeavyFuelOil,
					CompLoadTypeEnum.FreshWater,
					CompLoadTypeEnum.LubeOil,
					CompLoadTypeEnum.ContainerLoad,
					CompLoadTypeEnum.HCAdjacent,
					CompLoadTypeEnum.FilledBulkHold,
					CompLoadTypeEnum.SteelCoil,
					CompLoadTypeEnum.Undefined);
			}
		}

		/// <summary>
		/// Lists water ballast, bulk, heavy bulk, fuel oil, lube oil and fresh water.
		/// DataSourceCSRHBulk returns exactly the same entries in the same order, so a change to
		/// one needs a matching change to the other.
		/// </summary>
		static public ArrayList DataSourceCSRBulk
		{
			get
			{
				return GetDataSource(
					CompLoadTypeEnum.WB,
					CompLoadTypeEnum.Bulk,
					CompLoadTypeEnum.HeavyBulk,
					CompLoadTypeEnum.FuelOil,
					CompLoadTypeEnum.LubeOil,
					CompLoadTypeEnum.FreshWater,
					CompLoadTypeEnum.Undefined);
			}
		}

		/// <summary>
		/// Lists the liquid set: WB, Oil, Liquid, HeavyLiquid, FuelOil, HeavyFuelOil, LubeOil and
		/// FreshWater, then Undefined. DataSourceCSRHTank, DataSourceCSRHTankFEA and
		/// DataSourceObbeBexGeneral repeat this same sequence.
		/// </summary>
		static public ArrayList DataSourceCSRTank
		{
			get
			{
				return GetDataSource(
					CompLoadTypeEnum.WB,
					CompLoadTypeEnum.Oil,
					CompLoadTypeEnum.Liquid,
					CompLoadTypeEnum.HeavyLiquid,
					CompLoadTypeEnum.FuelOil,
					CompLoadTypeEnum.HeavyFuelOil,
					CompLoadTypeEnum.LubeOil,
					CompLoadTypeEnum.FreshWater,
					CompLoadTypeEnum.Undefined);
			}
		}

		/// <summary>
		/// Combines the tank liquids with the three dry cargo types Bulk, Ore and HeavyBulk, giving
		/// 12 entries in all. It is the only list apart from DataSource that offers Ore.
		/// </summary>
		static public ArrayList DataSourceRendaFenFatigue
		{
			get
			{
				return GetDataSource(
					CompLoadTypeEnum.WB,
					CompLoadTypeEnum.Oil,
					CompLoadTypeEnum.Liquid,
					CompLoadTypeEnum.HeavyLiquid,
					CompLoadTypeEnum.Bulk,
					CompLoadTypeEnum.Ore,
					CompLoadTypeEnum.HeavyBulk,
					CompLoadTypeEnum.FuelOil,
					CompLoadTypeEnum.HeavyFuelOil,
					CompLoadTypeEnum.FreshWater,
					CompLoadTypeEnum.LubeOil,
					CompLoadTypeEnum.Undefined);
			}
		}

		/// <summary>
		/// Shares its entries with DataSourceCSRBulk.
		/// </summary>
		static public ArrayList DataSourceCSRHBulk
		{
			get
			{
				return GetDataSource(
					CompLoadTypeEnum.WB,
					CompLoadTypeEnum.Bulk,
					CompLoadTypeEnum.HeavyBulk,
					CompLoadTypeEnum.FuelOil,
					CompLoadTypeEnum.LubeOil,
					CompLoadTypeEnum.FreshWater,
					CompLoadTypeEnum.Undefined);
			}
		}

		/// <summary>
		/// Is the CSRH bulk list with Oil inserted after HeavyBulk, so that a hold can be set to
		/// either cargo.
		/// </summary>
		static public ArrayList DataSourceCSRHBulkCombinationCarrier
		{
			get
			{
				return GetDataSource(
					CompLoadTypeEnum.WB,
					CompLoadTypeEnum.Bulk,
					CompLoadTypeEnum.HeavyBulk,
					CompLoadTypeEnum.Oil,
					CompLoadTypeEnum.FuelOil,
					CompLoadTypeEnum.LubeOil,
					CompLoadTypeEnum.FreshWater,
					CompLoadTypeEnum.Undefined);
			}
		}

		/// <summary>
		/// Is the CSRH bulk list with SteelCoil added just before the final Undefined.
		/// </summary>
		static public ArrayList DataSourceCSRHBulkWithSteelCoils
		{
			get
			{
				return GetDataSource(
					CompLoadTypeEnum.WB,
					CompLoadTypeEnum.Bulk,
					CompLoadTypeEnum.HeavyBulk,
					CompLoadTypeEnum.FuelOil,
					CompLoadTypeEnum.LubeOil,
					CompLoadTypeEnum.FreshWater,
					CompLoadTypeEnum.SteelCoil,
					CompLoadTypeEnum.Undefined);
			}
		}

		/// <summary>
		/// Combines the two variants above: Oil follows HeavyBulk and SteelCoil comes just before
		/// Undefined.
		/// </summary>
		static public ArrayList DataSourceCSRHBulkWithSteelCoilsCombinationCarrier
		{
			get
			{
				return GetDataSource(
					CompLoadTypeEnum.WB,
					CompLoadTypeEnum.Bulk,
					CompLoadTypeEnum.HeavyBulk,
					CompLoadTypeEnum.Oil,
					CompLoadTypeEnum.FuelOil,
					CompLoadTypeEnum.LubeOil,
					CompLoadTypeEnum.FreshWater,
					CompLoadTypeEnum.SteelCoil,
					CompLoadTypeEnum.Undefined);
			}
		}

		/// <summary>
		/// Same sequence as DataSourceCSRTank.
		/// </summary>
		static public ArrayList DataSourceCSRHTank
		{
			get
			{
				return GetDataSource(
					CompLoadTypeEnum.WB,
					CompLoadTypeEnum.Oil,
					CompLoadTypeEnum.Liquid,
					CompLoadTypeEnum.HeavyLiquid,
					CompLoadTypeEnum.FuelOil,
					CompLoadTypeEnum.HeavyFuelOil,
					CompLoadTypeEnum.LubeOil,
					CompLoadTypeEnum.FreshWater,
					CompLoadTypeEnum.Undefined);
			}
		}

		/// <summary>
		/// Offers Flooded alongside the two dry bulk types. DataSourceObbeBexFloodingDryCargo holds
		/// the same four entries.
		/// </summary>
		static public ArrayList DataSourceCSRHFloodingBulk
		{
			get
			{
				return GetDataSource(
				CompLoadTypeEnum.Flooded,
				CompLoadTypeEnum.Bulk,
				CompLoadTypeEnum.HeavyBulk,
				CompLoadTypeEnum.Undefined);
			}
		}

		/// <summary>
		/// Offers only Flooded and Undefined, the same pair as DataSourceObbeBexFlooding.
		/// </summary>
		static public ArrayList DataSourceCSRHFloodingTank
		{
			get
			{
				return GetDataSource(
				CompLoadTypeEnum.Flooded,
				CompLoadTypeEnum.Undefined);
			}
		}

		/// <summary>
		/// Cuts the CSRH bulk list down to WB, Bulk, HeavyBulk and FuelOil, dropping lube oil and
		/// fresh water. DataSourceObbeBexBulkFEA has the same entries.
		/// </summary>
		static public ArrayList DataSourceCSRHBulkFEA
		{
			get
			{
				return GetDataSource(
					CompLoadTypeEnum.WB,
					CompLoadTypeEnum.Bulk,
					CompLoadTypeEnum.HeavyBulk,
					CompLoadTypeEnum.FuelOil,
					CompLoadTypeEnum.Undefined);
			}
		}

		/// <summary>
		/// Is the FEA bulk list with Oil after HeavyBulk, which mirrors the non-FEA combination
		/// carrier list.
		/// </summary>
		static public ArrayList DataSourceCSRHBulkCombinationCarrierFEA
		{
			get
			{
				return GetDataSource(
					CompLoadTypeEnum.WB,
					CompLoadTypeEnum.Bulk,
					CompLoadTypeEnum.HeavyBulk,
					CompLoadTypeEnum.Oil,
					CompLoadTypeEnum.FuelOil,
					CompLoadTypeEnum.Undefined);
			}
		}

		/// <summary>
		/// Unlike the bulk FEA lists, this one keeps all eight tank types, so it matches
		/// DataSourceCSRTank.
		/// </summary>
		static public ArrayList DataSourceCSRHTankFEA
		{
			get
			{
				return GetDataSource(
					CompLoadTypeEnum.WB,
					CompLoadTypeEnum.Oil,
					CompLoadTypeEnum.Liquid,
					CompLoadTypeEnum.HeavyLiquid,
					CompLoadTypeEnum.FuelOil,
					CompLoadTypeEnum.HeavyFuelOil,
					CompLoadTypeEnum.LubeOil,
					CompLoadTypeEnum.FreshWater,
					CompLoadTypeEnum.Undefined);
			}
		}

		/// <summary>
		/// This two-entry list also backs DataSourceHSLCFlooding and DataSourceRUNAVFlooding. A
		/// change here changes all three.
		/// </summary>
		static public ArrayList DataSourceObbeBexFlooding
		{
			get
			{
				return GetDataSource(
				CompLoadTypeEnum.Flooded,
				CompLoadTypeEnum.Undefined);
			}
		}

		/// <summary>
		/// Same four entries as DataSourceCSRHFloodingBulk.
		/// </summary>
		static public ArrayList DataSourceObbeBexFloodingDryCargo
		{
			get
			{
				return GetDataSource(
				CompLoadTypeEnum.Flooded,
				CompLoadTypeEnum.Bulk,
				CompLoadTypeEnum.HeavyBulk,
				CompLoadTypeEnum.Undefined);
			}
		}

		/// <summary>
		/// Differs from the CSR bulk list only by having Liquid just before Undefined.
		/// </summary>
		static public ArrayList DataSourceObbeBexDryCargo
		{
			get
			{
				return GetDataSource(
					CompLoadTypeEnum.WB,
					CompLoadTypeEnum.Bulk,
					CompLoadTypeEnum.HeavyBulk,
					CompLoadTypeEnum.FuelOil,
					CompLoadTypeEnum.LubeOil,
					CompLoadTypeEnum.FreshWater,
					CompLoadTypeEnum.Liquid,
					CompLoadTypeEnum.Undefined);
			}
		}

		/// <summary>
		/// In every fuelled variant that follows, FuelGas, LflFuel or both, in that order, are
		/// inserted immediately before FuelOil. All other entries keep the order of the matching
		/// base list.
		/// </summary>
		static public ArrayList DataSourceObbeBexDryCargoGasFueled
		{
			get
			{
				return GetDataSource(
					CompLoadTypeEnum.WB,
					CompLoadTypeEnum.Bulk,
					CompLoadTypeEnum.HeavyBulk,
					CompLoadTypeEnum.FuelGas,
					CompLoadTypeEnum.FuelOil,
					CompLoadTypeEnum.LubeOil,
					CompLoadTypeEnum.FreshWater,
					CompLoadTypeEnum.Liquid,
					CompLoadTypeEnum.Undefined);
			}
		}

		static public ArrayList DataSourceObbeBexDryCargoLflFueled
		{
			get
			{
				return GetDataSource(
					CompLoadTypeEnum.WB,
					CompLoadTypeEnum.Bulk,
					CompLoadTypeEnum.HeavyBulk,
					CompLoadTypeEnum.LflFuel,
					CompLoadTypeEnum.FuelOil,
					CompLoadTypeEnum.LubeOil,
					CompLoadTypeEnum.FreshWater,
					CompLoadTypeEnum.Liquid,
					CompLoadTypeEnum.Undefined);
			}
		}

		static public ArrayList DataSourceObbeBexDryCargoGasAndLflFueled
		{
			get
			{
				return GetDataSource(
					CompLoadTypeEnum.WB,
					CompLoadTypeEnum.Bulk,
					CompLoadTypeEnum.HeavyBulk,
					CompLoadTypeEnum.FuelGas,
					CompLoadTypeEnum.LflFuel,
					CompLoadTypeEnum.FuelOil,
					CompLoadTypeEnum.LubeOil,
					CompLoadTypeEnum.FreshWater,
					CompLoadTypeEnum.Liquid,
					CompLoadTypeEnum.Undefined);
			}
		}

		/// <summary>
		/// Is the dry cargo list with SteelCoil in place of Liquid. The three fuelled variants
		/// below follow the same insertion rule.
		/// </summary>
		static public ArrayList DataSourceObbeBexDryCargoWithSteelCoils
		{
			get
			{
				return GetDataSource(
					CompLoadTypeEnum.WB,
					CompLoadTypeEnum.Bulk,
					CompLoadTypeEnum.HeavyBulk,
					CompLoadTypeEnum.FuelOil,
					CompLoadTypeEnum.LubeOil,
					CompLoadTypeEnum.FreshWater,
					CompLoadTypeEnum.SteelCoil,
					CompLoadTypeEnum.Undefined);
			}
		}

		static public ArrayList DataSourceObbeBexDryCargoWithSteelCoilsGasFueled
		{
			get
			{
				return GetDataSource(
					CompLoadTypeEnum.WB,
					CompLoadTypeEnum.Bulk,
					CompLoadTypeEnum.HeavyBulk,
					CompLoadTypeEnum.FuelGas,
					CompLoadTypeEnum.FuelOil,
					CompLoadTypeEnum.LubeOil,
					CompLoadTypeEnum.FreshWater,
					CompLoadTypeEnum.SteelCoil,
					CompLoadTypeEnum.Undefined);
			}
		}

		static public ArrayList DataSourceObbeBexDryCargoWithSteelCoilsLflFueled
		{
			get
			{
				return GetDataSource(
					CompLoadTypeEnum.WB,
					CompLoadTypeEnum.Bulk,
					CompLoadTypeEnum.HeavyBulk,
					CompLoadTypeEnum.LflFuel,
					CompLoadTypeEnum.FuelOil,
					CompLoadTypeEnum.LubeOil,
					CompLoadTypeEnum.FreshWater,
					CompLoadTypeEnum.SteelCoil,
					CompLoadTypeEnum.Undefined);
			}
		}
		static public ArrayList DataSourceObbeBexDryCargoWithSteelCoilsGasAndLflFueled
		{
			get
			{
				return GetDataSource(
					CompLoadTypeEnum.WB,
					CompLoadTypeEnum.Bulk,
					CompLoadTypeEnum.HeavyBulk,
					CompLoadTypeEnum.FuelGas,
					CompLoadTypeEnum.LflFuel,
					CompLoadTypeEnum.FuelOil,
					CompLoadTypeEnum.LubeOil,
					CompLoadTypeEnum.FreshWater,
					CompLoadTypeEnum.SteelCoil,
					CompLoadTypeEnum.Undefined);
			}
		}

		/// <summary>
		/// Same sequence as DataSourceCSRTank. The gas and LFL variants below insert their fuel
		/// entries after HeavyLiquid, which is just before FuelOil.
		/// </summary>
		static public ArrayList DataSourceObbeBexGeneral
		{
			get
			{
				return GetDataSource(
					CompLoadTypeEnum.WB,
					CompLoadTypeEnum.Oil,
					CompLoadTypeEnum.Liquid,
					CompLoadTypeEnum.HeavyLiquid,
					CompLoadTypeEnum.FuelOil,
					CompLoadTypeEnum.HeavyFuelOil,
					CompLoadTypeEnum.LubeOil,
					CompLoadTypeEnum.FreshWater,
					CompLoadTypeEnum.Undefined);
			}
		}

		static public ArrayList DataSourceObbeBexGeneralGasFueled
		{
			get
			{
				return GetDataSource(
					CompLoadTypeEnum.WB,
					CompLoadTypeEnum.Oil,
					CompLoadTypeEnum.Liquid,
					CompLoadTypeEnum.HeavyLiquid,
					CompLoadTypeEnum.FuelGas,
					CompLoadTypeEnum.FuelOil,
					CompLoadTypeEnum.HeavyFuelOil,
					CompLoadTypeEnum.LubeOil,
					CompLoadTypeEnum.FreshWater,
					CompLoadTypeEnum.Undefined);
			}
		}
		static public ArrayList DataSourceObbeBexGeneralLflFueled
		{
			get
			{
				return GetDataSource(
					CompLoadTypeEnum.WB,
					CompLoadTypeEnum.Oil,
					CompLoadTypeEnum.Liquid,
					CompLoadTypeEnum.HeavyLiquid,
					CompLoadTypeEnum.LflFuel,
					CompLoadTypeEnum.FuelOil,
					CompLoadTypeEnum.HeavyFuelOil,
					CompLoadTypeEnum.LubeOil,
					CompLoadTypeEnum.FreshWater,
					CompLoadTypeEnum.Undefined);
			}
		}

		static public ArrayList DataSourceObbeBexGeneralGasAndLflFueled
		{
			get
			{
				return GetDataSource(
					CompLoadTypeEnum.WB,
					CompLoadTypeEnum.Oil,
					CompLoadTypeEnum.Liquid,
					CompLoadTypeEnum.HeavyLiquid,
					CompLoadTypeEnum.FuelGas,
					CompLoadTypeEnum.LflFuel,
					CompLoadTypeEnum.FuelOil,
					CompLoadTypeEnum.HeavyFuelOil,
					CompLoadTypeEnum.LubeOil,
					CompLoadTypeEnum.FreshWater,
					CompLoadTypeEnum.Undefined);
			}
		}

		/// <summary>
		/// Same entries as DataSourceCSRHBulkFEA. The following fuelled bulk lists add their fuel
		/// types before FuelOil.
		/// </summary>
		static public ArrayList DataSourceObbeBexBulkFEA
		{
			get
			{
				return GetDataSource(
					CompLoadTypeEnum.WB,
					CompLoadTypeEnum.Bulk,
					CompLoadTypeEnum.HeavyBulk,
					CompLoadTypeEnum.FuelOil,
					CompLoadTypeEnum.Undefined);
			}
		}

		static public ArrayList DataSourceObbeBexBulkGasFueled
		{
			get
			{
				return GetDataSource(
					CompLoadTypeEnum.WB,
					CompLoadTypeEnum.Bulk,
					CompLoadTypeEnum.HeavyBulk,
					CompLoadTypeEnum.FuelGas,
					CompLoadTypeEnum.FuelOil,
					CompLoadTypeEnum.Undefined);
			}
		}

		static public ArrayList DataSourceObbeBexBulkLflFueled
		{
			get
			{
				return GetDataSource(
					CompLoadTypeEnum.WB,
					CompLoadTypeEnum.Bulk,
					CompLoadTypeEnum.HeavyBulk,
					CompLoadTypeEnum.LflFuel,
					CompLoadTypeEnum.FuelOil,
					CompLoadTypeEnum.Undefined);
			}
		}

		static public ArrayList DataSourceObbeBexBulkGasAndLflFueled
		{
			get
			{
				return GetDataSource(
					CompLoadTypeEnum.WB,
					CompLoadTypeEnum.Bulk,
					CompLoadTypeEnum.HeavyBulk,
					CompLoadTypeEnum.FuelGas,
					CompLoadTypeEnum.LflFuel,
					CompLoadTypeEnum.FuelOil,
					CompLoadTypeEnum.Undefined);
			}
		}

		/// <summary>
		/// Adds MinimumWB right after WB and Flooded before Undefined to the bulk FEA set. The
		/// three ore variants below keep both additions.
		/// </summary>
		static public ArrayList DataSourceObbeBexOreCargoFEA
		{
			get
			{
				return GetDataSource(
					CompLoadTypeEnum.WB,
					CompLoadTypeEnum.MinimumWB,
					CompLoadTypeEnum.Bulk,
					CompLoadTypeEnum.HeavyBulk,
					CompLoadTypeEnum.FuelOil,
					CompLoadTypeEnum.Flooded,
					CompLoadTypeEnum.Undefined);
			}
		}

		static public ArrayList DataSourceObbeBexOreCargoGasFueled
		{
			get
			{
				return GetDataSource(
					CompLoadTypeEnum.WB,
					CompLoadTypeEnum.MinimumWB,
					CompLoadTypeEnum.Bulk,
					CompLoadTypeEnum.HeavyBulk,
					CompLoadTypeEnum.FuelGas,
					CompLoadTypeEnum.FuelOil,
					CompLoadTypeEnum.Flooded,
					CompLoadTypeEnum.Undefined);
			}
		}

		static public ArrayList DataSourceObbeBexOreCargoLflFueled
		{
			get
			{
				return GetDataSource(
					CompLoadTypeEnum.WB,
					CompLoadTypeEnum.MinimumWB,
					CompLoadTypeEnum.Bulk,
					CompLoadTypeEnum.HeavyBulk,
					CompLoadTypeEnum.LflFuel,
					CompLoadTypeEnum.FuelOil,
					CompLoadTypeEnum.Flooded,
					CompLoadTypeEnum.Undefined);
			}
		}

		static public ArrayList DataSourceObbeBexOreCargoGasAndLflFueled
		{
			get
			{
				return GetDataSource(
					CompLoadTypeEnum.WB,
					CompLoadTypeEnum.MinimumWB,
					CompLoadTypeEnum.Bulk,
					CompLoadTypeEnum.HeavyBulk,
					CompLoadTypeEnum.FuelGas,
					CompLoadTypeEnum.LflFuel,
					CompLoadTypeEnum.FuelOil,
					CompLoadTypeEnum.Flooded,
					CompLoadTypeEnum.Undefined);
			}
		}

		/// <summary>
		/// Extends the tank list with Flooded and Vapour at its end. Its fuelled variants keep that
		/// tail.
		/// </summary>
		static public ArrayList DataSourceObbeBexTankFEA
		{
			get
			{
				return GetDataSource(
					CompLoadTypeEnum.WB,
					CompLoadTypeEnum.Oil,
					CompLoadTypeEnum.Liquid,
					CompLoadTypeEnum.HeavyLiquid,
					CompLoadTypeEnum.FuelOil,
					CompLoadTypeEnum.HeavyFuelOil,
					CompLoadTypeEnum.LubeOil,
					CompLoadTypeEnum.FreshWater,
					CompLoadTypeEnum.Flooded,
					CompLoadTypeEnum.Vapour,
					CompLoadTypeEnum.Undefined);
			}
		}

		static public ArrayList DataSourceObbeBexTankGasFueled
		{
			get
			{
				return GetDataSource(
					CompLoadTypeEnum.WB,
					CompLoadTypeEnum.Oil,
					CompLoadTypeEnum.Liquid,
					CompLoadTypeEnum.HeavyLiquid,
					CompLoadTypeEnum.FuelGas,
					CompLoadTypeEnum.FuelOil,
					CompLoadTypeEnum.HeavyFuelOil,
					CompLoadTypeEnum.LubeOil,
					CompLoadTypeEnum.FreshWater,
					CompLoadTypeEnum.Flooded,
					CompLoadTypeEnum.Vapour,
					CompLoadTypeEnum.Undefined);
			}
		}
		static public ArrayList DataSourceObbeBexTankLflFueled
		{
			get
			{
				return GetDataSource(
					CompLoadTypeEnum.WB,
					CompLoadTypeEnum.Oil,
					CompLoadTypeEnum.Liquid,
					CompLoadTypeEnum.HeavyLiquid,
					CompLoadTypeEnum.LflFuel,
					CompLoadTypeEnum.FuelOil,
					CompLoadTypeEnum.HeavyFuelOil,
					CompLoadTypeEnum.LubeOil,
					CompLoadTypeEnum.FreshWater,
					CompLoadTypeEnum.Flooded,
					CompLoadTypeEnum.Vapour,
					CompLoadTypeEnum.Undefined);
			}
		}

		static public ArrayList DataSourceObbeBexTankGasAndLflFueled
		{
			get
			{
				return GetDataSource(
					CompLoadTypeEnum.WB,
					CompLoadTypeEnum.Oil,
					CompLoadTypeEnum.Liquid,
					CompLoadTypeEnum.HeavyLiquid,
					CompLoadTypeEnum.FuelGas,
					CompLoadTypeEnum.LflFuel,
					CompLoadTypeEnum.FuelOil,
					CompLoadTypeEnum.HeavyFuelOil,
					CompLoadTypeEnum.LubeOil,
					CompLoadTypeEnum.FreshWater,
					CompLoadTypeEnum.Flooded,
					CompLoadTypeEnum.Vapour,
					CompLoadTypeEnum.Undefined);
			}
		}

		/// <summary>
		/// Has no Vapour entry, whereas each of the three fuelled container lists below adds Vapour
		/// after Flooded as well as their fuel types.
		/// </summary>
		static public ArrayList DataSourceObbeBexContainerFEA
		{
			get
			{
				return GetDataSource(
					CompLoadTypeEnum.WB,
					CompLoadTypeEnum.Liquid,
					CompLoadTypeEnum.FuelOil,
					CompLoadTypeEnum.HeavyFuelOil,
					CompLoadTypeEnum.LubeOil,
					CompLoadTypeEnum.FreshWater,
					CompLoadTypeEnum.ContainerLoad,
					CompLoadTypeEnum.Flooded,
					CompLoadTypeEnum.Undefined);
			}
		}

		static public ArrayList DataSourceObbeBexContainerGasFueled
		{
			get
			{
				return GetDataSource(
					CompLoadTypeEnum.WB,
					CompLoadTypeEnum.Liquid,
					CompLoadTypeEnum.FuelGas,
					CompLoadTypeEnum.FuelOil,
					CompLoadTypeEnum.HeavyFuelOil,
					CompLoadTypeEnum.LubeOil,
					CompLoadTypeEnum.FreshWater,
					CompLoadTypeEnum.ContainerLoad,
					CompLoadTypeEnum.Flooded,
					CompLoadTypeEnum.Vapour,
					CompLoadTypeEnum.Undefined);
			}
		}

		static public ArrayList DataSourceObbeBexContainerLflFueled
		{
			get
			{
				return GetDataSource(
					CompLoadTypeEnum.WB,
					CompLoadTypeEnum.Liquid,
					CompLoadTypeEnum.LflFuel,
					CompLoadTypeEnum.FuelOil,
					CompLoadTypeEnum.HeavyFuelOil,
					CompLoadTypeEnum.LubeOil,
					CompLoadTypeEnum.FreshWater,
					CompLoadTypeEnum.ContainerLoad,
					CompLoadTypeEnum.Flooded,
					CompLoadTypeEnum.Vapour,
					CompLoadTypeEnum.Undefined);
			}
		}

		static public ArrayList DataSourceObbeBexContainerGasAndLflFueled
		{
			get
			{
				return GetDataSource(
					CompLoadTypeEnum.WB,
					CompLoadTypeEnum.Liquid,
					CompLoadTypeEnum.FuelGas,
					CompLoadTypeEnum.LflFuel,
					CompLoadTypeEnum.FuelOil,
					CompLoadTypeEnum.HeavyFuelOil,
					CompLoadTypeEnum.LubeOil,
					CompLoadTypeEnum.FreshWater,
					CompLoadTypeEnum.ContainerLoad,
					CompLoadTypeEnum.Flooded,
					CompLoadTypeEnum.Vapour,
					CompLoadTypeEnum.Undefined);
			}
		}

		/// <summary>
		/// Gives the same two entries, Flooded then Undefined, as the ObbeBex flooding list.
		/// </summary>
		static public ArrayList DataSourceHSLCFlooding
		{
			get
			{
				// This reuses the ObbeBex flooding list, and each get still returns a new
				// ArrayList.
				return DataSourceObbeBexFlooding;
			}
		}

		/// <summary>
		/// Keeps seven entries: the tank list without HeavyLiquid and HeavyFuelOil.
		/// </summary>
		static public ArrayList DataSourceHSLCGeneral
		{
			get
			{
				return GetDataSource(
					CompLoadTypeEnum.WB,
					CompLoadTypeEnum.Oil,
					CompLoadTypeEnum.Liquid,
					CompLoadTypeEnum.FuelOil,
					CompLoadTypeEnum.LubeOil,
					CompLoadTypeEnum.FreshWater,
					CompLoadTypeEnum.Undefined);
			}
		}

		/// <summary>
		/// Like DataSourceHSLCFlooding, it depends on DataSourceObbeBexFlooding staying unchanged.
		/// </summary>
		static public ArrayList DataSourceRUNAVFlooding
		{
			get
			{
				// This reuses the ObbeBex flooding list, and each get still returns a new
				// ArrayList.
				return DataSourceObbeBexFlooding;
			}
		}

		/// <summary>
		/// Is DataSourceHSLCGeneral with Flooded added just before Undefined.
		/// </summary>
		static public ArrayList DataSourceRUNAVGeneral
		{
			get
			{
				return GetDataSource(
					CompLoadTypeEnum.WB,
					CompLoadTypeEnum.Oil,
					CompLoadTypeEnum.Liquid,
					CompLoadTypeEnum.FuelOil,
					CompLoadTypeEnum.LubeOil,
					CompLoadTypeEnum.FreshWater,
					CompLoadTypeEnum.Flooded,
					CompLoadTypeEnum.Undefined);
			}
		}
	}
}
