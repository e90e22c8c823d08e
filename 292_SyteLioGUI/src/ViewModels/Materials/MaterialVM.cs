/*
 * Wraps a Material for binding. The name is read and written straight through to the model object,
 * and each write raises a change notification.
 */
using FrazerNash.Utilities.Wpf.MvvM;
using SyteLio.GUI.Model.Materials;

namespace SyteLio.GUI.ViewModels.Materials
{
    /// <summary>
    /// A material of the model or of the library.
    /// </summary>
    public class MaterialVM : ObservableObject
    {
        public MaterialVM(Material material, bool isEditable, bool isLibraryItem)
        {
            ModelObject = material;
            IsEditable = isEditable;
            IsLibraryItem = isLibraryItem;
        }

        public Material ModelObject { get; private set; }

        public bool IsEditable { get; private set; }

        /// <summary>
        /// Settable after construction, unlike IsEditable.
        /// </summary>
        public bool IsLibraryItem { get; set; }

        public string Name
        {
            get { return ModelObject.Name; }
            set
            {
                ModelObject.Name = value;
                // Raised on every set, even when the value is unchanged.
                OnPropertyChanged(() => Name);
            }
        }

        /// <summary>
        /// Returns the name, so lists without an item template show it.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
