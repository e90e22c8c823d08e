/*
 * Lets the user move this window by dragging its canvas with the left mouse button. Button-down
 * stores the pointer position and the window's Left and Top, mouse-move shifts the window by the
 * pointer delta once it passes a small threshold, and button-up ends the drag. The close button
 * closes the window.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    /// <summary>
    /// Interaction logic for TaskChildWindow.xaml
    /// </summary>
    public partial class TaskChildWindow : Window
    {
        public TaskChildWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Pointer position at the last applied move, expressed relative to the window's origin
        /// plus Left and Top so it stays comparable after the window has moved.
        /// </summary>
        private Point _position;
        private bool _isDraging;
        private double _top;
        private double _left;

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {

        }

        private void Canvas_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed && _isDraging)
            {
                Point currDragPosition = e.GetPosition(this);
                // GetPosition is relative to the window, which itself moves; adding Left and Top
                // keeps the delta from shrinking as the window follows the pointer.
                currDragPosition.Offset(this.Left, this.Top);
                double canvasMoveX = currDragPosition.X - _position.X;
                double canvasMoveY = currDragPosition.Y - _position.Y;
                // Sum of absolute deltas: a move of (6, 5) totals 11 and is applied, while (4, 5)
                // totals 9 and waits, since the baseline is not updated until the threshold is
                // crossed.
                if (Math.Abs(canvasMoveX) + Math.Abs(canvasMoveY) > 10)
                {
                    this.Left = _left + canvasMoveX;
                    this.Top = _top + canvasMoveY;
                    // Rebasing here makes the next delta relative to this applied move rather than
                    // the drag start.
                    _position = currDragPosition;
                    _left = this.Left;
                    _top = this.Top;
                }
            }
        }

        private void Canvas_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _position = e.GetPosition(this);
            _position.Offset(this.Left, this.Top);
            _isDraging = true;
            _left = this.Left;
            _top = this.Top;
        }

        private void Canvas_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _isDraging = false;
        }
    }
}
