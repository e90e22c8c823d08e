/*
 * Read-only view of a shape-coefficient wind heeling moments calculation, read through the private
 * ShapeCoefficientWindHeelingMoments property that only the constructor sets. Most getters pass
 * source values on unchanged, with nullable quantities staying null when the source has none.
 * LoadingCondition turns an optional condition into its Name. This view exposes
 * CalculatorCenterOfAreaBelowZ where the projected-area view exposes a vertical distance to the
 * lateral centre of resistance.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
	/// <summary>Holds results from wind heeling moment calculation</summary>
	public class ShapeCoefficientWindHeelingMomentsResults
	{
		/// <summary>
		/// No null check is made, so a null argument fails only when a property is first read.
		/// </summary>
		public ShapeCoefficientWindHeelingMomentsResults(ShapeCoefficientWindHeelingMoments shapeCoefficientWindHeelingMoments)
		{
			ShapeCoefficientWindHeelingMoments = shapeCoefficientWindHeelingMoments;
		}

		/// <summary>Gets the loading condition.</summary>
		[XmlIgnore]
		[Browsable(false)]
		public string LoadingCondition
		{
			get
			{
				// Checks HasValue before .Value so that an unset condition gives null instead of
				// an InvalidOperationException.
				if (!ShapeCoefficientWindHeelingMoments.LoadingCondition.HasValue)
					return null;

				return ShapeCoefficientWindHeelingMoments.LoadingCondition.Value.Name;
			}
		}

		/// <summary>
		/// Labelled Azimuth. It is a non-nullable Angle, passed through directly.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		[Description("Azimuth")]
		public Angle RotationAxisAzimuthAngle
		{
			get
			{
				return ShapeCoefficientWindHeelingMoments.RotationAxisAzimuthAngle;
			}
		}

		[XmlIgnore]
		[Browsable(false)]
		[Description("Heel")]
		public Angle RotationAngle
		{
			get
			{
				return ShapeCoefficientWindHeelingMoments.RotationAngle;
			}
		}

		/// <summary>Gets the calculator status.</summary>
		[XmlIgnore]
		[Browsable(false)]
		public string CalculatorStatus
		{
			get
			{
				return ShapeCoefficientWindHeelingMoments.CalculatorStatus;
			}
		}

		/// <summary>Gets the wind heeling moment.</summary>
		[XmlIgnore]
		[Browsable(false)]
		[Description("Moment")]
		public Torque? WindHeelingMoment
		{
			get
			{
				// Labelled Moment. A null moment in the source is returned as null.
				return ShapeCoefficientWindHeelingMoments.WindHeelingMoment;
			}
		}

		/// <summary>Gets the wind heeling arm.</summary>
		[XmlIgnore]
		[Browsable(false)]
		public Length? WindHeelingArm
		{
			// Unlike the projected-area view, this arm has no Description label.
			get
			{
				return ShapeCoefficientWindHeelingMoments.WindHeelingArm;
			}
		}

		/// <summary>
		/// The only centre value this view exposes: the Z of the area below, taken from the source
		/// as a nullable Length.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public Length? CalculatorCenterOfAreaBelowZ
		{
			get
			{
				return ShapeCoefficientWindHeelingMoments.CalculatorCenterOfAreaBelowZ;
			}
		}

		[XmlIgnore]
		[Browsable(false)]
		public Mass? CalculatorDisplacement
		{
			get
			{
				return ShapeCoefficientWindHeelingMoments.CalculatorDisplacement;
			}
		}

		[XmlIgnore]
		[Browsable(false)]
		public Acceleration? CalculatorGravity
		{
			get
			{
				return ShapeCoefficientWindHeelingMoments.CalculatorGravity;
			}
		}

		/// <summary>
		/// Private and set once in the constructor, so every getter reads the same source object.
		/// </summary>
		private ShapeCoefficientWindHeelingMoments ShapeCoefficientWindHeelingMoments { get; set; }
	}
}
