/*
 * Groups AnchorProperty children under a compartment properties folder, with at most one such
 * group per parent. AnchorPropertyList is rebuilt from Children on every read. A
 * collection-changed handler, hooked up when the object is attached, raises a change notification
 * for the list so bound views read it again.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.HydroModeling
{
    [RequiredParent(typeof(CompartmentPropertiesFolder))]
    [ConceptMultiplicity(0, 1)]
    [InvisibleChildren]
    public class AnchorProperties : CompositeConcept
    {
        public AnchorProperties()
        {
        }

        public AnchorProperties(CompositeConcept parent, string name) : base(parent, name)
        {
        }

        [Browsable(false)]
        [XmlIgnore]
        public IList<AnchorProperty> AnchorPropertyList
        {
            get
            {
                // Each call returns a new snapshot list, so adding to or removing from it does not
                // change the children.
                return Children.OfType<AnchorProperty>().ToList();
            }
        }

        protected override void OnAttachedOverride()
        {
            base.OnAttachedOverride();
            // Unsubscribing first stops a repeated attach from registering the handler twice,
            // which would raise two notifications per change.
            Children.CollectionChanged -= OnChildrenChanged;
            Children.CollectionChanged += OnChildrenChanged;
        }

        private void OnChildrenChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            RaisePropertyChanged(nameof(AnchorPropertyList));
        }
    }
}
