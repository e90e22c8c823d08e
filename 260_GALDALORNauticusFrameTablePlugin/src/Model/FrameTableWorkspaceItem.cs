/*
 * Workspace item for the frame table in the "ShipData" category, with the default panel mode as
 * its only mode. Open and Create both call Initialize to make a new facade. They then take the
 * ship ID from the name of the parent folder of the current workspace's RelativePath and load from
 * the stream or from default values. When there is no current workspace, the new facade keeps no
 * table. Import is the same as Open, and Save passes the stream to the facade.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;

namespace GALDALOR.Nauticus.FrameTable.Plugin.Model
{
    public class FrameTableWorkspaceItem : ObservableModelBase, IWorkspaceItem
    {
        private FrameTableModelFacade modelFacade;

        #region IWorkspaceItem

        public Uri Uri { get; set; }

        public string Category { get { return "ShipData"; } }
        /// <summary>
        /// The explicit interface member reads and writes this object's Name property.
        /// </summary>
        string IWorkspaceItem.Name
        {
            get { return this.Name; }
            set { this.Name = value; }
        }

        [XmlIgnore]
        public string ImageUri { get; set; }

        public IModelFacade ModelFacade
        {
            get { return modelFacade; }           
        }        

        public string FileName { get; set; }

        public string RelativePath
        {
            get { return "ShipData"; }
        }       

        public Guid NpsId { get; set; }

        public string ScriptableName { get; set; }

        public StorageLevel StorageLevel { get; set; }

        /// <summary>
        /// The table has no panel view of its own: it supports the default mode only.
        /// </summary>
        public IEnumerable<PanelViewModeEnum> SupportedModes => new[] { PanelViewModeEnum.Default };

        public PanelViewModeEnum DefaultMode => PanelViewModeEnum.Default;

        /// <summary>
        /// Holds only for PanelViewModeEnum.Default.
        /// </summary>
        public bool IsModeSupported(PanelViewModeEnum mode) => SupportedModes.Contains(mode);

        [XmlIgnore]
        public DateTime LastTimeActivated { get; set; }

        [XmlIgnore]
        public bool IsSupportingLateLoading { get; set; }

        public void Initialize()
        {
            // Each call replaces any earlier facade, so calling Open or Create again drops the
            // data that was loaded before.
            modelFacade = new FrameTableModelFacade { Name = this.Name };
        }        

        public void Save(Stream stream)
        {
            modelFacade.Save(stream);
        }        

        public void Open(Stream stream)
        {
            // We need to initialize it
            Initialize();

            var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();

            if (workspaceService.CurrentWorkspace != null)
            {
                var folderDirectory = new DirectoryInfo(workspaceService.CurrentWorkspace.RelativePath);
                // For example, a RelativePath of "Vessels/V1/Work" gives the ship ID "V1".
                var shipId = folderDirectory.Parent.Name;

                modelFacade.OpenFrameTableFile(shipId, stream);
            }
        }

        public void Create()
        {
            // We need to initialize it
            Initialize();

            var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();

            if (workspaceService.CurrentWorkspace != null)
            {
                var folderDirectory = new DirectoryInfo(workspaceService.CurrentWorkspace.RelativePath);
                var shipId = folderDirectory.Parent.Name;

                modelFacade.LoadDefaultValues(shipId);
            }
        }

        public void Import(Stream stream)
        {
            Open(stream);
        }


        #endregion
    }
}
