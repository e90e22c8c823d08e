/*
 * Draws Progress, read as a percentage, as a ring made of two wedges, Piece1 and Piece2. Piece1
 * starts at angle 0 and covers the completed share of the circle, and Piece2 covers the rest in
 * light gray. The wedge angles are recomputed whenever Progress changes. When the control is
 * resized, both wedges are re-centred and re-sized to fit.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GALDALOR.Sesam.Commons.Presentation.Controls
{
    public partial class StatusControl : UserControl
    {
        public StatusControl()
        {
            InitializeComponent();
            this.SizeChanged += new SizeChangedEventHandler(StatusControl_SizeChanged);
        }

        /// <summary>
        /// Gets or sets Progress.
        /// </summary>
        public double Progress
        {
            get { return (double)GetValue(ProgressProperty); }
            set { SetValue(ProgressProperty, value); }
        }

        /// <summary>
        /// Progress Dependency Property
        /// </summary>
        public static readonly DependencyProperty ProgressProperty =
            DependencyProperty.Register("Progress", typeof(double), typeof(StatusControl),
                new PropertyMetadata(new Double(), ProgressChanged));

        private static void ProgressChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            StatusControl c = d as StatusControl;
            c.UpdateSlices();
        }

        private void StatusControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Piece1.CentreX = Piece2.CentreX = this.ActualWidth / 2;
            Piece1.CentreY = Piece2.CentreY = this.ActualHeight / 2;

            // The radius is half the smaller side, and the hole is 30% of it. For example, at
            // 200×100 the centre is (100, 50), the radius is 50 and the inner radius is 15.
            Piece1.Radius = Piece2.Radius = Math.Min(Piece1.CentreX, Piece1.CentreY);
            Piece1.InnerRadius = Piece2.InnerRadius = Piece1.Radius * 0.3;

            UpdateSlices();
        }

        private void UpdateSlices()
        {
            // For example, Progress 25 gives a 90° Piece1 and a 270° Piece2 starting at 90°.
            // Either angle is held at 359.999 so that neither wedge reaches a full 360°. At 100
            // this leaves Piece2 with 0.001°, and at 0 Piece2 gets 359.999°.
            double angle1 = Progress * 0.01 * 360;
            if (angle1 >= 360)
            {
                angle1 = 359.999;
            }
            double angle2 = 360 - angle1;
            if (angle2 >= 360)
            {
                angle2 = 359.999;
            }

            Piece1.RotationAngle = 0;
            Piece1.WedgeAngle = angle1;

            Piece2.RotationAngle = Piece1.WedgeAngle;
            Piece2.WedgeAngle = angle2;
            Piece2.Fill = Brushes.LightGray;

            Piece1.StrokeThickness = Piece2.StrokeThickness = 0;
        }
    }
}
