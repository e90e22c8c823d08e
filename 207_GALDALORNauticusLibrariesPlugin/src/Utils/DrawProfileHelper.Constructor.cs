/*
 * Holds the parameterless constructor and the static default x positions of the bottom left and
 * right line segments for this partial Observable class.
 */
using GALDALOR.Commons.ModelCore;
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Nauticus.Libraries.Plugin.Utils
{
    partial class DrawProfileHelper : Observable
    {
        private static double _bottomLeftLineSegXDefault = 20.0;
        private static double _bootomRightLineSegXDefault = 260.0;

        public DrawProfileHelper()
        {
        }
    }
}
