/*
 * Creates reader objects of any requested class type by reflection and keeps one instance per
 * type. Each reader is built through a constructor taking the document container and this factory,
 * in that order, so a reader can request other readers.
 */
namespace OcxReader ;

using System ;
using System . Collections . Generic ;

public class OcxSchemaReaderFactory : Interfaces . IOcxReaderFactory
{
	public OcxSchemaReaderFactory ( Interfaces . IOcxDocumentContainer dexDocumentContainer )
	{
		DexDocumentContainer = dexDocumentContainer ;
		ReaderCash = new Dictionary<Type , object> ( ) ;
	}

	private Interfaces . IOcxDocumentContainer DexDocumentContainer { get ; }

	private Dictionary<Type , object> ReaderCash { get ; }

	public T Create<T>() where T : class
	{
		var type = typeof ( T ) ;

		// Repeat requests get the cached instance, so each type has one shared reader per factory.
		if ( ReaderCash . ContainsKey ( type ) )
		{
			return ( T ) ReaderCash [ type ] ;
		}

		var constructorArgumentsList = new List<object> ( ) { DexDocumentContainer , this } ;
		var readerInstance = ( T ) BuildInstance ( type , constructorArgumentsList . ToArray ( ) ) ;

		if ( ! ReaderCash . ContainsKey ( type ) )
		{
			ReaderCash . Add ( type , readerInstance ) ;
		}

		return readerInstance ;
	}

	public bool HasOcxModel( )
	{
		var ocxXml = DexDocumentContainer . DexXmlDocument . ocxXML ;
		// True only when the document has an ocxXML element and its first entry contains a Vessel.
		return ocxXml . Exists && ocxXml . First . Vessel . Exists ;
	}

	private static object BuildInstance( Type type , object[] arguments )
	{
		return Activator . CreateInstance ( type , arguments ) ;
	}
}
