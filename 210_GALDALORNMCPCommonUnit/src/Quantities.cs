using System.ComponentModel;
using GALDALOR.Brix.Units;

namespace GALDALOR.NMCP.Common.Unit {
	/// <summary>
	/// Angular Displacement.
	/// </summary>
	[DerivedQuantity(DefiningQuantityNames.Length, 0, 0)]
	[TypeConverter(typeof(QuantityTypeConverter<AngularDisplacement>))]
	[BaseUnit("mrad")]
	public class AngularDisplacement : Quantity<AngularDisplacement> {
		/// <summary>
		/// The unit instance must be created before InputUnit and DisplayUnit are assigned,
		/// otherwise both would be set to null when the type is first touched.
		/// </summary>
		static AngularDisplacement() {
			MiniRadius = new AngularDisplacement(1);

			// Input and display both start as milliradians; a UnitService registration changes
			// only what that service reports, not these statics.
			InputUnit = MiniRadius;
			DisplayUnit = MiniRadius;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public AngularDisplacement() { }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="amount">The amount expressed in milliradians.</param>
		public AngularDisplacement(double amount) : base(amount) { }

		/// <summary>
		/// Gets the quantity of the object specified by the InputUnit.
		/// This is used for Unit operations so that the quantity returned has the same type as the object on which the operation needs performing.
		/// As this is an abstract class we need to implement it for the specific type.
		/// </summary>
		public override AngularDisplacement InputUnitAccessor => InputUnit;

		/// <summary>
		/// Gets the quantity of the object specified by the DisplayUnit.
		/// This is used for Unit operations so that the quantity returned has the same type as the object on which the operation needs performing.
		/// As this is an abstract class we need to implement it for the specific type.
		/// </summary>
		public override AngularDisplacement DisplayUnitAccessor => DisplayUnit;

		/// <summary>
		/// Amount 1 makes this the base unit, so values stored in any AngularDisplacement are in
		/// milliradians.
		/// </summary>
		[UnitName("mrad")] public static readonly AngularDisplacement MiniRadius;
	}
	/// <summary>
	/// Distributed Load.
	/// </summary>
	[DerivedQuantity(DefiningQuantityNames.Distance, 0, 0)]
	[TypeConverter(typeof(QuantityTypeConverter<DistributedLoad>))]
	[BaseUnit("N/m")]
	public class DistributedLoad : Quantity<DistributedLoad> {
		/// <summary>
		/// Each unit instance holds its size in the base unit N/m; kN/m is 1000 of them, so 5 kN/m
		/// is stored as 5000.
		/// </summary>
		static DistributedLoad() {
			NewtonPerMeter = new DistributedLoad(1);
			KiloNewtonPerMeter = new DistributedLoad(1000);
			// Both defaults point at N/m, so converting a value to InputUnit or DisplayUnit yields
			// its plain amount in N/m.
			InputUnit = NewtonPerMeter;
			DisplayUnit = NewtonPerMeter;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public DistributedLoad() { }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="amount">The amount expressed in N/m.</param>
		public DistributedLoad(double amount) : base(amount) { }

		/// <summary>
		/// Gets the quantity of the object specified by the InputUnit.
		/// This is used for Unit operations so that the quantity returned has the same type as the object on which the operation needs performing.
		/// As this is an abstract class we need to implement it for the specific type.
		/// </summary>
		public override DistributedLoad InputUnitAccessor => InputUnit;

		/// <summary>
		/// Gets the quantity of the object specified by the DisplayUnit.
		/// This is used for Unit operations so that the quantity returned has the same type as the object on which the operation needs performing.
		/// As this is an abstract class we need to implement it for the specific type.
		/// </summary>
		public override DistributedLoad DisplayUnitAccessor => DisplayUnit;

		/// <summary>
		/// The UnitName text is the name the lookup cache resolves, so renaming it changes which
		/// strings parse to this unit.
		/// </summary>
		[UnitName("N/m")] public static readonly DistributedLoad NewtonPerMeter;
		[UnitName("kN/m")] public static readonly DistributedLoad KiloNewtonPerMeter;
	}
	/// <summary>
	/// Load Cycles.
	/// </summary>
	public class LoadCycles : Quantity<LoadCycles> {
		/// <summary>
		/// Cycles is the only unit, so every conversion of a LoadCycles value returns its amount
		/// unchanged.
		/// </summary>
		static LoadCycles() {
			Cycles = new LoadCycles(1);

			InputUnit = Cycles;
			DisplayUnit = Cycles;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public LoadCycles() { }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="d">The amount expressed in cycles.</param>
		public LoadCycles(double d) : base(d) { }

		/// <summary>
		/// Gets the quantity of the object specified by the InputUnit.
		/// This is used for Unit operations so that the quantity returned has the same type as the object on which the operation needs performing.
		/// As this is an abstract class we need to implement it for the specific type.
		/// </summary>
		public override LoadCycles InputUnitAccessor => InputUnit;

		/// <summary>
		/// Gets the quantity of the object specified by the DisplayUnit.
		/// This is used for Unit operations so that the quantity returned has the same type as the object on which the operation needs performing.
		/// As this is an abstract class we need to implement it for the specific type.
		/// </summary>
		public override LoadCycles DisplayUnitAccessor => DisplayUnit;

		/// <summary>
		/// The lookup name of Cycles is "N"; strings written with that name resolve to this field.
		/// </summary>
		[UnitName("N")] public static readonly LoadCycles Cycles;
	}
}
