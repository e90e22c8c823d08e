/*
 * Wraps a Windows Forms Screen for WPF. Static helpers list all screens, find the one holding a
 * window or point, or return the primary screen. Each instance exposes bounds, working area,
 * primary flag, device name and a DPI scale. The constructor asks the native MonitorFromPoint and
 * GetDpiForMonitor calls for the monitor's effective DPI and stores it as a factor of 96, so
 * DpiScale is fixed at construction. Bounds are copied into WPF Rects unchanged, so they stay in
 * device pixels, and DistanceTo measures against those same bounds.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils
{
    public class WpfScreen
    {
        /// <summary>
        /// Internal so that other helpers in the assembly can compare an instance against a Forms
        /// Screen.
        /// </summary>
        internal readonly System.Windows.Forms.Screen screen;

        public enum DpiType
        {
            /// <summary>
            /// These numbers are passed straight to GetDpiForMonitor as its DPI type, so they must
            /// keep these values.
            /// </summary>
            Effective = 0,
            Angular = 1,
            Raw = 2,
        }

        [DllImport("User32.dll")]
        private static extern IntPtr MonitorFromPoint([In] System.Drawing.Point pt, [In] uint dwFlags);

        [DllImport("Shcore.dll")]
        private static extern IntPtr GetDpiForMonitor([In] IntPtr hmonitor, [In] DpiType dpiType, out uint dpiX, out uint dpiY);

        public static IEnumerable<WpfScreen> AllScreens()
        {
            foreach (System.Windows.Forms.Screen screen in System.Windows.Forms.Screen.AllScreens)
            {
                yield return new WpfScreen(screen);
            }
        }

        public static WpfScreen GetScreenFrom(Window window)
        {
            WindowInteropHelper windowInteropHelper = new WindowInteropHelper(window);
            System.Windows.Forms.Screen screen = System.Windows.Forms.Screen.FromHandle(windowInteropHelper.Handle);
            WpfScreen wpfScreen = new WpfScreen(screen);
            return wpfScreen;
        }

        public static WpfScreen GetScreenFrom(Point point)
        {
            // Rounding turns a WPF point into whole pixels. For example, (10.5, 3.6) becomes (10,
            // 4), because Math.Round rounds halves to even.
            int x = (int)Math.Round(point.X);
            int y = (int)Math.Round(point.Y);

            System.Windows.Forms.Screen screen = System.Windows.Forms.Screen.FromPoint(new System.Drawing.Point(x, y));
            WpfScreen wpfScreen = new WpfScreen(screen);
            return wpfScreen;
        }

        public static bool IsPointOnAnyScreen(Point point)
        {
            foreach (var screen in AllScreens())
            {
                // DeviceBounds are in device pixels, so the point must use the same units.
                if (screen.DeviceBounds.Contains(point))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Every read builds a new wrapper and so runs a new DPI query.
        /// </summary>
        public static WpfScreen Primary => new WpfScreen(System.Windows.Forms.Screen.PrimaryScreen);

        internal WpfScreen(System.Windows.Forms.Screen screen)
        {
            this.screen = screen;
            // DPI is read only once, here, so a later DPI change on that monitor is not reflected.
            DpiScale = GetDpiScale();
        }

        /// <summary>
        /// Returns screen bounds in Physical (un-scaled) Pixels!!!
        /// </summary>
        public Rect DeviceBounds => GetRect(screen.Bounds);

        /// <summary>
        /// Returns screen working area in Physical (unscaled) Pixels!!
        /// </summary>
        public Rect WorkingArea => GetRect(screen.WorkingArea);

        /// <summary>
        /// Copies the pixel values one to one, with no DPI conversion.
        /// </summary>
        private Rect GetRect(System.Drawing.Rectangle value)
        {
            var rect = new Rect()
            {
                X = value.X,
                Y = value.Y,
                Width = value.Width,
                Height = value.Height
            };

            return rect;
        }

        private Rect GetRectDevIndepPx(System.Drawing.Rectangle value)
        {
            var rect = new Rect();

            // The scale is the ratio of WPF's system work area to this screen's working area. For
            // example, 1280 units over 2560 pixels gives 0.5, so a 2560-pixel width becomes 1280.
            double dpifactorX = System.Windows.SystemParameters.WorkArea.Width / this.screen.WorkingArea.Width;
            double dpifactorY = System.Windows.SystemParameters.WorkArea.Height / this.screen.WorkingArea.Height;

            rect.X = value.X * dpifactorX;
            rect.Y = value.Y * dpifactorY;
            rect.Width = value.Width * dpifactorX;
            rect.Height = value.Height * dpifactorY;

            return rect;
        }

        public bool IsPrimary => screen.Primary;

        /// <summary>
        //Device name; something like "//./DISPLAY1"
        // Not quite presentable to the user,
        /// </summary>
        public string DeviceName => screen.DeviceName;

        public DpiScale DpiScale { get; private set; }

        private DpiScale GetDpiScale()
        {

            GetDpi(screen, DpiType.Effective, out uint x1, out uint y1);
            GetDpi(screen, DpiType.Raw, out uint x2, out uint y2);
            GetDpi(screen, DpiType.Angular, out uint x3, out uint y3);

            // Effective DPI is divided by the 96 baseline, so 144 DPI gives a scale of 1.5.
            var dpiX = (x1 / 96.0);
            var dpiY = (y1 / 96.0);
            return new DpiScale(dpiX, dpiY);
        }

        // detecting current DPI:
        // https://github.com/Icenium/dpi/blob/9848c4bb686362a4c770a18580ce5cf3af482dc1/Program.cs#L52
        public static void GetDpi(System.Windows.Forms.Screen screen, DpiType dpiType, out uint dpiX, out uint dpiY)
        {
            // A point one pixel inside the top-left corner of the bounds picks this screen's
            // monitor handle for the DPI query.
            var mTopPoint = new System.Drawing.Point(screen.Bounds.Left + 1, screen.Bounds.Top + 1);
            var mh = MonitorFromPoint(mTopPoint, 0x2); // MONITOR_DEFAULTTONEAREST

            // https://docs.microsoft.com/en-us/windows/desktop/api/shellscalingapi/ne-shellscalingapi-monitor_dpi_type
            GetDpiForMonitor(mh, dpiType, out dpiX, out dpiY);
        }

        /// <summary>
        /// Distance from the point
        /// to the nearest point on 
        /// the Screen(may be inside, if so the distance is zero)
        /// </summary>
        public double DistanceTo(Point pt)
        {
            // Each axis counts only how far the point lies beyond the bounds, so a point inside
            // gives 0. For example, bounds 0..1920 by 0..1080 and point (2000, 1140) give dx 80
            // and dy 60, for a distance of 100.
            double dx = 0;
            double dy = 0;

            if (pt.X < this.DeviceBounds.Left)
            {
                dx = this.DeviceBounds.Left - pt.X;
            }
            else if (pt.X > this.DeviceBounds.Right)
            {
                dx = pt.X - this.DeviceBounds.Right;
            }

            if (pt.Y < this.DeviceBounds.Top)
            {
                dy = this.DeviceBounds.Top - pt.Y;
            }
            else if (pt.Y > this.DeviceBounds.Bottom)
            {
                dy = pt.Y - this.DeviceBounds.Bottom;
            }

            double squared = dx * dx + dy * dy;

            if (squared > 0)
                return Math.Sqrt(squared);

            return 0;
        }
    }
}
