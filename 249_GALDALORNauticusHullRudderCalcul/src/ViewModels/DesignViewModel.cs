/*
 * A WPF view model for a rudder design page. It builds a grouped list of data entries bound to the
 * model's rudder data and keeps the chosen rudder type, profile and arrangement in step with the
 * integer codes stored on that model. It also redraws the rudder outline and horn outline as lines
 * on a canvas. DoInit resolves those selections, builds the entry list and draws the first
 * picture. Later, table row selections, corner check boxes and a few model property names lead
 * back to CreateNewDrawing and Refresh. Each drawing is rebuilt from scratch, so DrawingCanvases
 * holds at most one canvas after a call.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.GenericDataControl.Helpers;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Helpers;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Properties;
using System.Windows.Media;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.ViewModels {
  class DesignViewModel : RudderBaseViewModel<RudderDesignModel> {

    /// <summary>
    /// Row selected in the rudder geometry table, typed object because the table entry binds to
    /// SelectedGeoEntry by name; CreateNewDrawing compares it by reference to draw that corner
    /// larger.
    /// </summary>
    private object _selectedGeoEntry;
    /// <summary>
    /// Backing field of SelectedHornEntry, the row selected in the horn geometry table.
    /// </summary>
    private object _selectedHornry;

    public DesignViewModel( ) {
      DrawingCanvases = new ObservableCollection<Canvas>( );
    }

    /// <summary>
    /// The canvas collection is created before Init so that drawing during initialization has a
    /// collection to clear and fill.
    /// </summary>
    public DesignViewModel( RudderDesignModel model ) {
      DrawingCanvases = new ObservableCollection<Canvas>( );
      Init( model );
    }

    /// <summary>
    /// Check-box handler: a box that has just been ticked is unticked again when
    /// IsNewCornerPossible reports the limit is reached, and in that case no redraw happens; any
    /// other click redraws the outline.
    /// </summary>
    public override void OnCheckBox_Click( object sender , RoutedEventArgs e ) {
      CheckBox checkBox = sender as CheckBox;
      if ( checkBox != null && checkBox.IsChecked.HasValue && checkBox.IsChecked.Value == true && !IsNewCornerPossible( ) ) {
        checkBox.IsChecked = false;
      } else {
        CreateNewDrawing( );
      }
      // Raised in both branches so views bound to the selected geometry row update after a corner
      // change, even when the tick was reverted.
      Refresh( "SelectedGeoEntry" );
    }

    /// <summary>
    /// Selection messages for any other model type are ignored, so this view model only
    /// re-initializes for rudder design models.
    /// </summary>
    protected override void DoSelectionChanged( SelectionChanged selMessage ) {
      if ( selMessage.Selected is RudderDesignModel )
        Init( selMessage.Selected as RudderDesignModel );
    }

    /// <summary>
    /// Order matters here: the rudder and the profile and arrangement selections must exist before
    /// GeneratePropertyList binds combo boxes to them, and the drawing reads the model's geometry
    /// lists.
    /// </summary>
    protected override void DoInit( ) {
      // A fresh Rudder of the model's type is assigned to the field first because the Rudder
      // setter reads _rudder.RudderType; since the types then match, the setter below does not
      // call RefreshTree during initialization.
      _rudder = new Rudder( (Rudder.ERudderType)thisModel.RudderData.RudderType );
      // Replaces the temporary instance with the matching entry from RudderList so the combo box
      // finds its selected item; if no entry matches, the temporary instance stays.
      foreach ( Rudder rudder in Rudder.RudderList ) {
        if ( rudder.RudderType == _rudder.RudderType ) {
          Rudder = rudder;
          break;
        }
      }

      UpdateModelViewDependingOnData( );

      GeneratePropertyList( );

      // Draws the outline for the newly loaded model; SelectedGeoEntry is left as it was, so a
      // previous selection only matters if the same row object is still in the list.
      CreateNewDrawing( );

      base.DoInit( );
    }

    /// <summary>
    /// Besides the caption, the lists are raised too so combo boxes re-read their items along with
    /// the selected values.
    /// </summary>
    protected override void OnPropertyChangedAll( ) {
      // Raise property for the caption, when a rule changes, so the text on the control changes.
      RaisePropertyChanged( "SoleFreeLength" );

      RaisePropertyChanged( "Rudder" );

      RaisePropertyChanged( "RudderProfile" );
      RaisePropertyChanged( "RudderProfileList" );

      RaisePropertyChanged( "RudderArrangement" );
      RaisePropertyChanged( "RudderArrangementList" );

      base.OnPropertyChangedAll( );
    }

    /// <summary>
    /// Only the two table-selection names trigger work: the outline is redrawn so the selected
    /// corner gets its larger circle, then Refresh runs for that name.
    /// </summary>
    protected override void DoPropertyChanged( object sender , PropertyChangedEventArgs e ) {
      if ( e.PropertyName == "SelectedGeoEntry" || e.PropertyName == "SelectedHornEntry" ) {
        CreateNewDrawing( );
        Refresh( e.PropertyName );
      }
    }

    /// <summary>
    /// Base refresh runs first; then RudderData.Refresh recomputes from the model and, when it
    /// returns true, the property list is re-announced and messages are matched to the property
    /// that triggered the refresh.
    /// </summary>
    protected override void DoRefresh( string propertyName ) {
      base.DoRefresh( propertyName );

      // raise a properychanged for the caption, so if the users likes / dislikes it changes.
      RaisePropertyChanged( "K2AftHighLiftRuleCaption" );

      // Causing tooltip flicker since the value does not change. If the value changes this still happens (Ok)
      if ( RudderData.Refresh( thisModel ) ) {
        RaisePropertyChanged( "PropertyList" );

        // Update messages
        ErrorMatching( RudderData , propertyName );
      }
    }

    /// <summary>
    /// Builds three groups in this order: general data, rudder type with its dimension image on the
    /// right, and rudder geometry with the drawing on the right. Each entry names a property path
    /// relative to this view model, and the group is added to PropertyList only after all its
    /// entries.
    /// </summary>
    protected override bool GeneratePropertyList( ) {
      // Set before the base call, so the title is updated even when the base returns false and no
      // groups are built.
      TopTitle = RudderData.RudderId;

      if ( !base.GeneratePropertyList( ) ) {
        return false;
      }

      ItemGroup itemGroup = new ItemGroup {
        GroupHeader = Resources.GH_GeneralData
      };

      // Each DataEntry takes its label text from the resource manager using the given path as key;
      // entries with AutoPropertyChangeRefresh = "true" ask for a refresh when edited.
      DataEntry dataEntry = new DataEntry( Resources.ResourceManager , "RudderData.RudderDescription" ) {
        PropertyType = DataEntry.EPropertyType.Text
      };
      itemGroup.ItemsCollection.Add( dataEntry );

      dataEntry = new DataEntry( Resources.ResourceManager , "RudderData.VForward" ) {
        PropertyType = DataEntry.EPropertyType.Numeric ,
        AutoPropertyChangeRefresh = "true"
      };

      itemGroup.ItemsCollection.Add( dataEntry );

      dataEntry = new DataEntry( Resources.ResourceManager , "RudderData.VAstern" ) {
        PropertyType = DataEntry.EPropertyType.Numeric ,
        AutoPropertyChangeRefresh = "true"
      };
      itemGroup.ItemsCollection.Add( dataEntry );

      dataEntry = new DataEntry( Resources.ResourceManager , "RudderData.IceStrengthening" ) {
        PropertyType = DataEntry.EPropertyType.Boolean ,
        IsReadOnly = "true" ,
      };
      itemGroup.ItemsCollection.Add( dataEntry );

      dataEntry = new DataEntry( Resources.ResourceManager , "RudderData.VForwardApplied" ) {
        PropertyType = DataEntry.EPropertyType.Numeric ,
        IsReadOnly = "true" ,
      };
      itemGroup.ItemsCollection.Add( dataEntry );

      dataEntry = new DataEntry( Resources.ResourceManager , "RudderData.VAsternApplied" ) {
        PropertyType = DataEntry.EPropertyType.Numeric ,
        IsReadOnly = "true" ,
      };
      itemGroup.ItemsCollection.Add( dataEntry );

      // The AutoPropertyChangeRefresh value is the model property name, matching one of the names
      // ModelDataPropertyChanged routes straight to Refresh.
      dataEntry = new DataEntry( Resources.ResourceManager , "RudderProfile" ) {
        PropertyType = DataEntry.EPropertyType.ComboBox ,
        ComboBoxItemsSource = "RudderProfile.RudderProfileList" ,
        ComboBoxSelectedValuePath = "Name" ,
        ComboBoxDisplayMemberPath = "Name" ,
        Tooltip = "RudderProfile.Image" ,
        TooltipKind = DataEntry.ETooltipKind.ImageBinding ,
        AutoPropertyChangeRefresh = "ProfileType"
      };

      itemGroup.ItemsCollection.Add( dataEntry );

      dataEntry = new DataEntry( Resources.ResourceManager , "RudderData.AlfaFwd" ) {
        PropertyType = DataEntry.EPropertyType.Numeric ,
        AutoPropertyChangeRefresh = "true"
      };
      itemGroup.ItemsCollection.Add( dataEntry );

      dataEntry = new DataEntry( Resources.ResourceManager , "RudderData.AlfaAft" ) {
        PropertyType = DataEntry.EPropertyType.Numeric ,
        AutoPropertyChangeRefresh = "true"
      };
      itemGroup.ItemsCollection.Add( dataEntry );

      // The caption comes from RudderData.K2AftHighLiftRuleCaption, which DoRefresh re-announces
      // on every refresh so the label follows rule changes.
      dataEntry = new DataEntry( Resources.ResourceManager , "RudderData.K2AftHighLiftRule" , "" , new DataEntryBindingArgs( "RudderData.K2AftHighLiftRuleCaption" , "" ) ) {
        PropertyType = DataEntry.EPropertyType.Numeric ,
        IsReadOnly = "true" ,
      };
      itemGroup.ItemsCollection.Add( dataEntry );

      dataEntry = new DataEntry( Resources.ResourceManager , "RudderData.K2AftHighLift" ) {
        PropertyType = DataEntry.EPropertyType.Numeric ,
        IsEnabled = "RudderData.K2HighLiftEnabled" ,
        AutoPropertyChangeRefresh = "true" ,
        IsVisible = "RudderData.IsNot202107"
      };
      itemGroup.ItemsCollection.Add( dataEntry );


      dataEntry = new DataEntry( Resources.ResourceManager , "RudderArrangement" ) {
        PropertyType = DataEntry.EPropertyType.ComboBox ,
        ComboBoxItemsSource = "RudderArrangement.RudderArrangementList" ,
        ComboBoxSelectedValuePath = "Name" ,
        ComboBoxDisplayMemberPath = "Name" ,
        Tooltip = "RudderArrangement.Name" ,
        TooltipKind = DataEntry.ETooltipKind.Text ,
        AutoPropertyChangeRefresh = "RudderArrang"
      };
      itemGroup.ItemsCollection.Add( dataEntry );

      // The general group is complete at this point, so it is the first group in PropertyList.
      PropertyList.Add( itemGroup );

      itemGroup = new ItemGroup {
        GroupHeader = "rudder type"
      };

      // The right-hand column shows the selected rudder type's dimension picture and is kept out
      // of reports.
      itemGroup.ItemsCollectionRight.Add( new DataEntry( ) {
        Image = "Rudder.ImageDimension" ,
        DataTitle = new DataEntry( Resources.ResourceManager , "GH_DesignOfRudder" ) ,
        Reportable = false
      }
      );

      // Choosing a rudder here goes through the Rudder setter, which writes the type code to the
      // model and rebuilds the tree when the type changes.
      dataEntry = new DataEntry( Resources.ResourceManager , "Rudder" ) {
        PropertyType = DataEntry.EPropertyType.ComboBox ,
        ComboBoxItemsSource = "Rudder.RudderList" ,
        ComboBoxSelectedValuePath = "Name" ,
        ComboBoxDisplayMemberPath = "Name" ,
        Tooltip = "Rudder.Name" ,
        TooltipKind = DataEntry.ETooltipKind.Text ,
        AutoPropertyChangeRefresh = "RudderType"
      };
      itemGroup.ItemsCollection.Add( dataEntry );

      // IsEnabled gets a property path string and is evaluated by binding, while Reportable takes
      // the bool as it is now, so report inclusion reflects the enabled state at the time the list
      // was built until the list is regenerated.
      dataEntry = new DataEntry( Resources.ResourceManager , "RudderData.Hu" ) {
        PropertyType = DataEntry.EPropertyType.Numeric ,
        IsEnabled = "RudderData.HuEnabled" ,
        Reportable = RudderData.HuEnabled ,
        AutoPropertyChangeRefresh = "true"
      };
      itemGroup.ItemsCollection.Add( dataEntry );

      dataEntry = new DataEntry( Resources.ResourceManager , "RudderData.Hn" ) {
        PropertyType = DataEntry.EPropertyType.Numeric ,
        IsEnabled = "RudderData.HnEnabled" ,
        Reportable = RudderData.HnEnabled ,
        AutoPropertyChangeRefresh = "true"
      };
      itemGroup.ItemsCollection.Add( dataEntry );

      dataEntry = new DataEntry( Resources.ResourceManager , "RudderData.Hc" ) {
        PropertyType = DataEntry.EPropertyType.Numeric ,
        IsEnabled = "RudderData.HcEnabled" ,
        Reportable = RudderData.HcEnabled ,
        AutoPropertyChangeRefresh = "true"
      };
      itemGroup.ItemsCollection.Add( dataEntry );

      dataEntry = new DataEntry( Resources.ResourceManager , "RudderData.Hs" ) {
        PropertyType = DataEntry.EPropertyType.Numeric ,
        IsEnabled = "RudderData.HsEnabled" ,
        Reportable = RudderData.HsEnabled ,
        AutoPropertyChangeRefresh = "true"
      };
      itemGroup.ItemsCollection.Add( dataEntry );

      dataEntry = new DataEntry( Resources.ResourceManager , "RudderData.Hh" ) {
        PropertyType = DataEntry.EPropertyType.Numeric ,
        IsEnabled = "RudderData.HhEnabled" ,
        Reportable = RudderData.HhEnabled ,
        AutoPropertyChangeRefresh = "true"
      };
      itemGroup.ItemsCollection.Add( dataEntry );

      dataEntry = new DataEntry( Resources.ResourceManager , "RudderData.Hd" ) {
        PropertyType = DataEntry.EPropertyType.Numeric ,
        IsEnabled = "RudderData.HdEnabled" ,
        Reportable = RudderData.HdEnabled ,
        AutoPropertyChangeRefresh = "true"
      };
      itemGroup.ItemsCollection.Add( dataEntry );

      PropertyList.Add( itemGroup );

      itemGroup = new ItemGroup {
        GroupHeader = "rudder geometry"
      };
      // The right-hand column binds to DrawingCanvases, so every rebuild in CreateNewDrawing
      // replaces what is shown beside the geometry tables.
      itemGroup.ItemsCollectionRight.Add( new DataEntry {
        DrawingCanvases = "DrawingCanvases" ,
        DataTitle = new DataEntry( Resources.ResourceManager , "GH_DesignGeometry" )
      } );

      // NumberOfChilds = 3 matches the three entries that follow (RudderX, RudderY, Corner.Value),
      // which form the table's columns; the selected row is pushed into SelectedGeoEntry.
      dataEntry = new DataEntry( Resources.ResourceManager , "RudderData.GeometryRudderList" ) {
        NumberOfChilds = 3 ,
        PropertyType = DataEntry.EPropertyType.Table ,
        TableIsInteractive = true ,
        TableSelectedItem = "SelectedGeoEntry"
      };
      itemGroup.ItemsCollection.Add( dataEntry );

      dataEntry = new DataEntry( Resources.ResourceManager , "RudderX" ) {
        PropertyType = DataEntry.EPropertyType.Numeric ,
        TableColumnWidth = 120
      };
      itemGroup.ItemsCollection.Add( dataEntry );

      dataEntry = new DataEntry( Resources.ResourceManager , "RudderY" ) {
        PropertyType = DataEntry.EPropertyType.Numeric ,
        TableColumnWidth = 120
      };
      itemGroup.ItemsCollection.Add( dataEntry );

      dataEntry = new DataEntry( Resources.ResourceManager , "Corner.Value" ) {
        PropertyType = DataEntry.EPropertyType.Boolean ,
        TableColumnWidth = 100
      };
      itemGroup.ItemsCollection.Add( dataEntry );

      // The horn table has two column entries after it and is shown only while
      // RudderData.HornEnabled is true, the same flag CreateNewDrawing checks before drawing horn
      // points.
      dataEntry = new DataEntry( Resources.ResourceManager , "RudderData.GeometryHornList" ) {
        NumberOfChilds = 2 ,
        PropertyType = DataEntry.EPropertyType.Table ,
        TableIsInteractive = true ,
        IsVisible = "RudderData.HornEnabled" ,
        TableSelectedItem = "SelectedHornEntry"
      };
      itemGroup.ItemsCollection.Add( dataEntry );

      dataEntry = new DataEntry( Resources.ResourceManager , "HornX" ) {
        PropertyType = DataEntry.EPropertyType.Numeric ,
        TableColumnWidth = 120
      };
      itemGroup.ItemsCollection.Add( dataEntry );

      dataEntry = new DataEntry( Resources.ResourceManager , "HornY" ) {
        PropertyType = DataEntry.EPropertyType.Numeric ,
        TableColumnWidth = 120
      };
      itemGroup.ItemsCollection.Add( dataEntry );

      PropertyList.Add( itemGroup );

      return true;
    }

    /// <summary>
    /// These five model property names are sent directly to Refresh and skip the base handling;
    /// ProfileType, RudderArrang and RudderType are the names given as AutoPropertyChangeRefresh on
    /// the combo box entries.
    /// </summary>
    protected override void ModelDataPropertyChanged( object sender , PropertyChangedEventArgs e ) {
      if ( e.PropertyName == "RudderId" ||
           e.PropertyName == "ProfileType" ||
           e.PropertyName == "RudderArrang" ||
           e.PropertyName == "RudderType" ||
           e.PropertyName == "GeometryRudderList" ) {
        Refresh( e.PropertyName );
        return;
      }

      base.ModelDataPropertyChanged( sender , e );
    }

    /// <summary>
    /// The comparison is by reference, so assigning the row that is already selected raises nothing
    /// and causes no redraw.
    /// </summary>
    public object SelectedGeoEntry {
      get { return _selectedGeoEntry; }
      set {
        if ( _selectedGeoEntry != value ) {
          _selectedGeoEntry = value;
          RaisePropertyChanged( "SelectedGeoEntry" );
        }
      }
    }

    public object SelectedHornEntry {
      get { return _selectedHornry; }
      set {
        if ( _selectedHornry != value ) {
          _selectedHornry = value;
          RaisePropertyChanged( "SelectedHornEntry" );
        }
      }
    }

    // Updates the rudderprofile selection 
    protected override void UpdateModelViewDependingOnData( ) {
      foreach ( RudderProfile rudder in RudderProfile.RudderProfileList ) {
        if ( (int)rudder.RudderProfileType == thisModel.RudderData.ProfileType ) {
          RudderProfile = rudder;
          break;
        }
      }

      // Same lookup for the arrangement code; when no list entry has the stored code, the previous
      // selection is kept.
      foreach ( RudderArrangement rudder in RudderArrangement.RudderArrangementList ) {
        if ( (int)rudder.RudderArrangemenType == thisModel.RudderData.RudderArrang ) {
          RudderArrangement = rudder;
          break;
        }
      }
    }

    /// <summary>
    /// Pass-through to the rule messages held on RudderData, with no change notification of its
    /// own.
    /// </summary>
    public string RuleMessages {
      get { return RudderData.RuleMessages; }
      set { RudderData.RuleMessages = value; }
    }

    private RudderProfile _rudderProfile;

    /// <summary>
    /// The setter writes the profile's type code back into the model, so a value must not be null;
    /// assigning during UpdateModelViewDependingOnData writes back the code that was just read.
    /// </summary>
    public RudderProfile RudderProfile {
      get { return _rudderProfile; }
      set {
        _rudderProfile = value;
        thisModel.RudderData.ProfileType = (int)_rudderProfile.RudderProfileType;
        RaisePropertyChanged( "RudderProfile" );
        RaisePropertyChanged( "RudderData" );
      }
    }

    private RudderArrangement _rudderArrangement;
    /// <summary>
    /// Mirrors RudderProfile for the arrangement: the chosen object's type code is stored into the
    /// model's RudderArrang field.
    /// </summary>
    public RudderArrangement RudderArrangement {
      get { return _rudderArrangement; }
      set {
        _rudderArrangement = value;
        thisModel.RudderData.RudderArrang = (int)_rudderArrangement.RudderArrangemenType;
        RaisePropertyChanged( "RudderArrangement" );
      }
    }

    private Rudder _rudder;
    /// <summary>
    /// The setter compares against the current _rudder, so _rudder must already be set, which
    /// DoInit ensures; the tree is rebuilt only when the type actually differs, after the model has
    /// been updated and the change raised.
    /// </summary>
    public Rudder Rudder {
      get { return _rudder; }
      set {
        bool refreshTree = false;
        if ( _rudder.RudderType != value.RudderType ) {
          refreshTree = true;
        }
        _rudder = value;
        RudderTypeChanged( _rudder );
        RaisePropertyChanged( "Rudder" );
        if ( refreshTree ) {
          RefreshTree( );
        }
      }
    }

    /// <summary>
    /// Bound by the geometry group's right-hand entry; CreateNewDrawing clears it and adds at most
    /// one canvas.
    /// </summary>
    public ObservableCollection<Canvas> DrawingCanvases { get; set; }
   
    /// <summary>
    /// The canvas from the last drawing that ran to completion; an early return in CreateNewDrawing
    /// leaves it holding the previous canvas, and it is null before the first one.
    /// </summary>
    private Canvas _rudderPlotCanvas;
    public Canvas GetCanvas {
      get { return _rudderPlotCanvas; }
    }

    /// <summary>
    /// Fixed 300 by 300 drawing area; scale, arrow sizes and circle radii are all derived from
    /// these values.
    /// </summary>
    public double SizeXViewport => 300;
    public double SizeYViewport => 300;

    /// <summary>
    /// Only the horn row equal to this reference gets a red circle in the drawing.
    /// </summary>
    public GeometryHorn ActiveHornRow { get; set; }

    /// <summary>
    /// Rebuilds the rudder picture: it finds the bounding box of the points in millimetres, maps it
    /// to the 300 by 300 viewport with Y flipped to point up, then draws the two axes, the closed
    /// rudder outline with corner circles, and the closed horn outline.
    /// </summary>
    private void CreateNewDrawing( ) {

      DrawingCanvases.Clear( );

      // Nothing is drawn when both lists are empty, and the collection stays cleared.
      if ( thisModel.RudderData.GeometryRudderList.Count == 0 && thisModel.RudderData.GeometryHornList.Count == 0 ) {
        return;
      }

      // Starting from the extreme double values lets the first point set both min and max.
      Point rudderMin = new Point( Double.MaxValue , Double.MaxValue );
      Point rudderMax = new Point( Double.MinValue , Double.MinValue );
      foreach ( GeometryRudder geoEntr in thisModel.RudderData.GeometryRudderList ) {
        rudderMin.X = Math.Min( rudderMin.X , geoEntr.RudderX.ValueInMillimeter );
        rudderMin.Y = Math.Min( rudderMin.Y , geoEntr.RudderY.ValueInMillimeter );

        rudderMax.X = Math.Max( rudderMax.X , geoEntr.RudderX.ValueInMillimeter );
        rudderMax.Y = Math.Max( rudderMax.Y , geoEntr.RudderY.ValueInMillimeter );
      }

      // Horn points enlarge the bounding box only when the horn is enabled, matching whether they
      // are drawn below.
      if ( RudderData.HornEnabled ) {
        foreach ( GeometryHorn geoEntr in thisModel.RudderData.GeometryHornList ) {
          rudderMin.X = Math.Min( rudderMin.X , geoEntr.HornX.ValueInMillimeter );
          rudderMin.Y = Math.Min( rudderMin.Y , geoEntr.HornY.ValueInMillimeter );

          rudderMax.X = Math.Max( rudderMax.X , geoEntr.HornX.ValueInMillimeter );
          rudderMax.Y = Math.Max( rudderMax.Y , geoEntr.HornY.ValueInMillimeter );
        }
      }

      // A value still equal to its start value means no point was read, for example an empty
      // rudder list with the horn disabled, so there is nothing to scale.
      if ( Math.Abs( rudderMin.X - Double.MaxValue ) < 0.1 ||
          Math.Abs( rudderMin.Y - Double.MaxValue ) < 0.1 ||
          Math.Abs( rudderMax.X - Double.MinValue ) < 0.1 ||
          Math.Abs( rudderMax.Y - Double.MinValue ) < 0.1 )
        return;
      // Clamping the minimum to zero keeps the origin inside the box, so the axes through zero lie
      // within the drawing; negative minima are kept.
      if ( rudderMin.X > 0 ) rudderMin.X = 0;
      if ( rudderMin.Y > 0 ) rudderMin.Y = 0;
      // Outlines smaller than 1 mm in width or height are skipped, which keeps the divisions by
      // width, height and scale away from tiny values.
      Rect rudderRectangle = new Rect( rudderMin , rudderMax );
      if ( rudderRectangle.Height < 1.0 || rudderRectangle.Width < 1.0 )
        return;

      double xB = rudderRectangle.Width;
      double yB = rudderRectangle.Height;
      // Offsets placing the origin in the viewport. Example: X from 0 to 2000 and Y from 0 to 4000
      // give xBVeiw = 300 - 2000/2000*300 = 0 and yBVeiw = 300 - 0/4000*300 = 300. With X from
      // -500 to 1500, xBVeiw = 300 - 1500/2000*300 = 75.
      double xBVeiw = SizeXViewport - Math.Abs( rudderMax.X ) / Math.Abs( xB ) * SizeXViewport;
      double yBVeiw = SizeYViewport - Math.Abs( rudderMin.Y ) / Math.Abs( yB ) * SizeYViewport;

      // One millimetre-per-unit factor for both axes, taken from the longer side so the outline
      // keeps its proportions. For the 2000 by 4000 example scale = 4000/300 ≈ 13.33, so the point
      // (2000, 4000) is drawn at (150, 300).
      double scale = Math.Max( xB , yB ) / SizeXViewport;

      // ScaleY = -1 mirrors the canvas so larger Y values go up, and the translation then moves it
      // back into view. In the example, y = 300 becomes -300 and then 0 after adding 300, which
      // puts the top of the rudder at the top edge.
      TransformGroup transformGroup = new TransformGroup( );
      transformGroup.Children.Add( new ScaleTransform {
        ScaleY = -1
      } );
      transformGroup.Children.Add( new TranslateTransform {
        X = xBVeiw ,
        Y = yBVeiw
      } );

      _rudderPlotCanvas = new Canvas {
        Width = SizeXViewport ,
        Height = SizeYViewport ,
        Margin = new Thickness( 0 , 0 , 0 , 0 ) ,
        VerticalAlignment = VerticalAlignment.Center ,
        HorizontalAlignment = HorizontalAlignment.Center ,
        RenderTransform = transformGroup
      };

      // Axis end points are normalized per axis rather than by the common scale. In the 2000 by
      // 4000 example yMin is (0, 0) and yMax is (300, 300), so both axes span the full viewport.
      Point yMin = new Point( rudderMin.X / rudderRectangle.Width * SizeXViewport , rudderMin.Y / rudderRectangle.Height * SizeYViewport );
      Point yMax = new Point( rudderMax.X / rudderRectangle.Width * SizeXViewport , rudderMax.Y / rudderRectangle.Height * SizeYViewport );

      // Arrowhead size is 3% of the viewport, 9 units; the head is two lines from the axis end
      // back by arrowSize and out by half of it on each side.
      double arrowSize = SizeXViewport * 0.03;
      PathFigure pathFigure = new PathFigure {
        StartPoint = new Point( yMin.X , 0 )
      };
      pathFigure.Segments.Add( new LineSegment {
        Point = new Point( yMax.X , 0 )
      } );
      pathFigure.Segments.Add( new LineSegment {
        Point = new Point( yMax.X - arrowSize , -arrowSize / 2 )
      } );

      pathFigure.Segments.Add( new LineSegment {
        Point = new Point( yMax.X - arrowSize , arrowSize / 2 )
      } );
      pathFigure.Segments.Add( new LineSegment {
        Point = new Point( yMax.X , 0 )
      } );

      PathGeometry path = new PathGeometry( );
      path.Figures.Add( pathFigure );

      _rudderPlotCanvas.Children.Add( new Path( ) {
        Stroke = Brushes.Black ,
        StrokeThickness = 1 ,
        Data = path ,
        Fill = Brushes.Transparent
      } );

      // Labels get their own ScaleY = -1 to undo the canvas mirror so the text is upright. The X
      // label sits at rudderMax.X / scale, 150 units in the example.
      TransformGroup textTransformX = new TransformGroup( );
      textTransformX.Children.Add( new ScaleTransform {
        ScaleY = -1
      } );
      textTransformX.Children.Add( new TranslateTransform {
        X = rudderMax.X / scale ,
        Y = 0
      } );
      // Text stuff needs to be drawn translated...
      _rudderPlotCanvas.Children.Add( new TextBlock {
        RenderTransform = textTransformX ,
        Text = "X"
      } );




      // The vertical axis repeats the same construction along Y and is labelled "Z".
      arrowSize = SizeYViewport * 0.03;
      PathFigure pathFigure2 = new PathFigure {
        StartPoint = new Point( 0 , yMin.Y )
      };
      pathFigure2.Segments.Add( new LineSegment {
        Point = new Point( 0 , yMax.Y )
      } );
      pathFigure2.Segments.Add( new LineSegment {
        Point = new Point( -arrowSize / 2 , yMax.Y - arrowSize )
      } );

      pathFigure2.Segments.Add( new LineSegment {
        Point = new Point( arrowSize / 2 , yMax.Y - arrowSize )
      } );
      pathFigure2.Segments.Add( new LineSegment {
        Point = new Point( 0 , yMax.Y )
      } );

      PathGeometry path2 = new PathGeometry( );
      path2.Figures.Add( pathFigure2 );

      _rudderPlotCanvas.Children.Add( new Path( ) {
        Stroke = Brushes.Black ,
        StrokeThickness = 1 ,
        Data = path2 ,
        Fill = Brushes.Transparent
      } );

      TransformGroup textTransformY = new TransformGroup( );
      textTransformY.Children.Add( new ScaleTransform {
        ScaleY = -1
      } );
      textTransformY.Children.Add( new TranslateTransform {
        X = arrowSize ,
        Y = rudderMax.Y / scale
      } );
      // Text stuff needs to be drawn translated...
      _rudderPlotCanvas.Children.Add( new TextBlock {
        RenderTransform = textTransformY ,
        Text = "Z"
      } );

      // The outline is built as a chain of Line objects: each point starts line ii and ends line
      // ii-1, and a line is added to the canvas once its end is known. With points A, B, C the
      // lines are A→B, B→C and finally C→A.
      if ( thisModel.RudderData.GeometryRudderList.Count > 0 ) {
        Line[] lines = new Line[thisModel.RudderData.GeometryRudderList.Count];

        int ii = 0;
        double xx = 0;
        double yy = 0;
        // Coordinates are divided by the common scale, and the tooltips multiply them back, so the
        // displayed values are in millimetres again, for example 150 × 13.33 ≈ 2000.
        foreach ( GeometryRudder geoEntr in thisModel.RudderData.GeometryRudderList ) {
          xx = geoEntr.RudderX.ValueInMillimeter / scale;
          yy = geoEntr.RudderY.ValueInMillimeter / scale;
          lines[ii] = new Line {
            Stroke = Brushes.RoyalBlue ,
            StrokeThickness = 1.7 ,
            Fill = Brushes.Transparent ,
            X1 = xx ,
            Y1 = yy
          };
          // Enter and leave both apply InvertColor to the current stroke, so hovering passes the
          // stroke through that inversion on entry and again on exit.
          lines[ii].MouseEnter += ( object sender , System.Windows.Input.MouseEventArgs args ) => {
            if ( sender is Line line ) {
              line.Stroke = GALDALOR.Nauticus.Commons.PresentationCore.Utils.ColorExtensions.InvertColor(line.Stroke as SolidColorBrush);
            }
          };
          lines[ii].MouseLeave += ( object sender , System.Windows.Input.MouseEventArgs args ) => {
            if ( sender is Line line ) {
              line.Stroke = GALDALOR.Nauticus.Commons.PresentationCore.Utils.ColorExtensions.InvertColor(line.Stroke as SolidColorBrush);
            }
          };
          if ( ii > 0 ) {
            lines[ii - 1].X2 = xx;
            lines[ii - 1].Y2 = yy;
            lines[ii - 1].ToolTip = new ToolTip( ) {
              Content = string.Format( "Geo line from x={0} y={1} to x={2} y={3}" , lines[ii - 1].X1 * scale , lines[ii - 1].Y1 * scale , lines[ii - 1].X2 * scale , lines[ii - 1].Y2 * scale )
            };
            _rudderPlotCanvas.Children.Add( lines[ii - 1] );
          }
          // Only rows marked as corners get a circle. Its radius is 3 units, or 6 when the row is
          // the selected geometry entry, and the tooltip carries the row so a click can select it.
          if ( geoEntr.Corner.Value ) {
            GeometryRudder selectedGeo = this.SelectedGeoEntry as GeometryRudder;
            bool selected = selectedGeo != null && geoEntr == selectedGeo;
            Path cornerPoint = new Path( ) {
              Stroke = Brushes.Red ,
              StrokeThickness = 1.7 ,
              Data = new EllipseGeometry {
                Center = new Point( xx , yy ) ,
                RadiusX = SizeXViewport * ( selected ? 0.02 : 0.01 ) ,
                RadiusY = SizeXViewport * ( selected ? 0.02 : 0.01 )
              } ,
              Fill = Brushes.Transparent ,
              ToolTip = new GeoPointTooltip {
                Content = $"{( selected ? "Selected p" : "P" )}osition at x={geoEntr.RudderX.ValueInMillimeter} y={geoEntr.RudderY.ValueInMillimeter}" ,
                geometryForPoint = geoEntr
              }
            };
            cornerPoint.MouseEnter += ( object sender , System.Windows.Input.MouseEventArgs args ) => {
              if ( sender is Path path ) {
                path.Stroke = GALDALOR.Nauticus.Commons.PresentationCore.Utils.ColorExtensions.InvertColor(path.Stroke as SolidColorBrush);
              }
            };
            cornerPoint.MouseLeave += ( object sender , System.Windows.Input.MouseEventArgs args ) => {
              if ( sender is Path path ) {
                path.Stroke = GALDALOR.Nauticus.Commons.PresentationCore.Utils.ColorExtensions.InvertColor(path.Stroke as SolidColorBrush);
              }
            };
            // Clicking a corner selects its row; the setter then raises SelectedGeoEntry, which
            // DoPropertyChanged answers by redrawing with that corner enlarged.
            cornerPoint.MouseDown += ( object sender , System.Windows.Input.MouseButtonEventArgs args ) => {
              if ( sender is Path path ) {
                if ( path.ToolTip is GeoPointTooltip geoPointTooltip ) {
                  if ( geoPointTooltip.geometryForPoint != SelectedGeoEntry )
                    SelectedGeoEntry = geoPointTooltip.geometryForPoint;
                }
              }
            };
            _rudderPlotCanvas.Children.Add( cornerPoint );
          }
          ii++;
        }
        // Closes the outline: the last line ends at the first point. With a single point, that
        // line starts and ends on the same point.
        lines[ii - 1].X2 = lines[0].X1;
        lines[ii - 1].Y2 = lines[0].Y1;
        lines[ii - 1].ToolTip = new ToolTip( ) {
          Content = string.Format( "Geo line from x={0} y={1} to x={2} y={3}" , lines[ii - 1].X1 * scale , lines[ii - 1].Y1 * scale , lines[ii - 1].X2 * scale , lines[ii - 1].Y2 * scale )
        };
        _rudderPlotCanvas.Children.Add( lines[ii - 1] );
      }

      // The horn outline is drawn like the rudder outline, in brown. Circles appear only for
      // ActiveHornRow, with a fixed 6-unit radius and a plain tooltip that cannot be clicked to
      // select.
      if ( RudderData.HornEnabled ) {
        if ( thisModel.RudderData.GeometryHornList.Count > 0 ) {
          Line[] lines = new Line[thisModel.RudderData.GeometryHornList.Count];

          int ii = 0;
          foreach ( GeometryHorn geoEntr in thisModel.RudderData.GeometryHornList ) {
            double xx = geoEntr.HornX.ValueInMillimeter / scale;
            double yy = geoEntr.HornY.ValueInMillimeter / scale;
            lines[ii] = new Line {
              Stroke = Brushes.Brown ,
              StrokeThickness = 1.7 ,
              Fill = Brushes.Transparent ,
              X1 = xx ,
              Y1 = yy
            };
            lines[ii].MouseEnter += ( object sender , System.Windows.Input.MouseEventArgs args ) => {
              if ( sender is Line line ) {
                line.Stroke = GALDALOR.Nauticus.Commons.PresentationCore.Utils.ColorExtensions.InvertColor(line.Stroke as SolidColorBrush);
              }
            };
            lines[ii].MouseLeave += ( object sender , System.Windows.Input.MouseEventArgs args ) => {
              if ( sender is Line line ) {
                line.Stroke = GALDALOR.Nauticus.Commons.PresentationCore.Utils.ColorExtensions.InvertColor(line.Stroke as SolidColorBrush);
              }
            };
            if ( ii > 0 ) {
              lines[ii - 1].X2 = xx;
              lines[ii - 1].Y2 = yy;
              lines[ii - 1].ToolTip = new ToolTip( ) {
                Content = string.Format( "Horn line from x={0} y={1} to x={2} y={3}" , lines[ii - 1].X1 * scale , lines[ii - 1].Y1 * scale , lines[ii - 1].X2 * scale , lines[ii - 1].Y2 * scale )
              };
              _rudderPlotCanvas.Children.Add( lines[ii - 1] );
            }
            if ( geoEntr == ActiveHornRow ) {
              Path cornerPoint = new Path( ) {
                Stroke = Brushes.Red ,
                StrokeThickness = 1.7 ,
                Data = new EllipseGeometry {
                  Center = new Point( xx , yy ) ,
                  RadiusX = SizeXViewport * 0.02 ,
                  RadiusY = SizeYViewport * 0.02
                } ,
                Fill = Brushes.Transparent ,
                ToolTip = new ToolTip( ) {
                  Content = string.Format( "Horn Point at x={0} y={1}" , geoEntr.HornX.ValueInMillimeter , geoEntr.HornY.ValueInMillimeter )
                }
              };
              _rudderPlotCanvas.Children.Add( cornerPoint );
            }
            ii++;
          }
          lines[ii - 1].X2 = lines[0].X1;
          lines[ii - 1].Y2 = lines[0].Y1;
          lines[ii - 1].ToolTip = new ToolTip( ) {
            Content = string.Format( "Horn line from x={0} y={1} to x={2} y={3}" , lines[ii - 1].X1 * scale , lines[ii - 1].Y1 * scale , lines[ii - 1].X2 * scale , lines[ii - 1].Y2 * scale )
          };
          _rudderPlotCanvas.Children.Add( lines[ii - 1] );
        }
      }
      // The collection is filled only when the drawing runs to the end; the explicit notification
      // is for views bound to the property itself rather than to collection changes.
      DrawingCanvases.Add( _rudderPlotCanvas );
      RaisePropertyChanged( "DrawingCanvases" );
    }

    /// <summary>
    /// Stores the chosen type code on the model, then raises HornEnabled and RudderData so
    /// horn-dependent entries and enable flags are re-read.
    /// </summary>
    private void RudderTypeChanged( Rudder rudder ) {
      thisModel.RudderData.RudderType = (int)rudder.RudderType;
      RaisePropertyChanged( "HornEnabled" );
      RaisePropertyChanged( "RudderData" );
    }

    /// <summary>
    /// Grid version of the corner check: a tick is taken back when the corner limit is reached, but
    /// unlike OnCheckBox_Click the outline is redrawn in every case.
    /// </summary>
    public void CoordinatesGrid_CornerClicked( object sender , RoutedEventArgs e ) {
      CheckBox checkBox = sender as CheckBox;
      if ( checkBox != null ) {
        if ( checkBox.IsChecked.HasValue && checkBox.IsChecked.Value == true ) {
          if ( !IsNewCornerPossible( ) ) {
            checkBox.IsChecked = false;
          }
        }
      }
      CreateNewDrawing( );
    }

    /// <summary>
    /// Counts the rows currently marked as corners and allows a new one only below five. Four
    /// corners gives true; five gives false, and the check-box handlers then untick the box.
    /// </summary>
    private bool IsNewCornerPossible( ) {
      int numberOfCorners = 0;
      foreach ( GeometryRudder geoEntr in thisModel.RudderData.GeometryRudderList ) {
        if ( geoEntr.Corner.Value ) {
          numberOfCorners++;
        }
      }

      // not more than 5
      return numberOfCorners < 5;
    }

    /// <summary>
    /// A tooltip that also remembers which geometry row its circle belongs to, so the MouseDown
    /// handler can recover the row from the clicked Path alone.
    /// </summary>
    private class GeoPointTooltip : ToolTip {

      public GeometryRudder geometryForPoint;

      public GeoPointTooltip( ) {

      }

    }

  }
}
