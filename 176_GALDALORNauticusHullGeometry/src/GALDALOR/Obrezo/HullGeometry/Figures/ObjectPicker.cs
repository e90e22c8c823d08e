/*
 * Lets the user pick hull structure figures with the mouse, highlighting whatever lies under the
 * pointer and reporting the name of the structural item picked on a click. Both MouseDown and the
 * hover path in MouseMove go through GetPanel4Coordinates, which hit-tests the drawing's figures
 * in a fixed priority order and yields the figure plus its scriptable name. The Selected flag of
 * figures is shared between hover highlighting and the actual pick, so the two private fields keep
 * the hover code from clearing the clicked figure. Any exception in the mouse handlers, and the
 * Enter key, return the drawing to its default behavior.
 */
using System;
using System.Windows;
using System.Windows.Input;
using DynamicGeometry;

namespace GALDALOR.Obrezo.HullGeometry.Figures
{
    public class ObjectPicker : CommonDragger
    {
        /// <summary>
        /// Figure chosen by the last click; hover changes never deselect it, and the next click
        /// replaces it.
        /// </summary>
        private IFigure _currentSelected;
        /// <summary>
        /// Figure last highlighted by hovering; it keeps pointing at that figure after the pointer
        /// leaves it.
        /// </summary>
        private IFigure _currentOver;

        public ObjectPicker() : base()
        { }

        public event ObjectSelectedHandler OnItemSelected;

        public override void MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The hit test runs once, and its figure and name feed both the event and the
                // selection below.
                IFigure HitFigure = GetPanel4Coordinates(Drawing.Figures, base.Coordinates(e), out string PanelId);

                // Subscribers are told only when a name was found, but the selection still moves
                // to any hit figure, including one whose name came back empty.
                if (!string.IsNullOrEmpty(PanelId))
                {
                    OnItemSelected?.Invoke(PanelId);
                }                
                // Clearing the old pick first also handles a click on the same figure, which ends
                // up selected again. A click on empty space leaves nothing selected.
                if (_currentSelected != null)
                {
                    _currentSelected.Selected = false;
                }
                _currentSelected = HitFigure;
                if (_currentSelected != null)
                {
                    _currentSelected.Selected = true;
                }
            }
            catch (Exception ec)
            {
                // On failure the picker gives up and the drawing falls back to its default mode
                // rather than staying in a half-updated picking state.
                Console.WriteLine("Failure occurs on mouse down event: " + ec.Message + " (Switch back to default geometry mode)");
                Drawing.SetDefaultBehavior();
            }
        }

        public override void KeyDown(object sender, KeyEventArgs e)
        {
            base.KeyDown(sender, e);

            switch (e.Key)
            {
                // Enter ends picking; every other key only gets the base handling.
                case Key.Enter:
                    Drawing.SetDefaultBehavior();
                    break;
                default:
                    break;
            }
        }

        public override void MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                base.MouseMove(sender, e);
                Point coordinates = base.Coordinates(e);
                Highlight(coordinates);
            }
            catch (Exception ec)
            {
                Console.WriteLine("Failure occurs on mouse move event: " + ec.Message);
                Drawing.SetDefaultBehavior();
            }
        }

        private void Highlight(Point coordinates)
        {
            IFigure _figure = GetPanel4Coordinates(Drawing.Figures, coordinates, out string PanelId);
            if (_figure != null)
            {
                // Hovering uses the same Selected flag as picking, so the previous hover figure is
                // cleared only when it is not the clicked one. Example: with A clicked, moving
                // from A to B leaves A selected and marks B; moving off B clears B.
                if (_currentOver != null && _currentOver != _currentSelected)
                {
                    _currentOver.Selected = false;
                }
                _currentOver = _figure;
                _currentOver.Selected = true;
            }
            else
            {
                // Over empty space the previous hover figure is cleared unless it is the clicked
                // one.
                if (_currentOver != null && _currentOver != _currentSelected)
                {
                    _currentOver.Selected = false;
                }
            }
        }

        /// <summary>
        /// Returns the first figure hit in this order: 2D stiffener, transverse stiffener, plate
        /// stiffener, plate seam, plate profile, transverse plate, transverse surface, then
        /// trackable Bezier curve. Earlier types win when several overlap at the point. Returns
        /// null with an empty name when nothing matches.
        /// </summary>
        public static IFigure GetPanel4Coordinates(RootFigureList figures, Point coordinates, out string scriptableName)
        {
            scriptableName = "";

            var stiffener2D = figures.HitTest<GrStiffener2D>(coordinates);

            if (stiffener2D != null)
            {
                scriptableName = stiffener2D.Stiffener.Stiffener.ScriptableName;
                return stiffener2D;
            }
            var frontTrvStiffener = figures.HitTest<TrvStiffenerElement>(coordinates);
            if (frontTrvStiffener != null)
            {
                scriptableName = frontTrvStiffener.Stiffener.Stiffener.ScriptableName;
                return frontTrvStiffener;
            }
            var plateStiffener = figures.HitTest<TrvPlateStiffenerElement>(coordinates);
            if (plateStiffener != null)
            {
                scriptableName = plateStiffener.TrvPlateStiffener.Stiffener.ScriptableName;
                return plateStiffener;
            }
            var grPlateSeam = figures.HitTest<GrPlateSeam>(coordinates);
            if (grPlateSeam != null)
            {
                scriptableName = grPlateSeam.TrvPlateSeam2DIntersect.Seam.ScriptableName;
                return grPlateSeam;
            }

            var plateProfile = figures.HitTest<GrPlateProfile>(coordinates);

            if (plateProfile != null)
            {
                // For plates the name comes from the owning panel's surface. When there is no
                // panel, the plate is still returned with an empty name, so MouseDown selects it
                // without raising OnItemSelected.
                var _panel = plateProfile.Plate.Plate.ParentGroup.ParentPanel;
                if (_panel != null)
                {
                    scriptableName = GALDALOR.Commons.StructuralModel.Helpers.Utilities.GetSurfaceScriptableNameFromPanel(_panel);
                }
                return plateProfile;
            }

            var grTrvPlate = figures.HitTest<GrTrvPlate>(coordinates);
            if(grTrvPlate != null)
            {
                var _panel = grTrvPlate.TrvPlate.Plate.ParentGroup.ParentPanel;
                if(_panel != null)
                {                    
                    scriptableName = GALDALOR.Commons.StructuralModel.Helpers.Utilities.GetSurfaceScriptableNameFromPanel(_panel);
                }
                return grTrvPlate;
            }

            var hitSurface = figures.HitTest<GrTrvSurface>(coordinates);
            if (hitSurface != null)
            {
                scriptableName = hitSurface.TrvSurface.ParentSurface.ScriptableName;
                return hitSurface;
            }    
            
            var snakePolyline = figures.HitTest<GrGraphicsTrackableCurveBezier>(coordinates);
            // A curve counts as a hit only when it has a snapable object to take the name from;
            // otherwise the search ends with no hit.
            if (snakePolyline != null && snakePolyline.SnapableObject != null)
            {
                scriptableName = snakePolyline.SnapableObject.ScriptableName;
                return snakePolyline;
            }

            return null;
        }

    }
}
