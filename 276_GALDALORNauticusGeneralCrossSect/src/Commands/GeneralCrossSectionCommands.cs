/*
 * Provides the ribbon commands for general cross sections and static helpers that create or import
 * one. The panel and segment commands all pass their work to one shared CrossSectionCommands
 * instance. The add-segments command can run only when nodes are not being added, which a static
 * flag tracks from AddNodeModeChanged messages, and only when a segment or general panel is
 * selected. Creating and importing can both remove the other general cross sections first, when
 * KeepOnlyOneGeneralCrossSectionInWorkspace is set. They then publish workspace or cross-section
 * events and clear the hull undo/redo history, and creating also records an undo/redo script line
 * and starts a "Geometry" data-flow update.
 */
using System;
using System.IO;
using System.Linq;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Service.Services;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Nauticus.CrossSection.Plugin;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Utils;
using GALDALOR.Nauticus.GeneralCrossSection.Plugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.GeneralCrossSection.Plugin.Commands
{
    public class GeneralCrossSectionCommands
    {
        /// <summary>
        /// Every command below forwards to this single instance, so any state it holds is shared
        /// between the panel and segment commands.
        /// </summary>
        private readonly CrossSectionCommands _crossSectionCommands = new CrossSectionCommands();
        /// <summary>
        /// Static, so it is shared by all instances of this class; AddNodeModeChanged writes it and
        /// CanAddSegments reads it.
        /// </summary>
        private static bool _inAddNodeMode;

        public DelegateCommand CreateGeneralPanelCommand { get; }

        public DelegateCommand CreateGeneralPanelCurvedCommand { get; }
        public DelegateCommand AddSegmentsCommand { get; }

        #region Constructor
        /// <summary>
        /// Wires each command to its execute and can-execute pair; the subscription at the end is
        /// the only thing that keeps _inAddNodeMode current.
        /// </summary>
        public GeneralCrossSectionCommands()
        {
            CreateGeneralPanelCommand = new DelegateCommand(CreateGeneralPanel, CanCreateGeneralPanel);
            CreateGeneralPanelCurvedCommand = new DelegateCommand(CreateGeneralPanelCurved, CanCreateGeneralPanelCurved);

            AddSegmentsCommand = new DelegateCommand(AddSegments, CanAddSegments);

            ServiceContainer.Current.Resolve<IEventAggregator>().Subscribe<AddNodeModeChanged>(AddNodeModeChanged);
        }
        #endregion Constructor

        #region Public Members
        /// <summary>
        /// Static switch read by both the creation and import paths; when true, every other
        /// GeneralCrossSectionPart child of the workspace is removed as a new one is added.
        /// </summary>
        public static bool KeepOnlyOneGeneralCrossSectionInWorkspace { get; set; }

        /// <summary>
        /// Create a new GeneralCrossSectionPart, outside a vessel context. Provide the name.
        /// </summary>
        /// <param name="csName">E.g. "G0001"</param>
        /// <returns>The newly created cross section</returns>
        public static GeneralCrossSectionPart NewGeneralCrossSection(string csName)
        {
            var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();

            GeneralCrossSectionPart cs;
            // Creation and setup run inside this scope, while the undo/redo record and the
            // data-flow update below run only after the scope is disposed.
            using (new InitializationScope(false, false))
            {
                cs = workspaceService.CreateConcept<GeneralCrossSectionPart>(workspaceService.CurrentWorkspace, csName);
                cs.SetCrossSectionType(CrossSectionPart.CrossSectionType.CrossSectionType_General);
                cs.Name = csName;
                // For example, a name of "G0001" gives a file name of the suggested name plus
                // ".xSect", and the current workspace takes the same file name.
                cs.FileName = Workspace.SuggestFileName(csName) + ".xSect";
                workspaceService.CurrentWorkspace.FileName = cs.FileName;
                if (cs.WorkspaceItem == null)
                {
                    // the item is its own workspace entry (the workspace writes its name, file and type when it saves)
                    cs.WorkspaceItem = cs;
                }
                cs.Position.Expression = "#11";
                cs.XStart.Expression = "#10";
                cs.XEnd.Expression = "#12";

                cs.EnumCacheState = EnumCacheState.NoCache;

                /*******************************************/
                /* Start rules related settings (ST-14.12) */
                /*******************************************/

                cs.UseDefaultMaterialForHGStrengthCalc.Value = false;
                cs.HTSteelZoneLetProgramDetect.Value = true;
                cs.ContStrengthMembAboveDeckLetProgramDetect.Value = true;
                cs.ContStrengthMembAboveDeck.Value = false;

                /*****************************************/
                /* End rules related settings (ST-14.12) */
                /*****************************************/

                // Create the structural object model
                CrossSectionStructuralObjectBuilder.BuildAndAddTo(cs);
                // The helper tests the flag again itself, so this outer check only saves the call.
                if (KeepOnlyOneGeneralCrossSectionInWorkspace)
                {
                    RemoveOtherGeneralCrossSectionsFromWorkspace(cs);
                }

                cs.SetObjectAsSelected(cs);
            }

            // The undo/redo entry stores a script line: if ScriptableName were "cs" and Name
            // "G0001", it would read cs = CreateGeneralCrossSectionPart("G0001");.
            cs.CreateNewInstanceUndoRedoAction($"{cs.ScriptableName} = CreateGeneralCrossSectionPart(\"{cs.Name}\");");

            DataFlowService.Service.BeginUpdate("Geometry");

            // The null-conditional call skips clearing when no hull undo/redo service is
            // registered.
            NauticusHullUndoRedoService.Service?.Clear();

            return cs;
        }

        /// <summary>
        /// Add a GeneralCrossSectionPart that was read in (from the usual Serializer mechanism!) to the PluginWorkspace: 
        /// </summary>
        /// <param name="part">part you deserialized</param>
        /// <param name="vesselId"></param>
        private static void AddGeneralCrossSectionToWorkspace(GeneralCrossSectionPart part, string vesselId)
        {
            // Sets the vessel id and relative path, then adds the part as a child and makes it
            // current and selected; with the default empty vesselId, Path.Combine returns
            // VesselsDirectoryName alone.
            PluginWorkspace workspace = PluginWorkspace.CurrentInstance();
            if (KeepOnlyOneGeneralCrossSectionInWorkspace)
            {
                RemoveOtherGeneralCrossSectionsFromWorkspace(workspace, part);
            }
            workspace.VesselId = vesselId;
            workspace.RelativeVesselPath = Path.Combine(WorkspaceService.VesselsDirectoryName, vesselId);
            workspace.Children.Add(part);
            workspace.CurrentItem = part;
            workspace.SelectionContext.SetSelected(part);
        }

        /// <summary>
        /// Convenience overload that applies the removal to the current PluginWorkspace instance.
        /// </summary>
        private static void RemoveOtherGeneralCrossSectionsFromWorkspace(GeneralCrossSectionPart part)
        {
            if (!KeepOnlyOneGeneralCrossSectionInWorkspace)
            {
                return;
            }

            RemoveOtherGeneralCrossSectionsFromWorkspace(PluginWorkspace.CurrentInstance(), part);
        }

        private static void RemoveOtherGeneralCrossSectionsFromWorkspace(PluginWorkspace workspace,
                                                                GeneralCrossSectionPart part)
        {
            if (!KeepOnlyOneGeneralCrossSectionInWorkspace)
            {
                return;
            }

            // Walks backwards so that RemoveAt does not shift the items still to be visited; the
            // part passed in stays, and children of other types stay too.
            for (int i = workspace.Children.Count - 1; i >= 0; i--)
            {
                if (workspace.Children[i] is GeneralCrossSectionPart genCsPart && genCsPart != part)
                {
                    workspace.Children.RemoveAt(i);
                }
            }

            // The change message carries ChangeIncidents.All and the workspace resolved through
            // IWorkspaceService.
            GetEventAggregator().Publish(new WorkspaceChanged(WorkspaceChangeAction.ItemInserted, Workspace)
            {
                ChangeInfo = ChangeIncidents.All
            });
        }

        /// <summary>
        /// Import a .xSect file to a vessel context (alternative to using ICollection.AddItem in the regular workflow)
        /// </summary>
        /// <param name="fileNamePath">where to find your .xSect file on disk</param>
        /// <param name="vesselId">id of the vessel the cross section is added to</param>
        public static void ImportGeneralCrossSectionFile(string fileNamePath, string vesselId = "")
        {
            // Every ".xSect" in the file name is removed, so "C:\\data\\Mid.xSect" gives "Mid"; a
            // path whose file-name part is empty falls back to the fixed name below.
            string csName = Path.GetFileName(fileNamePath).Replace(".xSect", "");
            if (string.IsNullOrEmpty(csName))
            {
                csName = "GenCSNameFromImport";
            }

            // The file is opened read-only and still readable by others; the using on BaseStream
            // below closes it.
            var reader = new BinaryReader(File.Open(fileNamePath, FileMode.Open, FileAccess.Read, FileShare.Read));
            var serializer = new GeneralCrossSectionPartSerializer();

            GeneralCrossSectionPart part;
            using (new InitializationScope(false, false))
            {
                using (reader.BaseStream)
                {
                    // A zero-length file gives a freshly created cross section; otherwise the XML
                    // is deserialized, and the as-cast yields null for any other result type.
                    if (reader.BaseStream.Length > 0)
                    {
                        part = serializer.Deserialize(reader.BaseStream) as GeneralCrossSectionPart;
                    }
                    else
                    {
                        part = NewGeneralCrossSection(csName);
                    }

                    if (part != null)
                    {
                        // The file-derived name replaces any name stored in the XML, and the
                        // workspace file name is built from Name, or ScriptableName when Name is
                        // empty.
                        part.Name = csName;
                        part.FullFileLocation = fileNamePath;
                        PluginWorkspace.CurrentInstance().FileName = part.GetSuggestedFileNameWithoutExtension() + ".xSect";
                    }
                    AddGeneralCrossSectionToWorkspace(part, vesselId);
                    ((GALDALOR.Commons.ModelCore.IRelationalObject)part)?.OnDeserialized();

                    OnGeneralCrossSectionAdded(part);

                    GetEventAggregator().Publish(new CrossSectionChanged(CrossSectionChangeAction.CrossectionLoaded, CrossSectionChangeMode.View, part));

                    NauticusHullUndoRedoService.Service?.Clear();
                }
            }
        }

        /// <summary>
        /// Publishes a tree regeneration first and then a selection change that forces a 2D redraw;
        /// when no sender is given, the workspace is reported as sender.
        /// </summary>
        private static void OnGeneralCrossSectionAdded(GeneralCrossSectionPart part, object sender = null)
        {
            IEventAggregator eventAggregator = GetEventAggregator();

            var workspace = PluginWorkspace.CurrentInstance();
            eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.ItemInserted, workspace)
            {
                ChangeInfo = ChangeIncidents.RegenTree,
            });

            eventAggregator.Publish(new SelectionChanged()
            {
                Item = part, Selected = part, Sender = (object)sender ?? workspace, ForceRedraw2D = true
            });
        }

        private static IEventAggregator GetEventAggregator()
        {
            var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            return eventAggregator;
        }
        #endregion Public Members

        #region Private Members

        #region Properties
        /// <summary>
        /// Resolved on every access, and null when the current workspace is not a PluginWorkspace.
        /// </summary>
        private static PluginWorkspace Workspace => ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as GALDALOR.Commons.Plugin.Model.PluginWorkspace;
        #endregion Properties

        #region Methods
        #region General Panel
        private void CreateGeneralPanel()
        {
            // The curved variant differs only in passing true as the first argument; the second is
            // false in both.
            _crossSectionCommands.CreateGeneralPanel(false, false);
        }

        private static bool CanCreateGeneralPanel()
        {
            // Always enabled, so the ribbon never greys out this button.
            return true;
        }

        private void CreateGeneralPanelCurved()
        {
            _crossSectionCommands.CreateGeneralPanel(true, false);
        }

        private static bool CanCreateGeneralPanelCurved()
        {
            return true;
        }

        #endregion General Panel

        #region Segments

        private void AddSegments()
        {
            _crossSectionCommands.AddSegments();
        }

        private static bool CanAddSegments()
        {
            // While nodes are being added this returns false whatever is selected; otherwise a
            // missing workspace or selection also gives false through the null-conditional chain.
            if (!_inAddNodeMode)
            {
                return Workspace?.SelectionContext?.Selected is UVSegment || Workspace?.SelectionContext?.Selected is GeneralPanel3DBase;
            }

            return false;
        }
        #endregion Segments

        private static void AddNodeModeChanged(AddNodeModeChanged message)
        {
            // Only Started sets the flag, so Stopped and any other mode value clear it.
            switch (message.Mode)
            {
                case AddNodeMode.Started:
                    _inAddNodeMode = true;
                    break;
                case AddNodeMode.Stopped:
                    _inAddNodeMode = false;
                    break;
                default:
                    _inAddNodeMode = false;
                    break;
            }
        }

        #endregion Methods
        #endregion Private Members
    }
}
