/*
 * Holds per-name display settings for quantities: a unit name, a decimal count and a fixed or
 * scientific choice, which together form a numeric format string. CurrentQuantity resolves the
 * unit name against UnitSettingMgr.DictionaryUnits and then UnitLookupCache. The display methods
 * convert a value into that unit and format it, and fall back to the value's own formatting when
 * no unit resolves. CurrentQuantity is excluded from XML serialization.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using GALDALOR.Brix.Units;

namespace GALDALOR.NMCP.Common.Unit {
	/// <summary>
	/// Key value pair based propertybag class
	/// </summary>
	public class UnitSettings {
		public List<UnitSetting> Items { get; set; }
	}

	public class UnitSetting {
		private int _decimals;
		/// <summary>
		/// Property name should not be modified since this is used for internal storage.
		/// </summary>
		public string Name { get; set; }
		public string Units { get; set; }

		public int Decimals {
			get { return _decimals; }
			set {
				// This keeps FormatProvider within the single-digit precision specifiers "F0"–"F9"
				// and "E0"–"E9".
				if (value < 0 || value > 9) {
					throw new Exception(string.Format("Decimal value should be 0-9"));
				}

				_decimals = value;
			}
		}

		public bool Scientific { get; set; }
		
		[XmlIgnore] public Quantity CurrentQuantity {
			get {
				// The first ordinal name match across all lists wins. Every access rescans, and
				// each display method reads this property twice.
				foreach (var quantities in UnitSettingMgr.DictionaryUnits.Values) {
					foreach (var quantity in quantities) {
						if (string.CompareOrdinal(UnitLookupCache.GetUnitName(quantity), Units) == 0) {
							return quantity;
						}
					}
				}

				return UnitLookupCache.FindUnit(Units);
			}
		}

		public IList<Quantity> Quantities { get { return UnitSettingMgr.DictionaryUnits[Name]; } }

		public string Preview { get {
				const double previewValue = 1000;
				return previewValue.ToString(FormatProvider) + " [" + Units + "]";
			} 
		}

		public string FormatProvider {
			// For example, Decimals 2 gives "F2", so Preview shows "1000.00 [kN/m]". With
			// Scientific set, it gives "E2" and shows "1.00E+003 [kN/m]".
			get { return (Scientific ? "E" : "F") + Decimals; }
		}

		public string GetDisplayNumber(Quantity quantityVal) {
			if (CurrentQuantity != null) {
				double newValue = quantityVal.ConvertTo(CurrentQuantity);
				return string.Format("{0}", newValue.ToString(FormatProvider));
			}

			return quantityVal.ToString(FormatProvider);
		}

		public double GetDisplayAmount(Quantity quantityVal) {
			if (CurrentQuantity != null) {
				return quantityVal.ConvertTo(CurrentQuantity);
			}
			return quantityVal.Amount;
		}

		public string GetDisplayString(Quantity quantityVal,bool isResult,bool isGapSag = false) {
			if (CurrentQuantity != null) {
				double newValue = quantityVal.ConvertTo(CurrentQuantity);
				// When isResult is set, the unit is bracketed, and isGapSag puts the bracketed
				// unit after "\n\r". Otherwise the unit follows after a space, and an empty Units
				// adds nothing.
				var unit = isGapSag ? "\n\r[" + Units + "]" : " [" + Units + "]";
				return string.Format("{0}{1}", newValue.ToString(FormatProvider),
					string.IsNullOrEmpty(Units) ? string.Empty : isResult ? unit : " " + Units);
			}

			return quantityVal.ToString(FormatProvider);
		}

	}
}
