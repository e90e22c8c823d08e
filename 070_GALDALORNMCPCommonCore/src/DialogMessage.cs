using System;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using DialogResult = System.Windows.MessageBoxResult;

namespace GALDALOR.NMCP.Common.Core
{
    /// <summary>
    /// For the unified system
    /// All error/warning/info/message dialogs are from here
    /// </summary>
    public class DialogMessage
    {
        /// <summary>
        /// Plain message carrier; unset text properties stay null.
        /// </summary>
        public String Caption { get; set; }
        public String Message { get; set; }
        public DialogImage Icon { get; set; }
        public DialogButton Button { get; set; }
    }
}
