/*
 * Code-behind for a WPF user control that shows the properties of one EndConnection through an
 * EndConnectionViewModel set as its DataContext. On load it finds the ShipData in the current
 * plugin workspace and listens to row changes in its CEndConnections table; on unload it removes
 * that listener. TriggerUpdate pushes a given EndConnection into the view model and remembers it
 * in _lastEC. Later changes to that same data row, or a parameterless TriggerUpdate while the
 * control is visible, refresh the view model from it again. A private helper builds a drawing of
 * an end connection plus text labels from a CheckEndConnection.
 */
#region Using

using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Libraries.Plugin.Utils;
using GALDALOR.Nauticus.Libraries.Plugin.ViewModels;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

#endregion Using

namespace GALDALOR.Nauticus.Libraries.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for EndConnectionPropertiesControl.xaml
    /// </summary>
    public partial class EndConnectionPropertiesControl : IUserControl
    {
        #region Fields

        /// <summary>
        /// Created in the constructor and set as DataContext, so data bindings on the control
        /// resolve against the same instance that TriggerUpdate fills.
        /// </summary>
        private EndConnectionViewModel _endConnViewModel;
        /// <summary>
        /// True only while the RowChanged handler is attached. It stops repeated Loaded events from
        /// subscribing twice.
        /// </summary>
        private bool _isLoaded;
        /// <summary>
        /// The end connection last shown successfully. Its dataRow is what
        /// CEndConnections_RowChanged compares against, and while it is null no row change causes a
        /// refresh.
        /// </summary>
        private EndConnection _lastEC;

        #endregion Fields

        #region Constructor

        public EndConnectionPropertiesControl()
        {
            InitializeComponent();
            _endConnViewModel = new EndConnectionViewModel();
            DataContext = _endConnViewModel;
        }

        #endregion Constructor

        #region Properties

        object IUserControl.Tag
        {
            get { return base.Tag; }
        }

        #endregion Properties

        #region Events

        private void UserControl_Loaded(Object sender, RoutedEventArgs e)
        {
            // Loaded can fire more than once for the same control, so the handler is attached only
            // when it is not attached already.
            if (!_isLoaded)
            {
                var pluginWorkspce = ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;

                // SingleOrDefault yields null when there is no ShipData child and throws when
                // there is more than one. A workspace that is not a PluginWorkspace also yields
                // null. In the null case _isLoaded stays false, so the next Loaded event tries the
                // lookup again.
                var sd = pluginWorkspce?.Children.OfType<ShipData.Plugin.Model.ShipData>().SingleOrDefault();

                if (sd != null)
                {
                    sd.CsisShipData.DataSet.CEndConnections.RowChanged += CEndConnections_RowChanged;
                    _isLoaded = true;
                    // Has no effect while _lastEC is null or the control is not visible.
                    TriggerUpdate();
                }
            }
        }

        private void UserControl_Unloaded(Object sender, RoutedEventArgs e)
        {
            if (_isLoaded)
            {
                var pluginWorkspce = ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;

                var sd = pluginWorkspce?.Children.OfType<ShipData.Plugin.Model.ShipData>().SingleOrDefault();

                // The ShipData is looked up again the same way as on load. The handler is removed
                // only if its dataset is reachable, but _isLoaded is cleared either way, so a
                // later Loaded subscribes afresh.
                if (sd?.CsisShipData?.DataSet != null)
                {
                    sd.CsisShipData.DataSet.CEndConnections.RowChanged -= CEndConnections_RowChanged;
                }
                _isLoaded = false;
            }
        }

        private void CEndConnections_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            // Skips events raised while the dataset or table is not yet initialized.
            if (e.Row.Table.DataSet.IsInitialized && e.Row.Table.IsInitialized)
            {
                // Only a change to the exact row behind the shown connection refreshes the view.
                // Rows of other connections are ignored, and a null _lastEC makes this comparison
                // false.
                if (ReferenceEquals(e.Row, _lastEC?.dataRow))
                {
                    TriggerUpdate();
                }
            }
        }

        #endregion Events

        #region Methods

        public void TriggerUpdate()
        {
            if (IsVisible)
            {
                TriggerUpdate(_lastEC);
            }
        }

        public void TriggerUpdate(EndConnection eC)
        {
            // The values of a Deleted or Detached row cannot be read as current data. Such a
            // connection, like a null one, clears _lastEC instead of being shown.
            if (_endConnViewModel != null && eC != null && eC.dataRow.RowState != DataRowState.Deleted &&
                eC.dataRow.RowState != DataRowState.Detached)
            {
                try
                {
                    // _lastEC changes only after UpdateValues succeeds. If either step throws, the
                    // error is logged and the previously remembered connection is kept.
                    _endConnViewModel.EndConnectionValueses = eC;
                    _endConnViewModel.UpdateValues();
                    _lastEC = eC;
                }
                catch (Exception ex)
                {
                    LogService.Error("Error updating end connection properties.", ex, true, false);
                }
            }
            else
            {
                // Once _lastEC is cleared, row changes stop triggering refreshes until a valid
                // connection is passed in again.
                _lastEC = null;
            }
        }

        private void CheckAndDrawEndConnection(EndConnection eC, EndConnectionViewModel sEndConnectionViewModel)
        {
            var p = new CheckEndConnection();
            var isSoftToe = false;

            if (eC == null)
                return;

            // Soft toe counts as present when either value is nonzero. For example, length 0 with
            // radius 15 gives true, and both at 0 gives false.
            if (eC.mSoftToeLength != 0 || eC.SoftToeRadius != 0)
                isSoftToe = true;
            else if (eC.mSoftToeLength == 0 && eC.SoftToeRadius == 0)
                isSoftToe = false;

            // These calls on p run before the labels below read its HeelTypeEnum, StiffTypeEnum,
            // BracketTypeAEnum, BracketTypeFEnum, DoubleSkinEnum and IsFlipped.
            p.CheckBracketTypeEnum(eC);

            p.CheckDoubleSkinEnum(eC);

            p.CheckHeelTypeEnum(sEndConnectionViewModel, eC);

            p.CheckAndDraw(sEndConnectionViewModel, eC, isSoftToe);

            // The dimensions are copied onto the first entry of EndConnectionImages, which must
            // already exist.
            sEndConnectionViewModel.EndConnectionImages[0].ToeScallop = eC.mTriBracketToeScallop;
            sEndConnectionViewModel.EndConnectionImages[0].AftBracketLength = eC.mBracketLengthAft;
            sEndConnectionViewModel.EndConnectionImages[0].AftBracketRadius = eC.mBracketRadiusAft;
            sEndConnectionViewModel.EndConnectionImages[0].FwdBracketLength = eC.mBracketLengthFwd;
            sEndConnectionViewModel.EndConnectionImages[0].FwdBracketRadius = eC.mBracketRadiusFwd;
            sEndConnectionViewModel.EndConnectionImages[0].SoftToeLength = eC.mSoftToeLength;
            sEndConnectionViewModel.EndConnectionImages[0].SoftToeRadius = eC.mSoftToeRadius;

            // Values 3 and 4 set all three heights from the mTriBracket fields. Values 1 and 2 set
            // only the bottom height, from mSuppStiffHeight. Any other value leaves all three
            // unchanged.
            if (eC.mSupportStiffener == 3 || eC.mSupportStiffener == 4)
            {
                sEndConnectionViewModel.EndConnectionImages[0].SupportedStiffenerHeight = eC.mTriBracketHeight;
                sEndConnectionViewModel.EndConnectionImages[0].SupportedStiffenerHeightBottom = eC.mTriBracketBottom;
                sEndConnectionViewModel.EndConnectionImages[0].SupportedStiffenerHeightTop = eC.mTriBracketTop;
            }
            else if (eC.mSupportStiffener == 1 || eC.mSupportStiffener == 2)
            {
                sEndConnectionViewModel.EndConnectionImages[0].SupportedStiffenerHeightBottom = eC.mSuppStiffHeight;
            }

            sEndConnectionViewModel.EndConnectionImages[0].WebStiffType = eC.mWebStiffenerType;

            var drawCanvas = sEndConnectionViewModel.EndConnectionImages[0].DrawEndConnection();

            var canvasside = new Canvas();

            // Mirrors the drawing left to right. The 0.5, 0.5 origin flips it about its centre, so
            // it stays in place rather than turning about its left edge.
            if (p.IsFlipped)
            {
                drawCanvas.RenderTransformOrigin = new Point(0.5, 0.5);
                var flip = new ScaleTransform() { ScaleX = -1 };
                drawCanvas.RenderTransform = flip;
            }

            var hsoctb2 = new TextBlock
            {
                Text = p.HeelTypeEnum,
                Foreground = new SolidColorBrush(Colors.SteelBlue),
                HorizontalAlignment = HorizontalAlignment.Right,
                ToolTip = "Heel Type",
                FontSize = 9
            };

            var hsoctb2a = new TextBlock
            {
                Text = p.StiffTypeEnum,
                Foreground = new SolidColorBrush(Colors.SteelBlue),
                HorizontalAlignment = HorizontalAlignment.Right,
                ToolTip = "Stiffener Type",
                FontSize = 9
            };

            var hsoctb5 = new TextBlock
            {
                Text = p.BracketTypeAEnum,
                Foreground = new SolidColorBrush(Colors.SteelBlue),
                HorizontalAlignment = HorizontalAlignment.Right,
                ToolTip = "Bracket Type Aft",
                FontSize = 9
            };

            var hsoctb5b = new TextBlock
            {
                Text = p.BracketTypeFEnum,
                Foreground = new SolidColorBrush(Colors.SteelBlue),
                HorizontalAlignment = HorizontalAlignment.Right,
                ToolTip = "Bracket Type Fwd",
                FontSize = 9
            };

            var hsoctb6 = new TextBlock
            {
                Text = p.DoubleSkinEnum,
                Foreground = new SolidColorBrush(Colors.SteelBlue),
                HorizontalAlignment = HorizontalAlignment.Right,
                ToolTip = "DoubleSkin",
                FontSize = 9
            };

            // The heel and stiffener labels stack at the top right and the bracket labels at the
            // top left, 8 units apart vertically. The double-skin label sits lower, at 230 from
            // the top.
            Canvas.SetRight(hsoctb2, 2);

            Canvas.SetTop(hsoctb2, 2);

            Canvas.SetRight(hsoctb2a, 2);
            Canvas.SetTop(hsoctb2a, 10);

            Canvas.SetLeft(hsoctb5, 2);
            Canvas.SetTop(hsoctb5, 2);

            Canvas.SetLeft(hsoctb5b, 2);
            Canvas.SetTop(hsoctb5b, 10);

            Canvas.SetRight(hsoctb6, 75);
            Canvas.SetTop(hsoctb6, 230);

            canvasside.Children.Add(hsoctb2);
            canvasside.Children.Add(hsoctb2a);
            canvasside.Children.Add(hsoctb5);
            canvasside.Children.Add(hsoctb5b);
            canvasside.Children.Add(hsoctb6);

            // Equal and opposite 25-unit top margins shift the drawing down and the label canvas
            // up by the same amount.
            drawCanvas.Margin = new Thickness(0, 25, 0, 0);

            canvasside.Margin = new Thickness(0, -25, 0, 0);

            var tempcanvas = new ObservableCollection<Canvas>();

            tempcanvas.Add(drawCanvas);
            tempcanvas.Add(canvasside);
        }

        #endregion Methods
    }
}
