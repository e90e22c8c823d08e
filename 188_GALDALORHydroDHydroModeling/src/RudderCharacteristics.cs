using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// At most one such folder may exist under a compartment properties folder.
    /// </summary>
    [RequiredParent(typeof(CompartmentPropertiesFolder))]
    [ConceptMultiplicity(0, 1)]
    [InvisibleChildren]
    public class RudderCharacteristics : CompositeConcept
    {
        /// <summary>
        /// Default constructor is required by serialization
        /// </summary>
        public RudderCharacteristics()
        { }

        /// <summary>
        /// Constructor for creating a new node in the model view tree.
        /// </summary>
        /// <param name="parent"> Parent of the rudder characteristics folder. </param>
        /// <param name="name"> Name of the rudder characteristics folder. </param>
        public RudderCharacteristics(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }

        /// <summary>
        /// Returns list of all RudderCharacteristic objects held by this folder
        /// </summary>
        [Browsable(false), XmlIgnore]
        public IList<RudderCharacteristic> RudderCharacteristicList => this.Children.OfType<RudderCharacteristic>().ToList();

        /// <summary>
        /// Unsubscribing before subscribing keeps the handler attached once, even if the object is
        /// attached more than once.
        /// </summary>
        protected override void OnAttachedOverride()
        {
            base.OnAttachedOverride();
            Children.CollectionChanged -= OnChildrenChanged;
            Children.CollectionChanged += OnChildrenChanged;
        }

        /// <summary>
        /// The list is rebuilt on every read, so binders are told it changed whenever children are
        /// added or removed.
        /// </summary>
        private void OnChildrenChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            RaisePropertyChanged(nameof(this.RudderCharacteristicList));
        }

    }
}
