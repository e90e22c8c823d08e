/*
 * Brings compartments-and-loads data into the current workspace, either from a file the user picks
 * or silently from a ship model already in memory. Both paths reuse the workspace's existing
 * CompAndLoads concept or create one under the current workspace, then pass it a stream to Open.
 * The three services are resolved once, when the object is constructed. Errors on either path are
 * caught and printed to the console, not rethrown.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using Microsoft.Win32;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Nauticus.Hull.CompAndLoadsPlugin.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.Hull.CompAndLoadsPlugin.Commands
{
    public class CompAndLoadsCommands
    {
        private readonly IEventAggregator eventAggregator;
        private readonly IWorkspaceService workspaceService;
        private readonly IPluginStorageService pluginStorageService;

        public CompAndLoadsCommands()
        {
            this.eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            this.workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            this.pluginStorageService = ServiceContainer.Current.Resolve<IPluginStorageService>();
        }

        private void ImportCompAndLoads()
        {
            try
            {
                OpenFileDialog importDialog = new OpenFileDialog();

                // ShowDialog returns a nullable bool, so comparing it with true makes both cancel
                // (false) and null skip the import.
                if (importDialog.ShowDialog(Application.Current.MainWindow) == true)
                {
                    string localPath = importDialog.FileName;
                    // The interface is cast to the concrete storage service to reach
                    // GetClientInputStream, which turns the chosen local path into a readable
                    // stream.
                    Stream stream = ((PluginStorageService)(object)this.pluginStorageService).GetClientInputStream(localPath);
                    
                    CompAndLoads currentCompAndLoads = CompAndLoads.CurrentInstance();
                    if (currentCompAndLoads == null)
                    {
                        currentCompAndLoads = this.workspaceService.CreateConcept<CompAndLoads>(
                            (CompositeConcept)(object)this.workspaceService.CurrentWorkspace, null);
                    }
                    currentCompAndLoads.Open(stream);

                    // The event is published only after Open has read the stream, so it carries
                    // the category of the data just loaded.
                    this.eventAggregator.Publish(new CategoryChanged { CategoryName = currentCompAndLoads.Category });
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private bool CanImportCompAndLoads()
        {
            // HasValidWorkspace runs first and && short-circuits, so HasCompAndLoads never casts a
            // null workspace.
            return HasValidWorkspace() && !HasCompAndLoads();
        }


        public void SilentImportCompAndLoads(CsisShip ship)
        {
            try
            {
                CompAndLoads currentCompAndLoads = CompAndLoads.CurrentInstance();
                if (currentCompAndLoads == null)
                {
                    currentCompAndLoads = this.workspaceService.CreateConcept<CompAndLoads>(
                        (CompositeConcept)(object)this.workspaceService.CurrentWorkspace, null);
                    // The file name is set only on a newly created concept; an existing concept
                    // keeps its own name.
                    currentCompAndLoads.FileName = "CompAndLoads.xml";
                }
                using (MemoryStream ms = new())
                {
                    ship.CompAndLoads.WriteStream(ms);
                    // WriteStream leaves the position at the end of the written data; without this
                    // rewind, Open would start reading at the end.
                    ms.Seek(0, SeekOrigin.Begin);
                    currentCompAndLoads.Open(ms);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Fail to import compartments and loads. " + e.Message);
            }
        }

        private bool HasCompAndLoads()
        {
            return ((PluginWorkspace)(object)workspaceService.CurrentWorkspace).Children.OfType<CompAndLoads>().Any();
        }

        private bool HasValidWorkspace()
        {
            return workspaceService.CurrentWorkspace != null;
        }
    }
}
