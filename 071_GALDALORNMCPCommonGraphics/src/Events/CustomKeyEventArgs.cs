/*
 * Event data holding a single key code stored as an int.
 */
using System;

namespace GALDALOR.NMCP.Common.Graphics.Events
{
    public class CustomKeyEventArgs : EventArgs
    {
        public int Key { get; set; }
    }
}
