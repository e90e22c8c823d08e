/*
 * Converts between a recording row's geometry columns and Geometry objects. Load reads the
 * one-letter code in mGeometry to choose a Volume, Area, Line, Point3D or OtherRecordingConcepts.
 * It then turns the six reference columns, rX1 to rZ2, into objects through the registry's
 * finders. Save works the other way, writing each referenced object's Oid and the matching code.
 * Both methods rely on the same column layout for each shape, so moving a reference to another
 * column must be done in both.
 */
using GALDALOR.BRIX.BRUM.DA;

namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// Summary desciption for GeometryMapper.
	/// </summary>
	#region GeometryMapper
	public class GeometryMapper
	{
		/// <summary>
		/// Source of the Item and RecordingConcept finders that Load uses to turn stored ids into
		/// objects; it is set only in the constructor.
		/// </summary>
		private MapperRegistry mapperRegistry;

		public GeometryMapper(MapperRegistry mapperRegistry){
			this.mapperRegistry = mapperRegistry;
		}

		#region Public Methods

		
		/** Loads geometry information for a recording */
		public Geometry Load(RecordingData.CRecording recRow) 
		{
			// Returned as null when mGeometry is null or holds a code other than V, A, L, P or O.
			Geometry geo = null;

			if (recRow.IsmGeometryNull() == false) {
				switch (recRow.mGeometry) 
				{
					case "V":
						// A volume reads all six columns with no null checks, matching Save, which
						// writes all six for it.
						geo = new Volume();
						((Volume)geo).Between1 = mapperRegistry.Item().Find(recRow.rX1) as Item;
						((Volume)geo).And1 = mapperRegistry.Item().Find(recRow.rX2) as Item;
						((Volume)geo).Between2 = mapperRegistry.Item().Find(recRow.rY1) as Item;
						((Volume)geo).And2 = mapperRegistry.Item().Find(recRow.rY2) as Item;
						((Volume)geo).Above = mapperRegistry.Item().Find(recRow.rZ1) as Item;
						((Volume)geo).Below = mapperRegistry.Item().Find(recRow.rZ2) as Item;
						break;
					case "A":
						geo = new Area();
						((Area)geo).On = mapperRegistry.Item().Find(recRow.rX1) as Item;
						// Each optional pair is loaded only when both of its columns are set; with
						// one end missing the pair stays unset, as Save writes a pair only when
						// both ends exist.
						if (recRow.IsrY1Null() == false && recRow.IsrY2Null() == false) 
						{
							((Area)geo).Between1 = mapperRegistry.Item().Find(recRow.rY1) as Item;
							((Area)geo).And1 = mapperRegistry.Item().Find(recRow.rY2) as Item;
						}
						if (recRow.IsrZ1Null() == false && recRow.IsrZ2Null() == false) 
						{
							((Area)geo).Between2 = mapperRegistry.Item().Find(recRow.rZ1) as Item;
							((Area)geo).And2 = mapperRegistry.Item().Find(recRow.rZ2) as Item;
						}
						break;
					case "L":
						// X1 and Y1 are required for a line, and the Z pair follows the same
						// both-or-neither rule as an area.
						geo = new Line();
						((Line)geo).On = mapperRegistry.Item().Find(recRow.rX1) as Item;
						((Line)geo).Iwo = mapperRegistry.Item().Find(recRow.rY1) as Item;
						if (recRow.IsrZ1Null() == false && recRow.IsrZ2Null() == false) 
						{
							((Line)geo).Between = mapperRegistry.Item().Find(recRow.rZ1) as Item;
							((Line)geo).And = mapperRegistry.Item().Find(recRow.rZ2) as Item;
						}
						break;
					case "P":
						geo = new Point3D();
						((Point3D)geo).On = mapperRegistry.Item().Find(recRow.rX1) as Item;
						((Point3D)geo).Iwo1 = mapperRegistry.Item().Find(recRow.rY1) as Item;
						// Only Z1 is optional for a point; X2, Y2 and Z2 are not read.
						if (recRow.IsrZ1Null() == false)
							((Point3D)geo).Iwo2 = mapperRegistry.Item().Find(recRow.rZ1) as Item;
						break;	
					case "O":
						// Unlike the other shapes, these columns hold recording concept ids
						// resolved by another finder, and each of the six is checked for null on
						// its own, so any subset may be present.
						geo = new OtherRecordingConcepts();
						((OtherRecordingConcepts) geo).Data1 = recRow.IsrX1Null() ? null : mapperRegistry.RecordingConcept().Find(recRow.rX1);
						((OtherRecordingConcepts) geo).Data2 = recRow.IsrX2Null() ? null : mapperRegistry.RecordingConcept().Find(recRow.rX2);
						((OtherRecordingConcepts) geo).Data3 = recRow.IsrY1Null() ? null : mapperRegistry.RecordingConcept().Find(recRow.rY1);
						((OtherRecordingConcepts) geo).Data4 = recRow.IsrY2Null() ? null : mapperRegistry.RecordingConcept().Find(recRow.rY2);
						((OtherRecordingConcepts) geo).Data5 = recRow.IsrZ1Null() ? null : mapperRegistry.RecordingConcept().Find(recRow.rZ1);
						((OtherRecordingConcepts) geo).Data6 = recRow.IsrZ2Null() ? null : mapperRegistry.RecordingConcept().Find(recRow.rZ2);
						break;
				}
			}
			return geo;			
		}


		/** Saves geometry to the specified Datarow. */
		public void Save(Geometry geo, RecordingData.CRecording recRow) 
		{
			// For a volume, Oid is read from every bound, so all six must be set before saving.
			if (geo is Volume) 
			{
				Volume vol;
				vol = (Volume)geo;
				recRow.rX1 = vol.Between1.Oid;
				recRow.rX2 = vol.And1.Oid;
				recRow.rY1 = vol.Between2.Oid;
				recRow.rY2 = vol.And2.Oid;
				recRow.rZ1 = vol.Above.Oid;
				recRow.rZ2 = vol.Below.Oid;
				recRow.mGeometry = "V";
			}
			if (geo is Area)
			{
				Area area;
				area = (Area)geo;
				// On is read directly and must be set; the rX2 column is not written for an area.
				recRow.rX1 = area.On.Oid;
				// An optional pair is written only when both ends are set; otherwise its columns
				// are set to null.
				if (area.Between1 != null && area.And1 != null) 
				{
					recRow.rY1 = area.Between1.Oid;
					recRow.rY2 = area.And1.Oid;
				}
				else
				{
					recRow.SetrY1Null();
					recRow.SetrY2Null();
				}
				if (area.Between2 != null && area.And2 != null) 
				{
					recRow.rZ1 = area.Between2.Oid;
					recRow.rZ2 = area.And2.Oid;
				}
				else
				{
					recRow.SetrZ1Null();
					recRow.SetrZ2Null();
				}
				recRow.mGeometry = "A";
			}	
			if (geo is Line)
			{
				Line line;
				line = (Line)geo;
				// On and Iwo are required. Example: a line with Between set but And null gets rZ1
				// and rZ2 cleared, so Load later returns it with neither set.
				recRow.rX1 = line.On.Oid;
				recRow.rY1 = line.Iwo.Oid;
				if (line.Between != null && line.And != null) 
				{
					recRow.rZ1 = line.Between.Oid;
					recRow.rZ2 = line.And.Oid;
				}
				else
				{
					recRow.SetrZ1Null();
					recRow.SetrZ2Null();
				}
				recRow.mGeometry = "L";
			}
			if (geo is Point3D)
			{
				Point3D p;
				p = (Point3D)geo;
				// On and Iwo1 are read directly and must be set.
				recRow.rX1 = p.On.Oid;
				recRow.rY1 = p.Iwo1.Oid;
				// Load treats Z1 as optional, so it is cleared when Iwo2 is not set.
				if (p.Iwo2 != null)
					recRow.rZ1 = p.Iwo2.Oid;
				else
					recRow.SetrZ1Null();
				recRow.mGeometry = "P";
			}
			// This branch writes the O code, and a null concept clears its column.
			if (geo is OtherRecordingConcepts)
			{
				if (((OtherRecordingConcepts) geo).Data1 != null) recRow.rX1 = ((OtherRecordingConcepts) geo).Data1.Oid; else recRow.SetrX1Null();
				if (((OtherRecordingConcepts) geo).Data2 != null) recRow.rX2 = ((OtherRecordingConcepts) geo).Data2.Oid; else recRow.SetrX2Null();
				if (((OtherRecordingConcepts) geo).Data3 != null) recRow.rY1 = ((OtherRecordingConcepts) geo).Data3.Oid; else recRow.SetrY1Null();
				if (((OtherRecordingConcepts) geo).Data4 != null) recRow.rY2 = ((OtherRecordingConcepts) geo).Data4.Oid; else recRow.SetrY2Null();
				if (((OtherRecordingConcepts) geo).Data5 != null) recRow.rZ1 = ((OtherRecordingConcepts) geo).Data5.Oid; else recRow.SetrZ1Null();
				if (((OtherRecordingConcepts) geo).Data6 != null) recRow.rZ2 = ((OtherRecordingConcepts) geo).Data6.Oid; else recRow.SetrZ2Null();
				recRow.mGeometry = "O";
			}
		}

		#endregion
	}
	#endregion
}
