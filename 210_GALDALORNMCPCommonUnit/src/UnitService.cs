/*
 * Keeps a per-instance map from quantity type to a chosen unit quantity and its name, and resolves
 * each lookup from that map first, then from the type's static InputUnit read through reflection.
 * RegisterUnit fills the map and also adds the name to UnitLookupCache when it does not already
 * resolve. GetDisplayUnitAmount converts a quantity into the unit that GetUnit resolves, and
 * GetFullUnitName joins that amount with GetUnitName's text. The static constructor runs
 * UnitLoader.Load once, before the service is first used.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using GALDALOR.Brix.Units;

namespace GALDALOR.NMCP.Common.Unit {
	internal class QuantityUnitPair {
		public QuantityUnitPair(Quantity quantity, string unit) {
			Quantity = quantity;
			Unit = unit;
		}

		public Quantity Quantity { get; set; }
		public string Unit { get; set; }
	}

	/// <summary>
	/// 单位转换服务类，基于DNVS.Brix.Units库
	/// </summary>
	public class UnitService : IUnitService {
		static UnitService() {
			UnitLoader.Load();
		}

		/// <summary>
		/// 存储类型与单位的映射
		/// </summary>
		private readonly IDictionary<Type, QuantityUnitPair> _registeredUnits = new Dictionary<Type, QuantityUnitPair>();

		/// <summary>
		/// 注册或登记单位，登记后单位永久有效
		/// </summary>
		/// <typeparam name="T">单位类型,如Slope</typeparam>
		/// <param name="desiredUnit">desiredUnit单位，如Slope.DegreePerMeter</param>
		public void RegisterUnit<T>(T desiredUnit) where T : Quantity {
			// The name comes from UnitLookupCache.GetUnitName, and the overload below throws if
			// that name is null or empty.
			RegisterUnit(desiredUnit, UnitLookupCache.GetUnitName(desiredUnit));
		}

		/// <summary>
		///  注册或登记单位，登记后单位永久有效
		/// </summary>
		/// <typeparam name="T">单位类型,如Slope</typeparam>
		/// <param name="desiredUnit"> 单位，如Slope.DegreePerMeter</param>
		/// <param name="unit">详细名称，如Degree/Meter</param>
		public void RegisterUnit<T>(T desiredUnit, string unit) where T : Quantity {
			if (desiredUnit == null) {
				throw new ArgumentNullException(nameof(desiredUnit));
			}

			if (string.IsNullOrEmpty(unit)) {
				throw new ArgumentNullException(nameof(unit));
			}

			var type = typeof(T);
			var pair = new QuantityUnitPair(desiredUnit, unit);
			// The key is typeof(T), the static type argument, not desiredUnit's runtime type.
			// Registering the same T again replaces its pair, so the last registration wins.
			if (!_registeredUnits.ContainsKey(type)) {
				_registeredUnits.Add(type, pair);
			}
			else {
				_registeredUnits[type] = pair;
			}

			// The name is only added to the cache when it does not already resolve for T, so an
			// existing name keeps its earlier binding.
			if (UnitLookupCache.FindUnit<T>(unit) == null) {
				UnitLookupCache.RegisterUnit(unit, desiredUnit);
			}
		}

		/// <summary>
		/// 获取单位，如果没有登记，会使用Brix.Units的默认输入单位，如果还没有，就返回null
		/// </summary>
		public T GetUnit<T>() where T : Quantity {
			// This yields null when neither a registered pair nor an InputUnit exists.
			return (T)GetUnit(typeof(T));
		}

		/// <summary>
		/// 获取单位，注意这是显示的单位
		/// </summary>
		public Quantity GetUnit(Type type) {
			if (type == null) {
				throw new ArgumentNullException(nameof(type));
			}

			// A registered pair takes precedence. A pair whose Quantity has been set to null falls
			// through to the type's InputUnit.
			if (_registeredUnits.ContainsKey(type)) {
				var unit = _registeredUnits[type].Quantity;
				if (unit != null) {
					return unit;
				}
			}

			return GetInputUnit(type);
		}

		/// <summary>
		/// 带着单位的数字做单位转换
		/// </summary>
		/// <param name="quantity">带单位数字</param>
		/// <returns>结果</returns>
		public double? GetDisplayUnitAmount(Quantity quantity) {
			if (quantity == null) {
				throw new ArgumentNullException(nameof(quantity));
			}

			var currentType = quantity.GetType();
			var currentUnit = GetUnit(currentType);
			return quantity.ConvertTo(currentUnit);
		}

		/// <summary>
		/// This works the same as GetDisplayUnitAmount, but a null quantity returns 0.0 instead of
		/// throwing.
		/// </summary>
		public double GetDisplayUnitAmount2(Quantity quantity) {
			if (quantity == null) {
				return 0.0;
			}

			var currentType = quantity.GetType();
			var currentUnit = GetUnit(currentType);
			return quantity.ConvertTo(currentUnit);
		}

		/// <summary>
		/// 获取单位的字符串
		/// </summary>
		public string GetUnitName<T>() where T : Quantity {
			var type = typeof(T);
			return GetUnitName(type);
		}

		/// <summary>
		/// 获取单位的字符串
		/// </summary>
		public string GetUnitName(Type type) {
			if (type == null) {
				throw new ArgumentNullException(nameof(type));
			}

			// A registered non-empty name beats the InputUnit's display name. The result is an
			// empty string when neither source exists.
			if (_registeredUnits.ContainsKey(type)) {
				var name = _registeredUnits[type].Unit;
				if (!string.IsNullOrEmpty(name)) {
					return name;
				}
			}

			var unit = GetInputUnit(type);

			if (unit == null) {
				return string.Empty;
			}
			return unit.GetDisplayUnitName();
		}

		public string GetFullUnitName(Quantity quantity) {
			return GetFullUnitName(quantity, string.Empty);
		}

		/// <summary>
		/// 获取附带单位的字符串
		/// </summary>
		public string GetFullUnitName(Quantity quantity, string stringFormat) {
			var result = quantity.ToString();
			var displayUnitAmount = GetDisplayUnitAmount(quantity);
			if (displayUnitAmount != null) {
				// For example, an amount of 2.5 with format "F1" and the registered name "kN/m"
				// gives "2.5 kN/m".
				result = displayUnitAmount.Value.ToString(stringFormat) + " " + GetUnitName(quantity.GetType());
			}

			return result;
		}

		private static Quantity GetInputUnit(Type unitType) {
			if (unitType == null) {
				throw new ArgumentNullException(nameof(unitType));
			}

			// FlattenHierarchy lets the static InputUnit inherited from the generic base be found
			// from the derived type. The result is null when the property is absent or its value
			// is not a Quantity.
			var fieldInfo = unitType.GetProperty("InputUnit", BindingFlags.Public | BindingFlags.FlattenHierarchy | BindingFlags.Static);
			if (fieldInfo != null && fieldInfo.GetValue(null, null) is Quantity inputUnit) {
				return inputUnit;
			}

			return null;
		}
	}
}
