/*
 * Keeps a list of XZGrid objects that can be loaded from an XML file or added one at a time, and
 * publishes a SelectionChanged event when the list changes. Changes publish nothing while the
 * workspace is opening, or while ImportXZGrid or ReadXML has the suspend flag set. The list is
 * created on first access, and the change handler is attached at that point.
 */
#region

using System;
using System.Collections.Specialized;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Service.Services;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Interfaces;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;

#endregion

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model {
  [Serializable]
  public class YZPositions : WorkspaceObject {
    #region Private fields

    [XmlIgnore] private RelationalList<XZGrid> _children;
    /// <summary>
    /// While true, ChildrenOnCollectionChanged publishes nothing, so bulk loading and imports do
    /// not raise selection events.
    /// </summary>
    private bool _suspendCollectionChanged;
    private readonly IEventAggregator eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
    private readonly IWorkspaceService _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();

    #endregion

    #region Members

    public YZPositions(CompositeConcept parent)
      : base(parent, null) {
    }

    public void ImportXZGrid(XZGrid grid) {
      try {
        _suspendCollectionChanged = true;
        XZGridList.Add(grid);
        _suspendCollectionChanged = false;
      } catch (Exception ex) {
        Console.WriteLine(ex.Message);
      }
    }

    /// <summary>
    /// Publishes with SelectedGrid as the sender, this object as the selection, and the workspace's
    /// current item. It also returns early when the resolved service is not a WorkspaceService.
    /// </summary>
    private void ChildrenOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs) {
      //Don't notify change when it is in reading process
      var workspaceService = _workspaceService as WorkspaceService;
      if (workspaceService == null || workspaceService.GetIsOpeningWorkspace() || _suspendCollectionChanged) {
        return;
      }
      eventAggregator.Publish(new SelectionChanged() {
        Sender = SelectedGrid,
        Selected = this,
        Item = _workspaceService.CurrentWorkspace.CurrentItem
      });
    }


        public YZPositions() {
    }

    /// <summary>
    /// Clears the list first, then adds every XZGrid element found in the document, skipping other
    /// nodes with Read. An error is logged and leaves in place the grids read so far. The suspend
    /// flag and both readers are reset in finally.
    /// </summary>
    public void ReadXML(string filePath) {
      _suspendCollectionChanged = true;
      StreamReader streamReader = null;
      XmlReader xmlReader = null;

      try {
          XZGridList.Clear();

          streamReader = new StreamReader(filePath);
          xmlReader = XmlReader.Create(streamReader);
          xmlReader.MoveToContent();

          while (!xmlReader.EOF) {
              xmlReader.MoveToElement();

              if (xmlReader.Name == "XZGrid") {
                  var serializer = new XmlSerializer(typeof(XZGrid));
                  var grid = serializer.Deserialize(xmlReader) as XZGrid;
                  if (grid != null) {
                      XZGridList.Add(grid);
                  }
              } else {
                  xmlReader.Read();
              }
          }
      } catch (Exception ex) {
          LogService.Error("Error on reading xml file of y-z positions: " + ex.Message);
      } finally {
          _suspendCollectionChanged = false;
          xmlReader?.Close();
          streamReader?.Close();
      }
    }

    /// <summary>
    /// The handler is attached only here, when the list is first created, so it is attached once
    /// per instance.
    /// </summary>
    public RelationalList<XZGrid> XZGridList {
        get {
            if (_children == null) {
                _children = new RelationalList<XZGrid>(this, "XZGridList");
                _children.CollectionChanged += ChildrenOnCollectionChanged;
            }
            return _children;
        }
    }

    [XmlIgnore]
    public IMainDimensions MainDimensions { get; set; }

    [XmlIgnore]
    public XZGrid SelectedGrid { get; set; }
    #endregion
  }
}
