/*
 * Base class for the OCX schema readers. It holds the document container and reader factory, and
 * provides helpers that read a whole collection or only its first item. InvokeAndHandleExceptions
 * logs a failed read as a warning, with the XML of the element, its parent and its grandparent,
 * and returns a fallback value instead of throwing. The logger and Filtering are static, so
 * SetLogger on any instance affects every reader, and it must run before any exception is logged.
 * The class also converts stiffener, bracket, cell and cell boundary references into OcxItemPtr
 * objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Altova.Xml;
using OCX_Schema.ocx;
using OcxConceptModel.Interfaces;
using OcxConceptModel.OcxConceptModel;
using OcxConceptModel.OcxConceptModel.Enums;
using OcxReader300.Interfaces;
using OcxReader300.OcxSchemaReader.AttributesReaders;
using OcxReader300.OcxSchemaReader.Tools;
using OcxReader300.Tools;
using ImportOptions = GALDALOR.Commons.Plugin.Model.ImportOptions;


namespace OcxReader300.OcxSchemaReader
{
    public abstract class OcxSchemaReaderBase:ILoggable
    {
        
        protected const double DefaultControlPointWeight = 1;
        private const string ExceptionMessagePrefix = "OCX Reader Exception while reading ";
        /// <summary>
        /// Starts empty and keeps its last value until a SetItemDescription overload changes it.
        /// </summary>
        protected string ItemDescription { get; set; } = string.Empty;

        protected static IFiltering Filtering;

        /// <summary>
        /// A derived class that returns true makes every read helper return an empty list, the
        /// fallback or default.
        /// </summary>
        protected virtual bool IsExcluded()
        {
            return false;
        }

        protected static IOcxLogger OcxLogger { get; private set; }

        /// <summary>
        /// Read once per instance at construction from the static import option.
        /// </summary>
        protected readonly bool ReadGeo = !ImportOptions.SkipGeometryData;

        protected OcxSchemaReaderBase(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory readerFactory)
        {
            DexDocumentContainer = dexDocumentContainer;
            ReaderFactory = readerFactory;
        }

        public void SetLogger(IOcxLogger logger)
        {
            OcxLogger = logger;
        }
        /// <summary>
        /// Leaves the previous description unchanged when the item or its node name is missing.
        /// </summary>
        protected void SetItemDescription(TypeBase item)
        {
            if (item == null || item.Node?.Name == null)
                return;

            ItemDescription = "Quantity name = " + item.Node.Name + ".";
        }
        protected void SetItemDescription(GeometryRepresentation_T geometryItem)
        {
            ItemDescription = DescriptionParser.Parse(geometryItem);
        }
        protected void SetItemDescription(EntityBase_T entityBaseT)
        {
            ItemDescription = DescriptionParser.Parse(entityBaseT);
        }

        protected IOcxDocumentContainer DexDocumentContainer { get; }

        protected IOcxReaderFactory ReaderFactory { get; }

        /// <summary>
        /// Returns an empty list for null, excluded or empty input. Items are not wrapped in
        /// exception handling here, so a failing read propagates to the caller.
        /// </summary>
        protected List<TOut> ReadCollection<TIn, TOut>(System.Collections.IEnumerable dexCollection, Func<TIn, TOut> singleItemReadAction)
        {
            if (dexCollection == null || IsExcluded())
                return new List<TOut>();

            // Uses a separate enumerator only to test for emptiness; DoReadCollection enumerates
            // again from the start.
            if (!dexCollection.GetEnumerator().MoveNext())
                return new List<TOut>();

            return DoReadCollection<TIn, TOut>(dexCollection, singleItemReadAction);
        }

        /// <summary>
        /// Reads only the first element. The cast to TIn happens outside the try block, so a wrong
        /// element type throws.
        /// </summary>
        protected TOut ReadFirstItem<TIn, TOut>(System.Collections.IEnumerable dexCollection, Func<TIn, TOut> readItemAction, TOut valueIfDoesNotExist = default)
        {
            if (dexCollection == null || IsExcluded())
                return valueIfDoesNotExist;

            var enumerator = dexCollection.GetEnumerator();

            if (!enumerator.MoveNext())
                return valueIfDoesNotExist;

            // No fallback is passed here, so a failed read returns default(TOut), not
            // valueIfDoesNotExist.
            return InvokeAndHandleExceptions(readItemAction, (TIn)enumerator.Current);
        }

        protected virtual string ErrorMessageObjectType()
        {
            return "(Item type is not defined in the derived class.)";
        }

        protected virtual string ErrorMessageOcxSchemaObjectType()
        {
            return "(OCX schema item type is not defined in the derived class.)";
        }

        protected TOut InvokeAndHandleExceptions<TIn, TOut>(Func<TIn, TOut> func, TIn argument, TOut returnValueOnException = default)
        {
            // Exclusion returns default(TOut) even when returnValueOnException was supplied.
            if (IsExcluded())
                return default;

            try
            {
                return func(argument);
            }
            catch (Exception e)
            {
                return OnException(argument, returnValueOnException, e);
            }
        }


        private TOut OnException<TIn, TOut>(TIn argument,TOut returnValueOnException, Exception e)
        {
            LogOnException(argument, e);
            return returnValueOnException;
        }

        private void LogOnException<TIn>(TIn argument, Exception e)
        {
            // XML context is logged only when the argument is a TypeBase. Otherwise all three
            // nodes print as "null".
            var node = (argument as TypeBase)?.Node;
            var parentNode = node?.ParentNode;
            var grandparentNode = parentNode?.ParentNode;

            OcxLogger.LogWarning(
                message: ExceptionMessagePrefix + 
                         $"Element: {GetNodeInfo(node)})\n" +
                         $"Parent element: {GetNodeInfo(parentNode)})\n" +
                         $"Grandparent element: {GetNodeInfo(grandparentNode)})\n" +
                         GetInnerExceptionDescription(e),
                exception: e);
        }
        /// <summary>
        /// Returns the name plus the opening tag. For a node named a with OuterXml &lt;a
        /// x="1"&gt;&lt;b/&gt;&lt;/a&gt;, the result is a(&lt;a x="1"&gt;. Backslashes are removed
        /// first. With no '&gt;', the index becomes 0 and the returned string is empty.
        /// </summary>
        private static string GetNodeInfo(XmlNode node)
        {
            if (node == null)
                return "null";
            var result = node.Name + "(";
            result += node.OuterXml.Replace(@"\", string.Empty);
            var indexOfGreaterThan = result.IndexOf('>') + 1;
            if (indexOfGreaterThan >= result.Length)
                return result;
            return result.Remove(indexOfGreaterThan);
        }
        private static string GetInnerExceptionDescription(Exception exception)
        {
            var message = exception?.InnerException?.Message;

            return message == null ? string.Empty : "Inner Exception: " + message + ". ";
        }

        /// <summary>
        /// A new AttributeReaderFactory is built on every call. Failures are logged with the
        /// input's XML context and not rethrown.
        /// </summary>
        protected void ReadAttributes(object input, object output)
        {
            if (input == null || output == null)
                return;
            try
            {
                var attributeReader = new AttributeReaderFactory(ReaderFactory);
                attributeReader.Create(input, output).Read();
            }
            catch (Exception e)
            {
                LogOnException(input, e);
            }
        }

        /// <summary>
        /// These expose the private converters as delegates that can be passed to ReadCollection or
        /// ReadFirstItem.
        /// </summary>
        protected Func<WebStiffenerRef_T, OcxItemPtr> ReadStiffenerRefAction => ReadStiffenerRef;
        protected static Func<BracketRef_T, OcxItemPtr> ReadBracketRefAction => ReadBracketRef;
        protected static Func<CellRef_T, OcxItemPtr> ReadCellRefAction => ReadCellRef;
        protected static Func<CellBoundary_T, OcxItemPtr> ReadCellBoundaryAction => ReadCellBoundary;

        protected UniqueNameProvider UniqueNameProvider { get; private set; }
        public void InjectUniqueNameProvider(UniqueNameProvider provider)
        {
            UniqueNameProvider = provider;
        }

        /// <summary>
        /// Plates without a functionType are kept. The Where is lazy, so Filtering is only
        /// consulted when the result is enumerated.
        /// </summary>
        protected IEnumerable<Plate_T> FilterPlatesByFunctionType(System.Collections.IEnumerable plates)
        {
            return plates.Cast<Plate_T>().Where(x => !x.functionType.Exists() || Filtering.IsIncluded(ParseFunctionType(x.functionType.EnumerationValue.ToString())));
        }

        protected IEnumerable<Stiffener_T> FilterStiffenersByFunctionType(System.Collections.IEnumerable stiffeners)
        {
            return stiffeners.Cast<Stiffener_T>().Where(x => !x.functionType.Exists() || Filtering.IsIncluded(ParseFunctionType(x.functionType.EnumerationValue.ToString())));
        }

        /// <summary>
        /// A name not defined in FunctionTypeEnum maps to the value -1, so Filtering decides how
        /// unknown types are handled.
        /// </summary>
        private static FunctionTypeEnum ParseFunctionType(string value)
        {
            return Enum.TryParse<FunctionTypeEnum>(value, out var functionType) ? functionType : (FunctionTypeEnum)(-1);
        }

        /// <summary>
        /// A missing localRef or GUIDRef becomes an empty string rather than null.
        /// </summary>
        private static OcxItemPtr ReadStiffenerRef(WebStiffenerRef_T ocxStiffenerType)
        {
            return new OcxItemPtr
            {
                LocalRef = ocxStiffenerType.localRef.Exists() ? ocxStiffenerType.localRef.Value : string.Empty,
                GuidRef = ocxStiffenerType.GUIDRef.Exists() ? ocxStiffenerType.GUIDRef.Value : string.Empty,
                RefType = RefType.Stiffener
            };
        }



        /// <summary>
        /// Null results are dropped. An element that is not a TIn makes Cast throw
        /// InvalidCastException.
        /// </summary>
        private static List<TOut> DoReadCollection<TIn, TOut>(System.Collections.IEnumerable dexCollection, Func<TIn, TOut> singleItemReadAction)
        {
            return dexCollection.Cast<TIn>().Select(singleItemReadAction).Where(x => x != null).ToList();
        }

        private static OcxItemPtr ReadBracketRef(BracketRef_T ocxBracketRef)
        {
            return new OcxItemPtr
            {
                LocalRef = ocxBracketRef.localRef.Exists() ? ocxBracketRef.localRef.Value : string.Empty,
                GuidRef = ocxBracketRef.GUIDRef.Exists() ? ocxBracketRef.GUIDRef.Value : string.Empty,
                RefType = RefType.Bracket
            };
        }
        private static OcxItemPtr ReadCellRef(CellRef_T ocxCellRef)
        {
            return new OcxItemPtr
            {
                LocalRef = ocxCellRef.localRef.Exists() ? ocxCellRef.localRef.Value : string.Empty,
                GuidRef = ocxCellRef.GUIDRef.Exists() ? ocxCellRef.GUIDRef.Value : string.Empty,
                RefType = RefType.Cell
            };
        }
        /// <summary>
        /// The refType text is parsed as a RefType name, so text equal to Cell yields RefType.Cell.
        /// A missing or unparsable refType falls back to CellBoundary.
        /// </summary>
        private static OcxItemPtr ReadCellBoundary(CellBoundary_T ocxCellBoundary)
        {
            return new OcxItemPtr
            {
                LocalRef = ocxCellBoundary.localRef.Exists() ? ocxCellBoundary.localRef.Value : string.Empty,
                GuidRef = ocxCellBoundary.GUIDRef.Exists() ? ocxCellBoundary.GUIDRef.Value : string.Empty,
                RefType = ocxCellBoundary.refType.Exists() ? Enum.TryParse<RefType>(ocxCellBoundary.refType.EnumerationValue.ToString(), out var refType) ? refType : RefType.CellBoundary : RefType.CellBoundary
            };
        }

    }
}
