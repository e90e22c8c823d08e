/*
 * Converts between frame-number strings and longitudinal positions in millimetres, using the first
 * FrameTable among the current workspace's children. When no frame table exists, conversion to a
 * number gives NaN and conversion to a frame string gives an empty string. Validation of non-empty
 * input then returns the old value.
 */
using System.Globalization;
using System.Linq;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.Helpers
{
    using FrameTable = GALDALOR.Nauticus.FrameTable.Plugin.Model.FrameTable;
    internal class XPositionStringHelper
    {
        private readonly IWorkspaceService _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
        private FrameTable _frameTable = null;

        public XPositionStringHelper()
        {
            if (_frameTable == null)
            {
                _frameTable = ((PluginWorkspace)_workspaceService.CurrentWorkspace).Children.OfType<FrameTable>()
                    .FirstOrDefault();
            }

        }

        public double ConvertFromFrameNoToDoubleInmm(string frameNo)
        {
            double Xpos;
            string XposExpression;
            string sFrameNo;
            if (_frameTable == null || !_frameTable.TryEvaluateXPosString(frameNo, out XposExpression, out Xpos, out sFrameNo))
                return double.NaN;

            return Xpos;
        }

        /// <summary>
        /// Looks up the frame table again if it was missing at construction. The position is cast
        /// to int, which truncates toward zero, so 1234.9 becomes 1234. "#" is then prefixed. A '+'
        /// or '-' after index 1 gets "mm" appended, so "#12+300" becomes "#12+300mm", while "#-3"
        /// is left unchanged.
        /// </summary>
        public string ConvertFromDoubleToFrameNumber(double framePosInMillimeter)
        {
            if (_frameTable == null)
            {
                _frameTable = ((PluginWorkspace)_workspaceService.CurrentWorkspace).Children.OfType<FrameTable>()
                    .FirstOrDefault();
            }

            string result;

            if (_frameTable != null)
            {
                result = "#" + _frameTable.Convert_PosToFrame(((int)framePosInMillimeter).ToString(CultureInfo.InvariantCulture));
                if (result.LastIndexOf('+') > 1 || result.LastIndexOf('-') > 1)
                {
                    result += "mm";
                }
            }
            else
            {
                result = string.Empty;
            }

            return result;
        }

        public string ValidateXposString(string newValue, string oldValue)
        {
            string XposExpression;
            string sFrameNo;
            string oldvalue = oldValue;

            if (string.IsNullOrEmpty(newValue))
            {
                return string.Empty;
            }
            newValue = newValue.Trim();
            // Removes the "mm" suffix that ConvertFromDoubleToFrameNumber adds, so "#12+300mm"
            // becomes "#12+300". Every "mm" in the string is removed.
            if (newValue.StartsWith("#") && newValue.LastIndexOf('m') > 2) // Remove unit "mm" for model extents.
            {
                newValue = newValue.Replace("mm", "");
            }
            double Xpos;

            // Valid input is replaced by the evaluated expression. Invalid input, or an expression
            // equal to oldValue, returns oldValue.
            if (_frameTable != null && _frameTable.TryEvaluateXPosString(newValue, out XposExpression, out Xpos, out sFrameNo))
            {
                if (XposExpression != null && XposExpression != oldValue)
                {
                    oldvalue = XposExpression;
                }
            }

            return oldvalue;
        }
    }
}
