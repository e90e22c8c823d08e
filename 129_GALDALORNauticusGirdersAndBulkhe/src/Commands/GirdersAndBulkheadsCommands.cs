/*
 * Creates, imports and exports the main structural positions item in the current workspace. The
 * constructor resolves the workspace, storage and event services and wraps the actions in command
 * objects. It also binds the global import routed command on every Window to the same
 * CanImport/Import pair. Import takes one of three routes: it silently reloads from a file passed
 * as parameter, it overwrites the first existing item after a confirmation and a file dialog, or
 * it deserializes a new item and adds it to the workspace. Every successful create or import
 * publishes a CategoryChanged for "ShipData" and then a WorkspaceChanged insertion.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model.Interfaces;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Commons.ModelCore;
using Microsoft.Win32;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Commands;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Sesam.Commons.ApplicationCore;
using DelegateCommand = GALDALOR.Commons.Plugin.Commands.DelegateCommand;

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Commands
{
    public class GirdersAndBulkheadsCommands : Observable
    {
        /// <summary>
        /// Concept name given to items made by CreateNew and SilentlyCreateNew.
        /// </summary>
        private const string WorkspaceItemName = "MainStructuralPos";
        private readonly IEventAggregator _eventAggregator;
        private readonly IPluginStorageService _pluginStorageService;
        private readonly IWorkspaceService _workspaceService;


        public GirdersAndBulkheadsCommands()
        {
            _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            _pluginStorageService = ServiceContainer.Current.Resolve<IPluginStorageService>();
            _eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();

            CreateNewCommand = new DelegateCommand(CreateNew, CanCreateNew);
            ImportCommand = new RelayCommand(Import, CanImport);
            ExportCommand = new DelegateCommand(Export, CanExport);

            // A class-level binding applies to every Window instance, so the global
            // ImportMainStructPos command reaches this object from any window; both handlers
            // forward to CanImport and Import.
            CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(GlobalCommands.ImportMainStructPos, Command_ImportMainStructPos, Command_CanImportMainStructPos));
        }

        public DelegateCommand CreateNewCommand { get; private set; }
        public RelayCommand ImportCommand { get; private set; }
        public DelegateCommand ExportCommand { get; private set; }

        /// <summary>
        /// These presence checks look only at direct children of the current workspace, while the
        /// import and export paths search all descendants.
        /// </summary>
        private bool HasShipData()
        {
            return _workspaceService.CurrentWorkspace != null && _workspaceService.CurrentWorkspace.Children.OfType<ShipData.Plugin.Model.ShipData>().Any();
        }

        private bool HasFrameTable()
        {
            return _workspaceService.CurrentWorkspace != null && _workspaceService.CurrentWorkspace.Children.OfType<FrameTable.Plugin.Model.FrameTable>().Any();
        }

        private bool HasGirders()
        {
            return _workspaceService.CurrentWorkspace != null && _workspaceService.CurrentWorkspace.Children.OfType<GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads>().Any();
        }


        private bool CanCreateNew()
        {

            // Creation needs a workspace holding both ship data and a frame table, and the check
            // below refuses when a girders-and-bulkheads item is already a direct child, so this
            // command yields at most one such child.
            if (!HasValidWorkspace() || !HasShipData() || !HasFrameTable())
            {
                return false;
            }

            if (_workspaceService.CurrentWorkspace.Children.OfType<GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads>().Any())
            {
                return false;
            }
            return true;

        }

        /// <summary>
        /// Import needs the same prerequisites as creation but allows an existing item, because the
        /// import path can overwrite it.
        /// </summary>
        private bool CanImport(object parameter)
        {
            if (!HasValidWorkspace() || !HasShipData() || !HasFrameTable())
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// True only when the workspace's current item is a girders-and-bulkheads item whose YZGrid
        /// is set; any other current item, or none, gives false.
        /// </summary>
        public bool CanCreateYZPos()
        {
            if (!HasValidWorkspace() || !HasShipData() || !HasFrameTable())

            {
                return false;
            }
            var currentItem = _workspaceService.CurrentWorkspace.CurrentItem as GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads;
            if (currentItem?.YZGrid != null)

            {
                return true;
            }
            return false;
        }

        private bool CanExport()
        {
            // Only a workspace is required here; Export itself does nothing when no
            // girders-and-bulkheads item exists.
            return HasValidWorkspace();
        }

        /// <summary>
        /// Unlike CreateNew, this skips the prerequisite checks and publishes no events or console
        /// message.
        /// </summary>
        public void SilentlyCreateNew()
        {
            _workspaceService.CreateConcept<GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads>(_workspaceService.CurrentWorkspace, WorkspaceItemName);
        }



        private void CreateNew()
        {
            _workspaceService.CreateConcept<GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads>(_workspaceService.CurrentWorkspace, WorkspaceItemName);
            _eventAggregator.Publish(new CategoryChanged { CategoryName = "ShipData" });
            _eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.ItemInserted, _workspaceService.CurrentWorkspace));

            Console.WriteLine($@"Part ""{WorkspaceItemName}"" added successfully.");
        }

        private void Command_CanImportMainStructPos(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanImport(e.Parameter);

            // Marking the event handled stops the CanExecute query from routing further.
            e.Handled = true;
        }

        private void Command_ImportMainStructPos(object sender, ExecutedRoutedEventArgs e)
        {
            Import(e.Parameter);
        }

        private void Import(object parameter)
        {
            // For a pair parameter, the key is a file path and the value is the content scope. An
            // existing file with scope None returns without importing anything, and a blank or
            // missing path falls through to the interactive dialogs below.
            if (parameter is KeyValuePair<string, GirdersAndBulkheadsContent>)
            {
                var pair = (KeyValuePair<string, GirdersAndBulkheadsContent>)parameter;
                if (!string.IsNullOrWhiteSpace(pair.Key) && File.Exists(pair.Key))
                {
                    if (pair.Value != GirdersAndBulkheadsContent.None)
                    {
                        SilentImportGirderPosFromFile(pair.Key, pair.Value);
                    }
                    return;
                }
            }
            else if (parameter is string)
            {
                // A plain string is treated as a path and imported with the default scope All; a
                // blank or missing path also falls through to the dialogs.
                var fileName = parameter as string;
                if (fileName != null && !string.IsNullOrWhiteSpace(fileName) && File.Exists(fileName))
                {
                    SilentImportGirderPosFromFile(fileName);
                    return;
                }
            }

            // Any exception from the dialogs, the file reading or the deserialization below is
            // caught, and only its message is written to the console.
            try
            {
                // When an item exists, the user must confirm the overwrite; answering No, or
                // cancelling the file dialog, ends the import with no change.
                if (HasGirders())
                {
                    if (MessageBox.Show(@"Do you want to overwrite existing GirderPositions?", @"Overwrite", MessageBoxButton.YesNo,
                            MessageBoxImage.Question) ==
                        MessageBoxResult.Yes)
                    {
                        var girders = _workspaceService.CurrentWorkspace.GetDescendants<GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads>().ToList();
                        if (girders.Count > 0)
                        {
                            var girder = girders.ElementAt(0);

                            var openFileDialog = new OpenFileDialog { Filter = "XML Files (*.xml)|*.xml|All Files (*.*)|*.*" };
                            if (openFileDialog.ShowDialog(Application.Current.MainWindow) ?? false)
                            {
                                string file = openFileDialog.FileName;
                                string conceptName = Path.GetFileNameWithoutExtension(file);
                                // Positions are loaded from the chosen XML, every loaded location
                                // is marked as user-inserted before the plot lines are rebuilt,
                                // and the YZ grid is then read from the same file.
                                girder.GirderPositions.ReadXML(file);
                                foreach (GirderPosition girderPosition in girder.GirderPositions.LocationList)
                                {
                                    girderPosition.InsertedByUser = true;
                                }
                                girder.GirderPositions.UpdatePlotLines();

                                ImportYZGridFromFile(girder, file);

                                _eventAggregator.Publish(new CategoryChanged { CategoryName = "ShipData" });
                                _eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.ItemInserted, _workspaceService.CurrentWorkspace));
                                Console.WriteLine($@"Part ""{conceptName}"" added successfully.");
                            }
                        }
                    }

                }
                else
                {
                    // With no existing item, the file dialog has no filter, and cancelling it
                    // returns at once.
                    var openFileDialog = new OpenFileDialog();
                    if (!(openFileDialog.ShowDialog(Application.Current.MainWindow) ?? false))
                    {
                        return;
                    }

                    string file = openFileDialog.FileName;
                    string conceptName = Path.GetFileNameWithoutExtension(file);
                    // The check is case-insensitive on the name without extension. For example,
                    // "Ship_MainStructuralPos.xml" gives "ship_mainstructuralpos", which passes,
                    // while "girders.xml" is rejected with a console message.
                    if (!conceptName.ToLower().EndsWith("mainstructuralpos"))
                    {
                        Console.WriteLine(@"Input file was not correct");
                        return;
                    }

                    var deserializer = ServiceContainer.Current.Resolve<IConceptCategorySerializationService>();

                    GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads girders;
                    // The cast needs the concrete PluginStorageService; any other implementation
                    // throws InvalidCastException, which the catch below reports.
                    using (var stream = ((PluginStorageService)_pluginStorageService).GetClientInputStream(file))
                    {
                        girders = deserializer.Deserialize<GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads>(stream);
                    }

                    // The new item takes its name from the file name without extension and stores
                    // the bare file name, which Export later offers as the default save name.
                    var fileName = Path.GetFileName(file);
                    girders.Name = conceptName;
                    girders.FileName = Path.GetFileName(fileName);
                    foreach (var location in girders.GirderPositions.Locations)
                    {
                        // An unnamed location gets a name suggested from the "TrvBhd" prefix, with
                        // the item's existing locations passed in as context.
                        if (string.IsNullOrEmpty(location.DynamicName))
                        {
                            string newElementName = DynamicObject.SuggestNewElementName(@"TrvBhd", girders.GirderPositions.Locations);
                            location.DynamicName = newElementName;
                        }
                    }

                    // The item is added only when the workspace is a CompositeConcept; the events
                    // and the message below are published either way.
                    var items = _workspaceService.CurrentWorkspace as CompositeConcept;
                    items?.Children.Add(girders);

                    _eventAggregator.Publish(new CategoryChanged { CategoryName = "ShipData" });
                    _eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.ItemInserted, _workspaceService.CurrentWorkspace));
                    Console.WriteLine($@"Part ""{conceptName}"" added successfully.");
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Reads YZ positions and a YZ grid from the same XML. When the converter accepts the pair,
        /// the positions are converted into the item's existing YZGrid. Otherwise a grid read from
        /// the file replaces the existing one and its post-deserialization hook is called. When the
        /// file holds no grid, the existing one is cleared.
        /// </summary>
        private static void ImportYZGridFromFile(GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads girdersAndBulkheads, string file)
        {
            girdersAndBulkheads.YZPositions.ReadXML(file);
            var grid = YZGrid.ReadXml(file);
            if (YZPositionsToYZGridConverter.CanConvertFromYZPositionsToYZGrid(girdersAndBulkheads.YZPositions, grid))
            {
                YZPositionsToYZGridConverter.ConvertFromYZPositionsToYZGrid(girdersAndBulkheads.YZPositions, girdersAndBulkheads.YZGrid);
            }
            else if (grid != null)
            {
                girdersAndBulkheads.YZGrid = grid;
                ((IRelationalObject)girdersAndBulkheads.YZGrid).OnDeserialized();
            }
            else
            {
                girdersAndBulkheads.YZGrid.Clear();
            }
        }

        /// <summary>
        /// Silently imports the specified files.
        /// </summary>
        public void SilentImportGirderPosFromFile(string file, GirdersAndBulkheadsContent scope = GirdersAndBulkheadsContent.All)
        {
            // Works on the first girders-and-bulkheads descendant; with none in the workspace it
            // does nothing and reports nothing. Failures go to LogService, not to the console.
            try
            {
                var girders = _workspaceService.CurrentWorkspace.GetDescendants<GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads>().ToList();
                if (girders.Count > 0)
                {
                    var girder = girders.ElementAt(0);
                    var fileName = Path.GetFileName(file);
                    // Scope is a flag set: All (3) passes both tests below,
                    // MainStructuralArrangement (1) passes only this one, and YZGrid (2) passes
                    // only the grid test. Like the interactive overwrite, this branch marks every
                    // location as user-inserted.
                    if ((scope & GirdersAndBulkheadsContent.MainStructuralArrangement) > 0)
                    {
                        girder.GirderPositions.ReadXML(file);
                        foreach (GirderPosition girderPosition in girder.GirderPositions.LocationList)
                        {
                            girderPosition.InsertedByUser = true;
                        }
                        girder.GirderPositions.UpdatePlotLines();
                    }

                    if ((scope & GirdersAndBulkheadsContent.YZGrid) > 0)
                    {
                        ImportYZGridFromFile(girder, file);
                    }

                    _eventAggregator.Publish(new CategoryChanged { CategoryName = "ShipData" });
                    _eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.ItemInserted, _workspaceService.CurrentWorkspace));
                    // Because All has its own name, a scope of 3 prints as "All" rather than as
                    // both flag names.
                    Console.WriteLine($@"{scope.ToString()} was imported from ""{fileName}"".");
                }
            }
            catch (Exception e)
            {
                LogService.Error(@"Fail to import " + file, e);
            }
        }

        private void Export()
        {
            // Exports the first girders-and-bulkheads descendant and prefills the dialog with its
            // stored file name; when none is found, the dialog is never shown.
            var girders = _workspaceService.CurrentWorkspace.GetDescendants<GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads>().FirstOrDefault();
            var saveFileDialog = new SaveFileDialog { Filter = "XML Files (*.xml)|*.xml|All Files (*.*)|*.*", FileName = girders?.FileName };
            if (girders != null && (saveFileDialog.ShowDialog(Application.Current.MainWindow) ?? false))
            {
                // File.Create replaces any existing file at the chosen path before the item saves
                // itself into the stream.
                using (var stream = File.Create(saveFileDialog.FileName))
                {
                    girders.Save(stream);
                }
                Console.WriteLine($@"Part ""{girders.Name}"" was exported to ""{saveFileDialog.FileName}"".");
            }
        }

        private bool HasValidWorkspace()
        {
            return _workspaceService.CurrentWorkspace != null;
        }
    }
}
