using System;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;

namespace GALDALOR.NMCP.TorsionalVibration.Win.View
{
    /// <summary>
    /// The shape class.
    /// </summary>
    public abstract class Shape : IViewData
    {
        /// <summary>
        /// The _oid.
        /// </summary>
        private readonly Guid _oid;

        /// <summary>
        /// The _selected.
        /// </summary>
        protected bool _selected;

        /// <summary>
        /// The style manager.
        /// </summary>
        protected StyleManager _styleManager;

        /// <summary>
        /// The _state.
        /// </summary>
        protected SelectionStateEnum _state = SelectionStateEnum.MouseNotOver;

        /// <summary>
        ///     Initializes a new instance of the <see cref="Shape" /> class.
        /// </summary>
        /// <param name="data">
        /// The data.
        /// </param>
        /// <param name="modeller">
        /// The modeller.
        /// </param>
        protected Shape(Element data, TorsionalVibrationModeller modeller)
        {
            // The modeller must not be null, because its style manager is read here.
            Data = data;
            _styleManager = modeller.StyleManager;
            // Each shape gets a new identity on construction, independent of its data element.
            _oid = Guid.NewGuid();
        }

        /// <summary>
        /// Gets or sets a value indicating whether selected.
        /// </summary>
        public virtual bool Selected
        {
            get
            {
                return _selected;
            }

            set
            {
                _selected = value;
            }
        }

        /// <summary>
        /// Gets the oid.
        /// </summary>
        public Guid Oid
        {
            get
            {
                return _oid;
            }
        }

        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        public Element Data { get; set; }

        /// <summary>
        /// Gets or sets the selection state.
        /// </summary>
        public SelectionStateEnum SelectionState { get => _state; set => _state = value; }

        /// <summary>
        /// The to string.
        /// </summary>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        public override string ToString()
        {
            // Falls back to the type name when no data element is attached.
            if (Data != null)
            {
                return Data.ScriptableName;
            }

            return base.ToString();
        }

        /// <summary>
        /// Gets the data value, input or result.
        /// </summary>
        public virtual string ToolTipText
        {
            // Throws if Data is null, unlike ToString, which checks for it.
            get
            {
                return Data.Tooltip;
            }
        }

        /// <summary>
        /// Gets the tool tip title.
        /// </summary>
        public virtual string ToolTipTitle
        {
            get
            {
                // The title combines the shape class name, the element index and the data class
                // name, in the form "Node no. 3 (Disc)" when the shape class is Node, the index is
                // 3 and the data class is Disc.
                var shape = GetType().Name;
                var data = Data.GetType().Name;
                return string.Format("{0} no. {1} ({2})", shape, Data.Index, data);
            }
        }
    }
}
