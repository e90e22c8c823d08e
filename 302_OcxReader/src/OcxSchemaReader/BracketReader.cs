/*
 * Builds a Bracket model object from a schema Bracket_T. ReadData sets the item description,
 * builds the bracket inside InvokeAndHandleExceptions, copies the schema attributes and gives the
 * bracket a unique name prefixed "Bracket_". ReadBracket hands each child element to its own
 * sub-reader, passing a fallback such as null, 0 or the default plate material. MapBracketType
 * then derives BracketParameters.BracketType from the function type, so it must run after both of
 * those members are set.
 */
using OCX_Schema.ocx;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;
using OcxReader.OcxConceptModel.Attributes;
using OcxReader.OcxConceptModel.ConnectionConfigurations;
using OcxReader.OcxSchemaReader.EndConnectionReaders;

namespace OcxReader.OcxSchemaReader
{
	/// <summary>
	/// One instance holds one set of sub-readers, which the constructor creates through the reader
	/// factory and which are reused for every bracket read.
	/// </summary>
	public class BracketReader : DexEntityReaderBase<Bracket_T, Bracket>
	{
		private readonly Contour3DReader _contour3DReader;
		private readonly UnboundedGeometryReader _unboundedGeometryReader;
		private readonly StiffenedByReader _stiffenedByReader;
		private readonly PhysicalPropertiesReader _physicalPropertiesReader;
		private readonly PlateMaterialReader _plateMaterialReader;
		private readonly QuantityReader _quantityReader;
		private readonly BracketParametersReader _bracketParametersReader;
		private readonly ExternalGeometryRefReader _externalGeometryRefReader;
		private readonly LimitedByReader _limitedByReader;

		protected override Bracket ReadData(Bracket_T dexSchemaBracket) {
			SetItemDescription(dexSchemaBracket);
			var bracket = InvokeAndHandleExceptions(ReadBracket,dexSchemaBracket);
			ReadAttributes(dexSchemaBracket, bracket);
			// The unique name is set last, after the attributes have been copied onto the bracket.
			UniqueNameProvider.SetUniqueName(bracket,"Bracket_");
			return bracket;
		}

		/// <summary>
		/// Label for the model object kind, paired with the schema type label below.
		/// </summary>
		protected override string ErrorMessageObjectType() {
			return "Bracket";
		}

		protected override string ErrorMessageOcxSchemaObjectType() {
			// Type.ToString gives the full name of the schema type.
			return typeof(Bracket_T).ToString();
		}

		private Bracket ReadBracket(Bracket_T ocxBracket) {
			var bracket = new Bracket {
				UnboundedGeometry =
					ReadFirstItem(ocxBracket.UnboundedGeometry, _unboundedGeometryReader.ReadAction,null),
				StiffenedBy = ReadFirstItem(ocxBracket.StiffenedBy, _stiffenedByReader.ReadAction,null),
				OuterContour = ReadFirstItem(ocxBracket.OuterContour, _contour3DReader.ReadAction,null),
				PhysicaProperties =
					ReadFirstItem(ocxBracket.PhysicalProperties, _physicalPropertiesReader.ReadAction,null),
				PlateMaterial = ReadFirstItem(ocxBracket.PlateMaterial, _plateMaterialReader.ReadAction,PlateMaterialReader.DefaultPlateMaterial),
				OffsetInMm = ReadFirstItem(ocxBracket.Offset, _quantityReader.ReadLengthInMillimetersAction, 0d),
				BracketParameters = ReadFirstItem(ocxBracket.BracketParameters, _bracketParametersReader.ReadAction,null),
				FunctionType = ocxBracket.functionType.Exists()
					? new FunctionType(ocxBracket.functionType.EnumerationValue, ocxBracket.functionType.Value)
					: new FunctionType(),
				ExternalGeometryRef = ReadFirstItem(ocxBracket.ExternalGeometryRef, _externalGeometryRefReader.ReadAction,null),
				LimitedBy = ReadFirstItem(ocxBracket.LimitedBy, _limitedByReader.ReadAction,null)
			};
			// Must come after the initializer because it reads both FunctionType and
			// BracketParameters from the finished object.
			MapBracketType(bracket);
			return bracket;
		}

		/// <summary>
		/// Maps the function type onto the bracket type. For example eBRACKET__Tripping gives
		/// Tripping, and plain eBRACKET gives Conventional. Any other value logs a warning and also
		/// falls back to Conventional.
		/// </summary>
		private void MapBracketType(Bracket bracket) {
			var enumValue = bracket?.FunctionType?.EnumValue;
			var bracketParameters = bracket?.BracketParameters;
			// With no function type value or no bracket parameters, nothing is mapped and
			// BracketType keeps whatever value it already has.
			if (!enumValue.HasValue || bracketParameters == null)
				return;

			switch (enumValue) {
				case functionTypeType.EnumValues.eBRACKET__End_bracket:
					bracketParameters.BracketType = EnumOcxBracketType.EndBracket;
					break;
				case functionTypeType.EnumValues.eBRACKET__Tripping:
					bracketParameters.BracketType = EnumOcxBracketType.Tripping;
					break;
				case functionTypeType.EnumValues.eBRACKET:
					bracketParameters.BracketType = EnumOcxBracketType.Conventional;
					break;
				default:
					LogInvalidBracketTypeWarning(bracket, enumValue);
					// The same object as bracketParameters, reached through the bracket.
					bracket.BracketParameters.BracketType = EnumOcxBracketType.Conventional;
					break;
			}
		}

		private void LogInvalidBracketTypeWarning(Bracket bracket, functionTypeType.EnumValues? functionType) {
			var message =
				$"Invalid function type ({functionType}) " +
				$"of bracket {OcxReader.Tools.ItemInfoFormatter.EntityObjectInfo(bracket)}. " +
				$"Type 'Conventional' is assigned.";
			// The null second argument means no extra object is passed to the logger.
			OcxLogger.LogWarning(message, null);
		}

		public BracketReader(IOcxDocumentContainer dexDocumentContainer,
			IOcxReaderFactory factory) : base(dexDocumentContainer, factory) {
			_contour3DReader = ReaderFactory.Create<Contour3DReader>();
			_unboundedGeometryReader = ReaderFactory.Create<UnboundedGeometryReader>();
			_stiffenedByReader = ReaderFactory.Create<StiffenedByReader>();
			_physicalPropertiesReader = ReaderFactory.Create<PhysicalPropertiesReader>();
			_plateMaterialReader = ReaderFactory.Create<PlateMaterialReader>();
			_quantityReader = ReaderFactory.Create<QuantityReader>();
			_bracketParametersReader = ReaderFactory.Create<BracketParametersReader>();
			_externalGeometryRefReader = ReaderFactory.Create<ExternalGeometryRefReader>();
			_limitedByReader = ReaderFactory.Create<LimitedByReader>();
		}
	}
}
