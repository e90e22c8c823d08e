/*
 * Holds the plugin's FrameTableModel together with the CsisFrameTable it edits. Opening reads the
 * table from a stream, or loading fills it with default data for a ship ID, and both then hand it
 * to the model, whose setter fills its properties and sections. Both Save overloads write the
 * instance loaded last, so they need an earlier Open or LoadDefaultValues call. GetBrowserView
 * adds a single "Frame Table" node that points at the model.
 */
using System;
using System.Xml.Serialization;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.FrameTable.Plugin.Model
{
    // Must be observable, to link models together
    public class FrameTableModelFacade : ObservableModelBase, IModelFacade
    {
        private CsisFrameTable csisFrameTable;

        public FrameTableModelFacade()
        {
            // Initialize sub models
            FrameTable = new FrameTableModel { ScriptableName = "FrameTable" };
        }

        // Sub models.  ModelFacade is a model-container of sub plugin models
        [XmlIgnore]
        public FrameTableModel FrameTable { get; set; }
        [XmlIgnore]
        public YZGrid YZGrid { get; set; }

        public void OpenFrameTableFile(string shipId, System.IO.Stream stream)
        {
            csisFrameTable = new CsisFrameTable
            {
                VesselID = shipId
            };

            // The table is read in full before it is handed to the model, so the model setter
            // copies complete data.
            csisFrameTable.ReadStream(stream);

            FrameTable.CsisFrameTable = csisFrameTable;
        }

        public void LoadDefaultValues(string shipId)
        {
            csisFrameTable = new CsisFrameTable
            {
                VesselID = shipId
            };

            csisFrameTable.LoadData(shipId);

            // Assigning the table replaces whatever the model showed before and rebuilds its
            // sections.
            FrameTable.CsisFrameTable = csisFrameTable;
        }

        public void Save(string fileNamePath)
        {
            csisFrameTable.WriteFile(fileNamePath);
        }
        public void Save(System.IO.Stream stream)
        {
            csisFrameTable.WriteStream(stream);
        }

        public void GetBrowserView(IBrowserNode parentNode, IWorkspaceItem workspaceItem)
        {
            parentNode.ImageUri = "pack://application:,,,/GALDALOR.Nauticus.FrameTablePlugin;component/ResourceFolder/Images/surfaceship.png";

            var myNode = new BrowserNode
            {
                Name = "Frame Table",
                Object = this.FrameTable,
                ImageUri = "pack://application:,,,/GALDALOR.Nauticus.ShipDataPlugin;component/ResourceFolder/Category/bullet.png",
                WorkspaceItem = workspaceItem
            };

            parentNode.Children.Add(myNode);
        }

        public void Update()
        {
        }
    }
}
