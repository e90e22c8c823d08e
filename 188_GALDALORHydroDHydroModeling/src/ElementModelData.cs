/*
 * Read-only view of an element model's extents, total mass and centre of gravity. Each property
 * reads through to the wrapped ElementModel on every access, so nothing is cached. Every property
 * is XmlIgnore and Browsable(false), so none is serialized or shown in a property grid, and
 * Description supplies its caption. The X, Y and Z centre-of-gravity properties split the nullable
 * position into separate nullable lengths.
 */
using System.ComponentModel;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using QuantityTypes;
using System.Xml.Serialization;
using GALDALOR.Sesam.Commons.Quantities;

namespace GALDALOR.HydroD.HydroModeling
{
	public class ElementModelData
	{

		/// <summary>
		/// The model is stored without a null check, and every property below dereferences it.
		/// </summary>
		public ElementModelData(ElementModel elementModel)
		{
			ElementModel = elementModel;
		}

		/// <summary>
		/// The setter is private, so the wrapped model is fixed from outside once constructed.
		/// </summary>
		private ElementModel ElementModel { get; set; }

		[XmlIgnore]
		[Browsable(false)]
		public Length SizeX => ElementModel.SizeX;

		[XmlIgnore]
		[Browsable(false)]
		public Length SizeY => ElementModel.SizeY;

		[XmlIgnore]
		[Browsable(false)]
		public Length SizeZ => ElementModel.SizeZ;

		[XmlIgnore]
		[Browsable(false)]
		[Description("Mass")]
		public Mass? TotalMass => ElementModel.TotalMass;

		[XmlIgnore]
		[Browsable(false)]
		[Description("COG")]
		[IgnoreInDataSource]
		public Position3D? CenterOfGravity => ElementModel.CenterOfGravity;

		[XmlIgnore]
		[Browsable(false)]
		[Description("COG X")]
		public Length? CenterOfGravityX => CenterOfGravity == null ? null : CenterOfGravity.Value.X;

		[XmlIgnore]
		[Browsable(false)]
		[Description("COG Y")]
		public Length? CenterOfGravityY => CenterOfGravity == null ? null : CenterOfGravity.Value.Y;

		[XmlIgnore]
		[Browsable(false)]
		[Description("COG Z")]
		public Length? CenterOfGravityZ => CenterOfGravity == null ? null : CenterOfGravity.Value.Z;

		[XmlIgnore]
		[Browsable(false)]
		[Description("MinX")]
		public Length MinimumX => ElementModel.MinimumX;

		[XmlIgnore]
		[Browsable(false)]
		[Description("MaxX")]
		public Length MaximumX => ElementModel.MaximumX;

		[XmlIgnore]
		[Browsable(false)]
		[Description("MinY")]
		public Length MinimumY => ElementModel.MinimumY;

		[XmlIgnore]
		[Browsable(false)]
		[Description("MaxY")]
		public Length MaximumY => ElementModel.MaximumY;

		[XmlIgnore]
		[Browsable(false)]
		[Description("MinZ")]
		public Length MinimumZ => ElementModel.MinimumZ;

		[XmlIgnore]
		[Browsable(false)]
		[Description("MaxZ")]
		public Length MaximumZ => ElementModel.MaximumZ;
	}
}
