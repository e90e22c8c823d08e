/*
 * Shared base for readers that convert OCX schema elements into concept-model objects.
 * ReadFirstItem reads a single optional child through InvokeAndHandleExceptions, so a failing read
 * is logged as a warning with the element, its parent and grandparent, and a fallback value is
 * returned. ReadCollection maps every element and drops null results. Both return empty or default
 * results when the input is null or empty, or when a derived reader reports itself as excluded.
 * Static helpers build OcxItemPtr references from stiffener, bracket, cell and cell-boundary refs
 * and filter plates and stiffeners by function type; the static Filtering and OcxLogger are shared
 * by every reader and are used without null checks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Altova.Xml;
using OCX_Schema.ocx;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;
using OcxReader.OcxSchemaReader.AttributesReaders;
using OcxReader.OcxSchemaReader.Tools;
using OcxReader.Tools;

namespace OcxReader.OcxSchemaReader
{
    public abstract class OcxSchemaReaderBase
    {
        private const string ExceptionMessagePrefix = "OCX Reader Exception while reading ";
        protected string ItemDescription { get; set; } = string.Empty;
        protected static IFiltering Filtering;
        protected const double DefaultControlPointWeight = 1;

        /// <summary>
        /// Read once when the reader is constructed, so a reader keeps the import option's value
        /// from its creation.
        /// </summary>
        protected readonly bool ReadGeo = !GALDALOR.Commons.Plugin.Model.ImportOptions.SkipGeometryData;

        protected OcxSchemaReaderBase(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory readerFactory)
        {
            DexDocumentContainer = dexDocumentContainer;
            ReaderFactory = readerFactory;
        }

        /// <summary>
        /// Overriding this to return true makes ReadCollection, ReadFirstItem and
        /// InvokeAndHandleExceptions skip their work and return empty or default results.
        /// </summary>
        protected virtual bool IsExcluded()
        {
            return false;
        }
        protected void SetItemDescription(TypeBase item)
        {
            // Without a node name the previous description is kept unchanged.
            if (item?.Node?.Name == null) return;
            ItemDescription = $"Quantity name = {item.Node.Name}.";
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
        protected static IOcxLogger OcxLogger { get; set; }
        protected List<TOut> ReadCollection<TIn, TOut>(IEnumerable dexCollection, Func<TIn, TOut> singleItemReadAction)
        {
            if ((dexCollection == null) || IsExcluded())
            {
                return new List<TOut>();
            }

            // Probing one element avoids building the LINQ pipeline for an empty collection; the
            // result is still a new, empty list.
            if (!dexCollection.GetEnumerator().MoveNext())
            {
                return new List<TOut>();
            }

            return DoReadCollection(dexCollection, singleItemReadAction);
        }
        protected TOut ReadFirstItem<TIn, TOut>(IEnumerable dexCollection, Func<TIn, TOut> readItemAction, TOut valueIfDoesNotExist = default)
        {
            if ((dexCollection == null) || IsExcluded())
            {
                return valueIfDoesNotExist;
            }

            var enumer = dexCollection.GetEnumerator();
            if (!enumer.MoveNext())
            {
                return valueIfDoesNotExist;
            }

            // The cast runs before the try in InvokeAndHandleExceptions, so a first element of the
            // wrong type throws to the caller. Elements after the first are ignored.
            return InvokeAndHandleExceptions(readItemAction, (TIn)enumer.Current);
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
            // An excluded reader returns default here, not returnValueOnException.
            if (IsExcluded()) return default;

            try
            {
                return func(argument);
            }
            catch (Exception e)
            {
                // Any exception is turned into a logged warning plus the fallback value, so one
                // bad element does not stop the surrounding read.
                return OnException(argument, returnValueOnException, e);
            }
        }
        private TOut OnException<TIn, TOut>(TIn argument, TOut returnValueOnException, Exception e)
        {
            LogOnException(argument, e);
            return returnValueOnException;
        }
        private void LogOnException<TIn>(TIn argument, Exception e)
        {
            // Context is only available for TypeBase arguments; for anything else all three levels
            // print as "null".
            var node = (argument as TypeBase)?.Node;
            var parentNode = node?.ParentNode;
            var grandParentNode = parentNode?.ParentNode;
            OcxLogger.LogWarning(ExceptionMessagePrefix + $"Element: {GetNodeInfo(node)})\n" +
                                 $"Parent element: {GetNodeInfo(parentNode)})\n" +
                                 $"Grandparent element: {GetNodeInfo(grandParentNode)})\n" +
                                 GetInnerExceptionDescription(e), e);
        }
        /// <summary>
        /// Returns the node name and its opening tag only. For example, OuterXml `&lt;Plate
        /// id="p1"&gt;&lt;Child/&gt;&lt;/Plate&gt;` gives `Plate(&lt;Plate id="p1"&gt;`, because
        /// everything after the first '&gt;' is removed.
        /// </summary>
        private static string GetNodeInfo(System.Xml.XmlNode node)
        {
            if (node == null) return "null";

            var result = node.Name + "(";
            result += node.OuterXml.Replace("\\", string.Empty);
            // remove all information after >
            var anglePosition = result.IndexOf('>') + 1;
            if (anglePosition >= result.Length) return result;
            return result.Remove(anglePosition);
        }
        private static string GetInnerExceptionDescription(Exception exception)
        {
            // Only the inner exception's message goes into the text; the outer exception is passed
            // to the logger separately.
            var innerException = exception?.InnerException?.Message;
            if (innerException == null) return string.Empty;
            return "Inner Exception: " + innerException + ". ";

        }
        protected void ReadAttributes(object input, object output)
        {
            if ((input == null) || (output == null))
            {
                return;
            }

            try
            {
                // A new factory is built on every call; Create chooses the attribute reader from
                // the input and output objects.
                var attributeReaders = new AttributeReaderFactory(ReaderFactory);
                var attributeReader = attributeReaders.Create(input, output);
                attributeReader.Read();
            }
            catch (Exception e)
            {
                LogOnException(input, e);
            }
        }

        protected Func<StiffenerRef_T, OcxItemPtr> ReadStiffenerRefAction => ReadStiffenerRef;
        protected static Func<BracketRef_T, OcxItemPtr> ReadBracketRefAction => ReadBracketRef;
        protected static Func<CellRef_T, OcxItemPtr> ReadCellRefAction => ReadCellRef;
        protected static Func<CellBoundary_T, OcxItemPtr> ReadCellBoundaryAction => ReadCellBoundary;
        protected UniqueNameProvider UniqueNameProvider { get; private set; }
        public void InjectUniqueNameProvider(UniqueNameProvider provider)
        {
            UniqueNameProvider = provider;
        }

        /// <summary>
        /// Plates without a functionType are always kept; the others are kept only when Filtering
        /// includes their function type. Elements that are not Plate_T make the cast throw when the
        /// sequence is enumerated.
        /// </summary>
        protected IEnumerable<Plate_T> FilterPlatesByFunctionType(IEnumerable plates)
        {
            return plates.Cast<Plate_T>().Where(x => !x.functionType.Exists() || Filtering.IsIncluded(x.functionType.EnumerationValue));
        }
        protected IEnumerable<Stiffener_T> FilterStiffenersByFunctionType(IEnumerable stiffeners)
        {
            return stiffeners.Cast<Stiffener_T>().Where(x => !x.functionType.Exists() || Filtering.IsIncluded(x.functionType.EnumerationValue));
        }

        /// <summary>
        /// A missing localRef or GUIDRef becomes an empty string, and the reference type is always
        /// Stiffener whatever the element says.
        /// </summary>
        private static OcxItemPtr ReadStiffenerRef(StiffenerRef_T ocxStiffenerType)
        {
            return new OcxItemPtr()
            {
                LocalRef = ocxStiffenerType.localRef.Exists() ? ocxStiffenerType.localRef.Value : string.Empty,
                GuidRef = ocxStiffenerType.GUIDRef.Exists() ? ocxStiffenerType.GUIDRef.Value : string.Empty,
                RefType = refTypeType.EnumValues.eocx_Stiffener
            };
        }
        private static List<TOut> DoReadCollection<TIn, TOut>(IEnumerable dexCollection, Func<TIn, TOut> singleItemReadAction)
        {
            // Unlike ReadFirstItem, exceptions from the read action are not caught here. ToList
            // forces the whole collection to be read immediately.
            return dexCollection.Cast<TIn>().Select(singleItemReadAction).Where(x => x != null).ToList();
        }
        private static OcxItemPtr ReadBracketRef(BracketRef_T ocxBracketRef)
        {
            return new OcxItemPtr()
            {
                LocalRef = ocxBracketRef.localRef.Exists() ? ocxBracketRef.localRef.Value : string.Empty,
                GuidRef = ocxBracketRef.GUIDRef.Exists() ? ocxBracketRef.GUIDRef.Value : string.Empty,
                RefType = refTypeType.EnumValues.eocx_Bracket
            };
        }
        private static OcxItemPtr ReadCellRef(CellRef_T ocxCellRef)
        {
            return new OcxItemPtr()
            {
                LocalRef = ocxCellRef.localRef.Exists() ? ocxCellRef.localRef.Value : string.Empty,
                GuidRef = ocxCellRef.GUIDRef.Exists() ? ocxCellRef.GUIDRef.Value : string.Empty,
                RefType = refTypeType.EnumValues.eocx_Cell
            };
        }
        /// <summary>
        /// Unlike the other ref readers, the reference type comes from the element itself, falling
        /// back to Invalid when refType is absent.
        /// </summary>
        private static OcxItemPtr ReadCellBoundary(CellBoundary_T ocxCellBoundary)
        {
            return new OcxItemPtr()
            {
                LocalRef = ocxCellBoundary.localRef.Exists() ? ocxCellBoundary.localRef.Value : string.Empty,
                GuidRef = ocxCellBoundary.GUIDRef.Exists() ? ocxCellBoundary.GUIDRef.Value : string.Empty,
                RefType = ocxCellBoundary.refType.Exists() ? ocxCellBoundary.refType.EnumerationValue : refTypeType.EnumValues.Invalid
            };
        }
    }
}
