/*
 * Editable workspace row holding one shape coefficient Value, its Description and an Active
 * switch, grouped by a Set name and a SetNumber. Set and SetNumber use PropertyChangedFlags.None,
 * while Description, Value and Active use Refresh and AffectsResults. The two comparison methods
 * match rows by Set alone, or by Set and SetNumber together.
 */
using System.Runtime.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.HydroModeling
{
	public class ShapeCoefficientItem : WorkspaceObject
	{
		private int setNumber;
		private string set;
		private string description;
		private double value;
		private bool active;

		[DataMember]
		[Scriptable(true)]
		public int SetNumber
		{
			get { return setNumber; }
			// Uses the None flag, so renumbering is not reported as affecting results the way a
			// Value edit is.
			set { SetValue(ref setNumber, value, PropertyChangedFlags.None, "SetNumber"); }
		}

		public bool IsSameSet(ShapeCoefficientItem other)
		{
			// String == is ordinal and case-sensitive, and two null Sets count as the same set. A
			// null other throws.
			return other.Set == Set;
		}

		public bool IsSameSetAndNumber(ShapeCoefficientItem other)
		{
			// Both must match: the same Set with numbers 1 and 2 gives false here but true from
			// IsSameSet.
			return other.Set == Set && other.SetNumber == SetNumber;
		}

		public override string ToString()
		{
			// A null Set is shown as an empty string rather than null.
			return Set ?? "";
		}

		[DataMember]
		[Scriptable(true)]
		public string Set
		{
			get { return set; }
			// Like SetNumber, a change of set name uses the None flag.
			set { SetValue(ref set, value, PropertyChangedFlags.None, "Set"); }
		}

		[DataMember]
		[Scriptable(true)]
		public string Description
		{
			get { return description; }
			set { SetValue(ref description, value, PropertyChangedFlags.Refresh | PropertyChangedFlags.AffectsResults, "Description"); }
		}

		[DataMember]
		[GreaterThanOrEqualToAttribute(0)]
		[Scriptable(true)]
		[ValidNumber()]
		public double Value
		{
			get { return value; }
			set { SetValue(ref this.value, value, PropertyChangedFlags.Refresh | PropertyChangedFlags.AffectsResults, "Value"); }
		}

		[DataMember]
		[Scriptable(true)]
		public bool Active
		{
			get { return active; }
			set { SetValue(ref active, value, PropertyChangedFlags.Refresh | PropertyChangedFlags.AffectsResults, "Active"); }
		}
	}
}
