/*
 * Groups PorousEffectProperty children under a compartment properties folder.
 * PorousEffectPropertyList has no storage of its own and is rebuilt from Children on every read.
 * After the object is attached, it listens to Children changes and raises a change for that list,
 * so anything bound to it reads it again.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.HydroModeling
{
    [RequiredParent(typeof(CompartmentPropertiesFolder))]
    [ConceptMultiplicity(0, 1)]
    [InvisibleChildren]
    public class PorousEffectProperties : CompositeConcept
    {
        #region constructors
        public PorousEffectProperties() { }

        public PorousEffectProperties(CompositeConcept parent, string name) : base(parent, name) { }

        #endregion

        #region properties

        [Browsable(false)]
        [XmlIgnore]
        public IList<PorousEffectProperty> PorousEffectPropertyList
        {
            get
            {
                // Filters Children by type, so children of other kinds are left out. ToList builds
                // a new list on every read, so editing the returned list does not change Children.
                List<PorousEffectProperty>ppList = this.Children.OfType<PorousEffectProperty>().ToList();
                return ppList;
            }
        }

        #endregion

        #region life-cycle

        protected override void OnAttachedOverride()
        {
            base.OnAttachedOverride();
            // Removing the handler before adding it keeps a repeated attach from subscribing the
            // same handler twice.
            Children.CollectionChanged -= OnChildrenChanged;
            Children.CollectionChanged += OnChildrenChanged;
        }

        private void OnChildrenChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            // The list property has no setter, so this handler is the only place its change is
            // announced.
            RaisePropertyChanged(nameof(PorousEffectPropertyList));
        }

        #endregion
    }
}
