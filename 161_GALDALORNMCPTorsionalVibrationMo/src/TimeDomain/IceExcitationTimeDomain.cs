using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using GALDALOR.NMCP.Common.Core;

namespace GALDALOR.NMCP.TorsionalVibration.Model.TimeDomain
{
	/// <summary>
	/// Propeller ice-impact torque over one impact sequence lasting Nq revolutions, with blade hits
	/// spread evenly around the turn.
	/// </summary>
	public class IceExcitationTimeDomain
	{
		private readonly double _torqueMax;
		private readonly double _bladeNumbers;
		private readonly IceCommonData _iceCommonData;
		private List<double> _recordAngleRefMass; 
		private List<double> _recordAnglePropeller;

		private double _propellerAngleBeforeImpacting;
		private readonly double _iceImpactingPhaseAngle;
		private readonly double _propellerRpmRatio;

		public bool IsTmaxVariable { get; set; }
		/// <summary>
		/// Gets Nq, twice the ice thickness.
		/// </summary>
		public double Nq
		{
			get
			{
				double nq = 0;
				if (_iceCommonData != null)
				{
					// Fills Hice_IceThickness in the shared data before it is read.
					new IceClassCriteria(_iceCommonData).DetermineIceThickness();
					nq = 2 * _iceCommonData.Hice_IceThickness;
				}
				return nq;
			}
		}

		public int TimeStepLimit { get; set; }

		public double TotalAngle { get; set; }

		public List<double> IceImpactList { get; set; }

        [XmlIgnore]
		public double AngleBeforeIceImpact { get; set; }

        [XmlIgnore]
		public double SpeedBollardConsition { get; set; }
		/// <summary>
		/// Initializes a new instance of the <see cref="IceExcitationTimeDomain"/> class.
		/// </summary>
		/// <param name="bladeNumbers">The blade numbers.</param>
		/// <param name="iceCommonData">The ice related computation data.</param>
		/// <param name="iceImpactingPhaseAngle">The phase angle to be used in the Ice excitation calculation</param>
		/// <param name="propellerRpmRatio">The propeller rpm ratio applied to the ice load.</param>
		public IceExcitationTimeDomain(double bladeNumbers, IceCommonData iceCommonData, double iceImpactingPhaseAngle, double propellerRpmRatio)
		{
			IceImpactList = new List<double>();
			_iceCommonData = iceCommonData;
			_iceImpactingPhaseAngle = iceImpactingPhaseAngle;
			_propellerRpmRatio = propellerRpmRatio;
			_bladeNumbers = bladeNumbers;
			// Impact sequence length: with Nq = 3 it is 1080 degrees.
			TotalAngle = 360 * Nq;
			if (_iceCommonData != null)
			{
				new IceClassCriteria(_iceCommonData).CalcualteMaxPropellerIceTorque();
				// Scaled to N·m by 1000.
				_torqueMax = _iceCommonData.MaxPropellerIceTorque * 1000;
			}
		}

		/// <summary>
		/// Converts the given time to excitation angle.
		/// </summary>
		public double ConvertTimeToExcitationAngle(double t, double rpm)
		{
			return ((rpm / 60) * 360 * t);
		}

		/// <summary>
		/// Calculates the ice impact at the given angle.
		/// </summary>
		/// <param name="iceCommonData">The ice related computation data.</param>
		/// <param name="angle">The angle to calculate.</param>
		/// <param name="speedRatio">The value of speed ratio, used to modify the Tmax.</param>
		private double IceImpact(IceCommonData iceCommonData, double angle, double speedRatio)
		{
			var tmax = _torqueMax;
			if (Math.Abs(speedRatio - 1) > 1e-6)
			{
				// Off the bollard speed, Tmax scales with speed ratio^0.17; ratio 0.5 gives about
				// 0.89·Tmax.
				tmax = _torqueMax * Math.Pow(speedRatio, 0.17);
			}
			var torque = CalMultipleBladeExcitation(angle, iceCommonData.Alphai, iceCommonData.Cq, iceCommonData.IceExcitationPattern, tmax);

			// Records at most TimeStepLimit+1 values for display; the returned torque is not
			// limited.
			if (IceImpactList.Count <= TimeStepLimit)
			{
				IceImpactList.Add(torque);
			}
			return torque;
		}

		/// <summary>
		/// Calculates the multiple blade excitation.
		/// </summary>
		/// <param name="angle">The angle.</param>
		/// <param name="alpha">The alpha.</param>
		/// <param name="cq">The cq.</param>
		/// <param name="impactCase">The impactCase.</param>
		/// <param name="torqueMax">The maximum ice torque.</param>
		public double CalMultipleBladeExcitation(double angle, double alpha, double cq, string impactCase, double torqueMax)
		{
			double totaltorque = 0;
			var loopCounts = (int) Nq + 1;
			for (var i = 0; i < loopCounts; i++)
			{
				// Outside (0, TotalAngle) or with "No Case" the result is zero; the check does not
				// depend on i, so the loop stays at zero.
				if ((angle >= TotalAngle) || (angle <= 0) || impactCase == "No Case")
				{
					totaltorque = 0;
				}
				else
				{
					for (int j = 1; j <= _bladeNumbers; j++)
					{
						var calAngle = angle - ((j - 1) / _bladeNumbers) * 360 - (i * 360);
						// Linear ramp in over the first 270 degrees and out over the last 270
						// degrees of the sequence.
						if (angle < 270)
						{
							totaltorque += (angle / (270)) * TorqueOfSingleBlade(calAngle, alpha, cq, torqueMax);
							if (impactCase == "Case 3")
							{
								// "Case 3" adds a second hit on each blade, delayed by alpha.
								totaltorque += (angle / (270)) * TorqueOfSingleBlade((calAngle - alpha), alpha, cq, torqueMax);
							}
						}
						else if (angle > (TotalAngle - 270) && angle < TotalAngle)
						{
							totaltorque += (TotalAngle - angle) / (270) * TorqueOfSingleBlade(calAngle, alpha, cq, torqueMax);
							if (impactCase == "Case 3")
							{
								totaltorque += (TotalAngle - angle) / (270) * TorqueOfSingleBlade((calAngle - alpha), alpha, cq, torqueMax);
							}
						}
						else
						{
							totaltorque += TorqueOfSingleBlade(calAngle, alpha, cq, torqueMax);
							if (impactCase == "Case 3")
							{
								totaltorque += TorqueOfSingleBlade((calAngle - alpha), alpha, cq, torqueMax);
							}
						}
					}
				}
			}
			return totaltorque;
		}

		/// <summary>
		/// Calculates the ice torques with angle.
		/// </summary>
		/// <param name="totalAngles">The total angle.</param>
		public List<double> CalculateIceTorquesWithAngle(out List<double> totalAngles)
		{
			var angles = new List<double>();
			totalAngles = new List<double>();
			for (int i = 0; i < TotalAngle; i++)
			{
				angles.Add(CalMultipleBladeExcitation(i, _iceCommonData.Alphai, _iceCommonData.Cq, _iceCommonData.IceExcitationPattern, _torqueMax)/_torqueMax);
				totalAngles.Add(i);
			}
			return angles;
		}

		/// <summary>
		/// Calculates the torque of single blade.
		/// </summary>
		/// <param name="calAngle">The angle.</param>
		/// <param name="alpha">The alpha.</param>
		/// <param name="cq">The cq.</param>
		/// <param name="torqueMax">The maximum ice torque.</param>
		private double TorqueOfSingleBlade(double calAngle, double alpha, double cq, double torqueMax)
		{
			double torque;
			// Half-sine pulse across alpha degrees of blade angle, peaking at cq·Tmax halfway
			// through.
			if (calAngle > 0 && calAngle < alpha)
			{
				torque = cq * torqueMax * Math.Sin(((180) / alpha) * ((calAngle / 180) * Math.PI));
			}
			else
			{
				torque = 0;
			}
			return torque;
		}

		/// <summary>
		/// Calculates the ice load at the given time.
		/// </summary>
		/// <param name="t">Time</param>
		/// <param name="timePoint">Time point</param>
		/// <param name="propellerSpeedRpm">The propeller speed</param>
		/// <param name="refMassSpeed">The reference speed</param>
		/// <param name="timeStep">Time step</param>
		public double IceLoad(double t, int timePoint, double propellerSpeedRpm, double refMassSpeed, double timeStep)
		{
			double torque;
			if (IsTmaxVariable)
			{
				var angle = CalculateIceExcitationAngle(t, timePoint, propellerSpeedRpm, refMassSpeed, timeStep);
				var speedRatio = propellerSpeedRpm / _iceCommonData.PropSpeedBollardConditon;
				torque = IceImpact(_iceCommonData, angle, speedRatio);
			}
			else
			{
				var angle = ConvertTimeToExcitationAngle(t, _iceCommonData.PropSpeedBollardConditon);
				// Holds the angle at zero until the reference mass passes the impact start, and
				// stores the propeller angle so the impact starts from zero.
				if (TransientUtility.CalculateReferenceAngle(t, timePoint, refMassSpeed, timeStep, ref _recordAngleRefMass) < AngleBeforeIceImpact + _iceImpactingPhaseAngle)
				{
					_propellerAngleBeforeImpacting = angle;
					angle = 0;
				}
				else
				{
					angle -= _propellerAngleBeforeImpacting;
				}
				torque = IceImpact(_iceCommonData, angle, 1);
			}
			return torque * _propellerRpmRatio;
		}

		private double CalculateIceExcitationAngle(double t, int timePoint, double propellerRpm, double refMassRpm, double timeStep)
		{
			double angle = 0;
			if (TransientUtility.CalculateReferenceAngle(t, timePoint, refMassRpm, timeStep, ref _recordAngleRefMass) > AngleBeforeIceImpact + _iceImpactingPhaseAngle)
			{
				angle = TransientUtility.CalculateReferenceAngle(t, timePoint, propellerRpm, timeStep, ref _recordAnglePropeller);
			}
			else
			{
				if (_recordAnglePropeller == null)
				{
					_recordAnglePropeller = new List<double>();
				}
				// A zero is still recorded while waiting so the propeller history stays aligned
				// with the time points.
				_recordAnglePropeller.Add(0);
			}
			return angle;
		}
	}
}
