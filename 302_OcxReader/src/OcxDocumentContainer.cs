/*
 * Loads an OCX XML file once, in the constructor, and exposes its main parts as lazily computed
 * properties: vessel, header, schema version, coordinate system, catalogues, frame tables, design
 * view and units. Each property calls a helper on first read and keeps the result in a backing
 * field. A result that comes out null is not kept, so its helper runs again on the next read.
 * Every lookup starts from the first ocxXML element of the loaded document, and the vessel-based
 * lookups start from its first Vessel element.
 */
namespace OcxReader ;

using OCX_Schema.ocx ;
using OCX_Schema.unitsml;

using System . Collections . Generic ;
using System . Linq ;

public class OcxDocumentContainer : Interfaces . IOcxDocumentContainer
{
	public OcxDocumentContainer( string dexFilePath )
	{
		DexFilePath = dexFilePath ;
		// DexFilePath must be assigned before this call, because LoadDexDocument reads it.
		LoadDexDocument ( ) ;
	}

	private void LoadDexDocument( )
	{
		DexXmlDocument = OCX_Schema2.LoadFromFile ( DexFilePath ) ;
	}

	private string DexFilePath { get ; }

	public OCX_Schema2 DexXmlDocument { get ; set ; }

	public Vessel_T Vessel => _vessel ?? ( _vessel = GetVessel ( ) ) ;

	private Vessel_T _vessel ;

	public Header_T Header => _header ??= GetDexXml ( ) ? . Header ? . First ;

	private Header_T _header ;

	/// <summary>
	/// A missing schemaVersion attribute gives an empty string, which is cached like any other
	/// value.
	/// </summary>
	public string OcxSchemaVersion => _ocxSchemaVersion ??= GetDexXml ( ) . schemaVersion ? . Value ?? string . Empty ;

	private string _ocxSchemaVersion ;

	private CoordinateSystem_T GlobalCoordinateSystem => _globalCoordinateSystem ?? ( _globalCoordinateSystem = GetGlobalCoordinateSystem ( ) ) ;

	public bool TryToGetGlobalCoordinateSystem( out CoordinateSystem_T coordinateSystem )
	{
		coordinateSystem = GlobalCoordinateSystem ;
		return coordinateSystem != null ;
	}

	private CoordinateSystem_T GetGlobalCoordinateSystem( )
	{
		// Returns the vessel's first coordinate system, or null when the vessel has none.
		var globalCoordinateSystem = Vessel . CoordinateSystem . Cast<CoordinateSystem_T> ( ) . FirstOrDefault ( ) ;

		if ( globalCoordinateSystem != null )
		{
			return globalCoordinateSystem ;
		}

		if ( Vessel . CoordinateSystem . Exists )
		{
			return Vessel . CoordinateSystem . Cast<CoordinateSystem_T> ( ) . ToArray ( ) . First ( ) ;
		}

		return null ;
	}

	private CoordinateSystem_T _globalCoordinateSystem ;

	public ClassCatalogue_T ClassCatalogue => _classCatalogue ?? ( _classCatalogue = GetClassCatalogue ( ) ) ;

	private ClassCatalogue_T _classCatalogue ;

	public XSectionCatalogue_T XSectionCatalogue => _xSectionCatalogue ??= SetXSectionCatalogue ( ) ;

	private XSectionCatalogue_T _xSectionCatalogue ;

	public List<FrameTables_T> FrameTables => _frameTables ??= SetFrameTables ( ) ;

	private List<FrameTables_T> _frameTables ;

	public DesignView_T DesignView => _designView ?? ( _designView = GetDesignView ( ) ) ;

	private DesignView_T _designView ;

	public List<UnitType> Units => _units ??= SetUnits ( ) ;

	private List<UnitType> _units ;

	public List<UnitsMLType> UnitMl => _unitMl ?? ( _unitMl = GetUnitMl ( ) ) ;

	private List<UnitsMLType> GetUnitMl( )
	{
		return GetDexXml ( ) . UnitsML2 . Cast<UnitsMLType> ( ) . ToList ( ) ;
	}

	public List<Material_T> MaterialCatalogue => _materialCatalogue ??= SetMaterialCatalogue ( ) ;

	private List<Material_T> _materialCatalogue ;

	private List<UnitsMLType> _unitMl ;

	/// <summary>
	/// Also assigns the backing field itself, and returns null when the class catalogue or its
	/// cross-section catalogue is absent.
	/// </summary>
	private XSectionCatalogue_T SetXSectionCatalogue()
	{
		if ( ClassCatalogueExists ( ) && GetClassCatalogue ( ) . XSectionCatalogue . Exists )
		{
			_xSectionCatalogue = GetClassCatalogue ( ) . XSectionCatalogue . First ;
		}
		return _xSectionCatalogue ;
	}

	/// <summary>
	/// Needs the class catalogue, its first material catalogue and at least one Material element;
	/// otherwise it returns null and the check repeats on the next read.
	/// </summary>
	private List<Material_T> SetMaterialCatalogue( )
	{
		if ( ClassCatalogueExists ( ) && GetClassCatalogue ( ) . MaterialCatalogue . Exists && GetClassCatalogue ( ) . MaterialCatalogue . First . Material . Exists )
		{
			_materialCatalogue = GetClassCatalogue ( ) . MaterialCatalogue . First . Material . Cast<Material_T> ( ) . ToList ( ) ;
		}

		return _materialCatalogue ;
	}

	/// <summary>
	/// Collects the frame tables of every vessel coordinate system into one flat list, and returns
	/// null when the vessel has no coordinate system.
	/// </summary>
	private List<FrameTables_T> SetFrameTables()
	{
		if ( Vessel . CoordinateSystem . Exists )
		{
			_frameTables = Vessel . CoordinateSystem
				. Cast<CoordinateSystem_T> ( )
				. ToList ( )
				. SelectMany ( x => x . FrameTables . Cast<FrameTables_T> ( ) )
				. ToList ( ) ;
		}
		return _frameTables ;
	}

	/// <summary>
	/// Takes the units of the first unit set in the first UnitsML element.
	/// </summary>
	private List<UnitType> SetUnits( )
	{
		_units = GetDexXml ( ) . UnitsML2 . First . UnitSet . First . Unit . Cast<UnitType> ( ) . ToList ( ) ;
		return _units ;
	}

	private Vessel_T GetVessel()
	{
		return GetDexXml ( ) . Vessel . First ;
	}

	private ocxXML_T GetDexXml()
	{
		return DexXmlDocument . ocxXML . First ;
	}

	/// <summary>
	/// Returns null when the document has no class catalogue, and ClassCatalogue then does not
	/// cache that result.
	/// </summary>
	private ClassCatalogue_T GetClassCatalogue()
	{
		var dexDocumentXml = GetDexXml ( ) ;

		if ( ! ClassCatalogueExists ( ) )
		{
			return null ;
		}

		return dexDocumentXml . ClassCatalogue . First ;
	}

	private bool ClassCatalogueExists( )
	{
		return GetDexXml ( ) . ClassCatalogue . Exists ;
	}

	/// <summary>
	/// Reads the vessel afresh rather than through the cached Vessel property, and returns null
	/// when it has no design view.
	/// </summary>
	private DesignView_T GetDesignView()
	{
		var vessel = GetVessel ( ) ;

		if ( ! vessel . DesignView . Exists )
		{
			return null ;
		}

		return vessel . DesignView . First ;
	}
}
