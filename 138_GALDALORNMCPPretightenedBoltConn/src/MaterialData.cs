/*
 * Supplies material data for the bolt and the two compression areas. A static table keyed by
 * material type gives each type a default modulus of elasticity and a factor. Each
 * MaterialDataItem returns the table modulus unless one was set explicitly, and it drops back to
 * the table value when the material type changes. MaterialData keeps one item per component type
 * and fills in the bolt and both compression areas on first read if nothing was added.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Xml.Serialization;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.MVVM;

namespace GALDALOR.NMCP.PretightenedBoltConnection
{
	public class MaterialMetadataItem
	{
		public MaterialMetadataItem()
		{
		}

		/// <summary>
		/// Treats the plain number as N/mm², so 206000 becomes 206000 N/mm². Null stays null, which
		/// leaves that material without a default modulus.
		/// </summary>
		public MaterialMetadataItem(double? modulusOfElasticity, double factor)
		{
			ModulusOfElasticity = modulusOfElasticity != null ? modulusOfElasticity.Value * Force.Newton / Area.MillimeterSquared : null;
			Factor = factor;
		}

		public ForcePerUnitArea ModulusOfElasticity { get; set; }
		public double Factor { get; set; }
	}

	public class MaterialDataItem : NotifyPropertyChangedBase
	{
		private static Dictionary<MaterialTypes, MaterialMetadataItem> materialMetadata;
		private MaterialTypes materialType;
		private ForcePerUnitArea modulusOfElasticity;

		/// <summary>
		/// Dictionary.Add throws on a repeated material type, so each type can be registered only
		/// once.
		/// </summary>
		private static void AddMaterialType(MaterialTypes materialType, double? modulusOfElasticity, double factor)
		{
			if (materialMetadata == null)
			{
				materialMetadata = new Dictionary<MaterialTypes, MaterialMetadataItem>();
			}

			materialMetadata.Add(materialType, new MaterialMetadataItem(modulusOfElasticity, factor));
		}

		/// <summary>
		/// Runs once before the class is first used, so the table is filled before any getter reads
		/// it. Aluminium gets no modulus, so its ModulusOfElasticity stays null until a value is
		/// set.
		/// </summary>
		static MaterialDataItem()
		{
			AddMaterialType(MaterialTypes.Steel, 206000, 10.0);
			AddMaterialType(MaterialTypes.NodularCastIron, 167000, 8.0);
			AddMaterialType(MaterialTypes.CastIron, 98000, 6.0);
			AddMaterialType(MaterialTypes.NiAlBronze, 124000, 7.0);
			AddMaterialType(MaterialTypes.MnAlBronze, 122000, 7.0);
			AddMaterialType(MaterialTypes.MnBronze, 104000, 6.0);
			AddMaterialType(MaterialTypes.Aluminium, null, 6.0);
		}

		public MaterialDataItem()
		{
		}

		public MaterialDataItem(ComponentTypes componentType)
		{
			ComponentType = componentType;
		}

		[ParameterDescription(DisplayName = "Component type", IsReadOnly = true)]
		public ComponentTypes ComponentType { get; set; }

		[ParameterDescription(DisplayName = "Material type")]
		public MaterialTypes MaterialType
		{
			get
			{
				return materialType;
			}
			set
			{
				if (materialType != value)
				{
					materialType = value;
					// Clearing the explicit modulus makes the getter fall back to the new
					// material's default. The two extra notifications are needed because both the
					// modulus and the factor depend on the material type.
					modulusOfElasticity = null;

					OnPropertyChanged(() => MaterialType);
					OnPropertyChanged(() => ModulusOfElasticity);
					OnPropertyChanged(() => Factor);
				}
			}
		}

		[RequiredAndLargerThanZero]
		[ParameterDescription(DisplayName = "Modulus of elasticity")]
		public ForcePerUnitArea ModulusOfElasticity
		{
			get
			{
				// An explicit value takes precedence; otherwise the table default applies, for
				// example 98000 N/mm² for CastIron. The result is null when neither exists.
				if (modulusOfElasticity != null)
				{
					return modulusOfElasticity; 
				}

				MaterialMetadataItem item = null;

				if (materialMetadata.TryGetValue(MaterialType, out item) && item != null)
				{
					return item.ModulusOfElasticity;
				}

				return null;
			}
			set
			{
				if (modulusOfElasticity != value)
				{
					modulusOfElasticity = value;

					OnPropertyChanged(() => ModulusOfElasticity);
				}
			}
		}

		/// <summary>
		/// Derived only from MaterialType and has no setter, so it is kept out of XML. A type
		/// missing from the table gives null.
		/// </summary>
		[XmlIgnore]
		public double? Factor
		{
			get
			{
				MaterialMetadataItem item = null;

				if (materialMetadata.TryGetValue(MaterialType, out item) && item != null)
				{
					return item.Factor;
				}

				return null;
			}
		}

		[LargerThanZero]
		[ParameterDescription(DisplayName = "Yield strength")]
		public ForcePerUnitArea YieldStrength { get; set; }
	}

	public class MaterialData : IEnumerable<MaterialDataItem>
	{
		private Dictionary<ComponentTypes, MaterialDataItem> data = new Dictionary<ComponentTypes, MaterialDataItem>();
		internal Dictionary<ComponentTypes, MaterialDataItem> InternalData
		{
			get
			{
				// Seeds the three standard components only while the dictionary is empty. Add
				// writes to the field directly, so any item added before the first read stops all
				// seeding, and the indexer then throws for every component that was not added.
				if (data.Count == 0)
				{
					Add(new MaterialDataItem(ComponentTypes.Bolt));
					Add(new MaterialDataItem(ComponentTypes.CompressionArea1));
					Add(new MaterialDataItem(ComponentTypes.CompressionArea2));
				}

				return data;
			}
		}

		[XmlIgnore]
		public MaterialDataItem this[ComponentTypes componentType]
		{
			get
			{
				return InternalData[componentType];
			}
		}

		public void Add(MaterialDataItem item)
		{
			// Keyed by the item's component type; a second item with the same type makes
			// Dictionary.Add throw.
			data.Add(item.ComponentType, item);
		}

		public IEnumerator<MaterialDataItem> GetEnumerator()
		{
			// Goes through InternalData, so enumerating an empty collection first seeds the
			// default items.
			return InternalData.Values.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}
}
