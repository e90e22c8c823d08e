/*
 * Builds a CoordinateSystem from its schema element. It reads the local Cartesian transformation,
 * the global flag, the frame tables and the vessel grid through their own sub-readers.
 */
using OCX_Schema.ocx;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;

namespace OcxReader.OcxSchemaReader
{
	public class CoordinateSystemReader : DexEntityReaderBase<CoordinateSystem_T, CoordinateSystem>
	{
		private readonly TransformationReader _transformationReader;
		private readonly FrameTablesReader _frameTablesReader;
		private readonly VesselGridReader _vesselGridReader;

		protected override CoordinateSystem ReadData(CoordinateSystem_T dexSchemaCoordinateSystem) {
			var coordinateSystem = new CoordinateSystem {
				Transformation = ReadFirstItem(dexSchemaCoordinateSystem.LocalCartesian, _transformationReader.ReadAction,
					TransformationReader.GetUnitaryTransformation()),
				IsGlobal = dexSchemaCoordinateSystem.isGlobal != null && dexSchemaCoordinateSystem.isGlobal.Exists() &&
				           dexSchemaCoordinateSystem.isGlobal.Value,
				FrameTables = ReadFirstItem(dexSchemaCoordinateSystem.FrameTables, _frameTablesReader.ReadAction,
					null),
				VesselGrid = ReadFirstItem(dexSchemaCoordinateSystem.VesselGrid, _vesselGridReader.ReadAction, null)
			};
			
			ReadAttributes(dexSchemaCoordinateSystem, coordinateSystem);
			return coordinateSystem;
		}

		public CoordinateSystemReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(
			dexDocumentContainer, factory) {
			_transformationReader = ReaderFactory.Create<TransformationReader>();
			_frameTablesReader = ReaderFactory.Create<FrameTablesReader>();
			_vesselGridReader = ReaderFactory.Create<VesselGridReader>();
		}
	}
}
