/*
 * Narrows the concepts offered by a reference property to those whose runtime type has one given
 * full name, reusing the rest of ReferencePropertyItem's behaviour.
 */
using System.ComponentModel;
using System.Linq;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    public class FilteredReferencePropertyItem : ReferencePropertyItem
    {
        private readonly string propertyType;

        public FilteredReferencePropertyItem(PropertyDescriptor descriptor, PropertyDescriptorCollection properties, IWorkspaceService workspaceService, string propertyType) : base(descriptor, properties, workspaceService)
        {
            this.propertyType = propertyType;
        }

        public override System.Collections.Generic.IEnumerable<Concept> AllConcepts
        {
            get
            {
                // The match is on the exact runtime type name: an instance of a subclass of the
                // named type is left out. A new list is built on every read.
                return base.AllConcepts.Where(x => x != null && x.GetType().FullName == propertyType).ToList();
            }
        }
    }
}
