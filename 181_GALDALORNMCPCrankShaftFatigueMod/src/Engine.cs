/*
 * Holds the input parameters of one engine for the crankshaft fatigue model and turns them into a
 * theoretical cylinder-pressure curve. Each property setter stores its value only when it differs
 * and raises a change notification; setters for inputs to the pressure curve also call
 * UpdateCylinderPressure. That method feeds the current inputs to a pressure routine in Utility
 * and assigns the result through CylinderPressure. CylinderPressure's setter then signals
 * TheoreticalPressuresDiagram, which a view can rebuild as a pressure-over-crank-angle chart.
 * Validate adds one cross-field rule between connecting rod length and stroke.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.TorsionalVibration.Model;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.Brix.Units;

namespace GALDALOR.NMCP.CrankShaftFatigue.Model
{
	/// <summary>
	/// Bindable engine model; the base class supplies OnPropertyChanged and calls the Validate
	/// override below.
	/// </summary>
	public class Engine : NotifyPropertyChangedBase
	{
		private bool _nonConsecutive;
		private Mass _massConnectingRod;
		private Length _crankpinBoreDiameter;
		private Length _crankpinDiameter;
		/// <summary>
		/// The four firing-order arrays start with 20 zeroed slots each, however many cylinders per
		/// bank are set; a setter may replace an array with one of any length.
		/// </summary>
		private int[] _engineFiringOrderBankA = new int[20];
		private int[] _engineFiringOrderBankB = new int[20];
		private int[] _engineFiringOrderBankAAngle = new int[20];
		private int[] _engineFiringOrderBankBAngle = new int[20];
		private Angle _firingAngleBetweenBanks;
		private int _cylindersPerBank;
		private Utility.EngineType _type;
		private Utility.EngineConstruction _engineConstruction;
		private Utility.EngineCylinderConfiguration _cylinderConfiguration;
		private Utility.EngineFiringIntervals _firingIntervals;
		private Length _connectingRodLength;
		private RateOfEnergy _power;
		private RotationalSpeed _speed;
		private Length _cylinderDiameter;
		private Length _stroke;
		private double _compressionRatio;
		private Mass _crankshaftMassCylinder;
		private Pressure _maxCylinderPressure;
		private Pressure _maxCompPressure;
		private Pressure _chargeAirPressure;
		private Pressure _pressureBelowPiston;
		private Temperature _chargeAirTemp;
		private Percentage _thermalEfficiency;
		private Percentage _mechEfficiency;
		private double _formFactorHeatRelease;
		private Angle _ignitionAngle;
		private Angle _engineEndOfCombustion;
		private Angle _exhaustStart;
		private Angle _inletStart;
		private Angle _exhaustClose;
		/// <summary>
		/// Firing orders typed as free text; nothing in this class parses them into the integer
		/// arrays above.
		/// </summary>
		private string _inputFiringOrderA;
		private string _inputFiringOrderB;

		/// <summary>
		/// Derived each time it is read and has no setter, so it is kept out of XML serialization.
		/// </summary>
		[XmlIgnore]
		public bool IsEngineConfigurationDefined
		{
			get
			{
				// とりあえずパワー、回転速度、シリンダ径、ストローク長、コネロッド長、クランクシャフト質量
				// シリンダ圧力にて判定しています
				var isDefined = Power.Amount * Speed.Amount * CylinderDiameter.Amount * Stroke.Amount * ConnectingRodLength.ConvertTo(Length.Meter) * CrankshaftMassCylinder.Amount * PressureBelowPiston.Amount != 0;

				return isDefined;
			}
		}

		public int[] EngineFiringOrderBankA
		{
			get { return _engineFiringOrderBankA; }
			set
			{
				// The array setters compare references, so changing elements of the current array
				// in place raises no notification; only assigning a different array instance does.
				if (value != _engineFiringOrderBankA)
				{
					_engineFiringOrderBankA = value;
					OnPropertyChanged("EngineFiringOrderBankA", true);
				}
			}
		}

		public int[] EngineFiringOrderBankB
		{
			get { return _engineFiringOrderBankB; }
			set
			{
				if (value != _engineFiringOrderBankB)
				{
					_engineFiringOrderBankB = value;
					OnPropertyChanged("EngineFiringOrderBankB", true);
				}
			}
		}

		public int[] EngineFiringOrderBankAAngle
		{
			get { return _engineFiringOrderBankAAngle; }
			set
			{
				if (value != _engineFiringOrderBankAAngle)
				{
					_engineFiringOrderBankAAngle = value;
					OnPropertyChanged("EngineFiringOrderBankAAngle", true);
				}
			}
		}

		public int[] EngineFiringOrderBankBAngle
		{
			get { return _engineFiringOrderBankBAngle; }
			set
			{
				if (_engineFiringOrderBankBAngle != value)
				{
					_engineFiringOrderBankBAngle = value;
					OnPropertyChanged("EngineFiringOrderBankBAngle", true);
				}
			}
		}

		[ParameterDescription(DisplayName = "Non-consecutive firing angle")]
		public bool NonConsecutive
		{
			get { return _nonConsecutive; }
			set
			{
				if (_nonConsecutive != value)
				{
					_nonConsecutive = value;
					OnPropertyChanged("NonConsecutive", true);
				}
			}
		}

		public Mass MassConnectingRod
		{
			get { return _massConnectingRod; }
			set
			{
				if (_massConnectingRod != value)
				{
					_massConnectingRod = value;
					OnPropertyChanged("MassConnectingRod", true);
				}
			}
		}

		/// <summary>
		/// Crank pin bore diameter [mm]
		/// </summary>
		public Length CrankpinBoreDiameter
		{
			get { return _crankpinBoreDiameter; }
			set
			{
				if (_crankpinBoreDiameter != value)
				{
					_crankpinBoreDiameter = value;
					OnPropertyChanged("CrankpinBoreDiameter", true);
				}
			}
		}

		/// <summary>
		/// Crank pin diameter [mm]
		/// </summary>
		public Length CrankpinDiameter
		{
			get { return _crankpinDiameter; }
			set
			{
				if (_crankpinDiameter != value)
				{
					_crankpinDiameter = value;
					OnPropertyChanged("CrankpinDiameter", true);
				}
			}
		}

		/// <summary>
		/// Reads and writes the public cylinderPressure field, so the field's initial 1000-zero
		/// array is what the chart shows until the first recompute.
		/// </summary>
		public double[] CylinderPressure
		{
			get { return cylinderPressure; }
			set
			{
				if (cylinderPressure != value)
				{
					cylinderPressure = value;
					// The notification names the chart property, not this one, so a view bound to
					// TheoreticalPressuresDiagram reads its getter again and builds a fresh chart
					// from the new values.
					OnPropertyChanged("TheoreticalPressuresDiagram", false);
				}
			}
		}

		/// <summary>
		/// 圧力変位
		/// </summary>
		[XmlIgnore]
		public ChartDataItem TheoreticalPressuresDiagram
		{
			get
			{
				const string xLegend = "Crank angle";
				const string yLegend = "Pressure";
				var serieName = "Pressures";
				const int xDecimals = 0;
				const int yDecimals = 0;

				// A new ChartDataItem is built on every read, so the view never holds a chart that
				// later changes under it.
				var chat = new ChartDataItem { Title = "", XLegend = xLegend, YLegend = yLegend, XDecimals = xDecimals, YDecimals = yDecimals, ToolBarVisible = false };

				chat.Series = new List<Serie>();
				// Starts at 720 points; only the two branches below set the X axis bounds, so an
				// engine type matching neither keeps 720 points without explicit bounds.
				var nn = 720;
				if (Type == Utility.EngineType.FourStroke)
				{
					nn = 720;
					chat.AxisXMin = 0;
					chat.AxisXMax = 720;
				}
				// Two-stroke engines use 360 points for one revolution, and four-stroke engines
				// use 720 for two. The loop below reads CylinderPressure[0] to [nn-1], so the
				// array must hold at least nn values.
				if (Type == Utility.EngineType.TwoStroke)
				{
					nn = 360;
					chat.AxisXMin = 0;
					chat.AxisXMax = 360;
				}

				var adjustedPressure = new Serie { SerieName = serieName, X = new Angle[nn], Y = new Pressure[nn] };
				for (var i = 0; i < nn; i++)
				{
					adjustedPressure.X[i] = (i) * Angle.Degree;
					// Treats each stored value as pascals: dividing by the Bar/Pa ratio (1 bar =
					// 100000 Pa) gives a count of bars, and that count is then rebuilt as a
					// Pressure in bar. Example: 5000000 becomes 50 bar at crank angle i degrees.
					adjustedPressure.Y[i] = ((CylinderPressure[i]) / (Pressure.Bar / Pressure.Pa)) * Pressure.Bar;
				}
				chat.Series.Add(adjustedPressure);

				return chat;
			}
		}

		[ParameterDescription(DisplayName = "Firing angle between banks", DisplayNameForVerit = "30. Firing angle between banks", StringFormat = "{0:F1}")]
		public Angle FiringAngleBetweenBanks
		{
			get { return _firingAngleBetweenBanks; }
			set
			{
				if (_firingAngleBetweenBanks != value)
				{
					_firingAngleBetweenBanks = value;
					OnPropertyChanged("FiringAngleBetweenBanks", true);
				}
			}
		}

		[ParameterDescription(DisplayName = "Cylinders per bank", DisplayNameForVerit = "6 . Cylinders per bank")]
		public int CylindersPerBank
		{
			get { return _cylindersPerBank; }
			set
			{
				if (_cylindersPerBank != value)
				{
					_cylindersPerBank = value;
					OnPropertyChanged("CylindersPerBank", true);
					// Changing the cylinder count does not replace the firing-order arrays; the
					// two extra notifications only make bound views read them again.
					OnPropertyChanged("EngineFiringOrderBankA", true);
					OnPropertyChanged("EngineFiringOrderBankB", true);
				}
			}
		}

		[ParameterDescription(DisplayName = "Engine type", DisplayNameForVerit = "1 . Engine type")]
		public Utility.EngineType Type
		{
			get { return _type; }
			set
			{
				if (_type != value)
				{
					_type = value;
					OnPropertyChanged("Type", true);
					OnPropertyChanged("EngineFiringOrderBankA", true);
					OnPropertyChanged("EngineFiringOrderBankB", true);
					// The engine type decides the point count of the pressure curve, so the curve
					// is recomputed as well as the firing-order views being refreshed.
					UpdateCylinderPressure();
				}
			}
		}

		[ParameterDescription(DisplayName = "Engine construction", DisplayNameForVerit = "     Engine construction")]
		public Utility.EngineConstruction EngineConstruction
		{
			get { return _engineConstruction; }
			set
			{
				if (_engineConstruction != value)
				{
					_engineConstruction = value;
					OnPropertyChanged("EngineConstruction", true);
				}
			}
		}

		[ParameterDescription(DisplayName = "Cylinder configuration", DisplayNameForVerit = "2 . Cylinder configuration")]
		public Utility.EngineCylinderConfiguration CylinderConfiguration
		{
			get { return _cylinderConfiguration; }
			set
			{
				if (_cylinderConfiguration != value)
				{
					_cylinderConfiguration = value;
					OnPropertyChanged("CylinderConfiguration", true);
				}
			}
		}

		[ParameterDescription(DisplayName = "Firing intervals", DisplayNameForVerit = "8 . Firing intervals")]
		public Utility.EngineFiringIntervals FiringIntervals
		{
			get { return _firingIntervals; }
			set
			{
				if (_firingIntervals != value)
				{
					_firingIntervals = value;
					OnPropertyChanged("FiringIntervals", true);
				}
			}
		}

		/// <summary>
		/// Resets the inputs of the theoretical pressure method through their property setters, so
		/// each one that actually changes raises its notification and triggers its own
		/// UpdateCylinderPressure call, one recompute per changed value.
		/// </summary>
		public void ClearTheoreticalMethodData()
		{
			CompressionRatio = 0;
			MaxCylinderPressure = 0 * Pressure.Bar;
			MaxCompPressure = 0 * Pressure.Bar;
			ChargeAirPressure = 0 * Pressure.Bar;
			// Clears to 0 °C, not to the 40 °C the constructor uses, and the efficiencies also go
			// to 0 instead of 40% and 90%.
			ChargeAirTemp = 0 * Temperature.DegreeCelsius;
			ThermalEfficiency = 0 * Percentage.Hundredth;
			MechEfficiency = 0 * Percentage.Hundredth;
			FormFactorHeatRelease = 0;
			IgnitionAngle = 0 * Angle.Degree;
			EngineEndOfCombustion = 0 * Angle.Degree;
			ExhaustStart = 0 * Angle.Degree;
			InletStart = 0 * Angle.Degree;
			ExhaustClose = 0 * Angle.Degree;
		}

		[RequiredAndLargerThanZero]
		[ParameterDescription(DisplayName = "Connecting rod length", DisplayNameForVerit = "27. Connecting rod length", StringFormat = "{0:F1}")]
		public Length ConnectingRodLength
		{
			get { return _connectingRodLength; }
			set
			{
				if (_connectingRodLength != value)
				{
					_connectingRodLength = value;
					OnPropertyChanged("ConnectingRodLength", true);
					// The new value is stored before the recompute, so UpdateCylinderPressure sees
					// it. The rod length is also the divisor of the crank ratio computed there.
					UpdateCylinderPressure();
				}
			}
		}

		[RequiredAndLargerThanZero]
		[ParameterDescription(DisplayName = "Shaft power (per cyl.)", DisplayNameForVerit = "9 . Shaft power (per cyl.)", StringFormat = "{0:F2}")]
		public RateOfEnergy Power
		{
			get { return _power; }
			set
			{
				if (_power != value)
				{
					_power = value;
					OnPropertyChanged("Power", true);
					UpdateCylinderPressure();
				}
			}
		}

		[RequiredAndLargerThanZero]
		[ParameterDescription(DisplayName = "Engine speed (at MCR)", DisplayNameForVerit = "10. Engine speed (at MCR)", StringFormat = "{0:F1}")]
		public RotationalSpeed Speed
		{
			get { return _speed; }
			set
			{
				if (_speed != value)
				{
					_speed = value;
					OnPropertyChanged("Speed", true);
					UpdateCylinderPressure();
				}
			}
		}

		[RequiredAndLargerThanZero]
		[ParameterDescription(DisplayName = "Cylinder diameter", DisplayNameForVerit = "25. Cylinder diameter", StringFormat = "{0:F1}")]
		public Length CylinderDiameter
		{
			get { return _cylinderDiameter; }
			set
			{
				if (_cylinderDiameter != value)
				{
					_cylinderDiameter = value;
					OnPropertyChanged("CylinderDiameter", true);
					UpdateCylinderPressure();
				}
			}
		}

		[RequiredAndLargerThanZero]
		[ParameterDescription(DisplayName = "Length of stroke", DisplayNameForVerit = "26. Length of stroke", StringFormat = "{0:F1}")]
		public Length Stroke
		{
			get { return _stroke; }
			set
			{
				if (_stroke != value)
				{
					_stroke = value;
					OnPropertyChanged("Stroke", true);
					UpdateCylinderPressure();
				}
			}
		}

		/// <summary>
		/// 圧縮比
		/// </summary>
		[RequiredAndLargerThanZero]
		[ParameterDescription(DisplayName = "Compression ratio", DisplayNameForVerit = "15. Compression ratio", StringFormat = "{0:F2}")]
		public double CompressionRatio
		{
			get { return _compressionRatio; }
			set
			{
				if (_compressionRatio != value)
				{
					_compressionRatio = value;
					OnPropertyChanged("CompressionRatio", true);
					UpdateCylinderPressure();
				}
			}
		}

		[RequiredAndLargerThanZero]
		[ParameterDescription(DisplayName = "Reciprocating mass (per cyl.)", DisplayNameForVerit = "28. Reciprocating mass (per cyl.)", StringFormat = "{0:F1}")]
		public Mass CrankshaftMassCylinder
		{
			get { return _crankshaftMassCylinder; }
			set
			{
				// Reciprocating mass is not an input to the pressure curve, so this setter only
				// notifies; in this class the value is read only by IsEngineConfigurationDefined.
				if (_crankshaftMassCylinder != value)
				{
					_crankshaftMassCylinder = value;
					OnPropertyChanged("CrankshaftMassCylinder", true);
				}
			}
		}

		[RequiredAndLargerThanZero]
		[ParameterDescription(DisplayName = "Max. cyl. pressure (at MCR)", DisplayNameForVerit = "14. Max. cyl. pressure (at MCR)", StringFormat = "{0:F2}")]
		public Pressure MaxCylinderPressure
		{
			get { return _maxCylinderPressure; }
			set
			{
				if (_maxCylinderPressure != value)
				{
					_maxCylinderPressure = value;
					OnPropertyChanged("MaxCylinderPressure", true);
					UpdateCylinderPressure();
				}
			}
		}

		[RequiredAndLargerThanZero]
		[ParameterDescription(DisplayName = "Max. compr. pressure (at MCR)", DisplayNameForVerit = "      Max. compr. pressure (at MCR)", StringFormat = "{0:F2}")]
		public Pressure MaxCompPressure
		{
			get { return _maxCompPressure; }
			set
			{
				if (_maxCompPressure != value)
				{
					_maxCompPressure = value;
					OnPropertyChanged("MaxCompPressure", true);
					UpdateCylinderPressure();
				}
			}
		}

		[RequiredAndLargerThanZero]
		[ParameterDescription(DisplayName = "Charge air pressure (abs)", DisplayNameForVerit = "13. Charge air pressure (abs)", StringFormat = "{0:F2}")]
		public Pressure ChargeAirPressure
		{
			get { return _chargeAirPressure; }
			set
			{
				if (_chargeAirPressure != value)
				{
					_chargeAirPressure = value;
					OnPropertyChanged("ChargeAirPressure", true);
					UpdateCylinderPressure();
				}
			}
		}

		[RequiredAndLargerThanZero]
		[ParameterDescription(DisplayName = "Pressure below piston", DisplayNameForVerit = "      Pressure below piston", StringFormat = "{0:F2}")]
		public Pressure PressureBelowPiston
		{
			get { return _pressureBelowPiston; }
			set
			{
				// Like the reciprocating mass, this pressure does not feed the pressure curve, so
				// no recompute follows a change.
				if (_pressureBelowPiston != value)
				{
					_pressureBelowPiston = value;
					OnPropertyChanged("PressureBelowPiston", true);
				}
			}
		}

		[ParameterDescription(DisplayName = "Charge air temp. (after cooler)", DisplayNameForVerit = "16. Charge air temp. (after cooler)", StringFormat = "{0:F1}")]
		public Temperature ChargeAirTemp
		{
			get { return _chargeAirTemp; }
			set
			{
				if (_chargeAirTemp != value)
				{
					_chargeAirTemp = value;
					OnPropertyChanged("ChargeAirTemp", true);
					UpdateCylinderPressure();
				}
			}
		}

		[RequiredAndLargerThanZero]
		[ParameterDescription(DisplayName = "Thermal efficiency (~40%)", DisplayNameForVerit = "17. Thermal efficiency (~40%)", StringFormat = "{0:F2}")]
		public Percentage ThermalEfficiency
		{
			get { return _thermalEfficiency; }
			set
			{
				if (_thermalEfficiency != value)
				{
					_thermalEfficiency = value;
					OnPropertyChanged("ThermalEfficiency", true);
					UpdateCylinderPressure();
				}
			}
		}

		[RequiredAndLargerThanZero]
		[ParameterDescription(DisplayName = "Mechanical efficiency (~90%)", DisplayNameForVerit = "18. Mechanical efficiency (~90%)", StringFormat = "{0:F2}")]
		public Percentage MechEfficiency
		{
			get { return _mechEfficiency; }
			set
			{
				if (_mechEfficiency != value)
				{
					_mechEfficiency = value;
					OnPropertyChanged("MechEfficiency", true);
					UpdateCylinderPressure();
				}
			}
		}

		[RequiredAndLargerThanZero]
		[ParameterDescription(DisplayName = "Form factor (for R.O.H.R)", DisplayNameForVerit = "19. Form factor (for R.O.H.R)", StringFormat = "{0:F2}")]
		public double FormFactorHeatRelease
		{
			get { return _formFactorHeatRelease; }
			set
			{
				if (_formFactorHeatRelease != value)
				{
					_formFactorHeatRelease = value;
					OnPropertyChanged("FormFactorHeatRelease", true);
					UpdateCylinderPressure();
				}
			}
		}

		[ParameterDescription(DisplayName = "Ignition angle (neg. before FTDC) V1", DisplayNameForVerit = "20. Ignition angle (neg. before FTDC) V1", StringFormat = "{0:F1}")]
		public Angle IgnitionAngle
		{
			get { return _ignitionAngle; }
			set
			{
				if (_ignitionAngle != value)
				{
					_ignitionAngle = value;
					OnPropertyChanged("IgnitionAngle", true);
					UpdateCylinderPressure();
				}
			}
		}

		[ParameterDescription(DisplayName = "End of combustion (FTDC=0) V2", DisplayNameForVerit = "21. End of combustion (FTDC=0) V2", StringFormat = "{0:F1}")]
		public Angle EngineEndOfCombustion
		{
			get { return _engineEndOfCombustion; }
			set
			{
				if (_engineEndOfCombustion != value)
				{
					_engineEndOfCombustion = value;
					OnPropertyChanged("EngineEndOfCombustion", true);
					UpdateCylinderPressure();
				}
			}
		}

		[ParameterDescription(DisplayName = "Exhaust starts (FTDC=0) V3", DisplayNameForVerit = "22. Exhaust starts (FTDC=0) V3", StringFormat = "{0:F1}")]
		public Angle ExhaustStart
		{
			get { return _exhaustStart; }
			set
			{
				if (_exhaustStart != value)
				{
					_exhaustStart = value;
					OnPropertyChanged("ExhaustStart", true);
					UpdateCylinderPressure();
				}
			}
		}

		[ParameterDescription(DisplayName = "Inlet starts (FTDC=0) V4", DisplayNameForVerit = "23. Inlet starts (FTDC=0) V4", StringFormat = "{0:F1}")]
		public Angle InletStart
		{
			get { return _inletStart; }
			set
			{
				if (_inletStart != value)
				{
					_inletStart = value;
					OnPropertyChanged("InletStart", true);
					UpdateCylinderPressure();
				}
			}
		}

		[ParameterDescription(DisplayName = "Last inlet/exhaust close (FTDC=0) V5", DisplayNameForVerit = "24. Last inlet/exhaust close (FTDC=0) V5", StringFormat = "{0:F1}")]
		public Angle ExhaustClose
		{
			get { return _exhaustClose; }
			set
			{
				if (_exhaustClose != value)
				{
					_exhaustClose = value;
					OnPropertyChanged("ExhaustClose", true);
					UpdateCylinderPressure();
				}
			}
		}

		public string InputFiringOrderA
		{
			get { return _inputFiringOrderA; }
			set
			{
				if (_inputFiringOrderA != value)
				{
					_inputFiringOrderA = value;
					OnPropertyChanged("InputFiringOrderA", true);
				}
			}
		}

		public string InputFiringOrderB
		{
			get { return _inputFiringOrderB; }
			set
			{
				if (_inputFiringOrderB != value)
				{
					_inputFiringOrderB = value;
					OnPropertyChanged("InputFiringOrderB", true);
				}
			}
		}

		/// <summary>
		/// Public backing array for CylinderPressure, replaced by each recompute; its 1000 zeros
		/// are what the chart shows before any input has changed.
		/// </summary>
		public double[] cylinderPressure = new double[1000];

		/// <summary>
		/// Called from the setters of every input the pressure curve depends on, so the curve stays
		/// in step with the inputs after each change.
		/// </summary>
		private void UpdateCylinderPressure()
		{
			// Crank ratio is half the stroke divided by the connecting rod length, both in meters.
			// Example: stroke 400 mm and rod 1000 mm give 0.2 / 1.0 = 0.2. Validate flags a rod
			// length at or below half the stroke, which is a ratio of 1 or more.
			var ratioCranl = 0.5 * Stroke.ConvertTo(Length.Meter) /
					(ConnectingRodLength.ConvertTo(Length.Meter));

			// Assigning through the property, not the field, is what raises the chart
			// notification. Crank ratio replaces the rod length here, and the mass and
			// below-piston pressure are not passed.
			CylinderPressure = Utility.CN41_3_Jan2009_CalculateTheoreticalPressures(Type, CylinderDiameter, Stroke, ratioCranl,
				CompressionRatio, ChargeAirPressure, ChargeAirTemp, Speed, Power, MaxCylinderPressure, MaxCompPressure,
				ThermalEfficiency, MechEfficiency, FormFactorHeatRelease, IgnitionAngle, EngineEndOfCombustion, ExhaustStart,
				InletStart, ExhaustClose);
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public Engine()
		{
			// The constructor assigns backing fields directly, so no notifications fire and
			// UpdateCylinderPressure never runs here; the curve stays all zeros until some input
			// setter changes a value.
			_firingAngleBetweenBanks = 0 * Angle.Degree;
			_cylindersPerBank = 0;
			_type = Utility.EngineType.FourStroke;
			_cylinderConfiguration = Utility.EngineCylinderConfiguration.InLine;
			_firingIntervals = Utility.EngineFiringIntervals.EngineEqual;
			_power = 0 * RateOfEnergy.kW;
			_speed = 0 * RotationalSpeed.rpm;
			_cylinderDiameter = 0 * Length.Millimeter;
			_stroke = 0 * Length.Millimeter;
			_connectingRodLength = 0 * Length.Millimeter;
			_compressionRatio = 0;
			_crankshaftMassCylinder = 0 * Mass.Kilogram;
			_maxCylinderPressure = 0 * Pressure.Bar;
			_maxCompPressure = 0 * Pressure.Bar;
			_chargeAirPressure = 0 * Pressure.Bar;
			// Defaults to 1 bar rather than 0, so this factor alone does not make
			// IsEngineConfigurationDefined false.
			_pressureBelowPiston = 1 * Pressure.Bar;
			_chargeAirTemp = 40 * Temperature.DegreeCelsius;
			_thermalEfficiency = 40 * Percentage.Hundredth;
			_mechEfficiency = 90 * Percentage.Hundredth;
			_formFactorHeatRelease = 1;
			// Combustion timing defaults in degrees, measured from firing top dead centre:
			// ignition 5 before it, end of combustion 55 after, exhaust opening 130 after.
			_ignitionAngle = -5 * Angle.Degree;
			_engineEndOfCombustion = 55 * Angle.Degree;
			_exhaustStart = 130 * Angle.Degree;
			_inletStart = 0 * Angle.Degree;
			_exhaustClose = 0 * Angle.Degree;
			_inputFiringOrderA = string.Empty;
			_inputFiringOrderB = string.Empty;

            _massConnectingRod = 0 * Mass.Kilogram;
            _crankpinBoreDiameter =  0 * Length.Millimeter;
            _crankpinDiameter = 0 * Length.Millimeter;
        }

		/// <summary>
		/// Only the connecting rod length is checked, and only when that property name is passed;
		/// every other name, and any rod length above half the stroke, returns an empty string.
		/// </summary>
		protected override string Validate(string propertyName)
		{
			// Example: with a 400 mm stroke, a rod of 200 mm or less returns the message, and 201
			// mm passes. A stroke change alone does not run this check, because the rule is keyed
			// to the rod length's property name only.
			if (propertyName == "ConnectingRodLength" && ConnectingRodLength.ConvertTo(Length.Meter) <= 0.5 * Stroke.ConvertTo(Length.Meter))
			{
				return "Connecting rod length <= 0.5 * length of stroke.";
			}

			return string.Empty;
		}
	}
}
