/*
 * Event arguments for mouse actions on drawn shapes: one type for mouse-up, which also records the
 * button, and one for hovering. Both keep the shape, its Oid and the element type, but only Shape
 * can be read from outside.
 */
#region Using Directives

using System;
using System.Windows.Forms;

#endregion

namespace GALDALOR.NMCP.TorsionalVibration.Win.View
{
    public class MouseUpElementEventArgs : EventArgs
    {
        #region Private Fields

        private readonly Shape _shape;
        private Guid _oid;
        private MouseButtons _button;
        private ElementTypeEnum _elementType;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// A null shape is accepted and simply leaves the Oid at Guid.Empty.
        /// </summary>
        public MouseUpElementEventArgs(Shape shape, MouseButtons mb, ElementTypeEnum t)
        {
            _shape = shape;
            if (shape != null)
            {
                _oid = shape.Oid;
            }
            _button = mb;
            _elementType = t;
        }

        #endregion

        #region Public Properties

        public Shape Shape
        {
            get
            {
                return _shape;
            }
        }

        #endregion
    }


    public class MouseOverElementEventArgs : EventArgs
    {
        #region Private Fields

        private readonly Shape _shape;
        private Guid _oid;
        private ElementTypeEnum _elementType;

        #endregion

        #region Constructors and Destructors

        public MouseOverElementEventArgs(Shape shape, ElementTypeEnum t)
        {
            _shape = shape;
            if (shape != null)
            {
                _oid = shape.Oid;
            }
            _elementType = t;
        }

        #endregion

        #region Public Properties

        public Shape Shape
        {
            get
            {
                return _shape;
            }
        }

        #endregion
    }
}
