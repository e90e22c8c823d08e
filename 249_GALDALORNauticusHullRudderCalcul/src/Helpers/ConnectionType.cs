/*
 * Wraps the connection-type enumeration as a bindable choice with a localized display name and an
 * integer Value. ConnectionTypeList is one shared list holding an item per enum member; it is
 * built on first read and reused afterwards.
 */
using System.Collections.ObjectModel;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Helpers
{
	public class ConnectionType : CompositeConcept
	{
		public enum EConnectionType
		{
			Keyed = 0,
			SpecialArrangements = 1
		};

		private static ObservableCollection<ConnectionType> _connectionTypeList;

		public static ObservableCollection<ConnectionType> ConnectionTypeList
		{
			get
			{
				if (_connectionTypeList == null)
				{
					_connectionTypeList = new ObservableCollection<ConnectionType>();
					foreach (EConnectionType type in System.Enum.GetValues(typeof(EConnectionType)))
					{
						_connectionTypeList.Add(new ConnectionType(type));
					}
				}
				return _connectionTypeList;
			}
		}

		public ConnectionType()
		{
			ValueType = EConnectionType.Keyed;
		}

		public ConnectionType(EConnectionType valueType)
		{
			ValueType = valueType;
			// Only negative values are reset, so (EConnectionType)(-1) becomes Keyed, while an
			// out-of-range 5 is kept and makes Name return null.
			if (((int)ValueType) < 0)
			{
				ValueType = EConnectionType.Keyed;
			}
		}

		public EConnectionType ValueType { get; set; }

		public string Name
		{
			get
			{
				switch (ValueType)
				{
					case EConnectionType.Keyed:
						return Properties.Resources.TX_ConnectionType_Keyed;
					case EConnectionType.SpecialArrangements:
						return Properties.Resources.TX_ConnectionType_SpecialArrangement;
					default:
						return null;
				}
			}
		}

		public int Value
		{
			get
			{
				return (int)ValueType;
			}
			set
			{
				// Casts without a range check; the constructor's negative-value reset does not
				// apply here.
				ValueType = (EConnectionType)value;
			}
		}
	}
}
