/*
 * Holds the bolt connection's geometry inputs (diameters and effective lengths) and checks them
 * against each other and against the thread size. When asked about one property, Validate runs
 * only the rules that involve that property and returns the first message that fails, or an empty
 * string. ThreadData is assigned from outside and feeds the bolt-hole rule; while it is null, that
 * rule is skipped.
 */
using System.Linq.Expressions;
using System.Xml.Serialization;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.MVVM;

namespace GALDALOR.NMCP.PretightenedBoltConnection
{
	public class GeometryData : NotifyPropertyChangedBase
	{
		/// <summary>
		/// Excluded from XML, so a loaded geometry has no thread data until it is assigned again,
		/// and the bolt-hole versus thread-size rule cannot fire before then.
		/// </summary>
		[XmlIgnore]
		internal ThreadData ThreadData { get; set; }
		private ConnectionTypes connectionType;
		[ParameterDescription(DisplayName = "Connection type")]
		public ConnectionTypes ConnectionType
		{
			get
			{
				return connectionType;
			}
			set
			{
				// Raises the notification only on a real change, so assigning the same connection
				// type again raises no event.
				if (connectionType != value)
				{
					connectionType = value;

					OnPropertyChanged(() => ConnectionType);
				}
			}
		}

		[RequiredAndLargerThanZero]
		[ParameterDescription(DisplayName = "Min. bolt shank diameter", Symbol = "D<sub>min</sub>" )]
		public Length MinBoltShankDiameter { get; set; }

		[RequiredAndLargerThanZero]
		[ParameterDescription(DisplayName = "Landing surface diameter", Symbol = "D<sub>land</sub>")]
		public Length LandingSurfaceDiameter { get; set; }

		[RequiredAndLargerThanZero]
		[ParameterDescription(DisplayName = "Bolt hole diameter", Symbol = "D<sub>hole</sub>", ValidationScope = "ThreadSize")]
		public Length BoltHoleDiameter { get; set; }

		[RequiredAndLargerThanZero]
		[ParameterDescription(DisplayName = "Outer diameter of head", Symbol = "D<sub>head</sub>", Description = "Corresponding to pretightening chord")]
		public Length OuterDiameterOfHead { get; set; }

		[RequiredAndLargerThanZero]
		[ParameterDescription(DisplayName = "Effective length of compression area 1", Symbol = "L<sub>comp1</sub>", ValidationScope = "LengthEqual")]
		public Length EffectiveLengthOfCompressionArea1 { get; set; }

		[RequiredAndLargerThanZero]
		[ParameterDescription(DisplayName = "Effective length of compression area 2", Symbol = "L<sub>comp2</sub>", ValidationScope = "LengthEqual")]
		public Length EffectiveLengthOfCompressionArea2 { get; set; }

		[RequiredAndLargerThanZero]
		[ParameterDescription(DisplayName = "Effective length of bolt shank", Symbol = "L<sub>shank</sub>",
			Description = "Does normally have an extent of aboult half a bolt diameter into the foundation material",
			ValidationScope = "LengthEqual")]
		public Length EffectiveLengthOfShank { get; set; }

		[RequiredAndLargerThanZero]
		[ParameterDescription(DisplayName = "Effective length of bolt thread", Symbol = "L<sub>thread</sub>", ValidationScope = "LengthEqual")]
		public Length EffectiveLengthOfThread { get; set; }

		/// <summary>
		/// Each rule is skipped while any value it reads is null, so partly filled input shows no
		/// cross-field errors. A rule can be reported under each property it touches, worded from
		/// that property's side. For example, Dmin 30 with Dland 30 gives a less-than error on
		/// MinBoltShankDiameter and a larger-than error on LandingSurfaceDiameter.
		/// </summary>
		protected override string Validate(string propertyName)
		{
			var compressionAreaOneLength = EffectiveLengthOfCompressionArea1;
			var compressionAreTwoLength = EffectiveLengthOfCompressionArea2;
			var shankLength = EffectiveLengthOfShank;
			var threadLength = EffectiveLengthOfThread;
			var minShankDiameter = MinBoltShankDiameter;
			var landingSurfaceDiameter = LandingSurfaceDiameter;
			var boltHoleDiameter = BoltHoleDiameter;

			if (ReflectionHelper.GetName(() => MinBoltShankDiameter) == propertyName)
			{
				// Dmin must be strictly below Dland but may equal Dhole. For example, Dmin 24 with
				// Dhole 24 passes, and with Dhole 23 it fails.
				if (minShankDiameter != null && landingSurfaceDiameter != null && minShankDiameter >= landingSurfaceDiameter)
				{
					return FormatLessThanError(() => MinBoltShankDiameter, () => LandingSurfaceDiameter);
				}

				if (minShankDiameter != null && boltHoleDiameter != null && minShankDiameter > boltHoleDiameter)
				{
					return FormatEqualOrLessThanError(() => MinBoltShankDiameter, () => BoltHoleDiameter);
				}
			}

			if (ReflectionHelper.GetName(() => LandingSurfaceDiameter) == propertyName)
			{
				if (minShankDiameter != null && landingSurfaceDiameter != null && minShankDiameter >= landingSurfaceDiameter)
				{
					return FormatLargerThanError (() => LandingSurfaceDiameter, () => MinBoltShankDiameter); 
				}
			}

			if (ReflectionHelper.GetName(() => BoltHoleDiameter) == propertyName)
			{
				// The hole must be strictly wider than the thread size. For example, thread size
				// 20 with Dhole 20 fails, and Dhole 21 passes.
				if (ThreadData != null && ThreadData.ThreadSize != null && boltHoleDiameter != null && boltHoleDiameter <= ThreadData.ThreadSize)
				{
					return FormatLargerThanError(() => BoltHoleDiameter, () => ThreadData.ThreadSize);
				}

				// From the hole's side, equality with Dmin is allowed, which matches the check
				// made under MinBoltShankDiameter.
				if (boltHoleDiameter != null && minShankDiameter != null && boltHoleDiameter < minShankDiameter)
				{
					return FormatEqualOrLargerThanError(() => BoltHoleDiameter, () => MinBoltShankDiameter);
				}
			}

			// Caps the combined shank and thread length at 8 times Dmin. For example, Dmin 20
			// allows up to 160, so Lshank 100 plus Lthread 70 (170) fails, while 100 plus 60
			// passes.
			if (ReflectionHelper.GetName(() => EffectiveLengthOfShank) == propertyName ||
				ReflectionHelper.GetName(() => EffectiveLengthOfThread) == propertyName ||
				ReflectionHelper.GetName(() => MinBoltShankDiameter) == propertyName)
			{
				if (shankLength != null && threadLength != null && minShankDiameter != null)
				{
					if ((shankLength + threadLength) > (8 * minShankDiameter))
					{
						return string.Format("Lshank + Lthread cannot be larger than 8 X Dmin");
					}
				}
			} 
			
			// The two compression lengths together must match the shank plus thread length. They
			// are compared with UnitHelper.IsClose rather than exact equality. For example, Lcomp1
			// 60 plus Lcomp2 90 against Lshank 100 plus Lthread 50 passes.
			if (ReflectionHelper.GetName(() => EffectiveLengthOfShank) == propertyName ||
				ReflectionHelper.GetName(() => EffectiveLengthOfThread) == propertyName ||
				ReflectionHelper.GetName(() => EffectiveLengthOfCompressionArea1) == propertyName ||
				ReflectionHelper.GetName(() => EffectiveLengthOfCompressionArea2) == propertyName)
			{
				if (compressionAreaOneLength != null && compressionAreTwoLength != null && shankLength != null && threadLength != null)
				{
					if (!UnitHelper.IsClose(compressionAreaOneLength + compressionAreTwoLength, shankLength + threadLength))
					{
						return string.Format("Lshank + Lthread should be equal to Lcomp1 + Lcomp2");
					}
				}
			}

			// An empty string means no error for the requested property.
			return string.Empty;
		}
	}
}
