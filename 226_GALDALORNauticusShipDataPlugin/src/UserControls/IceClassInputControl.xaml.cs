using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Utils;

namespace GALDALOR.Nauticus.ShipData.Plugin.UserControls
{
    /// <summary>
    /// The ice class view: the ship's side with the upper and lower ice waterlines, and the bow region. Its ice class
    /// data (the data context) draws on it and tells it when to redraw.
    /// </summary>
    public partial class IceClassInputControl : UserControl
    {
        private readonly IceClassCommonDrawingUtils _drawing = new IceClassCommonDrawingUtils();

        public IceClassInputControl()
        {
            InitializeComponent();
            DataContextChanged += (sender, e) =>
            {
                (e.NewValue as IceClassData)?.SetControlParenForPlot(this);
                UpdateShipPlot();
                UpdateBowPlot();
            };
        }

        private IceClassData IceClassData => DataContext as IceClassData;

        /// <summary>
        /// Draws the ship's length with the upper (blue) and lower (green) ice waterlines through their aft, mid and
        /// forward points.
        /// </summary>
        public void UpdateShipPlot()
        {
            ShipPlot.Children.Clear();
            var ice = IceClassData;
            if (ice == null)
                return;
            double length = Math.Max(ice.ShipLengthLi.ValueInMeter, Math.Max(ice.UiwlFwdX.ValueInMeter, ice.LiwlFwdX.ValueInMeter));
            double height = Math.Max(ice.UiwlFwdZ.ValueInMeter, Math.Max(ice.UiwlMidZ.ValueInMeter, ice.UiwlAftZ.ValueInMeter));
            if (length <= 0 || height <= 0)
                return;
            _drawing.SetupScale(ShipPlot, length, height * 1.5);
            _drawing.DrawSegment(ShipPlot, 0, 0, length, 0, 0, 1, Brushes.Black, "Base line");
            DrawWaterline(ice.UiwlAftX.ValueInMeter, ice.UiwlAftZ.ValueInMeter, ice.UiwlMidX.ValueInMeter, ice.UiwlMidZ.ValueInMeter,
                ice.UiwlFwdX.ValueInMeter, ice.UiwlFwdZ.ValueInMeter, Brushes.Blue, "Upper ice waterline");
            DrawWaterline(ice.LiwlAftX.ValueInMeter, ice.LiwlAftZ.ValueInMeter, ice.LiwlMidX.ValueInMeter, ice.LiwlMidZ.ValueInMeter,
                ice.LiwlFwdX.ValueInMeter, ice.LiwlFwdZ.ValueInMeter, Brushes.Green, "Lower ice waterline");
        }

        /// <summary>
        /// Draws the bow region: from the start of the upper bow region to the forward end of the upper ice waterline,
        /// down to the double bottom.
        /// </summary>
        public void UpdateBowPlot()
        {
            BowPlot.Children.Clear();
            var ice = IceClassData;
            if (ice == null)
                return;
            double aft = ice.UpperBowRegionAftStart.ValueInMeter;
            double fwd = ice.UiwlFwdX.ValueInMeter;
            double top = ice.UiwlFwdZ.ValueInMeter;
            double bottom = ice.DoubleBottomHeight.ValueInMeter;
            if (fwd <= aft || top <= bottom)
                return;
            _drawing.SetupScale(BowPlot, fwd - aft, top, -aft);
            _drawing.DrawRegion(BowPlot, new[] { aft, fwd, fwd, aft }, new[] { bottom, bottom, top, top }, 1, Brushes.Black, _drawing.CreateMediumRightHatch(), "Bow region");
        }

        private void DrawWaterline(double aftX, double aftZ, double midX, double midZ, double fwdX, double fwdZ, Brush color, string name)
        {
            _drawing.DrawSegment(ShipPlot, aftX, aftZ, midX, midZ, 0, 2, color, name);
            _drawing.DrawSegment(ShipPlot, midX, midZ, fwdX, fwdZ, 0, 2, color, name);
        }

        private void Plot_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateShipPlot();
            UpdateBowPlot();
        }
    }
}
