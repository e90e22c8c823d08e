/*
 * Groups the TLPProperty definitions under a compartment properties folder, with at most one
 * group. It exposes them as a list rebuilt from the children on each read. Child additions and
 * removals raise a change for that list.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.HydroModeling
{
    [RequiredParent(typeof(CompartmentPropertiesFolder))]
    [ConceptMultiplicity(0, 1)]
    [InvisibleChildren]
    public class TLPProperties : CompositeConcept
    {
        public TLPProperties()
        { }
        public TLPProperties(CompositeConcept parent, string name) : base(parent, name)
        { }
        
        [Browsable(false)]
        [XmlIgnore]
        public IList<TLPProperty> TLPPropertyList => Children.OfType<TLPProperty>().ToList();
        
        /// <summary>
        /// Detaching the handler first means repeated attaches leave exactly one subscription.
        /// </summary>
        protected override void OnAttachedOverride()
        {
            base.OnAttachedOverride();
            
            Children.CollectionChanged -= OnChildrenChanged;
            Children.CollectionChanged += OnChildrenChanged;
        }

        private void OnChildrenChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs) =>
            RaisePropertyChanged(nameof(TLPPropertyList));
    }
}
