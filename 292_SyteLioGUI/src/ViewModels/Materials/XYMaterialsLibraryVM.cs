/*
 * Reads the potential–current density library from its file once, at construction, and wraps every
 * material as an editable library item in an observable list. Adding and removing edit that list
 * in memory. SaveMaterialsLibrary writes the models behind the current list back to the same file.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using FrazerNash.Utilities.Wpf.MvvM;
using SyteLio.GUI.DataAccess.FileAccess.SyteLioFiles;
using SyteLio.GUI.Logging;
using SyteLio.GUI.Model.Materials;

namespace SyteLio.GUI.ViewModels.Materials
{
    /// <summary>
    /// The potential - current density material library, read from and saved to the library file.
    /// </summary>
    public class XYMaterialsLibraryVM : ObservableObject
    {
        private static readonly ILogger logger = LoggingManager.GetLogger(typeof(XYMaterialsLibraryVM));

        public XYMaterialsLibraryVM()
        {
            ReadMxyData.ReadDataFromMxyFile(Properties.Resources.LibraryXYMaterialsFilePath, out List<XYMaterial> library);
            // Entries are wrapped in the order of the list the read hands out, so the view shows
            // them in that order.
            Materials = new ObservableCollection<XYMaterialVM>(library.Select(m => new XYMaterialVM(m, isEditable: true, isLibraryItem: true)));
        }

        public ObservableCollection<XYMaterialVM> Materials { get; private set; }

        public void AddMaterial(XYMaterialVM material)
        {
            Materials.Add(material);
            OnPropertyChanged(() => Materials);
        }

        public void RemoveMaterial(XYMaterialVM material)
        {
            Materials.Remove(material);
            OnPropertyChanged(() => Materials);
        }

        public void SaveMaterialsLibrary()
        {
            // Each wrapper gives back its own model by cast. A false result from the write is
            // logged as a warning and not raised.
            if (!WriteMxyData.WriteDataToMxyFile(Materials.Select(m => m.ModelObjectAsXYMaterial).ToList(), Properties.Resources.LibraryXYMaterialsFilePath))
                logger.Warning("Potential - current density material library not saved.");
        }
    }
}
