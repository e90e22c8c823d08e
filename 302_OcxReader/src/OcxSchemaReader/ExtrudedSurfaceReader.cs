/*
 * Converts an OCX extruded surface into the concept-model ExtrudedSurface, reading the optional
 * base and sweep curves, the face boundary contour, and a sweep made of a direction and a length.
 * Each optional part stays null when its OCX element is missing. Attributes are copied once the
 * object is built.
 */
using OCX_Schema.ocx;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;
using OcxReader.OcxSchemaReader.Tools;
using OBBEBEX.One.Geometry;

namespace OcxReader.OcxSchemaReader
{
    /// <summary>
    /// Reader for <see cref="ExtrudedSurface"/>.
    /// </summary>
    public class ExtrudedSurfaceReader : DexEntityReaderBase<ExtrudedSurface_T, OcxConceptModel.ExtrudedSurface>
    {
        #region Private readers
        private readonly Vector3DReader _vector3DReader;
        private readonly OcxCurveReader _ocxCurveReader;
        private readonly QuantityReader _quantityReader;
        private Contour3DReader _contour3DReader { get; }
        #endregion Private readers

        protected override OcxConceptModel.ExtrudedSurface ReadData(ExtrudedSurface_T ocxExtrudedSurface)
        {
            OcxCurve baseCurve = null;
            // Only the first BaseCurve or SweepCurve element is used, and it is reduced to a
            // single curve.
            if (ocxExtrudedSurface.BaseCurve.Exists)
            {
                baseCurve = _ocxCurveReader.ReadToSingleCurve(ocxExtrudedSurface.BaseCurve.First);
            }

            OcxCurve sweepCurve = null;
            if (ocxExtrudedSurface.SweepCurve.Exists)
            {
                sweepCurve = _ocxCurveReader.ReadToSingleCurve(ocxExtrudedSurface.SweepCurve.First);
            }

            Sweep sweep = null;
            // A Sweep is built only when the Sweep element and both its Vector3D and Length
            // children exist. If either child is missing, the whole sweep is null rather than
            // partly filled. The direction is normalized and the length converted to meters.
            if (ocxExtrudedSurface.Sweep.Exists && ocxExtrudedSurface.Sweep.First.Vector3D.Exists && ocxExtrudedSurface.Sweep.First.Length.Exists)
            {
                sweep = new Sweep()
                {
                    Vector3D = ReadFirstItem(ocxExtrudedSurface.Sweep.First.Vector3D, _vector3DReader.ReadNormalizedAction),
                    LengthInM = ReadFirstItem(ocxExtrudedSurface.Sweep.First.Length, _quantityReader.ReadLengthInMetersAction)
                };
            }

            var extrudedSurfaceItem = new OcxConceptModel.ExtrudedSurface
            {
                BaseCurve = baseCurve,
                FaceBoundaryCurve = ReadFirstItem(ocxExtrudedSurface.FaceBoundaryCurve, _contour3DReader.ReadAction),
                Sweep = sweep,
                SweepCurve = sweepCurve,
            };

            ReadAttributes(ocxExtrudedSurface, extrudedSurfaceItem);

            return extrudedSurfaceItem;
        }

        /// <summary>
        /// All four sub-readers come from the factory once here and are reused on every ReadData
        /// call.
        /// </summary>
        public ExtrudedSurfaceReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
            _vector3DReader = ReaderFactory.Create<Vector3DReader>();
            _contour3DReader = ReaderFactory.Create<Contour3DReader>();
            _quantityReader = ReaderFactory.Create<QuantityReader>();
            _ocxCurveReader = ReaderFactory.Create<OcxCurveReader>();
        }
    }
}
