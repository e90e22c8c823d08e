/*
 * Mouse behaviour for a drawing that picks a GrStiffener2D on click and highlights one on hover,
 * both through the figures' Selected flag. MouseDown hit-tests at the cursor and raises
 * OnItemSelected with the hit's stiffener, or with null when nothing is hit. It then moves the
 * Selected flag from the previous pick to the new one. Escape, or any exception in the mouse
 * handlers, switches the drawing back to its default behaviour.
 */
using System;
using System.Windows;
using System.Windows.Input;

using DynamicGeometry;
using GALDALOR.Commons.StructuralModel.Model;
using Stiffener = GALDALOR.Commons.StructuralModel.Model.Stiffener;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public class StiffenerPicker : CommonDragger
    {
        public event StiffenerSelectedHandler OnItemSelected;
        /// <summary>
        /// The clicked stiffener; hovering never clears its flag.
        /// </summary>
        private GrStiffener2D _currentSelected;
        /// <summary>
        /// The stiffener last under the cursor; it stays stored after the cursor leaves it.
        /// </summary>
        private GrStiffener2D _currestStiffenerOver;

        public Panel Panel { get; set; }

        public override void MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var qHit = this.Drawing.Figures.HitTest<GrStiffener2D>(Coordinates(e));
                var qItemToShow = qHit?.Stiffener.Stiffener;

                // The event fires before the Selected flags change.
                OnItemSelected?.Invoke(qItemToShow);

                if (_currentSelected != null)
                {
                    _currentSelected.Selected = false;
                }

                _currentSelected = qHit;

                if (_currentSelected != null)
                {
                    _currentSelected.Selected = true;
                }
            }
            catch (Exception e1)
            {
                Console.WriteLine("Failure occurs on mouse down event: " + e1.Message + " (Switch back to default geometry mode)");
                this.Drawing.SetDefaultBehavior();
            }
        }

        public override void KeyDown(object sender, KeyEventArgs e)
        {   
          base.KeyDown(sender, e);
          if( e.Key == Key.Escape)
             this.Drawing.SetDefaultBehavior();
        }
        public override void MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                base.MouseMove(sender, e);
                var qCoord = Coordinates(e);
                Highlight(qCoord);

            }
            catch (Exception e1)
            {
                Console.WriteLine("Failure occurs on mouse move event: " + e1.Message);
                this.Drawing.SetDefaultBehavior();
            }
        }
        private void Highlight(Point coordinates)
        {
            var qHit = this.Drawing.Figures.HitTest<GrStiffener2D>(coordinates);
            if (qHit != null)
            {
                // The previous hover loses its highlight unless it is the clicked selection.
                if (_currestStiffenerOver!=null && _currestStiffenerOver != _currentSelected)
                {
                    _currestStiffenerOver.Selected = false;
                }
                _currestStiffenerOver = qHit;

                _currestStiffenerOver.Selected = true;
            }
            else
            {
                if (_currestStiffenerOver != null && _currestStiffenerOver != _currentSelected)
                {
                    _currestStiffenerOver.Selected = false;
                }
            }
        }
    }

}
