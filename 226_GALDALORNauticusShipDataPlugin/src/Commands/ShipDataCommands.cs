/*
 * Creates, imports and exports the ship data concept of the current workspace, taking its services
 * from the global service container. Import enters through ImportShipDataCommand or the routed
 * GlobalCommands.ImportShipData, and the parameter picks the path: a file path paired with section
 * flags goes to the scoped silent import, a file path alone goes to the full silent import, and
 * anything else opens the interactive dialog. The file-based imports read the file through the
 * plugin storage service into the workspace's ShipData and set IsImported. They wrap the change in
 * an undo transaction, except that the full silent import joins one that is already open and skips
 * it while the service is suspended. The undo service sits in one shared field that each import
 * overwrites before using it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Commands;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Commons.ModelCore;
using Microsoft.Win32;
using System.Data;
using System.Windows;
using System.Windows.Input;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.ShipData.Plugin.Commands
{
    /// <summary>
    /// Holds the commands that create ship data in the current workspace, import it from an XML
    /// file, either whole or by section, and export it to one; imports run inside an undo transaction.
    /// </summary>
    public class ShipDataCommands
    {
        #region Private fields
        /// <summary>
        /// The three services are resolved once in the constructor; commands below assume they were
        /// registered by then.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;
        private readonly IPluginStorageService _pluginStorageService;
        private readonly IWorkspaceService _workspaceService;
        /// <summary>
        /// Not readonly: every import path reassigns this field, and the interactive import's
        /// finally block and the silent imports' catch blocks act on whatever it holds at that
        /// moment.
        /// </summary>
        private IUndoRedoService _undoRedoService;
        #endregion

        #region Constructors

        public ShipDataCommands()
        {
            _eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            _pluginStorageService = ServiceContainer.Current.Resolve<IPluginStorageService>();

            // New is enabled only while a workspace exists and has no ShipData child. Import uses
            // a RelayCommand because it receives a parameter (file path or path-and-scope pair);
            // Export takes none.
            NewShipDataCommand = new DelegateCommand(NewShipData, CanNewShipData);
            ImportShipDataCommand = new RelayCommand(ImportShipData, CanImportShipData);
            ExportShipDataCommand = new DelegateCommand(ExportShipData, CanExportShipData);

            // Binds the routed import command for every Window class, so a menu or caller anywhere
            // in the UI can raise it with a parameter that reaches ImportShipData unchanged.
            CommandManager.RegisterClassCommandBinding(
                typeof(Window),
                new CommandBinding(GlobalCommands.ImportShipData,
                                                        new ExecutedRoutedEventHandler(Command_ImportShipData)));
        }
        #endregion

        #region Command Properties

        public DelegateCommand NewShipDataCommand { get; private set; }

        public RelayCommand ImportShipDataCommand { get; private set; }

        public DelegateCommand ExportShipDataCommand { get; private set; }

        /// <summary>
        /// Falls back to an empty string only when no workspace service is resolved; otherwise it
        /// reads the current workspace's vessel id, which every import stamps onto the freshly
        /// built CsisShip.
        /// </summary>
        private static string VesselId()
        {
            var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            return workspaceService != null ? workspaceService.CurrentWorkspace.VesselId : string.Empty;
        }
        #endregion

        #region Command Methods

        /// <summary>
        /// Routed entry point; forwards the command parameter so routed and bound invocations share
        /// one dispatch.
        /// </summary>
        private void Command_ImportShipData(object sender, ExecutedRoutedEventArgs e)
        {
            ImportShipData(e.Parameter);
        }

        /// <summary>
        /// Dispatch by parameter type. A pair of an existing file and a non-None scope runs the
        /// scoped import. A pair of an existing file and None does nothing. A string naming an
        /// existing file runs the full import. Any other parameter, or a path to a missing file,
        /// falls through to the interactive dialog below.
        /// </summary>
        private void ImportShipData(object parameter)
        {
            if(parameter is KeyValuePair<string, ShipDataContent>)
            {
                var option = (KeyValuePair<string, ShipDataContent>)parameter;
                if(!string.IsNullOrWhiteSpace(option.Key) && File.Exists(option.Key))
                {
                    if(option.Value != ShipDataContent.None)
                    {
                        SilentImportShipDataFromFile(option.Key, option.Value);
                    }
                    // These returns sit before the try block, so the finally that ends an undo
                    // transaction does not run for the silent paths; they manage their own
                    // transactions.
                    return;
                }
            }
            else 
            if(parameter is string)
            {
                var fileName = (string)parameter;
                if(!string.IsNullOrWhiteSpace(fileName) && File.Exists(fileName))
                {
                    SilentImportShipDataFromFile(fileName);
                    return;
                }
            }

            // Interactive path: errors are only written to the console, and the finally block
            // always attempts to close the transaction.
            try
            {
                var workspace = ServiceContainer.Current.Resolve<IWorkspaceService>();
                if(workspace?.CurrentWorkspace != null)
                {
                    // The transaction starts before any check, so even the early return for cross
                    // sections passes through the finally block and is closed.
                    _undoRedoService = workspace.CurrentWorkspace.GetUndoRedoService();
                    _undoRedoService.BeginUndoTransaction(String.Empty);

                    // Refuses the import when the workspace already has cross-section or geometry
                    // parts.
                    if(workspace.CurrentWorkspace.Children.OfType<ICrossSectionPart>().Any() ||
                       workspace.CurrentWorkspace.Children.OfType<IGeometryPart>().Any())
                    {
                        MessageBox.Show("Import of new shipdata.xml while having a CrossSection or Structure is not supported in first release, import of shipdata will be canceled", "Not supported", MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                    var openFileDialog = new OpenFileDialog
                    {
                        Filter = "XML Files (*.xml)|*.xml|All Files (*.*)|*.*"
                    };

                    // HasShipData looks only at direct children, while the overwrite branch
                    // searches descendants and takes the first match. If the user answers No, or
                    // no descendant is found, nothing is imported.
                    if(HasShipData())
                    {
                        var result = MessageBox.Show(Application.Current.MainWindow, "Do you want to overwrite existing shipdata?", "Overwrite", MessageBoxButton.YesNo, MessageBoxImage.Question);
                        if(result == MessageBoxResult.Yes)
                        {
                            var shipDatas = workspace.CurrentWorkspace.GetDescendants<Model.ShipData>().ToList();

                            if(shipDatas.Count > 0)
                            {
                                var shipData = shipDatas[0];
                                bool? dlgResult = openFileDialog.ShowDialog(Application.Current.MainWindow);
                                if(dlgResult == true)
                                {

                                    // Load file
                                    var file = openFileDialog.FileName;
                                    var fileName = Path.GetFileName(file);
                                    // The name without its extension must end in "shipdata",
                                    // ignoring case: "Vessel_ShipData.xml" gives "vessel_shipdata"
                                    // and passes, while "ship.xml" gives "ship" and is rejected
                                    // with a console message.
                                    if(file != null && !Path.GetFileNameWithoutExtension(file).ToLower().EndsWith("shipdata"))
                                    {
                                        Console.WriteLine("Input file was not correct");
                                        return;
                                    }

                                    // The file is parsed into a new CsisShip first, so a read
                                    // failure leaves the existing ship data untouched and is
                                    // caught by the outer handler.
                                    Stream stream = _pluginStorageService.GetClientInputStream(file);
                                    var csisship = new CsisShip(VesselId());
                                    csisship.ShipData.ReadStream(stream);

                                    // The old data set is cleared inside BeginInit, then the
                                    // ShipData is pointed at the newly read CsisShipData; EndInit
                                    // is then called on the new data set, since the property now
                                    // refers to it.
                                    shipData.CsisShipData.DataSet.BeginInit();
                                    shipData.CsisShipData.DataSet.Clear();
                                    shipData.CsisShipData = csisship.ShipData;
                                    shipData.CsisShipData.DataSet.EndInit();

                                    // Plugin models are rebuilt after the data swap, and
                                    // IsImported is set as on every file import.
                                    shipData.InitializePluginModels();
                                    shipData.IsImported = true;

                                    // Publishing WorkspaceChanged with Open lets listeners reload
                                    // the workspace with the replaced data.
                                    _eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.Open, workspace.CurrentWorkspace));
                                    Console.WriteLine("Part \"" + fileName + "\" was imported successfully.");
                                }
                            }
                        }
                    }
                    else
                    {
                        // No ship data yet: the user only picks a file, with no overwrite
                        // question.
                        bool? result = openFileDialog.ShowDialog(Application.Current.MainWindow);
                        if(result == true)
                        {
                            // Load file
                            var file = openFileDialog.FileName;
                            var fileName = Path.GetFileName(file);
                            if(file != null && !Path.GetFileNameWithoutExtension(file).ToLower().EndsWith("shipdata"))
                            {
                                Console.WriteLine("Input file was not correct");
                                return;
                            }

                            Stream stream = _pluginStorageService.GetClientInputStream(file);
                            // The concept is created in the workspace before the stream is opened
                            // into it; if Open throws, the catch removes it from Children so a
                            // failed import leaves no empty ShipData behind.
                            var shipData = _workspaceService.CreateConcept<Model.ShipData>(_workspaceService.CurrentWorkspace, "ShipData");
                            try
                            {
                                shipData.Open(stream);
                            }
                            catch (Exception)
                            {
                                MessageBox.Show(@"Error importing shipdata file.  Invalid data definition or the file is corrupted.", "Import shipdata");
                                _workspaceService.CurrentWorkspace.Children.Remove(shipData);
                                return;
                            }
                            // Only the file name, not the full path, is stored on the new
                            // ShipData.
                            shipData.FileName = fileName;
                            shipData.IsImported = true;

                            _eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.Open, workspace.CurrentWorkspace));
                            // CategoryChanged with "ShipData" follows the workspace event so views
                            // showing that category refresh as well.
                            _eventAggregator.Publish(new CategoryChanged { CategoryName = "ShipData" });
                            Console.WriteLine("Part \"" + shipData.FileName + "\" added successfully.");
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            finally
            {
                // The field is shared with the silent imports, so this ends the transaction on
                // whichever service the field last held.
                _undoRedoService?.EndUndoTransaction();
            }
        }

        /// <summary>
        /// Replaces all ship data in the first ShipData found in the workspace with the file's
        /// contents. If the workspace has none, the file is not read at all.
        /// </summary>
        public void SilentImportShipDataFromFile(string file)
        {
            var workspace = ServiceContainer.Current.Resolve<IWorkspaceService>();
            if(workspace == null)
            {
                return;
            }
            _undoRedoService = workspace.CurrentWorkspace?.GetUndoRedoService();
            // A transaction is owned, and so begun, ended, cancelled and followed by
            // WorkspaceChanged, only when the undo service exists, is not suspended and no
            // transaction is already open. Inside a caller's transaction the import joins it and
            // publishes no event.
            var ownTransaction = _undoRedoService != null && !_undoRedoService.IsSuspended && !_undoRedoService.IsInUndoTransactionScope;
            try
            {
                if(ownTransaction)
                {
                    _undoRedoService.BeginUndoTransaction(String.Empty);
                }
                var shipData = workspace.CurrentWorkspace.GetDescendants<Model.ShipData>().FirstOrDefault();
                if(shipData != null)
                {
                    var shipDataFile = file;
                    var shipDataFileName = Path.GetFileName(shipDataFile);

                    var csisship = new CsisShip(VesselId());
                    // The stream is disposed as soon as the file is parsed, before the workspace
                    // data is touched.
                    using(var stream = _pluginStorageService.GetClientInputStream(shipDataFile))
                    {
                        csisship.ShipData.ReadStream(stream);
                    }

                    // Unlike the interactive overwrite, this keeps the existing DataSet object: it
                    // is cleared and the file's rows are merged in, so anything holding a
                    // reference to it sees the new data.
                    shipData.CsisShipData.DataSet.BeginInit();
                    shipData.CsisShipData.DataSet.Clear();
                    shipData.CsisShipData.DataSet.Merge(csisship.ShipData.DataSet);
                    shipData.CsisShipData.DataSet.EndInit();

                    shipData.InitializePluginModels();
                    shipData.IsImported = true;
                    Console.WriteLine("\"" + shipDataFileName + "\" was imported successfully.");
                }
                if(ownTransaction)
                {
                    _undoRedoService.EndUndoTransaction();
                    _eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.Open, workspace.CurrentWorkspace));
                }
            }
            catch(Exception ex)
            {
                // Rolls back only a transaction this call began; errors are logged and not
                // rethrown.
                if(ownTransaction)
                {
                    _undoRedoService?.CancelUndoTransaction();
                }
                LogService.Error("Fail to import ShipData.", ex);
            }
        }

        /// <summary>
        /// Replaces only the sections whose bits are set in scope, keeping the rest of the
        /// workspace's ship data. None or a missing file returns at once, and All is handed to the
        /// full import.
        /// </summary>
        public void SilentImportShipDataFromFile(string file, ShipDataContent scope)
        {
            if(scope == ShipDataContent.None || !File.Exists(file))
            {
                return;
            }
            if(scope == ShipDataContent.All)
            {
                SilentImportShipDataFromFile(file);
                return;
            }

            try
            {
                var workspace = ServiceContainer.Current.Resolve<IWorkspaceService>();
                if(workspace != null)
                {
                    // Unlike the full import, this always begins its own transaction, ends it at
                    // the end of the block whether or not ShipData was found, and cancels it on
                    // any exception.
                    _undoRedoService = workspace.CurrentWorkspace.GetUndoRedoService();
                    _undoRedoService.BeginUndoTransaction(String.Empty);
                    var shipData = workspace.CurrentWorkspace.GetDescendants<Model.ShipData>().FirstOrDefault();
                    if(shipData != null)
                    {
                        var shipDataFile = file;
                        var shipDataFileName = Path.GetFileName(shipDataFile);

                        var csisship = new CsisShip(VesselId());
                        using(var stream = _pluginStorageService.GetClientInputStream(shipDataFile))
                        {
                            csisship.ShipData.ReadStream(stream);
                        }
                        // lhs is the workspace data set being updated; rhs is the data set just
                        // read from the file. Each selected section clears its lhs tables and
                        // merges the matching rhs tables.
                        var lhs = shipData.CsisShipData.DataSet;
                        var rhs = csisship.ShipData.DataSet;

                        lhs.BeginInit();
                        // A bit is tested as (scope & flag) > 0. For scope 0xA (ApplicableRules |
                        // IceClass), 0xA & 0x2 = 0x2 selects the rules-only branch and 0xA & 0x8 =
                        // 0x8 selects ice class.
                        if((scope & ShipDataContent.IdentificationData) > 0)
                        {
                            lhs.CVesselTable.Clear();
                            lhs.CVesselTable.Merge(rhs.CVesselTable);
                            // After the vessel table is replaced from the file, the vessel id is
                            // reset to the workspace's own id, so the file cannot change the
                            // vessel identity.
                            var vesselId = VesselId();
                            if(vesselId != shipData.CsisShipData.VesselId)
                                shipData.CsisShipData.VesselId = vesselId;
                            if(vesselId != shipData.CsisShipData.CVessel.mShipID)
                                shipData.CsisShipData.CVessel.mShipID = vesselId;
                        }
                        // With both rules and general data selected, the five attribute tables are
                        // replaced whole, so there is no field-by-field copying of rule values.
                        if((scope & ShipDataContent.ApplicableRules) > 0 && (scope & ShipDataContent.GeneralShipData) > 0)
                        {
                            lhs.CVesselClassNotationsAttrTable.Clear();
                            lhs.CVesselClassNotationsAttrTable.Merge(rhs.CVesselClassNotationsAttrTable);
                            lhs.CVesselShipDataAttrTable.Clear();
                            lhs.CVesselShipDataAttrTable.Merge(rhs.CVesselShipDataAttrTable);
                            lhs.CVesselPrincipleDataAttrTable.Clear();
                            lhs.CVesselPrincipleDataAttrTable.Merge(rhs.CVesselPrincipleDataAttrTable);
                            lhs.CVesselHSLCAttrTable.Clear();
                            lhs.CVesselHSLCAttrTable.Merge(rhs.CVesselHSLCAttrTable);
                            lhs.CVesselFlareAttrTable.Clear();
                            lhs.CVesselFlareAttrTable.Merge(rhs.CVesselFlareAttrTable);
                        }
                        else if((scope & ShipDataContent.ApplicableRules) > 0)
                        {
                            // Class notations and HSLC tables belong wholly to rules and are
                            // replaced; the shared tables are handled field by field below.
                            lhs.CVesselClassNotationsAttrTable.Clear();
                            lhs.CVesselClassNotationsAttrTable.Merge(rhs.CVesselClassNotationsAttrTable);
                            lhs.CVesselHSLCAttrTable.Clear();
                            lhs.CVesselHSLCAttrTable.Merge(rhs.CVesselHSLCAttrTable);
                            // The rule and conversion values live in the principal and ship data
                            // tables. Those tables also hold general data and are not replaced,
                            // so those values are copied one by one where the file
                            // holds them.
                            if(!csisship.ShipData.CVesselPrincipleDataAttr.IsmRuleEditionNull())
                                shipData.CsisShipData.CVesselPrincipleDataAttr.mRuleEdition =
                                    csisship.ShipData.CVesselPrincipleDataAttr.mRuleEdition;
                            if(!csisship.ShipData.CVesselPrincipleDataAttr.IsmRuleClassTextNull())
                                shipData.CsisShipData.CVesselPrincipleDataAttr.mRuleClassText =
                                    csisship.ShipData.CVesselPrincipleDataAttr.mRuleClassText;
                            if(!csisship.ShipData.CVesselPrincipleDataAttr.IsmRuleClassCodeNull())
                                shipData.CsisShipData.CVesselPrincipleDataAttr.mRuleClassCode =
                                    csisship.ShipData.CVesselPrincipleDataAttr.mRuleClassCode;
                            if(!csisship.ShipData.CVesselShipDataAttr.IsmConversionNull())
                                shipData.CsisShipData.CVesselShipDataAttr.mConversion =
                                    csisship.ShipData.CVesselShipDataAttr.mConversion;
                            if(!csisship.ShipData.CVesselShipDataAttr.IsmAgeAtConversionNull())
                                shipData.CsisShipData.CVesselShipDataAttr.mAgeAtConversion =
                                    csisship.ShipData.CVesselShipDataAttr.mAgeAtConversion;
                        }
                        else if((scope & ShipDataContent.GeneralShipData) > 0)
                        {
                            // This keeps the current rule and conversion values before their
                            // tables are overwritten, so the general data import leaves rules
                            // alone. A value is kept only when the workspace holds one.
                            var ruleEdition = (!shipData.CsisShipData.CVesselPrincipleDataAttr.IsmRuleEditionNull()) ? shipData.CsisShipData.CVesselPrincipleDataAttr.mRuleEdition : (int?)null;
                            // Text uses a plain null as its "no value" marker, while the numeric
                            // and boolean fields use nullable types.
                            var ruleClassText = (!shipData.CsisShipData.CVesselPrincipleDataAttr.IsmRuleClassTextNull()) ? shipData.CsisShipData.CVesselPrincipleDataAttr.mRuleClassText : null;
                            var ruleClassCode = (!shipData.CsisShipData.CVesselPrincipleDataAttr.IsmRuleClassCodeNull()) ? shipData.CsisShipData.CVesselPrincipleDataAttr.mRuleClassCode : (int?)null;
                            var conversion = (!shipData.CsisShipData.CVesselShipDataAttr.IsmConversionNull()) ? shipData.CsisShipData.CVesselShipDataAttr.mConversion : (bool?)null;
                            var ageAtConversion = (!shipData.CsisShipData.CVesselShipDataAttr.IsmAgeAtConversionNull()) ? shipData.CsisShipData.CVesselShipDataAttr.mAgeAtConversion : (double?)null;
                            // The shared tables are replaced only after the rule values above were
                            // captured; the captured values are written back afterwards, and
                            // fields that were null in the workspace stay as the file gives them.
                            lhs.CVesselShipDataAttrTable.Clear();
                            lhs.CVesselShipDataAttrTable.Merge(rhs.CVesselShipDataAttrTable);
                            lhs.CVesselPrincipleDataAttrTable.Clear();
                            lhs.CVesselPrincipleDataAttrTable.Merge(rhs.CVesselPrincipleDataAttrTable);
                            lhs.CVesselFlareAttrTable.Clear();
                            lhs.CVesselFlareAttrTable.Merge(rhs.CVesselFlareAttrTable);
                            if(ruleEdition != null)
                                shipData.CsisShipData.CVesselPrincipleDataAttr.mRuleEdition = (int)ruleEdition;
                            if(ruleClassText != null)
                                shipData.CsisShipData.CVesselPrincipleDataAttr.mRuleClassText = ruleClassText;
                            if(ruleClassCode != null)
                                shipData.CsisShipData.CVesselPrincipleDataAttr.mRuleClassCode = (int)ruleClassCode;
                            if(conversion != null)
                                shipData.CsisShipData.CVesselShipDataAttr.mConversion = (bool)conversion;
                            if(ageAtConversion != null)
                                shipData.CsisShipData.CVesselShipDataAttr.mAgeAtConversion = (double)ageAtConversion;
                        }
                        // All four ice class tables are cleared before any is merged.
                        if((scope & ShipDataContent.IceClass) > 0)
                        {
                            lhs.CUpperIceClassWaterLine.Clear();
                            lhs.CLowerIceClassWaterLine.Clear();
                            lhs.CPolarSubRegions.Clear();
                            lhs.CIceClassDataAttr.Clear();
                            lhs.CLowerIceClassWaterLine.Merge(rhs.CLowerIceClassWaterLine);
                            lhs.CUpperIceClassWaterLine.Merge(rhs.CUpperIceClassWaterLine);
                            lhs.CPolarSubRegions.Merge(rhs.CPolarSubRegions);
                            lhs.CIceClassDataAttr.Merge(rhs.CIceClassDataAttr);
                        }

                        if((scope & ShipDataContent.TugContactZones) > 0)
                        {
                            lhs.CTugContactZones.Clear();
                            lhs.CTugContactZones.Merge(rhs.CTugContactZones);
                        }
                        // Hull girder loads cover the moment attributes plus the curve value and
                        // moment and shear force curve tables; both curve tables are cleared
                        // before either is merged.
                        if((scope & ShipDataContent.HullGirderLoads) > 0)
                        {
                            lhs.CVesselMomentAttrTable.Clear();
                            lhs.CVesselMomentAttrTable.Merge(rhs.CVesselMomentAttrTable);
                            lhs.CCurveValuesTable.Clear();
                            lhs.CMomentAndShearForceCurvesTable.Clear();
                            lhs.CCurveValuesTable.Merge(rhs.CCurveValuesTable);
                            lhs.CMomentAndShearForceCurvesTable.Merge(rhs.CMomentAndShearForceCurvesTable);
                        }
                        if((scope & ShipDataContent.Materials) > 0)
                        {
                            lhs.CMaterials.Clear();
                            lhs.CMaterials.Merge(rhs.CMaterials);
                            lhs.CVesselMaterialAttrTable.Clear();
                            lhs.CVesselMaterialAttrTable.Merge(rhs.CVesselMaterialAttrTable);
                        }
                        if((scope & ShipDataContent.EndConnections) > 0)
                        {
                            lhs.CEndConnections.Clear();
                            lhs.CEndConnections.Merge(rhs.CEndConnections);
                        }
                        if((scope & ShipDataContent.Brackets) > 0)
                        {
                            lhs.CBracketTemplates.Clear();
                            lhs.CBracketTemplates.Merge(rhs.CBracketTemplates);
                        }
                        // SlotsAndLugs maps to the CSlots table, while the separate Slots flag
                        // below maps to CSlotTemplates.
                        if((scope & ShipDataContent.SlotsAndLugs) > 0)
                        {
                            lhs.CSlots.Clear();
                            lhs.CSlots.Merge(rhs.CSlots);
                        }
                        if((scope & ShipDataContent.Slots) > 0)
                        {
                            lhs.CSlotTemplates.Clear();
                            lhs.CSlotTemplates.Merge(rhs.CSlotTemplates);
                        }
                        if((scope & ShipDataContent.Welding) > 0)
                        {
                            lhs.CWeldingDefaults.Clear();
                            lhs.CWeldingDefaults.Merge(rhs.CWeldingDefaults);
                        }
                        if((scope & ShipDataContent.Openings) > 0)
                        {
                            lhs.COpeningTemplates.Clear();
                            lhs.COpeningTemplates.Merge(rhs.COpeningTemplates);
                        }
                        // This is the same data set as lhs, closing the BeginInit above.
                        shipData.CsisShipData.DataSet.EndInit();

                        // Plugin models are rebuilt once, after all selected sections have been
                        // merged.
                        shipData.InitializePluginModels();
                        shipData.IsImported = true;
                        // The flags enum prints its set names, for example "IceClass, Materials
                        // was imported from "Vessel_ShipData.xml".". No WorkspaceChanged is
                        // published on this path.
                        Console.WriteLine(scope + " was imported from \"" + shipDataFileName + "\".");
                    }
                    _undoRedoService?.EndUndoTransaction();
                }
            }
            catch(Exception ex)
            {
                _undoRedoService?.CancelUndoTransaction();
                LogService.Error("Fail to import ShipData.", ex);
            }
        }

        /// <summary>
        /// Attaches an already built CsisShip's ship data to a newly created ShipData concept, with
        /// no undo transaction, no events and no IsImported flag. Failures are rethrown wrapped in
        /// a new exception.
        /// </summary>
        public void SilentImportShipData(CsisShip ship)
        {
            try
            {
                var shipData = _workspaceService.CreateConcept<Model.ShipData>(_workspaceService.CurrentWorkspace, "ShipData");
                shipData.CsisShipData = ship.ShipData;
                shipData.InitializePluginModels();
            }
            catch(Exception ex)
            {
                throw new Exception("Fail to import ship data. ", ex);
            }
        }

        /// <summary>
        /// Import is available whenever a workspace is open, even if ship data already exists; the
        /// overwrite case is handled inside ImportShipData.
        /// </summary>
        private bool CanImportShipData(object parameter)
        {
            return HasValidWorkspace();
        }

        #endregion

        /// <summary>
        /// Checks direct children only; ship data nested deeper does not count here.
        /// </summary>
        private bool HasShipData()
        {
            return _workspaceService.CurrentWorkspace.Children.OfType<Model.ShipData>().Any();
        }

        #region Export CSIS ShipData

        /// <summary>
        /// Exports the first ShipData found among the workspace's descendants. Because of the
        /// &amp;&amp; short-circuit, the save dialog is shown only when such ship data exists.
        /// </summary>
        private void ExportShipData()
        {
            var shipData = _workspaceService.CurrentWorkspace.GetDescendants<Model.ShipData>().FirstOrDefault();
            var saveFileDialog = new SaveFileDialog { Filter = "XML Files (*.xml)|*.xml|All Files (*.*)|*.*", FileName = "ShipData.xml" };
            if(shipData != null && saveFileDialog.ShowDialog(Application.Current.MainWindow) == true)
            {
                shipData.Save(saveFileDialog.FileName);
                Console.WriteLine("Ship data was exported to \"" + saveFileDialog.FileName + "\".");
            }
        }

        private bool CanExportShipData()
        {
            return HasValidWorkspace();
        }
        #endregion

        /// <summary>
        /// Shared guard for the Import and Export commands and part of the New guard.
        /// </summary>
        private bool HasValidWorkspace()
        {
            return _workspaceService.CurrentWorkspace != null;
        }

        #region New ShipData
        /// <summary>
        /// Creates a ShipData concept without passing a name, then reports it under whatever name
        /// the workspace service gave it.
        /// </summary>
        private void NewShipData()
        {
            try
            {
                var part = _workspaceService.CreateConcept<Model.ShipData>(_workspaceService.CurrentWorkspace);
                _eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.Open, _workspaceService.CurrentWorkspace));
                _eventAggregator.Publish(new CategoryChanged { CategoryName = part.Name });
                Console.WriteLine(@"Part ""{0}"" added successfully.", part.Name);
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Together with HasShipData, this allows only one direct ShipData child per workspace
        /// through this command.
        /// </summary>
        private bool CanNewShipData()
        {
            return HasValidWorkspace() && !HasShipData();
        }
        #endregion
    }
}
