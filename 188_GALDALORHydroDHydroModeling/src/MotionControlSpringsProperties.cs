/*
 * Groups the motion control spring sets under a compartment properties folder, with at most one
 * such group. Whenever its children change, it tells listeners that MotionControlSpringsList
 * changed. The list is a fresh copy built from the children on each read.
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
    public class MotionControlSpringsProperties : CompositeConcept
    {
        public MotionControlSpringsProperties()
        {
        }
        public MotionControlSpringsProperties(CompositeConcept parent, string name) : base(parent, name)
        {
        }

        [Browsable(false)]
        [XmlIgnore]
        public IList<MotionControlSprings> MotionControlSpringsList => Children.OfType<MotionControlSprings>().ToList();

        /// <summary>
        /// Removing the handler before adding it stops a repeated attach from subscribing twice and
        /// raising each notice twice.
        /// </summary>
        protected override void OnAttachedOverride()
        {
            base.OnAttachedOverride();

            Children.CollectionChanged -= OnChildrenChanged;
            Children.CollectionChanged += OnChildrenChanged;
        }

        private void OnChildrenChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs) =>
            RaisePropertyChanged(nameof(MotionControlSpringsList));
    }
}
