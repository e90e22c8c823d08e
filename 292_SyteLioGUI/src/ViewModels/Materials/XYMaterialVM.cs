/*
 * Wraps a potential–current density material for the view. It adds a selection flag that raises a
 * change notification, and a clone that copies the underlying model.
 */
using System;
using SyteLio.GUI.Model.Materials;
using SyteLio.Interfaces;

namespace SyteLio.GUI.ViewModels.Materials
{
    /// <summary>
    /// A potential - current density material.
    /// </summary>
    public class XYMaterialVM : MaterialVM, ISelectable, ICloneable
    {
        private bool selected;

        public XYMaterialVM(XYMaterial material, bool isEditable = true, bool isLibraryItem = false)
            : base(material, isEditable, isLibraryItem)
        {
        }

        public XYMaterial ModelObjectAsXYMaterial
        {
            get { return (XYMaterial)ModelObject; }
        }

        public bool Selected
        {
            get { return selected; }
            set
            {
                selected = value;
                OnPropertyChanged(() => Selected);
            }
        }

        public object Clone()
        {
            // The copy takes the constructor defaults, so it is editable and not a library item
            // even when this one is.
            return new XYMaterialVM(ModelObjectAsXYMaterial.Clone());
        }
    }
}
