/*
 * Workspace item for a set of drawings kept under the "Drawings" folder. It owns a
 * BitmapModelFacade and forwards change checks, saving and opening to its BitmapCollection. Delete
 * and RenameImageFile ask the user first, change the collection, drop the cached graphics and
 * publish workspace events; a rename also saves the workspace at once. The context menu is built
 * on first request and cached.
 */
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.BitmapPlugin.ViewModel;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Xml.Serialization;
using IWorkspace = GALDALOR.Commons.Plugin.Interfaces.IWorkspace;

namespace GALDALOR.Commons.BitmapPlugin.Model {

  public class BitmapWorkspaceItem : PluginModelBase, IWorkspaceItem, IDeletable, IContextMenuProvider, IHasChanged {
    /// <summary>
    /// Only Design mode is supported.
    /// </summary>
    private readonly IEnumerable<PanelViewModeEnum> _supportedModes = new List<PanelViewModeEnum> {
                                                                        PanelViewModeEnum.Design
                                                                      };
    internal const string CATEGORY = "Geometry";

    public Guid NpsId { get; set; }
    private BitmapModelFacade modelFacade;
    private string name;

    /// <summary>
    /// Folder relative to the workspace; GetAbsolutePath turns it into the folder that holds the
    /// image files.
    /// </summary>
    private const string _relativePath = "Drawings";
    public ViewModel.Commands Commands { get; internal set; }

    private List<IMenuItem> _contextMenuItems;

    /// <summary>
    /// Base model
    /// </summary>
    public void CreateModelFacade() {
      // Creates the facade only once, so an existing collection is kept.
      if (ModelFacade == null)
        modelFacade = new BitmapModelFacade();
    }

    internal void Delete(MappedBitmap selectedBitmap) {
      if (selectedBitmap != null && ModelFacade != null) {
        var result = MessageBox.Show(string.Format("Delete bitmap {0}?", selectedBitmap.Name), "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question);
        if (result == MessageBoxResult.Yes) {

          //Plugin workspace
          var workspace = ServiceContainer.Current.Resolve<IPluginService>().Workspace as PluginWorkspace;
          // The absolute folder lets Remove check that the file exists before queueing it for
          // deletion.
          var workspaceItemPath = workspace.GetAbsolutePath(RelativePath);
          ((BitmapModelFacade)ModelFacade).BitmapCollection.Remove(selectedBitmap, workspaceItemPath);
          ((BitmapModelFacade)ModelFacade).BitmapCollectionChanged();

          //Check for emptyness
          if (((BitmapModelFacade)ModelFacade).BitmapCollection.Count == 0) {
            // An item left without drawings is removed from the workspace.
            workspace.DeleteItem(this);
          }

          //Event
          var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
          if (eventAggregator != null) {
            eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.Changed, workspace));

            // After a delete, selection moves to the first remaining drawing, or is cleared when
            // none is left.
            var drawing = ((BitmapModelFacade)ModelFacade).BitmapCollection.FirstOrDefault();
            if (drawing != null) {
              workspace.SelectionContext.SetSelected(drawing);
              //We must fire event directly to get selection on workspace selection
              eventAggregator.Publish(new SelectionChanged() { Sender = this, Item = this, Selected = drawing });
            } else {
              workspace.SelectionContext.Reset();
              eventAggregator.Publish(new SelectionChanged() { Sender = this, Item = null, Selected = null });
            }
          }
        }
      }
    }

    internal void RenameImageFile(MappedBitmap _selectedBitmap, string newName) {
      if (_selectedBitmap != null && ModelFacade is BitmapModelFacade) {
        // Empty or blank names are ignored without a message.
        if (string.IsNullOrWhiteSpace(newName))
          return;
        var workspace = ServiceContainer.Current.Resolve<IPluginService>().Workspace as PluginWorkspace;
        var absWorkspaceItemFolder = workspace?.GetAbsolutePath(RelativePath);

        // Compares FileName with the name as typed and with the name Rename will give, which adds the drawing's extension.
        var ext = Path.GetExtension(_selectedBitmap.FileName);
        // Example: with FileName "deck.png" and newName "main", newFileName is "main.png", and the
        // rename is refused if any drawing has FileName "main" or "main.png".
        var newFileName = string.IsNullOrWhiteSpace(ext) || newName.EndsWith(ext) ? newName : newName + ext;
        if (((BitmapModelFacade)ModelFacade).BitmapCollection.Any(p => p.FileName == newName || p.FileName == newFileName)) {
          Console.WriteLine("Can't rename to already existion name.");
          return;
        }

        // Cancel leaves the collection and files as they are; OK goes on to rename and save.
        if (MessageBox.Show(Application.Current.MainWindow, $"We need to save current workspace upon rename of drawing\n'{_selectedBitmap.Name}' to '{newName}'.\nPress 'Cancel' to discard the rename and avoid saving the workspace.", "Save workspace", MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.Cancel) {
          return;
        }

        ((BitmapModelFacade)ModelFacade).BitmapCollection.Rename(_selectedBitmap, newName, absWorkspaceItemFolder);
        ((BitmapModelFacade)ModelFacade).BitmapCollectionChanged();

        var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
        if (eventAggregator != null) {
          eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.Changed, workspace));
        }

        // The queued old file is deleted only when BitmapCollection.Save runs, so the rename is
        // followed by the save command on the main window.
        ApplicationCommands.Save.Execute(null, Application.Current.MainWindow);
      }
    }

    #region IWorkspaceItem 

    public string Category {
      get { return CATEGORY; }
    }

    public BitmapModelFacade ModelFacade {
      get { return modelFacade; }
    }

    /// <summary>
    /// Explicit implementation returning the same facade typed as IModelFacade.
    /// </summary>
    IModelFacade IWorkspaceItem.ModelFacade => modelFacade;

    public void Initialize() {
      CreateModelFacade();
    }

    public string Name {
      get {
        return name;
      }
      set {
        SetValue(ref name, value, () => Name);
      }
    }

    string IWorkspaceItem.ScriptableName {
      get {
        return base.ScriptableName;
      }
      set {
        base.ScriptableName = value;
      }
    }

    [XmlIgnore]
    public string ImageUri { get; set; }

    public string FileName { get; set; }      //Persistent

    public string RelativePath => _relativePath;

    public StorageLevel StorageLevel { get; set; }

    public bool HasChanged() {
      // Throws if the facade has not been created through Initialize or Open.
      return ((BitmapModelFacade)ModelFacade).BitmapCollection.HasChanged();
    }

    public void Save(Stream stream) {

      ((BitmapModelFacade)ModelFacade).BitmapCollection.Save(stream);
    }

    public void Open(Stream stream) {

      // The facade must exist before its collection is replaced; BitmapCollectionChanged then
      // drops graphics built from the old collection.
      CreateModelFacade();
      var collection = BitmapCollection.Open(stream);
      ((BitmapModelFacade)ModelFacade).BitmapCollection = collection;
      ((BitmapModelFacade)ModelFacade).BitmapCollectionChanged();
    }

    public IEnumerable<PanelViewModeEnum> SupportedModes {
      get { return _supportedModes; }
    }

    public PanelViewModeEnum DefaultMode {
      get { return PanelViewModeEnum.Design; }
    }

    public bool IsModeSupported(PanelViewModeEnum mode) {
      return SupportedModes.Contains(mode);
    }

    [XmlIgnore]
    public DateTime LastTimeActivated { get; set; }

    [XmlIgnore]
    public bool IsSupportingLateLoading { get; set; }

    /// <summary>
    /// Only single drawings can be deleted through this interface.
    /// </summary>
    public bool CanDelete(object sender, object item) {
      return item is MappedBitmap;
    }

    public bool Delete(object sender, object item) {
      if(item is MappedBitmap) {
        Delete(item as MappedBitmap);
        return true;
      }
      return false;
    }

    /// <summary>
    /// Commands may still be null here, leaving Command null; since the list is cached, those items
    /// keep a null command even if Commands is set later.
    /// </summary>
    private void MakeContextMenuItems() {
      _contextMenuItems = new List<IMenuItem> {
        new MenuItemDef {
          Name = "BmpAdd",
          Header = "Import file",
          Icon = "NH_ImportImageFile16",
          Command = Commands?.ImportImageCommand
        },
        new MenuItemDef {
          Name = "BmpClip",
          Header = "Screen clipping",
          Icon = "NH_ScreenClippingImage16",
          Command = Commands?.ClippImageCommand
        },
        new MenuItemDef {
          Name = "BmpCalibrate",
          Header = "Calibrate",
          Icon = "NH_Calibrate16",
          Command = Commands?.EditImageMappingCommand
        },
        new MenuItemDef {
          Name = "Separator"
        },
        new MenuItemDef {
          Name = "BmpDelete",
          Header = "Delete",
          Icon = "Delete16",
          InputGestureText = "Del",
          Command = Commands?.DeleteImageCommand
        }
      };
    }

    /// <summary>
    /// Built on the first call and the same list is returned afterwards.
    /// </summary>
    public IEnumerable<IMenuItem> GetContextMenuItems(object sender) {
      if (_contextMenuItems == null)
        MakeContextMenuItems();
      return _contextMenuItems;
    }

    #endregion IWorkspaceItem 

  }
}
