/*
 * Holds the Morison3DProperty items below a compartment properties folder, with at most one such
 * container. It raises a change notice for its list each time its children change, so views bound
 * to it can refresh.
 */
namespace GALDALOR.HydroD.HydroModeling
{
	using GALDALOR.Sesam.Commons.ConceptCore;
	using GALDALOR.Commons.ModelCore;
	using System.Xml.Serialization;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;
	using System.Collections.Specialized;

	[RequiredParent(typeof(CompartmentPropertiesFolder))]
	[ConceptMultiplicity(0, 1)]
	[InvisibleChildren]
	public class Morison3DProperties : CompositeConcept
	{
		public Morison3DProperties()
		{
		}

		public Morison3DProperties(CompositeConcept parent, string name) : base(parent, name)
		{
		}

		[Browsable(false)]
		[XmlIgnore]
		public IList<Morison3DProperty> Morison3DPropertyList => Children.OfType<Morison3DProperty>().ToList();

		protected override void OnAttachedOverride()
		{
			base.OnAttachedOverride();

			// Removing the handler before adding it keeps a repeated attach from registering it
			// twice.
			Children.CollectionChanged -= OnChildrenChanged;
			Children.CollectionChanged += OnChildrenChanged;
		}

		private void OnChildrenChanged(object sender,
			NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
		{
			RaisePropertyChanged(nameof(Morison3DPropertyList));
		}
	}
}
