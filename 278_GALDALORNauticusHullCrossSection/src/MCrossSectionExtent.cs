/*
 * Holds a hull cross-section model and moves it to and from XML with XmlSerializer. The model is a
 * list of 2D cross sections, an extent, and waterplane, profile and 3D compartment lists that are
 * not written to XML. Every load path deserializes with the static IsReadingXML flag set and
 * clears it in a finally block. It then calls UpdateRelations to restore parent links that the XML
 * does not carry. Copy reuses this by round-tripping through a MemoryStream. Lookup helpers search
 * either the 3D compartments or only the first cross section, and static helpers test x positions
 * against frame-bounded extents.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Reflection;

using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using System.Security.Principal;
using GALDALOR.Nauticus.Hull.Basis.ResultDB;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
	/// <summary>
	/// MCrossSectionExtent holds all data related to the 2D hull cross section.
	/// It has list of all the cross sections (2D element), waterplanes derived from the cross sections,
	/// and profiles derived from the cross sections, 3D compartments and the extent of the cross sections.
	/// </summary>
	/// 
    public  class MCrossSectionExtent : MPilotObject
    {
        private bool _readOnly = false;
        private bool _isTransverseBulkhead = false;
 
        private string filePath;
        public string FilePath
        {
            get { return filePath; }
        }
        
		/// <summary>
		/// Stays -1 when a loaded XML has no DataVersion element, because XmlSerializer runs the
		/// constructor first. SaveXML writes 3, and the file-based OpenXML migrates anything below
		/// 3.
		/// </summary>
		private int _dataVersion = -1;
        private List<MCrossSection> _crossSections = new List<MCrossSection>();
        private List<MCrossSection> _waterPlanes = new List<MCrossSection>();
        private List<MCrossSection> _profiles = new List<MCrossSection>();
        private List<MCrossSection> _transversePanels = new List<MCrossSection>();
		private MExtent _extent = new MExtent();
        public MShip PilotShip = new MShip();

        private List<MCompartment3D> _compartments3D = new List<MCompartment3D>();

		public MCrossSectionExtent():base()
		{
			Init();
		}

		/// <summary>
		/// Links the extent back to this object. UpdateRelations repeats both assignments because
		/// deserialization can replace _extent through the Extent setter.
		/// </summary>
		private void Init()
		{
			_extent.Parent = this;
			_extent.ScriptId = "Extent";
		}

        /// <summary>
        /// Ignored by XML and has no setter, so after loading or Copy this list is the empty one
        /// created by the field initializer.
        /// </summary>
        [XmlIgnore]
        public List<MCompartment3D> Compartments3D
        {
            get
            {
                return _compartments3D;
            }
        }
   
        public List<MCrossSection> CrossSections 
        { 
            get
            {
                return _crossSections;
            }
            set
            {
                _crossSections = value;
            }
        }
        
        /// <summary>
        /// Compares case-insensitively by lowering both sides and returns the first match, or null
        /// if none matches. A null argument, or an item with a null ScriptId, raises
        /// NullReferenceException.
        /// </summary>
        public MCrossSection CrossSection(string scripIDParam)
        {
            foreach(MCrossSection item in CrossSections)
            {
                if (item.ScriptId.ToLower() == scripIDParam.ToLower()) return item;
            }
            return null;  
        }

        /// <summary>
        /// Like Profiles below, it is not saved, so its content is lost on save and load or Copy.
        /// </summary>
        [XmlIgnore]
        public List<MCrossSection> WaterPlanes 
        {
            get
            {
                return _waterPlanes;
            }
            set
            {
                _waterPlanes = value;
            }
        }
        [XmlIgnore]
        public List<MCrossSection> Profiles 
        {
            get
            {
                return _profiles;
            }
            set
            {
                _profiles = value;
            }
        }
        
        public MExtent Extent
        {
            get
            {
                return _extent;
            }
            set
            {
                _extent = value;
            }
        }

        public bool ReadOnly
        {
            get
            {
                return _readOnly;
            }
            set
            {
                _readOnly = value;
            }

        }

        public bool IsTransverseBulkhead
        {
            get
            {
                return _isTransverseBulkhead;
            }
            set
            {
                _isTransverseBulkhead = value;
            }

        }

		/// <summary>
		/// Only the first cross section decides: IsSymmetric gives Port, otherwise Both. An empty
		/// list also gives Port.
		/// </summary>
		public MEnumSymmetry EnumSymmetry
		{
			get
			{
				if (CrossSections.Count > 0)
				{
					if (CrossSections[0].IsSymmetric)
						return MEnumSymmetry.Port;
					else
						return MEnumSymmetry.Both;
				}
				return MEnumSymmetry.Port;
			}
		}

		public int DataVersion
		{
			get
			{
				return _dataVersion;
			}
			set
			{
				_dataVersion = value;
			}
		}
		/// <summary>
		/// Filled by SaveXML with assembly and save-time text. It is serialized like the other
		/// public properties.
		/// </summary>
		public string VersionInfo
		{
			set;
			get;
		}

		/// <summary>
		/// A PointInTankRef on the 2D cell's compartment short-circuits the search. Otherwise it
		/// scans every 3D cell whose Cell2D is the same reference and whose bounding X range holds
		/// xPosP inclusively. Under Port symmetry only cells with YCG &gt;= -0.1 count. The last
		/// qualifying cell wins, for example xPosP 10 matches a cell bounded 8 to 12.
		/// </summary>
		public MCompartment3D GetCompartment(MCell cell2D, double xPosP)
		{
			MCell3D baseCell = null;
			if (cell2D != null)
			{
				if (cell2D.Compartment.PointInTankRef != null)
					return cell2D.Compartment.PointInTankRef;
			}
            foreach (MCompartment3D c in _compartments3D)
            {
                foreach (MCell3D c3d in c.Cells3D)
                {
                    if (c3d.Cell2D == cell2D)
                    {
                        if (xPosP <= c3d.Bounding.MaxX && xPosP >= c3d.Bounding.MinX)
                        {
                            if (EnumSymmetry == MEnumSymmetry.Port)
                            {
                                if (c3d.YCG >= -0.1)
                                    baseCell = c3d;
                            }
                            else
                                baseCell = c3d;
                        }
                    }

                }
            }

            if (baseCell != null)
            {
                return baseCell.Compartment;
            }
            else return null;
		}

		/// <summary>
		/// Returns the first 3D cell with this CSIS id in compartment order, or null.
		/// </summary>
		public MCell3D GetCellByCSISId(int dCSIS_CellId)
		{
			foreach (MCompartment3D c in _compartments3D)
			{
				foreach (MCell3D c3d in c.Cells3D)
				{
					if (c3d.CSISCell3DID == dCSIS_CellId)
					{
						return c3d;
					}
				}
			}
			return null;
		}

        /// <summary>
        /// Searches only the first cross section and accepts a match on either ScriptId or
        /// ScriptIdMirror. Unlike CrossSection(string), the comparison is case-sensitive.
        /// </summary>
        public MCell GetCrossSectionCellByScriptId(string ScriptId)
        {
            if (CrossSections.Count > 0)
            {
                foreach (MCompartment mc in CrossSections[0].Compartments)
                {
                    foreach (MCell cell in mc.Cells)
                    {
                        if (cell.ScriptId == ScriptId) return cell;
                        if (cell.ScriptIdMirror == ScriptId) return cell;
                    }
                }
            }
            return null;
        }

		/// <summary>
		/// Cell will be returned if its panels and the sides it lies on match the given panel references
		/// </summary>
		/// <param name="cellPanelRefs">panel references bounding the cell</param>
		/// <returns></returns>
		public MCell GetCrossSectionCellByPanelRefs(List<MPanelReference> cellPanelRefs)
		{
			MPanelReference refPanel;
			bool allFit;
			bool itemFit;

            // Only the first cross section is searched.
            if (CrossSections.Count > 0)
            {
                foreach (MCompartment mc in CrossSections[0].Compartments)
                {
                    foreach (MCell cell in mc.Cells)
                    {
						// Collects the cell's distinct panels so that a cell bounded by more or
						// fewer panels than there are references is rejected before the side
						// checks.
						List<MPanel> cellPanels = new List<MPanel>();
						foreach (MSegment seg in cell.Segments)
						{
							if (!cellPanels.Contains(seg.Panel))
								cellPanels.Add(seg.Panel);
						}
						if (cellPanels.Count == cellPanelRefs.Count)
						{
							allFit = true;
							// Every reference must find a segment on its panel where this cell is
							// on the referenced side. For example, {P1 right, P2 left} matches a
							// cell whose P1 segment has RightCell equal to the cell and whose P2
							// segment has LeftCell equal to the cell.
							foreach (MPanelReference panelRef in cellPanelRefs)
							{
								itemFit = false;
								foreach (MSegment seg in cell.Segments)
								{
									if (seg.Panel == panelRef.Panel)
									{
										// && binds tighter than ||, so each side test pairs with
										// its own cell check.
										if (panelRef.Side == MEnumSegmentSide.MRight && seg.RightCell == cell ||
											 panelRef.Side == MEnumSegmentSide.MLeft && seg.LeftCell == cell)
										{
											itemFit = true;
											break;
										}
									}
								}
								if (!itemFit)
								{
									allFit = false;
									break;
								}
							}
							if (allFit)
								return cell;
						}
                    }
                }
            }
			return null;
		}

        #region Save
        
        /// <summary>
        /// Overwrites the file through StreamWriter, and the writer is closed in finally even if
        /// Serialize throws.
        /// </summary>
        public void SaveXML(string fileName)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(MCrossSectionExtent));
			TextWriter txtWriter = null;
			try
			{
				// Sets DataVersion to 3 on this live object before writing, so the change stays
				// even if the save fails.
				DataVersion = 3;
				try
				{
					System.Text.StringBuilder sb = new System.Text.StringBuilder();
					Assembly thisExe = System.Reflection.Assembly.GetExecutingAssembly();
					sb.Append(thisExe.FullName);
					FileInfo fi = new FileInfo(thisExe.Location);
					if (fi.Exists)
						sb.Append("; Assembly date " + fi.LastWriteTime.ToString(System.Globalization.CultureInfo.InvariantCulture));

					sb.Append(string.Format("; XML Saved {0}", DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture)));
					this.VersionInfo = sb.ToString();

				}
				catch (Exception ex)
				{
					VersionInfo = "Fail to get version info: " + ex.Message;
				}

				txtWriter = new StreamWriter(fileName);
				serializer.Serialize(txtWriter, this);
			}
			finally
			{
				if (txtWriter != null)
                    txtWriter.Close();
			}
		}

        #endregion //Save

        #region Open
        
        /// <summary>
        /// A missing file throws FileNotFoundException before anything is opened. FilePath is set
        /// to the given name, not the temporary copy.
        /// </summary>
        public static MCrossSectionExtent OpenXML(MEnumRuleCategories ruleCategory, string fileName)
		{
			MCrossSectionExtent newMCrossSection = null;
			XmlSerializer serializer = new XmlSerializer(typeof(MCrossSectionExtent));

			FileStream fileStream = null;
			FileInfo readOnlyFile = null;
			FileInfo fileInfo = new FileInfo(fileName);
			if (fileInfo.Exists)
			{

				// network shares may cause security problems, so the original file is copied locally
				readOnlyFile = fileInfo.CopyTo(Path.GetTempFileName(), true);
				// CopyTo keeps the read-only attribute, and FileMode.Open defaults to read/write
				// access, so the attribute is cleared first.
				readOnlyFile.IsReadOnly = false;
				fileStream = new FileStream(readOnlyFile.FullName, FileMode.Open);
			}
			else
				throw new System.IO.FileNotFoundException("File not found. " + fileName, fileName);
			try
			{
                IsReadingXML = true;
                newMCrossSection = (MCrossSectionExtent)serializer.Deserialize(fileStream);
				newMCrossSection.filePath = fileName;
			}
			finally
			{
				// On both success and failure this clears the flag, closes the stream, deletes the
				// temporary copy, and calls UpdateRelations when deserialization produced an
				// object.
				IsReadingXML = false;
				if (fileStream != null)
					fileStream.Close();
				if (newMCrossSection != null)
					newMCrossSection.UpdateRelations();
				// remove the local copy of the original file
				if (readOnlyFile != null && readOnlyFile.Exists)
					readOnlyFile.Delete();
			}
			// Older files, including those with no DataVersion, which stay -1, are migrated for
			// the given rule category after relations are restored.
			if (newMCrossSection.DataVersion < 3)
			{
                MigrateMCrossSectionExtent.Migrate(ruleCategory, newMCrossSection);
            }

			return newMCrossSection;
		}

		/// <summary>
		/// Closes the caller's stream. Unlike the file overload, it sets no FilePath and does no
		/// migration.
		/// </summary>
		public static MCrossSectionExtent OpenXML(Stream myStream)
		{
			MCrossSectionExtent newMCrossSection = null;
			XmlSerializer serializer = new XmlSerializer(typeof(MCrossSectionExtent));

			try
			{
                IsReadingXML = true;
                newMCrossSection = (MCrossSectionExtent)serializer.Deserialize(myStream);
			}
			finally
			{
                IsReadingXML = false;
				if (myStream != null)
					myStream.Close();
				if (newMCrossSection != null)
					newMCrossSection.UpdateRelations();
			}
            return newMCrossSection;
		}

		/// <summary>
		/// Makes a deep copy by serializing and deserializing. Members ignored by XML and the
		/// private filePath are not carried over.
		/// </summary>
		public MCrossSectionExtent Copy()
		{
			return MCrossSectionExtent.OpenXMLFromStream(SaveXMLToStream());
		}

		/// <summary>
		/// Disposing the writer also closes the MemoryStream, but ToArray still works on a closed
		/// MemoryStream. That is why OpenXMLFromStream reads the array rather than the stream.
		/// </summary>
		public MemoryStream SaveXMLToStream()
		{
			// Unlike SaveXML, it leaves DataVersion and VersionInfo unchanged.
			XmlSerializer serializer = new XmlSerializer(typeof(MCrossSectionExtent));
			MemoryStream memoryStream = new MemoryStream();
            using (TextWriter txtWriter = new StreamWriter(memoryStream))
            {
                serializer.Serialize(txtWriter, this);
            }
			return memoryStream;
		}

        #endregion //Open

		/// <summary>
		/// Reads through ToArray, so the input's position and closed state do not matter. The input
		/// is not closed here and no migration runs.
		/// </summary>
		public static MCrossSectionExtent OpenXMLFromStream(MemoryStream memoryStream)
		{
			MemoryStream mStream = null;
			MCrossSectionExtent crossSectionExtent = null;
			XmlSerializer serializer = new XmlSerializer(typeof(MCrossSectionExtent));

			try
			{
                IsReadingXML = true;
				// ToArray returns only the written data, so no unused bytes follow the XML.
				mStream = new MemoryStream(memoryStream.ToArray(), false);
				crossSectionExtent = (MCrossSectionExtent)serializer.Deserialize(mStream);
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
                IsReadingXML = false;
				if (crossSectionExtent != null)
				{
					crossSectionExtent.UpdateRelations();
				}
			}
			return crossSectionExtent;
		}

		/// <summary>
		/// The prefix is this object's own ScriptId.
		/// </summary>
		public override string GetScriptPrefix()
		{
			return ScriptId;
		}

		/// <summary>
		/// Sets each cross section's Parent before calling its UpdateRelations, so the nested
		/// update runs with the parent in place.
		/// </summary>
		public void UpdateRelations()
		{
			Extent.Parent = this;
			Extent.ScriptId = "Extent";
			foreach (MCrossSection crossSection in CrossSections)
			{
				crossSection.Parent = this;
				crossSection.UpdateRelations();
			}
		}

		/// <summary>
		/// Replaces the first case-sensitive match with a new empty MCrossSection at the same
		/// index. For example, [A, B, C] with "B" becomes [A, new B, C] and returns true. It
		/// returns right after changing the list, before the foreach reads it again, because a
		/// further enumeration step would raise InvalidOperationException. The new section's Parent
		/// is not set here.
		/// </summary>
		public bool ClearCrossSection(string scriptIDP)
		{
			int iSlot = 0;
			foreach (MCrossSection cs in CrossSections)
			{
				if (cs.ScriptId == scriptIDP)
				{
					_crossSections.Remove(cs);
					MCrossSection newCS = new MCrossSection();
					newCS.ScriptId = scriptIDP;
					_crossSections.Insert(iSlot, newCS);
					return true;
				}
				iSlot++;
			}
			return false;
		}

        /// <summary>
        /// Returns null for null positions. Otherwise, with a frame table and at least one
        /// position, it passes the positions with each extent's from and to x values to AddRange.
        /// Extents whose frame numbers do not resolve are skipped, and a null table or no positions
        /// gives an empty list.
        /// </summary>
        private static CSAnalysePositionList FilterPosInsideExtent( CSAnalysePositionList definedXPositionsOnly, CsisFrameTable frameTable, List<MExtent> extents)
        {
            CSAnalysePositionList AnalysePositionsInsideExtent = null;
            if (definedXPositionsOnly != null)
            {
                AnalysePositionsInsideExtent = new CSAnalysePositionList();

                if ((frameTable != null) && definedXPositionsOnly.Count > 0)
                {
                    foreach (MExtent extent in extents)
                    {
                        double fromX, toX;
                        string dummyId;

                        if (frameTable.GetPosOfFrameNo(extent.FromFrameNo, out fromX, out dummyId) && frameTable.GetPosOfFrameNo(extent.ToFrameNo, out toX, out dummyId))
                        {
                            AnalysePositionsInsideExtent.AddRange(definedXPositionsOnly, fromX, toX);
                        }
                    }
                }
            }
            return AnalysePositionsInsideExtent;
        }

        /// <summary>
        /// True as soon as one extent accepts the positions; an empty extents list gives false.
        /// </summary>
        private static bool IsPosInsideExtent(double[] definedXPositionsOnly, CsisFrameTable frameTable, List<MExtent> extents)
        {
            foreach (MExtent extent in extents)
            {
                if(IsPosInsideExtent(definedXPositionsOnly, frameTable, extent))
                {
                    return true;
                }
            }
            return false;
        }

        // The very same function, only using a specific extent rather than an extents list
        internal static bool IsPosInsideExtent(double[] definedXPositionsOnly, CsisFrameTable frameTable, MExtent extent)
        {
            // Null positions or a null frame table skip every check and end at the final true.
            if (definedXPositionsOnly != null && frameTable != null)
            {
                // An empty position array gives false.
                if (definedXPositionsOnly.Length == 0)
                {
                    return false;
                }

                string dummyId;

                double fromX, toX;
                // True if any position lies inclusively in the extent's x range. For example, {15}
                // against frames at 10 and 20 gives true, and {5, 30} gives false.
                if (frameTable.GetPosOfFrameNo(extent.FromFrameNo, out fromX, out dummyId) && frameTable.GetPosOfFrameNo(extent.ToFrameNo, out toX, out dummyId))
                {
                    foreach (double xPos in definedXPositionsOnly)
                    {
                        if ((xPos >= fromX) && (xPos <= toX))
                        {
                            return true;
                        }
                    }
                    return false;
                }
            }
            // Also reached when either frame number is not found in the table.
            return true;
        }


        /// <summary>
        /// Delegates to each cross section in list order.
        /// </summary>
        public void DeleteAllTables()
        {
            foreach (MCrossSection cs in CrossSections)
            {
                cs.DeleteAllTables();
            }
        }
    }

    /// <summary>
    /// Adds a Linearities list, created empty, with no setter, so it can only be changed through
    /// the list itself.
    /// </summary>
    public class MCrossSectionExtentGeometry : MCrossSectionExtent
    {
        private List<MLinearity> _linearities = new List<MLinearity>();
        public List<MLinearity> Linearities
        {
            get
            {
                return _linearities;
            }
        }
        public MCrossSectionExtentGeometry()
            : base()
        {

        }
    }
}
