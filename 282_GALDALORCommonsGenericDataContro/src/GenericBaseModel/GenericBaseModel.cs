/*
 * Base model that derives from CompositeConcept; its constructors are protected, so only
 * subclasses create it, either with no parent or under a named parent.
 */
using System.Windows;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Commons.GenericDataControl.GenericBaseModel
{
    public class GenericBaseModel : CompositeConcept
    {

        protected GenericBaseModel() : base()
        {
        }

        protected GenericBaseModel(CompositeConcept parent, string name) : base(parent, name)
        {
        }
      
    }
}
