/*
 * Wraps the rudder-arrangement enumeration as a selectable item with a localized Name.
 * RudderArrangementList is a shared list holding one item per member; it is built on first read.
 */
using System.Collections.ObjectModel;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Helpers
{
	public class RudderArrangement
	{
		public enum ERudderArragementType
		{
			Normal = 0,
			NotPropeller = 1,
			BehindFixedPropeller = 2,
		}

		public RudderArrangement(ERudderArragementType rudderArrangemenType)
		{
			// Stores the value as given, with no range fallback, so an unlisted value such as 3
			// makes Name return null.
			RudderArrangemenType = rudderArrangemenType;
		}

		public ERudderArragementType RudderArrangemenType { get; set; }

		private static ObservableCollection<RudderArrangement> _rudderArrangementList;

		public static ObservableCollection<RudderArrangement> RudderArrangementList
		{
			get
			{
				if (_rudderArrangementList == null)
				{
					_rudderArrangementList = new ObservableCollection<RudderArrangement>();
					// Members are added in ascending value order: Normal, NotPropeller,
					// BehindFixedPropeller.
					foreach (ERudderArragementType type in System.Enum.GetValues(typeof(ERudderArragementType)))
					{
						_rudderArrangementList.Add(new RudderArrangement(type));
					}
				}
				return _rudderArrangementList;
			}
		}

		public string Name
		{
			get
			{
				switch (RudderArrangemenType)
				{
					case ERudderArragementType.Normal:
						return Properties.Resources.RudderArrang_Normal;
					case ERudderArragementType.NotPropeller:
						return Properties.Resources.RudderArrang_NotPropeller;
					case ERudderArragementType.BehindFixedPropeller:
						return Properties.Resources.RudderArrang_BehindFixedPropeller;
					default:
						return null;
				}
			}
		}
	}
}
