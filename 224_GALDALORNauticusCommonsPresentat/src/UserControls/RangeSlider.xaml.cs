/*
 * Lets the user pick a sub-range between Minimum and Maximum by clicking, dragging and wheeling
 * over dockPanel, and sizes reqLow and reqHi to mark where the two ends fall. Four two-way
 * dependency properties hold the state; the value callbacks go back through the CLR setters so bar
 * widths follow changes that arrive through bindings, and UpdateBarUI resizes both bars on load
 * and after each layout pass. Mouse-down picks a drag mode from where the press lands relative to
 * the ends, mouse-move applies that mode against the press position kept in _xDown, and mouse-up
 * or re-entering with the button released ends it. ValueOfX, ValueOfDx, LowerX and UpperX convert
 * linearly between pixels and values, and this holds even when Minimum is greater than Maximum.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GALDALOR.Nauticus.Commons.PresentationCore.UserControls
{
    /// <summary>
    /// 数値レンジ選択スライダ
    /// </summary>
    public partial class RangeSlider : UserControl
    {
        /// <summary>
        /// Smallest gap kept between LowerValue and UpperValue while one end is dragged past the
        /// other; pushing an end across moves the other end along, this far ahead of it.
        /// </summary>
        const double MIN_RANGE = 0.01;

        public static readonly DependencyProperty MinimumProperty
            = DependencyProperty.Register(
                "Minimum",
                typeof(double),
                typeof(RangeSlider),
                new FrameworkPropertyMetadata(
                    (double)0,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnMinimumChanged));
        public static readonly DependencyProperty LowerValueProperty
            = DependencyProperty.Register(
                "LowerValue",
                typeof(double),
                typeof(RangeSlider),
                new FrameworkPropertyMetadata(
                    (double)0,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnLowerValueChanged));
        public static readonly DependencyProperty UpperValueProperty
            = DependencyProperty.Register(
                "UpperValue",
                typeof(double),
                typeof(RangeSlider),
                new FrameworkPropertyMetadata(
                    (double)100,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnUpperValueChanged));
        public static readonly DependencyProperty MaximumProperty
            = DependencyProperty.Register(
                "Maximum",
                typeof(double),
                typeof(RangeSlider),
                new FrameworkPropertyMetadata(
                    (double)100,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnMaximumChanged));

        // マウスのモード
        private enum MouseDownMode
        {
            /// <summary>
            /// none means no drag is active; Lower and Upper drag a single end, MoveRange shifts
            /// both ends by the mouse offset, and DefineRange waits for the first real drag to
            /// replace the full range.
            /// </summary>
            none,
            Lower,
            Upper,
            MoveRange,
            DefineRange,
        }
        /// <summary>
        /// Shared by all the mouse handlers: set on press, read on move and leave, and cleared on
        /// release or on entering with the button up.
        /// </summary>
        private MouseDownMode _mode = MouseDownMode.none;

        // 最小/最大の幅
        private double Tolerance_UpperLower
        {
            // Hit zone around each end, 3% of the span; with 0..100 it is 3, so a press within 3
            // units inside an end grabs that end.
            get { return Math.Abs(Maximum - Minimum) * 0.03; }
        }

        // 反転
        private bool Reverse
        {
            // True when the scale runs backwards (Minimum > Maximum); every comparison and clamp
            // below then swaps direction.
            get { return Minimum > Maximum; }
        }

        // マウスボタンが押された位置
        private double _xDown = double.NaN;

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public RangeSlider()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Ｘ位置配置
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateBarUI();
        }

        /// <summary>
        /// Layout再描画時UI配置更新。
        /// </summary>
        private void UserControl_LayoutUpdated(object sender, EventArgs e)
        {
            UpdateBarUI();
        }

        /// <summary>
        /// アクティブ範囲バー座標を、各値の位置から計算して更新する
        /// </summary>
        private void UpdateBarUI()
        {
            // Only sizes the bars when the panel has a positive width below this bound; otherwise
            // the widths stay as they are.
            if (dockPanel.ActualWidth > 0 && dockPanel.ActualWidth < 99999)
            {
                // reqLow spans from the left edge to the lower end's x, and reqHi from the upper
                // end's x to the right edge; both are floored at 0 so a value outside the scale
                // cannot give a negative width.
                reqLow.Width = Math.Max(0, LowerX());
                reqHi.Width = Math.Max(0, dockPanel.ActualWidth - UpperX());
            }
        }

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }
        /// <summary>
        /// Assigning the new value back does not fire this callback again, because the value is
        /// unchanged; unlike the value callbacks, this one and OnMaximumChanged do not resize the
        /// bars.
        /// </summary>
        private static void OnMinimumChanged(DependencyObject defectImageControl, DependencyPropertyChangedEventArgs eventArgs)
        {            
            ((RangeSlider)defectImageControl).Minimum = (double)eventArgs.NewValue;
        }

        public double LowerValue
        {
            get { return (double)GetValue(LowerValueProperty); }
            set { 
                // Bindings call SetValue directly and skip this setter, so OnLowerValueChanged
                // re-enters it to keep reqLow in step; the width is set without the width check
                // that UpdateBarUI makes.
                SetValue(LowerValueProperty, value);
                reqLow.Width = Math.Max(0, LowerX());
            }
        }
        /// <summary>
        /// Routes a changed value through the CLR setter so the bar width is recomputed; the second
        /// SetValue holds the same value and does not raise this callback again.
        /// </summary>
        private static void OnLowerValueChanged(DependencyObject defectImageControl, DependencyPropertyChangedEventArgs eventArgs)
        {
            ((RangeSlider)defectImageControl).LowerValue = (double)eventArgs.NewValue;
        }

        public double UpperValue
        {
            get { return (double)GetValue(UpperValueProperty); }
            set { 
                SetValue(UpperValueProperty, value);
                reqHi.Width = Math.Max(0, dockPanel.ActualWidth - UpperX());
            }
        }
        private static void OnUpperValueChanged(DependencyObject defectImageControl, DependencyPropertyChangedEventArgs eventArgs)
        {
            ((RangeSlider)defectImageControl).UpperValue = (double)eventArgs.NewValue;
        }

        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }
        private static void OnMaximumChanged(DependencyObject defectImageControl, DependencyPropertyChangedEventArgs eventArgs)
        {
            ((RangeSlider)defectImageControl).Maximum = (double)eventArgs.NewValue;
        }

        private void DockPanel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The second press of a double-click either narrows a full range to a 6-pixel window
            // around the first press, ready to be moved, or resets a narrowed range back to full.
            if (e.ClickCount == 2)
            {
                if (LowerValue == Minimum && UpperValue == Maximum)
                {
                    LowerValue = ValueOfX(_xDown - 3);
                    UpperValue = ValueOfX(_xDown + 3);
                    _mode = MouseDownMode.MoveRange;
                }
                else
                {
                    Reset();
                }
            }
            else
            {
                // Kept for MouseMove, which measures drag distance from this point.
                _xDown = e.GetPosition(dockPanel).X;
                double downvalue = ValueOfX(_xDown);
                bool fNotSetBoth = false;
                // With 0..100, ends 20 and 80 and tolerance 3, a press at value 22 is below 23 and
                // grabs the lower end, one at 78 grabs the upper end, and one at 50 grabs neither.
                if (Reverse)
                {
                    if (downvalue > LowerValue - Tolerance_UpperLower)
                    {
                        _mode = MouseDownMode.Lower;
                        LowerValue = downvalue;
                        fNotSetBoth = true;
                    }
                    else if (downvalue < UpperValue + Tolerance_UpperLower)
                    {
                        _mode = MouseDownMode.Upper;
                        UpperValue = downvalue;
                        fNotSetBoth = true;
                    }
                }
                else
                {
                    if (downvalue < LowerValue + Tolerance_UpperLower)
                    {
                        _mode = MouseDownMode.Lower;
                        LowerValue = downvalue;
                        fNotSetBoth = true;
                    }
                    else if (downvalue > UpperValue - Tolerance_UpperLower)
                    {
                        _mode = MouseDownMode.Upper;
                        UpperValue = downvalue;
                        fNotSetBoth = true;
                    }
                }
                // A press between the ends moves the range, unless the range is still full, in
                // which case the next drag defines a new one.
                if (!fNotSetBoth)
                {
                    if (LowerValue == Minimum && UpperValue == Maximum)
                    {
                        _mode = MouseDownMode.DefineRange;
                    }
                    else
                    {
                        _mode = MouseDownMode.MoveRange;
                    }
                }
            }
            e.Handled = true;
        }

        /// <summary>
        /// マウスの移動量に応じて、値を更新します
        /// </summary>
        private void DockPanel_MouseMove(object sender, MouseEventArgs e)
        {
            if (_mode != MouseDownMode.none)
            {
                Point p = e.GetPosition(dockPanel);
                double x = p.X;
                double delta = x - _xDown;
                // Moves of 2 pixels or less from _xDown are ignored, so a jittery click does not
                // change the values.
                if (Math.Abs(delta) > 2)
                {
                    switch (_mode)
                    {
                        // _xDown is not updated in Lower or Upper mode, so the end follows the
                        // absolute pointer position rather than accumulating offsets.
                        case MouseDownMode.Lower:
                            LowerValue = ValueOfX(x);
                            if (Reverse)
                            {
                                if (LowerValue < UpperValue + MIN_RANGE)
                                {
                                    UpperValue = LowerValue - MIN_RANGE;
                                }
                            }
                            else
                            {
                                if (LowerValue > UpperValue - MIN_RANGE)
                                {
                                    UpperValue = LowerValue + MIN_RANGE;
                                }
                            }
                            break;
                        case MouseDownMode.Upper:
                            UpperValue = ValueOfX(x);
                            if (Reverse)
                            {
                                if (UpperValue > LowerValue - MIN_RANGE)
                                {
                                    LowerValue = UpperValue + MIN_RANGE;
                                }
                            }
                            else
                            {
                                if (UpperValue < LowerValue + MIN_RANGE)
                                {
                                    LowerValue = UpperValue - MIN_RANGE;
                                }
                            }
                            break;
                        case MouseDownMode.MoveRange:
                            // Each end is clamped on its own, so when one end reaches the edge the
                            // other keeps moving and the range narrows.
                            double move = ValueOfDx(delta);
                            if (Reverse)
                            {
                                LowerValue = Math.Min(LowerValue + move, Minimum);
                                UpperValue = Math.Max(UpperValue + move, Maximum);
                            }
                            else
                            {
                                LowerValue = Math.Max(LowerValue + move, Minimum);
                                UpperValue = Math.Min(UpperValue + move, Maximum);
                            }
                            // Resetting the anchor makes the next delta incremental; without it,
                            // each move would re-apply the whole distance from the press.
                            _xDown = x;
                            break;
                        case MouseDownMode.DefineRange:
                            // The drag direction decides which end the press point becomes; the
                            // mode then switches so later moves drag only the far end.
                            if (delta > 0)
                            {
                                LowerValue = ValueOfX(_xDown);
                                UpperValue = ValueOfX(x);
                                _mode = MouseDownMode.Upper;
                            }
                            else
                            {
                                UpperValue = ValueOfX(_xDown);
                                LowerValue = ValueOfX(x);
                                _mode = MouseDownMode.Lower;
                            }                            
                            break;
                    }
                }
            }
            else
            {                
                // When no drag is active, the cursor only previews what a press would do: SizeWE
                // near an end or outside the range, Hand inside it.
                Point p = e.GetPosition(dockPanel);
                double xdrag = ValueOfX(p.X);
                if (Reverse)
                {
                    if (xdrag > LowerValue - Tolerance_UpperLower || xdrag < UpperValue + Tolerance_UpperLower)
                    {
                        dockPanel.Cursor = Cursors.SizeWE;
                    }
                    else
                    {
                        dockPanel.Cursor = Cursors.Hand;
                    }
                }
                else
                {
                    if (xdrag < LowerValue + Tolerance_UpperLower || xdrag > UpperValue - Tolerance_UpperLower)
                    {
                        dockPanel.Cursor = Cursors.SizeWE;
                    }
                    else
                    {
                        dockPanel.Cursor = Cursors.Hand;
                    }
                }
            }
            e.Handled = true;
        }

        private void dockPanel_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            double switchdeltaX;
            // Only the left Ctrl key selects the fine step, one tenth of the normal step.
            if (Keyboard.IsKeyDown(Key.LeftCtrl))
            {
                // The result is then scaled again by ValueOfDx; with width 300, span 100 and a
                // wheel delta of 120, the plain step is 10*120/300 = 4 and then 100*4/300 ≈ 1.33
                // units, while Ctrl gives about 0.133.
                switchdeltaX = e.Delta / dockPanel.ActualWidth;
            }
            else
            {
                switchdeltaX = 10 * (double)e.Delta / dockPanel.ActualWidth;
            }
            double switchdeltaValue = ValueOfDx(switchdeltaX);
            // Both ends shift by the same amount and are clamped separately, as in MoveRange.
            if (Reverse)
            {
                LowerValue = Math.Min(LowerValue + switchdeltaValue, Minimum);
                UpperValue = Math.Max(UpperValue + switchdeltaValue, Maximum);
            }
            else
            {
                LowerValue = Math.Max(LowerValue + switchdeltaValue, Minimum);
                UpperValue = Math.Min(UpperValue + switchdeltaValue, Maximum);
            }
            e.Handled = true;
        }

        private void DockPanel_MouseUp(object sender, MouseButtonEventArgs e)
        {
            _mode = MouseDownMode.none;
            e.Handled = true;
        }
        private void dockPanel_MouseEnter(object sender, MouseEventArgs e)
        {
            // A release outside the control is never seen by MouseUp, so a drag still recorded on
            // re-entry is dropped here.
            if(e.LeftButton != MouseButtonState.Pressed)
                _mode = MouseDownMode.none;
            e.Handled = true;
        }
        private void dockPanel_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving mid-drag past the left edge snaps LowerValue to Minimum, and past the right
            // edge snaps UpperValue to Maximum; the mode stays set, so the drag can continue if
            // the pointer comes back with the button held.
            if (_mode != MouseDownMode.none)
            {
                double xup = e.GetPosition(dockPanel).X;
                if (xup <= 0)
                {
                    LowerValue = Minimum;
                }
                else if (xup >= dockPanel.ActualWidth)
                {
                    UpperValue = Maximum;
                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// UpperValue is set first, then LowerValue.
        /// </summary>
        private void Reset()
        {
            UpperValue = Maximum;
            LowerValue = Minimum;
        }

        /// <summary>
        /// Linear pixel-to-value map: with 0..100 and width 200, x = 50 gives 25. Before layout,
        /// when the width is 0, a 300-pixel width is assumed.
        /// </summary>
        private double ValueOfX(double x)
        {
            if (dockPanel.ActualWidth == 0)
            {
                return Minimum + (Maximum - Minimum) * x / 300;
            }
            else
            {
                return Minimum + (Maximum - Minimum) * x / dockPanel.ActualWidth;
            }
        }
        /// <summary>
        /// Same scale as ValueOfX but without the Minimum offset, so it converts a pixel distance
        /// into a value distance.
        /// </summary>
        private double ValueOfDx(double dx)
        {
            if (dockPanel.ActualWidth == 0)
            {
                return (Maximum - Minimum) * dx / 300;
            }
            else
            {
                return (Maximum - Minimum) * dx / dockPanel.ActualWidth;
            }
        }
        /// <summary>
        /// Inverse of ValueOfX: with 0..100 and width 200, LowerValue 25 gives x = 50. When Minimum
        /// equals Maximum, a span of 100 is used so the division cannot be by zero.
        /// </summary>
        private double LowerX()
        {
            if (Maximum == Minimum)
            {
                return (LowerValue - Minimum) * dockPanel.ActualWidth / 100.0;
            }
            return (LowerValue - Minimum) * dockPanel.ActualWidth / (Maximum - Minimum);
        }
        /// <summary>
        /// Mirrors LowerX for UpperValue; on a reversed scale the numerator and denominator are
        /// both negative, so x still grows from left to right.
        /// </summary>
        private double UpperX()
        {
            if (Maximum == Minimum)
            {
                return (UpperValue - Minimum) * dockPanel.ActualWidth / 100.0;
            }
            return (UpperValue - Minimum) * (dockPanel.ActualWidth) / (Maximum - Minimum);
        }
    }
}
