/*
 * Holds four coefficients, Cdy, Cdz, Cay and Caz, each serialized, scriptable and required to be a
 * valid number no less than zero. Any change is flagged as affecting results.
 */
namespace GALDALOR.HydroD.HydroModeling
{
	using GALDALOR.Sesam.Commons.ConceptCore;
	using GALDALOR.Commons.ModelCore;
	using System.ComponentModel.DataAnnotations;
	using System.Runtime.Serialization;

	[RequiredParent(typeof(Morison2DProperties))]
	public class Morison2DProperty : Concept
	{
		private double cdy;
		private double cdz;
		private double cay;
		private double caz;
		/// <summary>
		/// This constructor leaves all four fields at 0.0 unless they are set afterwards. The named
		/// constructor sets the defaults instead.
		/// </summary>
		public Morison2DProperty()
		{
		}

		public Morison2DProperty(CompositeConcept parent, string name) : base(parent, name)
		{
			// Default values
			this.cdy = 0.7;
			this.cdz = 0.7;
			this.cay = 1.0;
			this.caz = 1.0;
		}

		/// <summary>
		/// The attributes reject negative values and invalid numbers, so 0.0 is the lowest value
		/// accepted.
		/// </summary>
		[DataMember]
		[GreaterThanOrEqualTo(0.0)]
		[ValidNumber]
		[Required]
		[Scriptable]
		public double Cdy
		{
			get => cdy;
			set => SetValue(ref cdy, value, PropertyChangedFlags.AffectsResults, nameof(Cdy));
		}

		[DataMember]
		[GreaterThanOrEqualTo(0.0)]
		[ValidNumber]
		[Required]
		[Scriptable]
		public double Cdz
		{
			get => cdz;
			set => SetValue(ref cdz, value, PropertyChangedFlags.AffectsResults, nameof(Cdz));
		}

		[DataMember]
		[GreaterThanOrEqualTo(0.0)]
		[ValidNumber]
		[Required]
		[Scriptable]
		public double Cay
		{
			get => cay;
			set => SetValue(ref cay, value, PropertyChangedFlags.AffectsResults, nameof(Cay));
		}

		[DataMember]
		[GreaterThanOrEqualTo(0.0)]
		[ValidNumber]
		[Required]
		[Scriptable]
		public double Caz
		{
			get => caz;
			set => SetValue(ref caz, value, PropertyChangedFlags.AffectsResults, nameof(Caz));
		}
	}
}
