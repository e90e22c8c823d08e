/*
 * Loads the Tafel material library into the shared data store, wraps each entry as an editable
 * library item in an observable list the view binds to, and writes that list back to the library
 * file when asked. Adding and removing change only the list in memory, and nothing reaches the
 * file until SaveMaterialsLibrary runs.
 */
using System.Collections.ObjectModel;
using System.Linq;
using FrazerNash.Utilities.Wpf.MvvM;
using SyteLio.GUI.DataAccess;
using SyteLio.GUI.DataAccess.FileAccess.RemusFiles;
using SyteLio.GUI.Logging;
using SyteLio.GUI.Model.Materials;

namespace SyteLio.GUI.ViewModels.Materials
{
    /// <summary>
    /// The Tafel material library, read from and saved to the library file.
    /// </summary>
    public class TMaterialsLibraryVM : ObservableObject
    {
        private static readonly ILogger logger = LoggingManager.GetLogger(typeof(TMaterialsLibraryVM));

        public TMaterialsLibraryVM()
        {
            // The store has to be filled here, because its MaterialsLibrary is read on the next
            // line.
            DataStore.Instance.ReadInMaterialLibraryData();
            Materials = new ObservableCollection<TMaterialVM>(
                DataStore.Instance.MaterialsLibrary.Select(m => new TMaterialVM(m, isEditable: true, isLibraryItem: true)));
        }

        public ObservableCollection<TMaterialVM> Materials { get; private set; }

        public void AddMaterial(TMaterialVM material)
        {
            Materials.Add(material);
            OnPropertyChanged(() => Materials);
        }

        public void RemoveMaterial(TMaterialVM material)
        {
            Materials.Remove(material);
            OnPropertyChanged(() => Materials);
        }

        public void SaveMaterialsLibrary()
        {
            // Each wrapper hands back its model by cast. A failed write is only logged as a
            // warning, and the caller gets no result or exception.
            if (!WriteTafData.WriteDataToTafFile(Materials.Select(m => m.ModelObjectAsTMaterial).ToList(), Properties.Resources.LibraryMaterialsFilePath))
                logger.Warning("Tafel material library not saved.");
        }
    }
}
