using System;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    /// <summary>
    /// Delegate method for handling Shaft Geometry changes
    /// </summary>
    public delegate void GeometryChangedEventHandler();
}
