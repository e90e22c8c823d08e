using OBBEBEX.One.Geometry;
using GALDALOR.Belvara.Commons.ElementModel;
using GALDALOR.Belvara.Commons.Geometry.Evaluation;
using GALDALOR.Belvara.Commons.Quantities;
using GALDALOR.Belvara.Commons.ResultModel;
using QuantityTypes;

namespace GALDALOR.Belvara.Commons.Hydro.ExecutionModel
{
    /// <summary>
    /// Wraps a model of type SuperElementModel
    /// </summary>
    public class StructureModel
    {
        #region Constructors
        /// <summary>
        /// Creates new structure model
        /// </summary>
        public StructureModel()
        {
        }

        /// <summary>
        /// Creates new structure model
        /// </summary>
        public StructureModel(SuperElementModel model)
        {
            // The default length unit is metre, and no translation is set until Translation is
            // assigned.
            this.model = model;
            _translation = null;
            lengthUnit = Length.Meter;
            StructureModelInfo = null;
        }
        #endregion
        #region Private fields
        private SuperElementModel model;
        private string _structureModelInfo;
        /// <summary>
        /// This is the output unit for GetTranslation; the stored translation itself is always read
        /// as metres.
        /// </summary>
        private Length lengthUnit;
        private Direction3D? _translation;

        #endregion

        /// <summary>
        /// Text with info on model
        /// </summary>
        public string StructureModelInfo
        {
            get { return this._structureModelInfo; }
            set { this._structureModelInfo = value; }
        }

        public Length LengthUnit
        {
            get { return this.lengthUnit; }
            set { this.lengthUnit = value; }
        }

        /// <summary>
        /// A null translation means no offset, and GetTranslation then returns a zero vector.
        /// </summary>
        public Direction3D? Translation
        {
            get { return this._translation; }
            set { this._translation = value; }
        }

        #region Public Methods ======================================================
        /// <summary>
        /// Returns bounding box of the model (min x, min y, min z, max x, max y, max z), or null if no model is present
        /// </summary>
        public Rectangle3D GetBounds()
        {
            // This stays null only when there is no model; a model without nodes gives an empty
            // rectangle.
            Rectangle3D r = null;

            var structureModel = GetModel();
            if (structureModel != null)
            {
                r = new Rectangle3D();
                // Every node of every super element is added, so the box covers the whole model in
                // its node coordinates.
                foreach (SuperElement se in structureModel.SuperElements)
                {
                    foreach (Node node in se.Nodes)
                        r.Add(new Position3D(node.X, node.Y, node.Z));
                }
            }
            return r;
        }

        /// <summary>
        /// Returns the internal model
        /// </summary>
        public SuperElementModel GetModel()
        {
            return this.model;
        }

        /// <summary>
        /// Returns translation of model as a vector with values in selected length unit
        /// </summary>
        public Vector3D GetTranslation()
        {
            // Both the model and the translation must be present, otherwise a zero vector is
            // returned.
            if (model != null && _translation != null)
            {
                // The components are taken as metres here. For example, a translation of (1.5, 0,
                // -2) with the unit set to millimetre becomes (1500, 0, -2000).
                Position3D simPos = new Position3D(_translation.Value.X, _translation.Value.Y, _translation.Value.Z);
                // This converts each component from metres to the selected unit.
                simPos = simPos.Scale(new Position3D(Length.Meter, Length.Meter, Length.Meter), new Position3D(lengthUnit, lengthUnit, lengthUnit));
                return new Vector3D(simPos[0].Scalar, simPos[1].Scalar, simPos[2].Scalar, lengthUnit);
            }
            // The zero vector is expressed in the selected unit so that callers always get a
            // consistent unit.
            return Vector3D.XProjection(0, lengthUnit);
        }
        #endregion
    }
}
