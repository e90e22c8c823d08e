/*
 * Builds a ConnectionConfiguration model object from a schema ConnectionConfiguration_T element.
 * Read flattens the bracket and web-stiffener reference lists and hands each child element to a
 * reader. Those readers come from the factory in the constructor or are inherited from
 * ConnectionConfigurationReaderBase. Read then passes the filled object to ReadAttributes.
 * ReadAction exposes Read as a delegate, so other readers such as PenetrationReader can wrap it or
 * pass it on.
 */
using System;
using System.Linq;

using OBBEBEX.One.Geometry;

using OCX_Schema.ocx;

using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;
using OcxReader.OcxConceptModel.ConnectionConfigurations;
using OcxReader.OcxSchemaReader.Tools;

namespace OcxReader.OcxSchemaReader.EndConnectionReaders
{
  public class ConnectionConfigurationReader : ConnectionConfigurationReaderBase
  {
    private Point3DReader Point3DReader { get; }

    private WebStiffenerWithSingleBracketReader WebStiffenerWithSingleBracketReader { get; }

    private WebStiffenerWithDoubleBracketReader WebStiffenerWithDoubleBracketReader { get; }

    public Func<ConnectionConfiguration_T, ConnectionConfiguration> ReadAction => Read;

    public ConnectionConfiguration Read(ConnectionConfiguration_T ocxConnectionConfiguration)
    {
      // Each SingleBracket element may hold several ConnectedBracketRef children, and SelectMany
      // merges them into one array. Refs from all single brackets are pooled before any of them is
      // read.
      var connectedSingleBrackets = ocxConnectionConfiguration.SingleBracket.Cast<SingleBracket_T>()
        .SelectMany(x => x.ConnectedBracketRef.Cast<ConnectedBracketRef_T>()).ToArray();
      var connectedDoubleBrackets = ocxConnectionConfiguration.DoubleBracket.Cast<DoubleBracketType>()
        .SelectMany(x => x.ConnectedBracketRef.Cast<ConnectedBracketRef_T>()).ToArray();
      var webStiffeners = ocxConnectionConfiguration.WebStiffener.Cast<WebStiffener_T>()
        .SelectMany(x => x.WebStiffenerRef.Cast<WebStiffenerRef_T>()).ToArray();

      var connectionConfigurations = new ConnectionConfiguration
      {
        Point3D = ReadFirstItem(ocxConnectionConfiguration.Point3D, Point3DReader.ReadInMetersAction, default(Point3D)),
        SingleBracket = connectedSingleBrackets.Any()
          ? ReadFirstItem(connectedSingleBrackets, ConnectedBracketRefReader.ReadAction, null)
          : null,
        DoubleBracket = connectedDoubleBrackets.Any()
          ? ReadCollection(connectedDoubleBrackets, ConnectedBracketRefReader.ReadAction)
          : null,
        WebStiffener = webStiffeners.Any()
          ? ReadFirstItem(webStiffeners, WebStiffenerRefReader.ReadAction, null)
          : null,
        WebStiffenerWithSingleBracket =
          ReadFirstItem(ocxConnectionConfiguration.WebStiffenerWithSingleBracket,
            WebStiffenerWithSingleBracketReader.ReadAction, null),
        WebStiffenerWithDoubleBracket =
          ReadFirstItem(ocxConnectionConfiguration.WebStiffenerWithDoubleBracket,
            WebStiffenerWithDoubleBracketReader.ReadAction, null),
        PlateRef = ReadFirstItem(ocxConnectionConfiguration.PlateRef, ReadPlateRefAction, null),
        StiffenerRef = ReadFirstItem(ocxConnectionConfiguration.StiffenerRef, ReadStiffenerRefAction, null)
      };

      // Runs after the object initializer, so ReadAttributes is given an object whose child
      // members are already populated.
      ReadAttributes(ocxConnectionConfiguration, connectionConfigurations);

      return connectionConfigurations;
    }

    private static Func<PlateRef_T, OcxItemPtr> ReadPlateRefAction => ReadPlateRef;

    /// <summary>
    /// A missing localRef or GUIDRef becomes an empty string, and a missing refType becomes
    /// eNotDefined. The method is static because it uses no reader state.
    /// </summary>
    private static OcxItemPtr ReadPlateRef(PlateRef_T ocxPlateRef)
    {
      return new OcxItemPtr
      {
        LocalRef = ocxPlateRef.localRef.Exists() ? ocxPlateRef.localRef.Value : string.Empty,
        GuidRef = ocxPlateRef.GUIDRef.Exists() ? ocxPlateRef.GUIDRef.Value : string.Empty,
        RefType = ocxPlateRef.refType.Exists()
          ? ocxPlateRef.refType.EnumerationValue
          : refTypeType.EnumValues.eNotDefined
      };
    }

    public ConnectionConfigurationReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) :
      base(dexDocumentContainer, factory)
    {
      // ReaderFactory and the two inherited readers are already set at this point, because the
      // base constructor runs before this body.
      Point3DReader = ReaderFactory.Create<Point3DReader>();
      WebStiffenerWithSingleBracketReader = ReaderFactory.Create<WebStiffenerWithSingleBracketReader>();
      WebStiffenerWithDoubleBracketReader = ReaderFactory.Create<WebStiffenerWithDoubleBracketReader>();
    }
  }
}
