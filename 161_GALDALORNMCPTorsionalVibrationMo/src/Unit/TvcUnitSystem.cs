/*
 * Picks SI or imperial display units for each torsional-vibration quantity type and installs them
 * in two ways: by registering them with a wrapped unit service and by setting each type's static
 * DisplayUnit and InputUnit. The choice lives in application settings. The constructor applies it
 * once, and assigning IsSiUnit saves the setting, reapplies every unit and refreshes the data
 * model. GetDisplayUnit maps a type to its unit for a given flag, and UpdateDisplayUnit walks the
 * types through it. The remaining IUnitService members forward to the wrapped service.
 */
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using GALDALOR.NMCP.TorsionalVibration.Model.Properties;

namespace GALDALOR.NMCP.TorsionalVibration.Model.Unit
{
	public class TvcUnitSystem : IUnitService
	{
		/// <summary>
		/// Wrapped service that receives every registration and answers all lookups.
		/// </summary>
		private readonly IUnitService _unitService;
		/// <summary>
		/// Data model refreshed after a unit-system change; only the IsSiUnit setter uses it.
		/// </summary>
		private readonly TvcDataModel _tvcDataModel;

		/// <summary>
		/// Constructing an instance applies the saved setting at once, so registrations and the
		/// process-wide static unit fields change as a side effect.
		/// </summary>
		public TvcUnitSystem(TvcDataModel tvcDataModel, IUnitService unitService)
		{
			_tvcDataModel = tvcDataModel;
			// Assigned before the UpdateDisplayUnit call below, which calls RegisterUnit on this
			// field and would fail on null.
			_unitService = unitService;

			// Initialize name and displayed units according to the unit system.
			UpdateDisplayUnit();
		}

		/// <summary>
		/// Reads and writes the persisted setting directly, so every instance sees the same flag
		/// and nothing caches it.
		/// </summary>
		public bool IsSiUnit
		{
			get
			{
				return Settings.Default.IsSiUnit;
			}
			set
			{
				// The setting is stored first because UpdateDisplayUnit reads IsSiUnit back from
				// it, and Refresh runs last so the model sees the new units.
				Settings.Default.IsSiUnit = value;
				// Saving and reapplying happen on every assignment, even when the value is
				// unchanged.
				Settings.Default.Save();
				UpdateDisplayUnit();

				_tvcDataModel.Refresh();
			}
		}

		/// <summary>
		/// Uses the argument rather than the setting, so either system's unit can be asked for
		/// without switching. Matching is by exact type, so a subclass of a listed quantity falls
		/// through to the exception. Example: GetDisplayUnit&lt;Pressure&gt;(true) returns
		/// Pressure.Bar, and with false it returns Pressure.PoundPerSquareInch.
		/// </summary>
		public Quantity GetDisplayUnit<T>(bool isSiUnit) where T : Quantity
		{
			if (typeof(T) == typeof(Length))
				return isSiUnit ? Length.Millimeter : Length.Inch;
			if (typeof(T) == typeof(MassMomentOfInertia))
				return isSiUnit ? MassMomentOfInertia.KilogramMeterSquared : MassMomentOfInertia.PoundforceInchSecondSquared;
			if (typeof(T) == typeof(TvcDamping))
				return isSiUnit ? TvcDamping.N_s_m_per_rad : TvcDamping.lbf_s_inch_per_rad;
			if (typeof(T) == typeof(RateOfEnergy))
				return isSiUnit ? RateOfEnergy.kW : RateOfEnergy.hP;
			if (typeof(T) == typeof(Pressure))
				return isSiUnit ? Pressure.Bar : Pressure.PoundPerSquareInch;
			if (typeof(T) == typeof(RotationalStiffness))
				return isSiUnit ? RotationalStiffness.NewtonMeterPerRadian : RotationalStiffness.InchPoundForcePerRadian;
			if (typeof(T) == typeof(Stress))
				return isSiUnit ? Stress.Megapascal : Stress.PoundPerSquareInch;
			if (typeof(T) == typeof(Temperature))
				return isSiUnit ? Temperature.DegreeCelsius : Temperature.DegreeFahrenheit;
			if (typeof(T) == typeof(MomentOfForce))
				return isSiUnit ? MomentOfForce.KilonewtonMeter : MomentOfForce.PoundforceInch;
			// Angle, rotational speed, angular displacement, percentage, time, angular velocity
			// and viscosity get one unit in both systems.
			if (typeof(T) == typeof(Angle))
				return Angle.Degree;
			if (typeof(T) == typeof(RotationalSpeed))
				return RotationalSpeed.rpm;
			if (typeof(T) == typeof(Frequency))
				return isSiUnit ? Frequency.VibrationPerMinute : Frequency.Hertz;
			if (typeof(T) == typeof(VibratoryStress))
				return isSiUnit ? VibratoryStress.NewtonPerMilimeterSquared : VibratoryStress.PoundPerSquareInch;
			if (typeof(T) == typeof(AngularDisplacement))
				return AngularDisplacement.MiniRadius;
			if (typeof(T) == typeof(Percentage))
				return Percentage.Hundredth;
			if (typeof(T) == typeof(Mass))
				return isSiUnit ? Mass.Kilogram : Mass.Pound;
			if (typeof(T) == typeof(Time))
				return Time.Second;
			if (typeof(T) == typeof(AngularVelocity))
				return AngularVelocity.RadianPerSecond;
			if (typeof(T) == typeof(Viscosity))
				return Viscosity.MillimeterSquaredPerSecond;
			// Any type not matched above, including Quantity itself, ends here.
			throw new NmcpException("Do not contains such unit quantity.");
		}

		/// <summary>
		/// Installs units for the same nineteen types GetDisplayUnit handles, three steps each:
		/// choose, register, set statics. IsSiUnit is read from settings again for each type.
		/// </summary>
		private void UpdateDisplayUnit()
		{
			// The as cast narrows the Quantity result to the concrete type that RegisterUnit<T>
			// and the static fields expect.
			var length = GetDisplayUnit<Length>(IsSiUnit) as Length;
			_unitService.RegisterUnit<Length>(length);
			// Display and input get the same unit, so values are shown and typed in one unit;
			// these statics are shared process-wide, not per instance.
			Length.DisplayUnit = Length.InputUnit = length;

			var mmoi = GetDisplayUnit<MassMomentOfInertia>(IsSiUnit) as MassMomentOfInertia;
			_unitService.RegisterUnit<MassMomentOfInertia>(mmoi);
			MassMomentOfInertia.DisplayUnit = MassMomentOfInertia.InputUnit = mmoi;

			var damping = GetDisplayUnit<TvcDamping>(IsSiUnit) as TvcDamping;
			_unitService.RegisterUnit<TvcDamping>(damping);
			TvcDamping.DisplayUnit = TvcDamping.InputUnit = damping;

			var rateOgEnergy = GetDisplayUnit<RateOfEnergy>(IsSiUnit) as RateOfEnergy;
			_unitService.RegisterUnit<RateOfEnergy>(rateOgEnergy);
			RateOfEnergy.DisplayUnit = RateOfEnergy.InputUnit = rateOgEnergy;

			var pressure = GetDisplayUnit<Pressure>(IsSiUnit) as Pressure;
			_unitService.RegisterUnit<Pressure>(pressure);
			Pressure.DisplayUnit = Pressure.InputUnit = pressure;

			var rotationalStiffness = GetDisplayUnit<RotationalStiffness>(IsSiUnit) as RotationalStiffness;
			_unitService.RegisterUnit<RotationalStiffness>(rotationalStiffness);
			RotationalStiffness.DisplayUnit = RotationalStiffness.InputUnit = rotationalStiffness;

			var stress = GetDisplayUnit<Stress>(IsSiUnit) as Stress;
			_unitService.RegisterUnit<Stress>(stress);
			Stress.DisplayUnit = Stress.InputUnit = stress;

			var temperature = GetDisplayUnit<Temperature>(IsSiUnit) as Temperature;
			_unitService.RegisterUnit<Temperature>(temperature);
			Temperature.DisplayUnit = Temperature.InputUnit = temperature;

			var momentOfForce = GetDisplayUnit<MomentOfForce>(IsSiUnit) as MomentOfForce;
			_unitService.RegisterUnit<MomentOfForce>(momentOfForce);
			MomentOfForce.DisplayUnit = MomentOfForce.InputUnit = momentOfForce;

			var angle = GetDisplayUnit<Angle>(IsSiUnit) as Angle;
			_unitService.RegisterUnit<Angle>(angle);
			Angle.DisplayUnit = Angle.InputUnit = angle;

			var time = GetDisplayUnit<Time>(IsSiUnit) as Time;
			_unitService.RegisterUnit<Time>(time);
			Time.DisplayUnit = Time.InputUnit = time;

			var rotationalSpeed = GetDisplayUnit<RotationalSpeed>(IsSiUnit) as RotationalSpeed;
			_unitService.RegisterUnit<RotationalSpeed>(rotationalSpeed);
			RotationalSpeed.DisplayUnit = RotationalSpeed.InputUnit = rotationalSpeed;

			var frequency = GetDisplayUnit<Frequency>(IsSiUnit) as Frequency;
			_unitService.RegisterUnit<Frequency>(frequency);
			Frequency.DisplayUnit = Frequency.InputUnit = frequency;

			var angularVelocity = GetDisplayUnit<AngularVelocity>(IsSiUnit) as AngularVelocity;
			_unitService.RegisterUnit<AngularVelocity>(angularVelocity);
			AngularVelocity.DisplayUnit = AngularVelocity.InputUnit = angularVelocity;

			var viscosity = GetDisplayUnit<Viscosity>(IsSiUnit) as Viscosity;
			_unitService.RegisterUnit<Viscosity>(viscosity);
			Viscosity.DisplayUnit = Viscosity.InputUnit = viscosity;

			var vibrationStress = GetDisplayUnit<VibratoryStress>(IsSiUnit) as VibratoryStress;
			_unitService.RegisterUnit<VibratoryStress>(vibrationStress);
			VibratoryStress.DisplayUnit = VibratoryStress.InputUnit = vibrationStress;

			var angularDisplacement = GetDisplayUnit<AngularDisplacement>(IsSiUnit) as AngularDisplacement;
			_unitService.RegisterUnit<AngularDisplacement>(angularDisplacement);
			AngularDisplacement.DisplayUnit = AngularDisplacement.InputUnit = angularDisplacement;

			var percentage = GetDisplayUnit<Percentage>(IsSiUnit) as Percentage;
			_unitService.RegisterUnit<Percentage>(percentage);
			Percentage.DisplayUnit = Percentage.InputUnit = percentage;

			var mass = GetDisplayUnit<Mass>(IsSiUnit) as Mass;
			_unitService.RegisterUnit<Mass>(mass);
			Mass.DisplayUnit = Mass.InputUnit = mass;
		}

		/// <summary>
		/// From here on each member forwards to the wrapped service, with arguments and results
		/// passed through unchanged.
		/// </summary>
		public Quantity GetUnit(System.Type type)
		{
			return _unitService.GetUnit(type);
		}

		public T GetUnit<T>() where T : Quantity
		{
			return _unitService.GetUnit<T>();
		}

		public double? GetDisplayUnitAmount(Quantity quantity)
		{
			return _unitService.GetDisplayUnitAmount(quantity);
		}

		public double GetDisplayUnitAmount2(Quantity quantity)
		{
			return _unitService.GetDisplayUnitAmount2(quantity);
		}

		public string GetUnitName(System.Type type)
		{
			return _unitService.GetUnitName(type);
		}

		public string GetUnitName<T>() where T : Quantity
		{
			return _unitService.GetUnitName<T>();
		}

		public string GetFullUnitName(Quantity quantity)
		{
			return _unitService.GetFullUnitName(quantity);
		}

		public string GetFullUnitName(Quantity quantity, string stringFormat)
		{
			return _unitService.GetFullUnitName(quantity, stringFormat);
		}

		/// <summary>
		/// Unlike UpdateDisplayUnit, these overloads only register with the wrapped service and
		/// leave the static DisplayUnit and InputUnit fields as they are.
		/// </summary>
		public void RegisterUnit<T>(T desiredUnit) where T : Quantity
		{
			_unitService.RegisterUnit(desiredUnit);
		}

		public void RegisterUnit<T>(T desiredUnit, string desiredUnitName) where T : Quantity
		{
			_unitService.RegisterUnit(desiredUnit, desiredUnitName);
		}
	}
}
