/*
 * Represents one rudder type as a selectable item that supplies a localized name, an overview
 * picture and a dimension picture. The twelve pictures are static and loaded once from pack URIs
 * into the plugin assembly's resources, so every instance of a given type hands out the same
 * BitmapImage objects. RudderList builds one shared instance per enum member on first read, and
 * GetRudderFromList looks up those shared instances by type. All three switch properties map
 * members one to one and return null for any value outside the enum.
 */
using System.Collections.ObjectModel;
using System.Windows.Media.Imaging;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Helpers
{
	public class Rudder
	{
		/// <summary>
		/// Pictures for the Image property, one per rudder type.
		/// </summary>
		private static readonly BitmapImage BitmapBalanceWithShaft = new BitmapImage(new System.Uri(@"pack://application:,,,/GALDALOR.Nauticus.Hull.RudderPlugin;component/Resources/Images/Rudder_BalanceWithShaft.png"));
		private static readonly BitmapImage BitmapWithHeelAndSternPintle = new BitmapImage(new System.Uri(@"pack://application:,,,/GALDALOR.Nauticus.Hull.RudderPlugin;component/Resources/Images/Rudder_WithHeelAndSternPintle.png"));
		private static readonly BitmapImage BitmapSemiSpade = new BitmapImage(new System.Uri(@"pack://application:,,,/GALDALOR.Nauticus.Hull.RudderPlugin;component/Resources/Images/Rudder_SemiSpade.png"));
		private static readonly BitmapImage BitmapSpade = new BitmapImage(new System.Uri(@"pack://application:,,,/GALDALOR.Nauticus.Hull.RudderPlugin;component/Resources/Images/Rudder_Spade.png"));
		private static readonly BitmapImage BitmapSpadeWithTrunk = new BitmapImage(new System.Uri(@"pack://application:,,,/GALDALOR.Nauticus.Hull.RudderPlugin;component/Resources/Images/Rudder_SpadeWithTrunk.png"));
		private static readonly BitmapImage BitmapWithHeelPintle = new BitmapImage(new System.Uri(@"pack://application:,,,/GALDALOR.Nauticus.Hull.RudderPlugin;component/Resources/Images/Rudder_WithHeelPintle.png"));

		/// <summary>
		/// Dimension drawings for the ImageDimension property, matched to the same types as the
		/// pictures above.
		/// </summary>
		private static readonly BitmapImage BitmapBalanceWithShaftDim = new BitmapImage(new System.Uri(@"pack://application:,,,/GALDALOR.Nauticus.Hull.RudderPlugin;component/Resources/Images/Rudder_BalanceWithShaftDim.png"));
		private static readonly BitmapImage BitmapWithHeelAndSternPintleDim = new BitmapImage(new System.Uri(@"pack://application:,,,/GALDALOR.Nauticus.Hull.RudderPlugin;component/Resources/Images/Rudder_WithHeelAndSternPintleDim.png"));
		private static readonly BitmapImage BitmapSemiSpadeDim = new BitmapImage(new System.Uri(@"pack://application:,,,/GALDALOR.Nauticus.Hull.RudderPlugin;component/Resources/Images/Rudder_SemiSpadeDim.png"));
		private static readonly BitmapImage BitmapSpadeDim = new BitmapImage(new System.Uri(@"pack://application:,,,/GALDALOR.Nauticus.Hull.RudderPlugin;component/Resources/Images/Rudder_SpadeDim.png"));
		private static readonly BitmapImage BitmapSpadeWithTrunkDim = new BitmapImage(new System.Uri(@"pack://application:,,,/GALDALOR.Nauticus.Hull.RudderPlugin;component/Resources/Images/Rudder_SpadeWithTrunkDim.png"));
		private static readonly BitmapImage BitmapWithHeelPintleDim = new BitmapImage(new System.Uri(@"pack://application:,,,/GALDALOR.Nauticus.Hull.RudderPlugin;component/Resources/Images/Rudder_WithHeelPintleDim.png"));

		/// <summary>
		/// Members start at 1, so the default value 0 is not a valid rudder type; the constructor
		/// relies on this.
		/// </summary>
		public enum ERudderType
		{
			BalancedWithShaft = 1,
			BalancedWithSternPintle = 2,
			SemiSpade = 3,
			Spade = 4,
			TrunkExtended = 5,
			BalancedWithHeel = 6
		}

		private static ObservableCollection<Rudder> _rudderList;

		public static ObservableCollection<Rudder> RudderList
		{
			get
			{
				if (_rudderList == null)
				{
					_rudderList = new ObservableCollection<Rudder>();
					// Enum.GetValues yields members in ascending value order, so the list runs
					// from BalancedWithShaft (1) to BalancedWithHeel (6).
					foreach (ERudderType type in System.Enum.GetValues(typeof(ERudderType)))
					{
						_rudderList.Add(new Rudder(type));
					}
				}
				return _rudderList;
			}
		}

		public static Rudder GetRudderFromList(ERudderType rudderType)
		{
			// Linear search over the shared list. It returns that same instance rather than a new
			// one, or null for a value such as (ERudderType)7 that has no entry.
			foreach (Rudder rudder in RudderList)
			{
				if (rudder.RudderType == rudderType) { return rudder; }
			}
			return null;
		}

		public Rudder(ERudderType rudderType)
		{
			RudderType = rudderType;
			// Values below 1 (0 or negatives) become BalancedWithShaft. A value above 6 is kept,
			// and then Image, ImageDimension and Name all return null.
			if (((int)RudderType) < 1)
			{
				RudderType = ERudderType.BalancedWithShaft;
			}
		}

		public ERudderType RudderType { get; set; }

		public BitmapImage Image
		{
			get
			{
				switch (RudderType)
				{
					case ERudderType.BalancedWithShaft:
						return BitmapBalanceWithShaft;
					// The BalancedWithSternPintle type uses the heel-and-stern-pintle picture.
					case ERudderType.BalancedWithSternPintle:
						return BitmapWithHeelAndSternPintle;
					case ERudderType.SemiSpade:
						return BitmapSemiSpade;
					case ERudderType.Spade:
						return BitmapSpade;
					case ERudderType.TrunkExtended:
						return BitmapSpadeWithTrunk;
					case ERudderType.BalancedWithHeel:
						return BitmapWithHeelPintle;
					default:
						return null;
				}
			}
		}

		/// <summary>
		/// Uses the same case order as Image, so each type's dimension drawing pairs with its
		/// picture.
		/// </summary>
		public BitmapImage ImageDimension
		{
			get
			{
				switch (RudderType)
				{
					case ERudderType.BalancedWithShaft:
						return BitmapBalanceWithShaftDim;
					case ERudderType.BalancedWithSternPintle:
						return BitmapWithHeelAndSternPintleDim;
					case ERudderType.SemiSpade:
						return BitmapSemiSpadeDim;
					case ERudderType.Spade:
						return BitmapSpadeDim;
					case ERudderType.TrunkExtended:
						return BitmapSpadeWithTrunkDim;
					case ERudderType.BalancedWithHeel:
						return BitmapWithHeelPintleDim;
					default:
						return null;
				}
			}
		}

		public string Name
		{
			get
			{
				switch (RudderType)
				{
					// Names come from localized resources, so the text follows the resource
					// culture in use.
					case ERudderType.BalancedWithShaft:
						return Properties.Resources.RudderType_BalanceWithShaft;
					case ERudderType.BalancedWithSternPintle:
						return Properties.Resources.RudderType_SternPintle;
					case ERudderType.SemiSpade:
						return Properties.Resources.RudderType_SemiSpade;
					case ERudderType.Spade:
						return Properties.Resources.RudderType_Spade;
					case ERudderType.TrunkExtended:
						return Properties.Resources.RudderType_TrunkExtended;
					case ERudderType.BalancedWithHeel:
						return Properties.Resources.RudderType_HeelPintle;
					default:
						return null;
				}
			}
		}

	}
}
