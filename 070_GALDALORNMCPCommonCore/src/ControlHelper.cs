/*
 * Computes a display scale from screen DPI relative to 96, using the Graphics of a newly created
 * WinForms Control. ScaleFactor caches that value, and GetScaledValue multiplies sizes by it.
 * Failures fall back to 1.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GALDALOR.NMCP.Common.Core
{
    public static class ControlHelper
    {
        private static float _scalefactor = 0;

        /// <summary>
        /// Clamped to at least 1: 144 DPI gives 1.5, and 96 DPI or lower gives 1.
        /// </summary>
        public static float GetScalingSize()
        {
            var size = 1f;
            try
            {
                var graphics = new Control().CreateGraphics();
                if (graphics != null)
                {
                    size = graphics.DpiX / 96;
                }
            }
            catch { }
            return System.Math.Max(1f, size);
        }

        public static float ScaleFactor
        {
            get
            {
                // GetScalingSize never returns less than 1, so after the first call this check is
                // false and the value is reused.
                if (_scalefactor < 1.0f)
                {
                    _scalefactor = GetScalingSize();
                }
                return _scalefactor;
            }
        }

        public static int GetScaledValue(int original)
        {
            // The cast truncates, so 15 at a factor of 1.25 gives 18, not 19.
            return (int)(original * ScaleFactor);
        }

        /// <summary>
        /// Unlike GetScalingSize, this is not clamped, so 72 DPI gives 0.75. It returns (1,1) only
        /// when both axes stayed zero.
        /// </summary>
        public static SizeF GetScalingSizeF()
        {
            var size = new SizeF();
            try
            {
                var graphics = new Control().CreateGraphics();
                if (graphics != null)
                {
                    size.Width = (float)graphics.DpiX / 96;
                    size.Height = (float)graphics.DpiY / 96;
                }
            }
            catch { }
            if (size != new SizeF())
            {
                return size;
            }
            return new SizeF(1f, 1f);
        }
    }
}
