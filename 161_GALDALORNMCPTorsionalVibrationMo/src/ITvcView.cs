/*
 * View queries open to the controller: where to place a new element, the view's width and height,
 * and the selected elements.
 */
using System.Collections.Generic;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;

namespace GALDALOR.NMCP.TorsionalVibration.Model
{
    public interface ITvcView
    {
        int GetNewElementPositionX();
        int GetNewElementPositionY();
        int GetTvcViewWidth();
        int GetTvcViewHeight();
        IList<Element> GetSelectedElement();

    }
}
