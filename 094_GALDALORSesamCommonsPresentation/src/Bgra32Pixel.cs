/*
 * Holds one 32-bit pixel as four bytes, declared in blue, green, red, alpha order.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

namespace GALDALOR.Sesam.Commons.Presentation.Controls
{
    public struct Bgra32Pixel
    {
        public byte Blue;
        public byte Green;
        public byte Red;
        public byte Alpha;
    }
}
