/*
 * Property grid item for reference-typed properties. It offers as candidate values the concepts in
 * the current workspace that match the reference's generic type argument, plus a null entry.
 * SetValue writes through the descriptor and then raises a change notification for AllConcepts, so
 * bound views read the candidate list again.
 */
using System;
using System.ComponentModel;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using PropertyTools.Wpf;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    public class ReferencePropertyItem : PropertyItem
    {
        private readonly IWorkspaceService workspaceService;

        public ReferencePropertyItem(PropertyDescriptor descriptor, PropertyDescriptorCollection properties, IWorkspaceService workspaceService)
            : base(descriptor, properties)
        {
            this.workspaceService = workspaceService;
        }

        public virtual System.Collections.Generic.IEnumerable<Concept> AllConcepts
        {
            get
            {
                // Without a current workspace the candidate list is null rather than empty.
                IWorkspace workspace = workspaceService.GetCurrentWorkspace();
                if (workspace != null)
                {
                    Type type = GetConceptType();

                    // The Cast requires every match to be a Concept, otherwise it throws.
                    var objects = workspace.GetDescendants(false).Where(type.IsInstanceOfType).Cast<Concept>()
                        .ToList();
                    
                    // The null entry is appended last, so a selector offers an empty choice after
                    // all concepts.
                    objects.Add(null);

                    return objects;
                }

                return null;
            }
        }

        public string ConceptTypeName
        {
            get
            {
                return Descriptor.PropertyType.Name;
            }
        }

        public Type GetConceptType()
        {
           // Uses the first generic argument of the declared property type, so the property type
           // must be generic; otherwise indexing the empty array throws.
           return Descriptor.PropertyType.GetGenericArguments()[0];
        }

        public void SetValue(object instance, object value)
        {
            Descriptor.SetValue(instance, value);
            RaisePropertyChanged("AllConcepts");
        }
    }
}
