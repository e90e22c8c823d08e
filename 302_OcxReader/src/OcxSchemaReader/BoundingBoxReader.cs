/*
 * Builds a concept-model bounding box from an OCX bounding box by reading its first Max and first
 * Min points through a point reader that converts coordinates to meters.
 */
using OCX_Schema.ocx;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;

namespace OcxReader.OcxSchemaReader
{
    /// <summary>
    /// Reader for <see cref="BoundingBox"/>.
    /// </summary>
    public class BoundingBoxReader : DexEntityReaderBase<BoundingBox_T, OcxConceptModel.BoundingBox>
    {
        #region Private readers

        private readonly Point3DReader _point3DReader;

        #endregion Private readers

        protected override OcxConceptModel.BoundingBox ReadData(BoundingBox_T ocxBoundingBox)
        {
            return new OcxConceptModel.BoundingBox
            {
                Max = ReadFirstItem(ocxBoundingBox.Max, _point3DReader.ReadInMetersAction),
                Min = ReadFirstItem(ocxBoundingBox.Min, _point3DReader.ReadInMetersAction)
            };
        }

        public BoundingBoxReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
            // The point reader is created once per reader through the factory and is reused for
            // both corners on every ReadData call.
            _point3DReader = ReaderFactory.Create<Point3DReader>();
        }
    }
}
