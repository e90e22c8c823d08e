using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using Observable = GALDALOR.Commons.Plugin.Model.Observable;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Commands;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Nauticus.Libraries.Plugin.Model;
using GALDALOR.Nauticus.Libraries.Plugin.Utils;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.Libraries.Plugin.Commands
{
    public class LibrariesCommands : Observable
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IPluginStorageService _pluginStorageService;
        private readonly IWorkspaceService _workspaceService;
        private bool _selectedSlots;
        private readonly IUndoRedoService _undoRedoService;
        public string FlipToolTip { get; private set; } = "Flip selected end connections";
        public delegate void EventHandler(object sender, EventArgs e);
        public event EventHandler SelectedEndConModified = delegate { };
        private EndConnection _selectedItem;
        public string AddNewEcToolTip { get; private set; } = "Add new end connection";

        public LibrariesCommands()
        {
            _eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            if (_eventAggregator != null)
            {
                _eventAggregator.Subscribe<SelectionChanged>(OnSelectionChanged);
            }

            _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            _pluginStorageService = ServiceContainer.Current.TryResolve<IPluginStorageService>();
            _undoRedoService = ServiceContainer.Current.Resolve<IUndoRedoService>();

            ImportSlotsCommand = new DelegateCommand(ImportSlots, CanImportSlots);
            ShowSlotsInfoCommand = new DelegateCommand(ShowInfo, CanImportSlots);
            FlipCommand = new RelayCommand(FlipEC, CanFlipEC);
            AddNewEcCommand = new RelayCommand(AddNewEc, CanAddNewEc);
            CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(GlobalCommands.ImportSlots, Command_ImportSlots));
        }

        public DelegateCommand ImportSlotsCommand { get; private set; }
        public DelegateCommand ShowSlotsInfoCommand { get; private set; }

        private void OnSelectionChanged(SelectionChanged obj)
        {
            var cat = obj.Selected as PluginCategory;
            if (cat != null && cat.Category != "Libraries")
                return;

            var item = obj.Selected as Slots;
            _selectedSlots = item != null;
        }

        private bool CanImportSlots()
        {
            return _selectedSlots;
        }

        public void ShowInfo()
        {
        }

        public void SilentlyGetShipData()
        {
            try
            {
                bool shipDataExists = ((PluginWorkspace)_workspaceService.CurrentWorkspace).Children.OfType<ShipData.Plugin.Model.ShipData>().Any();
                string path = "";
                if (shipDataExists)
                {
                    ShipData.Plugin.Model.ShipData shipData = null;
                    foreach (var item in _workspaceService.CurrentWorkspace.Items)
                    {
                        if (item.Name == "ShipData")
                        {
                            shipData = item as ShipData.Plugin.Model.ShipData;
                            if (_pluginStorageService == null)
                            {
                                throw new Exception(
                                    "Profile Library: Error getting ship data - PluginStorageService not defined.");
                            }
                            path = _pluginStorageService.ClientRoot + "\\" + _workspaceService.CurrentWorkspace.RelativePath + "\\" + item.Name + "\\" +
                                   item.FileName;
                        }
                    }

                    if (shipData == null) return;

                    Model.Libraries library = ((PluginWorkspace)_workspaceService.CurrentWorkspace).Children.OfType<Model.Libraries>()
                        .FirstOrDefault();

                    if (library == null)
                    {
                        library = _workspaceService.CreateConcept<Model.Libraries>((CompositeConcept)_workspaceService.CurrentWorkspace, null);
                        if (!_workspaceService.CurrentWorkspace.Items.Contains(library))
                        {
                            _workspaceService.CurrentWorkspace.Items.Add(library);
                        }
                    }

                    library.FileName = Path.GetFileName(path);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private void Command_ImportSlots(object sender, ExecutedRoutedEventArgs e)
        {
            ImportSlots();
        }

        private void ImportSlots()
        {
            try
            {
                _undoRedoService.BeginUndoTransaction(string.Empty, null);
                var shipData = ((PluginWorkspace)_workspaceService.CurrentWorkspace).Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault()
                    ;

                if (shipData != null)
                {
                    var Package = new Microsoft.Win32.OpenFileDialog
                    {
                        Filter = @"Txt Files (*.txt)|*.txt|All Files (*.*)|*.*"
                    };
                    if (Package.ShowDialog(Application.Current.MainWindow) == true)
                    {
                        string filename = Package.FileName;

                        // Check if file is empty.
                        if (File.ReadAllText(filename) != "")
                        {
                            string[] RawLines = File.ReadAllLines(filename);

                            // Define which rows to filter out/remove.
                            string introToRemove =
                                "*  Slot Table (CSR) for POSEIDON  ---  Do NOT edit this line!";
                            string versionToRemove = "Version: 1.100";
                            string typeToRemove =
                                "*  Slot-Type   Item ProfType r top  r bot  Conn.1   Conn.2   Collarpl.1  h top1  h bot1   Collarpl.2  h top2  h bot2  Mat1  Mat2";
                            string colToRemove =
                                "*                            (MM)   (MM)                                  (MM)    (MM)                 (MM)    (MM)             ";


                            // Filter out the rows which is not supposed to be read in.
                            var lines = RawLines.Where(val => val != introToRemove).Where(val => val != versionToRemove).Where(val => val != typeToRemove).Where(val => val != colToRemove).ToList();

                            var separator = new[]
                                {
                                " "
                            };

                            var separatedelements = lines.Select(item => item.Split(separator, StringSplitOptions.RemoveEmptyEntries)).Where(item => item.Length >= 15);

                            foreach (string[] e in separatedelements)
                            {
                                // create slot and initiate
                                var newSlot = new Slot();
                                newSlot.ScriptableName = "Slot" + newSlot.mIdNo;
                                newSlot.SetmItemAndInit(e[1]);

                                
                                // create profiletype
                                string profileType = e[2];
                                profileType.Trim();
                                switch (profileType)
                                {
                                    case "I":
                                        newSlot.mProfType = Slot.ProfileType.I;
                                        break;
                                    case "L":
                                        newSlot.mProfType = Slot.ProfileType.L;
                                        break;
                                    case "T":
                                        newSlot.mProfType = Slot.ProfileType.T;
                                        break;
                                    case "HP":
                                        newSlot.mProfType = Slot.ProfileType.HP;
                                        break;
                                }

                                newSlot.mRTop = double.Parse(e[3], CultureInfo.InvariantCulture);
                                newSlot.mRBot = double.Parse(e[4], CultureInfo.InvariantCulture);

                                newSlot.mPos1Conn = (e[5] == "1");
                                newSlot.mPos2Conn = (e[6] == "1");

                                newSlot.mPos1CollarPlate = (e[7] == "1");
                                newSlot.mPos1HTop = double.Parse(e[8], CultureInfo.InvariantCulture);
                                newSlot.mPos1HBot = double.Parse(e[9], CultureInfo.InvariantCulture);

                                newSlot.mPos2CollarPlate = (e[10] == "1");
                                newSlot.mPos2HTop = double.Parse(e[11], CultureInfo.InvariantCulture);
                                newSlot.mPos2HBot = double.Parse(e[12], CultureInfo.InvariantCulture);

                                newSlot.mMat1 = int.Parse(e[13], CultureInfo.InvariantCulture);
                                newSlot.mMat2 = int.Parse(e[14], CultureInfo.InvariantCulture);

                                shipData.Slots.SlotList.Add(newSlot);
                            }
                            Console.WriteLine(Package.SafeFileName + " was imported successfully");
                        }
                    }
                }
                _undoRedoService.EndUndoTransaction();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                Console.WriteLine("Error while importing");
                _undoRedoService.CancelUndoTransaction();
                return;
            }

        }

        public EndConnection SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (value == _selectedItem)
                    return;
                _selectedItem = value;
                RaisePropertyChanged("SelectedItem");
            }
        }

        private bool CanEditShipData()
        {
            var pluginWorkspace = _workspaceService.CurrentWorkspace as PluginWorkspace;

            if (pluginWorkspace != null)
            {
                var shipData = pluginWorkspace.Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();

                return pluginWorkspace.UseSharedShipDataAndLibraries ?
                     pluginWorkspace.IsCheckedOutToCurrentUser(shipData) : shipData != null;
            }


            return false;
        }

        public RelayCommand FlipCommand { get; private set; }
        public IList SelectedEcList { get; internal set; }

        private bool CanFlipEC(object parameter)
        {
            return CanEditShipData() && SelectedEcList != null && SelectedEcList.Count > 0;
        }

        private void FlipEC(object parameter)
        {
            var undoRedoService = ServiceContainer.Current.Resolve<IUndoRedoService>();
            undoRedoService?.BeginUndoTransaction(string.Empty, null);

            foreach (var item in SelectedEcList)
            {
                if (item is EndConnection)
                    EndConnectionOperations.FlippEndConnection(item as EndConnection);
            }

            undoRedoService?.EndUndoTransaction();
        }

        public RelayCommand AddNewEcCommand { get; private set; }
        private bool CanAddNewEc(object parameter)
        {
            return CanEditShipData();
        }

        private void AddNewEc(object parameter)
        {
        }
    }
}
