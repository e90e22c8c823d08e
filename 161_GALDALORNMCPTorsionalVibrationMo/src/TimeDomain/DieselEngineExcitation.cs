/*
 * Builds engine torque from an imported excitation table and feeds it to a time-domain torsional
 * simulation. The constructor converts engine data to SI values and, for the theoretical method,
 * first writes a fresh pressure file. It then computes the mean indicated pressures, imports the
 * excitation file into ExcitationInstance and derives the free-running tangential pressure curve.
 * That curve comes from interpolating the harmonic coefficients at a pressure level and summing
 * them back into one value per crank degree. It also seeds every cylinder's per-bank state. During
 * stepping, CalculateTorqueAtGivenTime returns gas torque and CalculateMassTorque returns
 * reciprocating-mass torque, summing bank B for Vee engines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using GALDALOR.NMCP.TorsionalVibration.Model.TimeDomain;
using GALDALOR.NMCP.Common.Unit;
using Angle = GALDALOR.Brix.Units.Angle;
using Length = GALDALOR.Brix.Units.Length;
using Mass = GALDALOR.Brix.Units.Mass;
using MomentOfForce = GALDALOR.Brix.Units.MomentOfForce;
using RateOfEnergy = GALDALOR.NMCP.Common.Unit.RateOfEnergy;
using RotationalSpeed = GALDALOR.NMCP.Common.Unit.RotationalSpeed;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.TorsionalVibration.Model.TimeDomain
{
	public class DieselEngineExcitation
	{
		#region Fields

		private readonly DieselEngine _engine;
		/// <summary>
		/// Pressure attributed to mechanical losses at zero load, set by CalculateMips and used as
		/// the zero-torque end of the load interpolation.
		/// </summary>
		private double _mip0;
		/// <summary>
		/// Indicated pressure at MCR, the full-torque end of the load interpolation.
		/// </summary>
		private double _mipMcr;
		/// <summary>
		/// 2 or 4, set by CalculateMips; selects the cycle length and half-order stepping in the
		/// harmonic synthesis.
		/// </summary>
		private int _stroke;
		/// <summary>
		/// Angle histories passed by ref to TransientUtility.CalculateReferenceAngle; gas at
		/// reference speed, gas at cylinder speed and mass torque each keep a separate list so
		/// their records do not mix.
		/// </summary>
		private List<double> _recordAngleRefCylinderGass;
		private List<double> _recordAngleCurrentCylinderGass;
		private List<double> _recordAngleCurrentCylinderMass;

		/// <summary>
		/// Reference crank angle that must elapse before the load-dependent excitation starts;
		/// below it the free-running curve is used.
		/// </summary>
		private readonly double _angleInFreeRunning;
		private readonly double _excitationPhaseAngle;

		private readonly double _torqueMcr;
		private readonly double _speedMcr;
		private readonly double _phaseAngle;
		private readonly double _conectingRodRatio;
		private readonly double _reciprocatingMass;
		private readonly double _strokeLength;
		private readonly int _numberCylidners;
		private readonly double _referenceEnginePhaseAngle;
		private readonly double _areaBore;
		private readonly double _armBore;
		/// <summary>
		/// Tangential pressure curve at free-running power, one value per crank degree (360 or 720
		/// points).
		/// </summary>
		private readonly List<double> _tangentialPressuresFreeRunning;

		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the excitation instance.
		/// </summary>
		public Excitation ExcitationInstance { get; set; }
		/// <summary>
		/// Gets or sets the collection of cosine components.
		/// </summary>
		public List<double> CosComponents { get; set; }
		/// <summary>
		/// Gets or sets the collection of sine components.
		/// </summary>
		public List<double> SinComponents { get; set; }

		private bool IsVengine => _engine.EngineType == DieselType.Vee;

		private bool IsTheoreticalExcitation => _engine.ExcitationMethod == ExcitationMethodType.Theoretical;

        [XmlIgnore]
        public int EngineIndex { get; set; }

		/// <summary>
		/// Degrees in one working cycle: 360 only when NumberOfStrokes is exactly "2", otherwise
		/// 720.
		/// </summary>
		private double CrankAngleCyclic => _engine.NumberOfStrokes == "2" ? 360 : 720;
		public List<double> RefCylAngleList { get; set; }
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="DieselEngineExcitation"/> class.
		/// </summary>
		/// <param name="dieselEngine">The diesel engine.</param>
		/// <param name="fileToImport">The file to import.</param>
		/// <param name="referenceEnginePhaseAngle">The reference phase angle.</param>
		/// <param name="excitationPhaseAngle">The crank angle.</param>
		/// <param name="angleInFreeRunning">The angle in free runnin.</param>
		/// <param name="engineFreeWaterRunningSpeed">The engine Free Water Running Speed.</param>
		/// <param name="needUpdateCylinderPressure">The flag to check need to update cylinderpressure.</param>
		public DieselEngineExcitation(DieselEngine dieselEngine, string fileToImport, double referenceEnginePhaseAngle,
			double excitationPhaseAngle, double angleInFreeRunning, double engineFreeWaterRunningSpeed, bool needUpdateCylinderPressure = true)
		{
			_engine = dieselEngine;
			_referenceEnginePhaseAngle = referenceEnginePhaseAngle;
			_excitationPhaseAngle = excitationPhaseAngle;

			this._angleInFreeRunning = angleInFreeRunning;

			EngineIndex = dieselEngine.Index;
			_torqueMcr = _engine.NominalTorqueMCR.ConvertTo(MomentOfForce.KilonewtonMeter);
			_speedMcr = _engine.SpeedMCR.ConvertTo(RotationalSpeed.rpm);
			_phaseAngle = _engine.PhaseAngle.ConvertTo(Angle.Degree);
			_conectingRodRatio = _engine.ConnectingRodRatio;
			_reciprocatingMass = _engine.ReciprocatingMass.ConvertTo(Mass.Kilogram);
			_strokeLength = _engine.StrokeLength.ConvertTo(Length.Meter);
			// Piston area and crank radius (half stroke) turn a tangential pressure into torque as
			// pressure times area times radius.
			_areaBore = Math.PI * Math.Pow(_engine.Bore.ConvertTo(Length.Meter) / 2, 2);
            _armBore = _engine.StrokeLength.ConvertTo(Length.Meter) / 2;

			// Only when requested and the excitation is theoretical, the cylinder pressures are
			// recomputed and written to the file that FormTheExcitationInstance then imports.
			if (needUpdateCylinderPressure && IsTheoreticalExcitation)
			{
				TransientUtility.SaveStringBuilderToFile(Utility.FormNauticusCylinderPressures(
					_engine.CalculateCylinderPressures(out _), _engine.NumberOfStrokes, _engine.ConnectingRodRatio, 10, _engine.CalculateMips(), false),
					fileToImport);
			}

			// Must run before ConvertHarmonicToTangentialPressure, which reads _mip0, _mipMcr and
			// _stroke.
			CalculateMips();

			FormTheExcitationInstance(fileToImport);
			// Power in kW divided by angular speed in rad/s gives torque in kN·m; for 1000 kW at
			// 600 rpm, 1000 / 62.83 ≈ 15.9 kN·m, the same unit as _torqueMcr.
			var meanEffectivePressure = _engine.ActualPower.ConvertTo(RateOfEnergy.kW) / (_speedMcr * 2 * Math.PI / 60);

			// Torque scales with the square of the speed ratio; at half MCR speed the free-running
			// torque is a quarter of the MCR-speed value.
			var powerFreeRunning = Math.Pow(engineFreeWaterRunningSpeed / _speedMcr, 2) * meanEffectivePressure;
			_tangentialPressuresFreeRunning = ConvertHarmonicToTangentialPressure(powerFreeRunning);

			var cylinders = _engine.ListCylinder();
			_numberCylidners = dieselEngine.NumberOfCylinders;

			foreach (var cylinder in cylinders)
			{
				cylinder.TangentialPressureBankA = _tangentialPressuresFreeRunning;
				cylinder.TangentialPressureBankB = _tangentialPressuresFreeRunning;
				// Empty cycle lists make the first firing after free running trigger a pressure
				// refresh.
				cylinder.CrankAngleCyclesBankA = new List<int>();
				cylinder.CrankAngleCyclesBankB = new List<int>();
				// Mean torque per cylinder; the factor 1000 turns kN·m into N·m.
				cylinder.CylinderMeanTorqueBankA = (powerFreeRunning / _numberCylidners) * 1000;
				cylinder.CylinderMeanTorqueBankB = (powerFreeRunning / _numberCylidners) * 1000;
			}
		}

		/// <summary>
		/// Registers the two supported file formats in the shared list, then imports.
		/// ExcitationInstance stays unchanged when the path is empty or the import returns false.
		/// </summary>
		private void FormTheExcitationInstance(string fileToImport)
		{
			if (string.IsNullOrEmpty(fileToImport))
			{
				return;
			}

			ToolUtility.SupportedExciationFileFormat.Clear();
			ToolUtility.SupportedExciationFileFormat.Add(new NauticusExcitationFile());
			ToolUtility.SupportedExciationFileFormat.Add(new MeasuredExcitationFile());

			var modelSetup = new Excitation();

			if (ToolUtility.ImportExcitationFile(fileToImport, ref modelSetup))
			{
				ExcitationInstance = modelSetup;
			}
		}

		#endregion

		#region Public Methods
		/// <summary>
		/// Calculates the mean effective pressure of the mip, and mipMcr.
		/// </summary>
		public void CalculateMips()
		{
			var powerCylinder = this._engine.PowerPerCylinder.ConvertTo(RateOfEnergy.W);
			var stroke = this._engine.StrokeLength.ConvertTo(Length.Meter);
			var calibre = this._engine.Bore.ConvertTo(Length.Meter);
			var mechanicalEfficient = this._engine.EfficiencyMechanical;
			var speedMcr = this._engine.SpeedMCR.ConvertTo(RotationalSpeed.rpm);

			// The divisor (60 * _stroke) / 2 gives firings per second per rpm: 60 for two-stroke,
			// 120 for four-stroke. Swept volume times that firing rate turns power in W into mean
			// pressure in Pa.
			this._stroke = 2;
			if (this._engine.NumberOfStrokes == "4")
			{
				this._stroke = 4;
			}

			// First estimation of Mip(mean effective pressure)
			var mip = powerCylinder /
						(speedMcr * Math.PI * calibre * calibre / 4.0 * stroke / ((60 * _stroke) / 2.0));
			// With efficiency 0.9 and mip 20 bar, _mip0 = 2 bar and _mipMcr ≈ 22.2 bar.
			_mip0 = (1 - mechanicalEfficient) * mip;
			_mipMcr = mip / mechanicalEfficient;
		}

		private double CalculateMipForOverLoaded(double overloadTorque)
		{
			// Linear in torque: zero torque gives _mip0, _torqueMcr gives _mipMcr, half MCR torque
			// gives the midpoint; torque above MCR extrapolates.
			return _mip0 + ((overloadTorque / _torqueMcr) * (_mipMcr - _mip0));
		}

		/// <summary>
		/// Converts the harmonic to tangential pressure.
		/// </summary>
		/// <param name="overloadTorque">The overload torque.</param>
		public List<double> ConvertHarmonicToTangentialPressure(double overloadTorque)
		{
			// Interpolated coefficients are stored in CosComponents and SinComponents, then
			// synthesised at one point per degree over 360 or 720 degrees.
			var mip = CalculateMipForOverLoaded(overloadTorque);
			GetDataAtGivenMip(mip);
			var angle = 360;
			if (_stroke == 4)
			{
				angle = 720;
			}
			return InverseDiscreteFourierTransform(CosComponents, SinComponents, ExcitationInstance.NumberOfOrders, angle, _stroke);
		}

		/// <summary>
		/// Converts the tangential pressures to torques.
		/// </summary>
		/// <param name="tangentialPressures">The tangential pressures.</param>
		public List<double> ConvertTangentialPressuresToTorques(List<double> tangentialPressures)
		{
			var torques = new List<double>();
			foreach (var pressure in tangentialPressures)
			{
				var torque = TangentialPressureToTorque(pressure);
				torques.Add(torque);
			}
			return torques;
		}

		private double TangentialPressureToTorque(double pressure)
		{
			return pressure * _areaBore * _armBore;
		}

		/// <summary>
		/// Finds the two table pressures bracketing mip, assuming Pressures is ascending. With
		/// Pressures [5,10,15]: mip 12 gives count 2 and bracket 10–15; mip 3 gives count 0 and the
		/// first pair 5–10; mip 20 gives count 3, decremented to 2, so it extrapolates from 10–15.
		/// </summary>
		private void GetDataAtGivenMip(double mip)
		{
			double mip1;
			double mip2;
			var list = ExcitationInstance.Pressures.ToList();
			int count = list.TakeWhile(t => (mip >= t)).Count();
			if (count == list.Count)
			{
				count--;
			}
			var cosinValue1 = new List<double>();
			var cosinVlaue2 = new List<double>();
			var sinValue1 = new List<double>();
			var sinValue2 = new List<double>();
			if (count != 0)
			{
				mip1 = list[count - 1];
				mip2 = list[count];
			}
			else
			{
				mip1 = list[count]; mip2 = list[count + 1];
			}
			var cosinTable = ExcitationInstance.OrdersandCosines;
			GetAdjacentComponentData(count, cosinValue1, cosinVlaue2, cosinTable);
			var sinTable = ExcitationInstance.OrdersandSines;
			GetAdjacentComponentData(count, sinValue1, sinValue2, sinTable);
			// Sine terms are negated here and again in InverseDiscreteFourierTransform, so the net
			// sign matches the table.
			SinComponents = sinValue1.Select((t, i) => -LinearInterpolate(t, sinValue2[i], mip1, mip2, mip)).ToList();
			CosComponents = cosinValue1.Select((t, i) => LinearInterpolate(t, cosinVlaue2[i], mip1, mip2, mip)).ToList();
		}

		/// <summary>
		/// Straight line through (mip1,val1) and (mip2,val2), evaluated at mip; outside the bracket
		/// it extrapolates.
		/// </summary>
		private double LinearInterpolate(double val1, double val2, double mip1, double mip2, double mip)
		{
			return val1 + (((val2 - val1) / (mip2 - mip1)) * (mip - mip1));
		}

		/// <summary>
		/// Each table row is read one column further right than the pressure index: pressures
		/// count-1 and count map to columns count and count+1. At count 0, pressures 0 and 1 map to
		/// columns 1 and 2.
		/// </summary>
		private void GetAdjacentComponentData(int count, List<double> val1, List<double> val2, List<double[]> table)
		{
			foreach (var item in table)
			{
				if (count != 0)
				{
					val1.Add(item[count]);
					val2.Add(item[count + 1]);
				}
				else
				{
					val1.Add(item[count + 1]);
					val2.Add(item[count + 2]);
				}
			}
		}

		/// <summary>
		/// Calculate the tangential pressure.
		/// </summary>
		/// <param name="cosComponents">The cos components.</param>
		/// <param name="sinComponents">The sin components.</param>
		/// <param name="orders">The harmonic orders.</param>
		/// <param name="points">The total points.</param>
		/// <param name="stroke">The stroke of the engine.</param>
		public List<double> InverseDiscreteFourierTransform(List<double> cosComponents, List<double> sinComponents, int orders, int points, int stroke = 2)
		{
			// Sums the harmonics into one value per degree k. Order i starts at 1 and steps by 1
			// for two-stroke, or starts at 0.5 and steps by 0.5 for four-stroke. So order 0.5
			// completes one period over 720 points. No zero-order term is added; mean torque is
			// carried separately in CylinderMeanTorque.
			var pressure = new List<double>(new double[points]);
			double i = 1;
			if (stroke == 4)
			{
				i = 0.5;
			}
			for (var j = 0; j < orders; j++)
			{
				var a = cosComponents[j];
				// Undoes the negation applied in GetDataAtGivenMip.
				var b = -sinComponents[j];

				for (var k = 0; k < points; k++)
				{
					var angle = ((2.0 * Math.PI * i * k) / 360.0);
					pressure[k] = pressure[k] + ((a * Math.Cos(angle)) + (b * Math.Sin(angle)));
				}
				if (stroke == 4)
				{
					i = i + 0.5;
				}
				else
				{
					i++;
				}
			}

			return pressure;
		}

		/// <summary>
		/// Calculates the current tangential pressures.
		/// </summary>
		/// <param name="currentAngle">The current time.</param>
		/// <param name="originalPressures">The original tangential pressure.</param>
		/// <param name="firingAngle">The firing angle.</param>
		/// <param name="crankAngleCycyles">The crank angle cycyles.</param>
		/// <param name="overloadTorque">The overload torque.</param>
		/// <param name="originalCylMeanTorque">The original cyl mean torque.</param>
		/// <param name="neglectExcitation">if set to <c>true</c> [neglect excitation].</param>
		/// <param name="ratio">The current rpm / MIN rpm of current cylinder</param>
		/// <param name="torque">The harmonic torque</param>
		/// <param name="cylinderMeanTorque">The average torque of current cylinder</param>
		private List<double> CalculateTangentialPressuresAndTorque(double currentAngle, List<double> originalPressures, double firingAngle, List<int> crankAngleCycyles, double overloadTorque, double originalCylMeanTorque, bool neglectExcitation, double ratio, out double torque, out double cylinderMeanTorque)
		{
			// Returns null unless a new firing cycle starts with excitation active; then it
			// returns the refreshed curve for the caller to store.
			List<double> currentPressures = null;

			// The start offset is scaled by the speed ratio and wrapped into one cycle; at ratio ≈
			// 1, only the excitation phase angle is used.
			var offsetAngleToReferenceAngle = (_angleInFreeRunning * ratio + _excitationPhaseAngle * ratio) % CrankAngleCyclic;
			if (Math.Abs(ratio - 1) < 1e-6)
			{
				offsetAngleToReferenceAngle = _excitationPhaseAngle;
			}
			var angle = firingAngle - offsetAngleToReferenceAngle;
			var firingAngleCurrentCycle = angle;

			cylinderMeanTorque = originalCylMeanTorque;

			// Wraps a negative result into the cycle: firing 30° with offset 100° on a 720° cycle
			// gives -70, so 650.
			if (angle < 0)
			{
				firingAngleCurrentCycle = CrankAngleCyclic + angle;
			}
			// Integer truncation counts whole cycles since this firing angle; the refresh below
			// happens once per cycle number, only after the firing angle is reached.
			var cycleNumber = (int)((currentAngle - firingAngleCurrentCycle) / CrankAngleCyclic);
			if (crankAngleCycyles != null && !crankAngleCycyles.Contains(cycleNumber) && currentAngle >= firingAngleCurrentCycle)
			{
				crankAngleCycyles.Add(cycleNumber);
				if (!neglectExcitation)
				{
					currentPressures = ConvertHarmonicToTangentialPressure(overloadTorque);
					// Makes the torque of this same step use the refreshed curve.
					originalPressures = currentPressures;
				}
				cylinderMeanTorque = (overloadTorque / _numberCylidners) * 1000;
			}

			// Torque at this step, zero when excitation is neglected; the out parameter carries it
			// to the caller.
			torque = CalculateTorqueAtGivenCrankAngle(currentAngle, firingAngle, originalPressures, neglectExcitation);

			return currentPressures;
		}

		private double CalculateTorqueAtGivenCrankAngle(double currentAngle, double firingAngle, List<double> tangentialPressure, bool neglectEngineExcitation)
		{
			if (neglectEngineExcitation) return 0;
			// Wraps the angle since firing into one cycle. A negative angle gains 100 cycles
			// before the modulo, e.g. -30 on 720 gives 71970 % 720 = 690. Larger angles drop whole
			// cycles.
			var angle = currentAngle - firingAngle;
			if (angle < 0)
			{
				angle = 100 * CrankAngleCyclic + angle;
				// ReSharper disable once ArrangeRedundantParentheses
				angle = angle % CrankAngleCyclic;
			}
			if (angle > CrankAngleCyclic)
			{
				var cycles = (int)(angle / CrankAngleCyclic);
				angle = angle - cycles * CrankAngleCyclic;
			}
			var pressure = InterpolatePressureAtGivenAngle(angle, tangentialPressure);
			return TangentialPressureToTorque(pressure);
		}

		private double InterpolatePressureAtGivenAngle(double angle, List<double> pressures)
		{
			// Integer degree indexes the per-degree list. Angle 10.25 gives p[10] + 0.25·(p[11] −
			// p[10]); at or past the last index it interpolates toward p[0], closing the cycle.
			var angle0 = (int)angle;
			double pressure0;
			double pressure1;
			if (angle0 >= pressures.Count - 1)
			{
				pressure0 = pressures[pressures.Count - 1];
				pressure1 = pressures[0];
			}
			else
			{
				pressure0 = pressures[angle0];
				pressure1 = pressures[angle0 + 1];
			}
			return pressure0 + ((pressure1 - pressure0) * (angle - angle0));
		}

		/// <summary>
		/// Gas torque of one cylinder at time t in N·m, harmonic plus mean, with bank B added for
		/// Vee engines. It mutates the cylinder's pressure curves, cycle lists and mean torques.
		/// </summary>
		public double CalculateTorqueAtGivenTime(Cylinder cylinder, double overloadTorque, double t, int timePoint, double currentSpeed, double referenceRpm, double timeStep, bool neglectExcitation)
		{
			// Reference angle decides the free-running phase; the cylinder's own angle drives its
			// firing position.
			var currentAngle = TransientUtility.CalculateReferenceAngle(t, timePoint, referenceRpm, timeStep, ref _recordAngleRefCylinderGass);
			var currentCylinderAngle = TransientUtility.CalculateReferenceAngle(t, timePoint, currentSpeed, timeStep, ref _recordAngleCurrentCylinderGass);

			double torque;
			double unbalanceCylinderAngle;

			var ratio = currentSpeed / referenceRpm;
			// At matching speeds the firing angle is shifted by this engine's phase relative to
			// the reference engine; otherwise the raw firing angle is used.
			var firingAngle = cylinder.FiringAngleBankA.ConvertTo(Angle.Degree) + (_phaseAngle - _referenceEnginePhaseAngle);
			if (Math.Abs(ratio - 1) > 0.001)
			{
				firingAngle = cylinder.FiringAngleBankA.ConvertTo(Angle.Degree);
			}

			// During free running, the constant free-running curve and stored mean torque are
			// used, and cylinder state is not touched.
			if (currentAngle < _angleInFreeRunning)
			{
				torque = CalculateTorqueAtGivenCrankAngle(currentCylinderAngle, firingAngle, _tangentialPressuresFreeRunning, neglectExcitation) + cylinder.CylinderMeanTorqueBankA;
			}
			else
			{
				// Removes the free-running angle, scaled to this speed, so cycle counting starts
				// near zero.
				var offsetAngle = _angleInFreeRunning * ratio;

				var cycyles = cylinder.CrankAngleCyclesBankA;

				var currentMeanTorque = cylinder.CylinderMeanTorqueBankA;

				var newTangentialPressures = CalculateTangentialPressuresAndTorque(currentCylinderAngle - offsetAngle, cylinder.TangentialPressureBankA, firingAngle, cycyles, overloadTorque, currentMeanTorque, neglectExcitation, ratio, out unbalanceCylinderAngle, out currentMeanTorque);
				// Keeps the previous curve when no new cycle started.
				if (newTangentialPressures != null && newTangentialPressures.Count > 0)
				{
					cylinder.TangentialPressureBankA = newTangentialPressures;
				}
				cylinder.CylinderMeanTorqueBankA = currentMeanTorque;
				// The out value named unbalanceCylinderAngle holds the harmonic gas torque.
				torque = unbalanceCylinderAngle + cylinder.CylinderMeanTorqueBankA;
			}

			// Second bank repeats the same steps with the bank B state, and its torque is summed.
			if (IsVengine)
			{
				firingAngle = cylinder.FiringAngleBankB.ConvertTo(Angle.Degree) + (_phaseAngle - this._referenceEnginePhaseAngle);
				if (Math.Abs(ratio - 1) > 0.001)
				{
					firingAngle = cylinder.FiringAngleBankB.ConvertTo(Angle.Degree);
				}

				if (currentAngle < _angleInFreeRunning)
				{
					torque += CalculateTorqueAtGivenCrankAngle(currentCylinderAngle, firingAngle, _tangentialPressuresFreeRunning, neglectExcitation) + cylinder.CylinderMeanTorqueBankB;
				}
				else
				{
					var offsetAngle = this._angleInFreeRunning * ratio;

					var cycyles = cylinder.CrankAngleCyclesBankB;

					var currentMeanTorque = cylinder.CylinderMeanTorqueBankB;

					var newTangentialPressures = this.CalculateTangentialPressuresAndTorque(currentCylinderAngle - offsetAngle, cylinder.TangentialPressureBankB, firingAngle, cycyles, overloadTorque, currentMeanTorque, neglectExcitation, ratio, out unbalanceCylinderAngle, out currentMeanTorque);
					if (newTangentialPressures != null && newTangentialPressures.Count > 0)
					{
						cylinder.TangentialPressureBankB = newTangentialPressures;
					}
					cylinder.CylinderMeanTorqueBankB = currentMeanTorque;
					torque += unbalanceCylinderAngle + cylinder.CylinderMeanTorqueBankB;
				}
			}
			return torque;
		}

		/// <summary>
		/// Free-running pressure curve as torque in kN·m, one value per degree.
		/// </summary>
		public List<double> CalculateGasForceToDisplay()
		{
			var tangentialForces = new List<double>();
			foreach (var item in _tangentialPressuresFreeRunning)
			{
				tangentialForces.Add((TangentialPressureToTorque(item) / 1000));
			}
			return tangentialForces;
		}

		/// <summary>
		/// Mass torque in kN·m at MCR speed for each integer degree of the cycle.
		/// </summary>
		public List<double> CalculateMassForceToDisplay()
		{
			var tangentialForces = new List<double>();
			for (int i = 0; i < CrankAngleCyclic; i++)
			{
				var crankAngle = i * (Math.PI / 180);
				tangentialForces.Add(CalculateTangentialMassTorqueAtGivenCrankAngle(crankAngle, _speedMcr) / 1000);
			}
			return tangentialForces;
		}

		private double CalculateTangentialMassTorqueAtGivenCrankAngle(double crankAngle, double engineSpeed)
		{
			// −ω²·r²·m·f(θ, λ) with ω = rpm·π/30; at 600 rpm ω ≈ 62.83 rad/s, and r is half the
			// stroke.
			return -Math.Pow((engineSpeed * Math.PI / 30), 2) * Math.Pow(_strokeLength / 2, 2) * _reciprocatingMass * TransientUtility.TangentialOscillatingMass(crankAngle, _conectingRodRatio);
		}

		/// <summary>
		/// Uses the same cycle wrapping as the gas torque, then converts to radians; the
		/// referenceRpm argument is the speed used in the torque.
		/// </summary>
		public double CalculateMassForceAtGivenTime(double currentAngle, double firingAngle, double referenceRpm, bool neglectExcitation)
		{
			if(neglectExcitation) return 0;
			var angle = currentAngle - firingAngle;
			if (angle < 0)
			{
				angle = 100 * CrankAngleCyclic + angle;
				// ReSharper disable once ArrangeRedundantParentheses
				angle = angle % CrankAngleCyclic;
			}
			if (angle > CrankAngleCyclic)
			{
				var cycles = (int) (angle/CrankAngleCyclic);
				angle = angle - cycles*CrankAngleCyclic;
			}

			var crankAngle = angle*(Math.PI/180);
			return CalculateTangentialMassTorqueAtGivenCrankAngle(crankAngle, referenceRpm);
		}

		/// <summary>
		/// Uses its own angle record at the cylinder speed and passes currentSpeed as the speed for
		/// both banks.
		/// </summary>
		public double CalculateMassTorque(Cylinder cylinder, double t, int timePoint, double currentSpeed, double referenceRpm, double timeStep, bool neglectExcitation)
		{
			var currentCylinderAngle = TransientUtility.CalculateReferenceAngle(t, timePoint, currentSpeed, timeStep, ref _recordAngleCurrentCylinderMass);
			var ratio = currentSpeed / referenceRpm;

			var firingAngle = cylinder.FiringAngleBankA.ConvertTo(Angle.Degree) + (_phaseAngle - this._referenceEnginePhaseAngle);
			if (Math.Abs(ratio-1) > 0.001)
			{
				firingAngle = cylinder.FiringAngleBankA.ConvertTo(Angle.Degree);
			}
			var torque = this.CalculateMassForceAtGivenTime(currentCylinderAngle, firingAngle, currentSpeed, neglectExcitation);

			if (IsVengine)
			{
				firingAngle = cylinder.FiringAngleBankB.ConvertTo(Angle.Degree) + (_phaseAngle - this._referenceEnginePhaseAngle);
				if (Math.Abs(ratio - 1) > 0.001)
				{
					firingAngle = cylinder.FiringAngleBankB.ConvertTo(Angle.Degree);
				}
				torque += this.CalculateMassForceAtGivenTime(currentCylinderAngle, firingAngle, currentSpeed, neglectExcitation);
			}

			return torque;
		}

        #endregion
    }
}
