/*
 * Holds a shaft's per-operating-condition settings: support flags, masses, entrained water,
 * external loads and moments, and offsets. Clone copies every property into a new instance for a
 * given condition and owner. Some setters replace non-positive amounts with a default quantity.
 * The two offset setters read Owner as a Shaft to range-check the value, and skip the check while
 * ObjectXMLSerializerHelper reports serializing. When the value is out of range, the field is
 * reset to a fallback before NmcpException is thrown, so the rejected value is never stored.
 */
using GALDALOR.Brix.Units;
using GALDALOR.Brix.Units.UI;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Unit;
using System;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
	public class ConditionDependentPropertiesShaft : ConditionDependentProperties
	{
		/// <summary>
		/// Owner is what the ExternalForceOffset and GravityOffset setters read as a Shaft for
		/// their range checks.
		/// </summary>
		public ConditionDependentPropertiesShaft(OperatingCondition oc, ModelElementBase s)
		{
			this.OperatingCondition = oc;
			Owner = s;
		}
		/// <summary>
		/// Owner stays unset here, so the Shaft-based range checks are skipped until an owner is
		/// assigned.
		/// </summary>
		public ConditionDependentPropertiesShaft()
		{

		}
		/// <summary>
		/// The object initializer runs after the constructor sets Owner to s, so each value passes
		/// through its setter against the new owner. An offset that is out of range for s throws
		/// here.
		/// </summary>
		public override ConditionDependentProperties Clone(OperatingCondition oc, ModelElementBase s)
		{
			return new ConditionDependentPropertiesShaft(oc, s)
			{
				GapSag = GapSag,
				Jack = Jack,
				TemporarySupport = TemporarySupport,
				TemporarySupportOffset = TemporarySupportOffset,
				MassInWater = MassInWater,
				GravityOffset = GravityOffset,
				EntrainedWaterMassAxial = EntrainedWaterMassAxial,
				EntrainedWaterMass = EntrainedWaterMass,
				EntrainedPolarMassMoment = EntrainedPolarMassMoment,
				EntrainedDiametralMassMoment = EntrainedDiametralMassMoment,
				ExternalLoadVertical = ExternalLoadVertical,
				ExternalLoadHorizontal = ExternalLoadHorizontal,
				ExternalMomentVertical = ExternalMomentVertical,
				ExternalMomentHorizontal = ExternalMomentHorizontal,
				DistributedLoadVertical = DistributedLoadVertical,
				ExternalForceOffset = ExternalForceOffset,
				JackStiffness = JackStiffness,
				CalculateWhenReachTop = CalculateWhenReachTop,
				ThermalExpansionVertical = ThermalExpansionVertical,
				HullDeflection = HullDeflection
			};
		}
		public bool GapSag { get; set; }

		public bool Jack { get; set; }

		public bool CalculateWhenReachTop { get; set; }

		public bool TemporarySupport { get; set; }

		/// <summary>
		/// Quantity fields start as default-constructed instances rather than null.
		/// </summary>
		private Mass _massInWater = new Mass();
		private Length _gravityOffset = new Length();
		private Mass _entrainedWaterMassAxial = new Mass();
		private Mass _entrainedWaterMass = new Mass();
		private MassMomentOfInertia _entrainedPolarMassMoment = new MassMomentOfInertia();
		private MassMomentOfInertia _entrainedDiametralMassMoment = new MassMomentOfInertia();
		private Force _externalLoadVertical = new Force();
		private Force _externalLoadHorizontal = new Force();
		private MomentOfForce _externalMomentVertical = new MomentOfForce();
		private MomentOfForce _externalMomentHorizontal = new MomentOfForce();
		private Length _externalForceOffset = new Length();
		private DistributedLoad _distributedLoadVertical = new DistributedLoad();
		private Length _temporarySupportOffset = new Length();
		private TranslationalStiffness _jackStiffness = new TranslationalStiffness();
		private Length _thermalExpansionVertical = new Length();
		private Length _hullDeflection = new Length();

		[Brix.Units.UI.QuantityInfo(Brix.Units.LengthUnit.Millimeter, typeof(Length[]), ConverterParameter = "0.1,1e3")]
		public Length ExternalForceOffset
		{
			get
			{
				return _externalForceOffset;
			}
			set
			{
				// The allowed range is from -shaft.Length up to 0. With a 2 m shaft, 0.5 m resets
				// the field to 0 m and throws, -3 m clamps it to -2 m and throws, and -1 m is
				// stored.
				if (value != null && !ObjectXMLSerializerHelper.IsSerializing)
				{
					if (value.Amount > 0)
					{
						_externalForceOffset = 0.0 * Length.Meter;
                        throw new NmcpException("Offset correction should be no larger than 0.0.");
                    }

					if (Owner is Shaft)
					{
						var shaft = Owner as Shaft;
						if (value < -shaft.Length)
						{
							_externalForceOffset = -shaft.Length;
							throw new NmcpException("Offset correction should be in the range of shaft length.");
						}
					}
				}
				_externalForceOffset = value;
			}
		}

		public Mass MassInWater
		{
			get { return _massInWater; }
			set
			{
				// Zero or negative amounts are replaced by a default Mass, so only positive masses
				// are kept. The entrained-water properties below behave the same way.
				_massInWater = value.Amount > 0 ? value : new Mass();
			}
		}

		public Length GravityOffset
		{
			get { return _gravityOffset; }
			set {

				if (value != null && !ObjectXMLSerializerHelper.IsSerializing)
				{
					var shaft = Owner as Shaft;
					if (shaft != null && shaft.DataModel != null)
					{
						// The corrected position is PositionFwd plus the offset, and it must lie
						// between 0 and the data model's TotalLength. Rounding to 7 decimals plus
						// a 1e-7 tolerance lets floating-point noise at the far end pass. With
						// PositionFwd 4 and TotalLength 10, an offset of 6.00000001 gives
						// 10.00000001, which rounds to 10.0 and is accepted. An offset of -5 gives
						// -1, which resets the field to 0 and throws.
						var posy = shaft.PositionFwd + value;
						if (posy.Amount < 0 || Math.Round(posy.Amount,7) > shaft.DataModel.TotalLength + 1e-7)
						{
							_gravityOffset = new Length(0);
							throw new NmcpException("The corrected gravity position should be in the range of total length.");
						}
					}
				}
				_gravityOffset = value;
			}
		}

		public Mass EntrainedWaterMassAxial
		{
			get { return _entrainedWaterMassAxial; }
			set
			{
				_entrainedWaterMassAxial = value.Amount > 0 ? value : new Mass();
			}
		}

		public Mass EntrainedWaterMass
		{
			get { return _entrainedWaterMass; }
			set
			{
				_entrainedWaterMass = value.Amount > 0 ? value : new Mass();
			}
		}

		public MassMomentOfInertia EntrainedPolarMassMoment
		{
			get { return _entrainedPolarMassMoment; }
			set
			{
				_entrainedPolarMassMoment = value.Amount > 0 ? value : new MassMomentOfInertia();
			}
		}

		public MassMomentOfInertia EntrainedDiametralMassMoment
		{
			get { return _entrainedDiametralMassMoment; }
			set
			{
				_entrainedDiametralMassMoment = value.Amount > 0 ? value : new MassMomentOfInertia();
			}
		}

		public Force ExternalLoadVertical
		{
			get { return _externalLoadVertical; }
			set
			{
				// The load, moment and distributed-load setters store any value unchanged,
				// including zero or negative ones.
				_externalLoadVertical = value;
			}
		}

		public Force ExternalLoadHorizontal
		{
			get { return _externalLoadHorizontal; }
			set
			{
				_externalLoadHorizontal = value;
			}
		}

		public MomentOfForce ExternalMomentVertical
		{
			get { return _externalMomentVertical; }
			set
			{
				_externalMomentVertical = value;
			}
		}

		public MomentOfForce ExternalMomentHorizontal
		{
			get { return _externalMomentHorizontal; }
			set
			{
				_externalMomentHorizontal = value;
			}
		}

		public DistributedLoad DistributedLoadVertical
		{
			get { return _distributedLoadVertical; }
			set
			{
				_distributedLoadVertical = value;
			}
		}

		public Length TemporarySupportOffset
		{
			get { return _temporarySupportOffset; }
			// TemporarySupportOffset, JackStiffness, ThermalExpansionVertical and HullDeflection
			// are stored without range checks, unlike the two validated offsets above.
			set { _temporarySupportOffset = value; }
		}

		public TranslationalStiffness JackStiffness
		{
			get { return _jackStiffness; }
			set { _jackStiffness = value; }
		}

		public Length ThermalExpansionVertical
		{
			get { return _thermalExpansionVertical; }
			set { _thermalExpansionVertical = value; }
		}

        public Length HullDeflection
        {
            get { return _hullDeflection; }
            set { _hullDeflection = value; }
        }
    }
}
