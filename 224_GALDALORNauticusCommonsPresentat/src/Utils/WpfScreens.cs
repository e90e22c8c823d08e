using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Interop;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils
{
    /// <summary>
    /// A snapshot of the monitors taken at construction. Display changes are seen only by a new
    /// instance.
    /// </summary>
    public class WpfScreens
    {
        public WpfScreens()
        {
            this.Screens = new List<WpfScreen>();
            foreach (var screen in System.Windows.Forms.Screen.AllScreens)
                this.Screens.Add(new WpfScreen(screen));
        }

        public List<WpfScreen> Screens { get; private set; }


        /// <summary>
        ///Return the screen that contains this point.  
        /// </summary>
        public WpfScreen GetScreenAt(Point point)
        {
            // Bounds are physical pixels, so the point must be in physical pixels too. Returns
            // null when no screen contains it.
            foreach (var screen in Screens)
                if (screen.DeviceBounds.Contains(point))
                    return screen;

            return null;
        }

        public WpfScreen GetScreenFrom(Window window)
        {
            WindowInteropHelper windowInteropHelper = new WindowInteropHelper(window);
            var screen = System.Windows.Forms.Screen.FromHandle(windowInteropHelper.Handle);
            // Matches the window's monitor against the snapshot by Screen equality. Returns null
            // when it isn't found there.
            var wpfScreen = Screens.FirstOrDefault(s => s.screen.Equals(screen));
            return wpfScreen;
        }

        /// <summary>
        /// With Size.Empty only the point is tested. Otherwise the whole rect must fit inside a
        /// single screen, so a rect spanning two monitors counts as outside.
        /// </summary>
        public bool IsPointOutside(Point position, Size size)
        {
            bool isPointOutside = true;

            // IsEmpty is true only for Size.Empty. A 0x0 size takes the rect branch.
            if (size.IsEmpty)
            {
                // Loop through all the screens present
                foreach (var screen in Screens)
                {
                    // Check if screen contains the given point
                    if (screen.DeviceBounds.Contains(position))
                    {
                        isPointOutside = false;
                        break;
                    }
                }
            }
            else
            {
                var rect = new Rect(position, size);

                foreach (var screen in Screens)
                {
                    if (screen.DeviceBounds.Contains(rect))
                    {
                        isPointOutside = false;
                        break;
                    }
                }
            }

            return isPointOutside;
        }

        /// <summary>
        /// Adjusts the position to ensure it is inside the nearest screen.  Alters position if necessary!
        /// </summary>
        /// <param name="position">Position to adjust.</param>
        /// <param name="adjustForDpi">Scale the size by the screen's DPI and convert the resulting position back.</param>
        /// <returns>True if the position was changed, false if no adjustment was needed.</returns>
        public bool MovePositionInside(ref Point position, Size size, bool adjustForDpi = false)
        {
            // Use a default size if none is given
            if (size.IsEmpty)
            {
                // Only Size.Empty gets this default. A 0x0 size is kept.
                size = new Size(100, 100);
            }

            // Calculate the mid position
            var mid = new Point(position.X + size.Width / 2, position.Y + size.Height / 2);
            
            // Loop through all the screens and find the screen which contains the given mid point
            var screen = Screens.FirstOrDefault(x => x.DeviceBounds.Contains(mid));

            // If no screen contains the mid point, use the nearest screen
            if (screen is null)
            {
                // Picks the screen closest to the mid point. Any screen's distance is below
                // MaxValue, so a non-empty list always yields one.
                double distance = double.MaxValue;

                foreach (var scr in Screens)
                {
                    var tmpDis = scr.DistanceTo(mid);

                    if (tmpDis < distance)
                    {
                        distance = tmpDis;
                        screen = scr;
                    }
                }
            }

            // Assign the primary screen, if no screen is found
            if (screen == null)
                screen = this.Primary;

            // Create a rect based on adjustForDPI and the screen
            Rect rect;
            if (adjustForDpi)
            {
                // Size is scaled to physical pixels to match the working area. For example,
                // 800x600 at scale 1.5 becomes 1200x900.
                rect = new Rect(position, new Size(size.Width * screen.DpiScale.DpiScaleX, size.Height * screen.DpiScale.DpiScaleY));
            }
            else
            {
                rect = new Rect(position, size);
            }

            // Create a bool variable 'result' and initialize it to false
            var result = false;

            // Check if rect's right position is greater than the screens working area 
            if (rect.Right > screen.WorkingArea.Right)
            {
                // Right and bottom are clamped before left and top. A rect larger than the working
                // area therefore ends up aligned to the left or top edge.
                position.X = screen.WorkingArea.Right - rect.Width;
                result = true;
            }

            // Check if rect's left position is less than the screens working area 
            if (rect.Left < screen.WorkingArea.Left)
            {
                position.X = screen.WorkingArea.Left;
                result = true;
            }

            // Check if rect's bottom position is greater than the screens working area
            if (rect.Bottom > screen.WorkingArea.Bottom)
            {
                position.Y = screen.WorkingArea.Bottom - rect.Height;
                result = true;
            }

            // Check if rect's top position is less than the screens working area
            if (rect.Top < screen.WorkingArea.Top)
            {
                position.Y = screen.WorkingArea.Top;
                result = true;
            }

            if (adjustForDpi)
            {
                // Converts back by dividing by the scale. For example, X 1920 at scale 1.5 becomes
                // 1280.
                position.X = position.X / screen.DpiScale.DpiScaleX;
                position.Y = position.Y / screen.DpiScale.DpiScaleY;
            }

            return result;
        }


        public WpfScreen Primary
        {
            // Null when no screen in the snapshot reports itself as primary.
            get { return Screens.FirstOrDefault(s => s.screen.Primary); }
        }
    }
}
