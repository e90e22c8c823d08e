/*
 * Property-grid editor that draws a stiffener orientation as a small symbol and lets the user pick
 * a new one by clicking a 3×3 grid of cells. The constructor builds a label column and a 102-pixel
 * square holding a border, a blue diagonal arrow, gray grid lines and the symbol polyline. Setting
 * Value subscribes to the provider's change event and redraws through UpdateEditor. A click maps
 * the cell to an orientation, writes it with SetValue and redraws. The guard field stops the
 * editor's own writes and redraws from re-entering each other.
 */
using System;
using DynamicGeometry;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Shapes;
using System.Windows.Input;
using System.Windows.Media;
using System.ComponentModel;
using GuiLabs.Undo;
using System.Linq.Expressions;
using GALDALOR.Nauticus.Hull.CrossSection;
using System.Windows.Markup;
using System.Windows.Media.Effects;
using Polyline = System.Windows.Shapes.Polyline;
using ValidationResult = DynamicGeometry.ValidationResult;


namespace GALDALOR.Nauticus.HullGeometry
{
	public class StiffenerOrientationPickerEditor : Grid, IValueEditor
	{

        public TextBlock Label { get; set; }

        private Grid squareGrid;
        private double sizeOfSquareGrid = 102;
        private Polyline stiffSymb;

        public StiffenerOrientationPickerEditor()
        {
            this.MinHeight = 70;
            this.MinWidth = 70;
            this.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto, MinWidth=60 });
            this.ColumnDefinitions.Add(new ColumnDefinition());
            this.HorizontalAlignment = HorizontalAlignment.Stretch;


            squareGrid = new Grid();
            squareGrid.SetValue(Grid.ColumnProperty, 1);
            squareGrid.Height = sizeOfSquareGrid;
            squareGrid.Width = sizeOfSquareGrid;
            squareGrid.Background = Brushes.Wheat;

            // Width of one of the three cells (34 pixels), shared by the gray lines here and by
            // the hit test in the click handler.
            double del = sizeOfSquareGrid / 3d;

            squareGrid.Children.Add(new Border() { BorderThickness = new Thickness(2d), BorderBrush=Brushes.Black, HorizontalAlignment=HorizontalAlignment.Stretch,VerticalAlignment=VerticalAlignment.Stretch});

            // Diagonal from lower left to upper right, with its arrowhead drawn by the next two
            // lines; UpdateEditor turns plate-relative orientations by the same 45°.
            squareGrid.Children.Add(new Line() { X1 = 10, Y1 = sizeOfSquareGrid - 10, X2 = sizeOfSquareGrid - 10, Y2 = 10, Stroke = Brushes.Blue });

            squareGrid.Children.Add(new Line() { X1 = sizeOfSquareGrid - 15, Y1 = 18, X2 = sizeOfSquareGrid - 10, Y2 = 10, Stroke = Brushes.Blue });
            squareGrid.Children.Add(new Line() { X1 = sizeOfSquareGrid - 17, Y1 = 15, X2 = sizeOfSquareGrid - 10, Y2 = 10, Stroke = Brushes.Blue });

            squareGrid.Children.Add(new Line() { X1 = del, Y1 = 0, X2 = del, Y2 = sizeOfSquareGrid, Stroke = Brushes.Gray});
            squareGrid.Children.Add(new Line() { X1 = 2 * del, Y1 = 0, X2 = 2 * del, Y2 = sizeOfSquareGrid, Stroke = Brushes.Gray });
            squareGrid.Children.Add(new Line() { X1 = 0, Y1 = del, X2 = sizeOfSquareGrid, Y2 = del, Stroke = Brushes.Gray });
            squareGrid.Children.Add(new Line() { X1 = 0, Y1 = 2 * del, X2 = sizeOfSquareGrid, Y2 = 2 * del, Stroke = Brushes.Gray });

            this.stiffSymb = new Polyline();
            stiffSymb.Stroke = Brushes.DarkBlue;
            stiffSymb.StrokeThickness = 3;
            squareGrid.Children.Add(this.stiffSymb);
            squareGrid.MouseLeftButtonUp+=new MouseButtonEventHandler(squareGrid_MouseLeftButtonUp);


            this.Label = new TextBlock();
            this.Label.VerticalAlignment = VerticalAlignment.Top;
            this.Label.Margin = new Thickness(4, 4, 8, 4);
            this.Label.SetValue(Grid.ColumnProperty, 0);

            this.Children.Add(Label);
            this.Children.Add(squareGrid);
            this.Loaded+=new RoutedEventHandler(LabeledPropertyEditor_Loaded);

        }

        public void UpdateEditor()
        {
            this.stiffSymb.Points.Clear();
            Point center = new Point(0.5d * sizeOfSquareGrid, 0.5d*sizeOfSquareGrid);

            object val = GetValue();
            if (val is StiffenerOrientationType)
            {
                StiffenerOrientationHelper soh = new StiffenerOrientationHelper((StiffenerOrientationType)val);
                double webLen = 17d;
                double flangeLen = 7d;
                // Plate-relative orientations are drawn against the 45° diagonal, all others
                // against the horizontal.
                double plateAngRel = soh.IsRelativeToPlate ? (Math.PI / 4d) : 0;
                Point p0 = new Point(center.X, center.Y);
                // Draws a 17-pixel web from the centre; Y is subtracted because screen Y grows
                // downwards, so positive angles point up.
                Point p1 = new Point(center.X + webLen * Math.Cos(soh.AngWebRad + plateAngRel), center.Y - webLen * Math.Sin(soh.AngWebRad + plateAngRel));
                // Draws a 7-pixel flange from the web tip, turned 90° or 270° from the web.
                Point p2 = new Point(p1.X + flangeLen * Math.Cos(soh.AngWebRad + soh.FlangeAngRelWebInRad + plateAngRel), p1.Y - flangeLen * Math.Sin(soh.AngWebRad + soh.FlangeAngRelWebInRad + plateAngRel));
                this.stiffSymb.Points.Add(p0, p1, p2);

            }
        }

        /// <summary>
        /// Cells are 34 pixels wide; for example, a click at (80, 10) falls in the top-right cell
        /// and moves the flange forward. Corner cells set the plain Left/Right types and edge cells
        /// set the horizontal and vertical ones. The lower-left and upper-right cells only change
        /// the flange side of the current value, and the centre cell keeps the current value.
        /// </summary>
        void squareGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            
            Point pos = e.GetPosition(sender as IInputElement);
            double mid = sizeOfSquareGrid / 3d;
            double db = 2 * mid;
            // Fallback used by the flange-side cells when the provider holds no orientation.
            StiffenerOrientationType val = StiffenerOrientationType.LeftRF;

            if (GetValue() is StiffenerOrientationType)
            {
                val = (StiffenerOrientationType)GetValue();
            }

            if ( pos.X < mid )
            {
                if (pos.Y < mid)
                {
                    val = StiffenerOrientationType.LeftLF;
                }
                else if (pos.Y < db)
                {
                    val = StiffenerOrientationType.HorizontalLeftLF;
                }
                else
                {
                    val = StiffenerOrientationHelper.SetFlangeAftward(val);
                }
            }
            else if (pos.X < db)
            {
                if (pos.Y < mid)
                {
                    val = StiffenerOrientationType.VerticalLeftLF;
                }
                else if (pos.Y < db)
                {
                }
                else
                {
                    val = StiffenerOrientationType.VerticalRightLF;
                }
            }
            else
            {
                if (pos.Y < mid)
                {
                    val = StiffenerOrientationHelper.SetFlangeForeward(val);
                }
                else if (pos.Y < db)
                {
                    val = StiffenerOrientationType.HorizontalRightLF;
                }
                else
                {
                    val = StiffenerOrientationType.RightLF;
                }
            }

            // SetValue raises the guard, so the provider's change event does not redraw the
            // editor; the redraw is done explicitly on the next line.
            SetValue(val);


            this.UpdateEditor();

            this.squareGrid.UpdateLayout();

        }

        void LabeledPropertyEditor_Loaded(object sender, RoutedEventArgs e)
        {
            // Takes keyboard focus on load when the bound property carries the focus attribute.
            if (Value != null && Value.GetAttribute<PropertyGridFocusAttribute>() != null)
            {
                Focus();
            }
        }

        private IValueProvider mValue;
		public IValueProvider Value
		{
			get { return mValue; }
			set
			{
				// Detaches from the previous provider so that only the current one can trigger
				// redraws.
				if (mValue != null) mValue.ValueChanged -= mValue_ValueChanged;
				mValue = value;
				if (mValue != null)
				{
					mValue.ValueChanged += mValue_ValueChanged;
					OnValueSet();
				}
			}
		}

        public ActionManager ActionManager { get; set; }

        bool guard = false;

		protected virtual void mValue_ValueChanged()
		{
			if (guard) return;
			guard = true;
			UpdateEditor();
			guard = false;
		}

		/// <summary>
		/// Fills the label from the provider's display name, then runs InitCore and a first redraw;
		/// this is skipped while another update holds the guard.
		/// </summary>
		protected virtual void OnValueSet()
		{
			if (guard) return;
			guard = true;
			Label.Text = Value.DisplayName;
			InitCore();
			UpdateEditor();
			guard = false;
		}


		protected virtual void InitCore()
		{
		}

		protected virtual object GetValue()
		{
			return Value.GetValue<object>();
		}

		protected virtual ValidationResult Validate(object value)
		{
			return new ValidationResult() { IsValid = true, Value = value };
		}

		/// <summary>
		/// Null values and calls made while guarded are ignored, and a value that fails Validate is
		/// dropped. With an ActionManager the change goes through Actions.SetProperty; otherwise it
		/// goes straight to the provider. Providers that cannot be set are left alone.
		/// </summary>
		protected virtual void SetValue(object value)
        {
			if (guard || value == null) return;

			ValidationResult res = Validate(value);
			if (!res.IsValid) return;
			value = res.Value;

			if (Value != null && Value.CanSetValue)
			{
				guard = true;
				try
				{
                    if (ActionManager != null)
                    {
                        Actions.SetProperty(ActionManager, Value, value);
                    }
                    else
                    {
                        Value.SetValue(value);
                    }
				}
				catch (Exception)
				{
				}
				finally
				{
					// Resetting the guard in finally keeps the editor responsive even when the
					// write throws.
					guard = false;
				}
			}
		}

	}
}
