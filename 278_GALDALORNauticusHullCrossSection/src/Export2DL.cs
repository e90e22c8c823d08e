/*
 * Writes the current cross section to a 2DL text file: a ship header, then a cross section header
 * with its position, then one PANEL block per panel with NODE and SEGMENT lines, then a closing
 * END. Execute clears the error text and calls ExportCS. ExportCS checks the ship data, picks the
 * file name and owns the writer. The Write helpers only append fixed or formatted lines, so the
 * file layout follows their call order.
 */
using System;
using System.IO;
using System.Text;
using System.Data;
using System.Globalization;
using Microsoft.Win32;

using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
	public class Export2DL : GeometryBase
	{
		private string _filename = "";

		public Export2DL()
		{
		}

		public string FileName
		{
			get
			{
				return _filename;
			}
			set
			{
				_filename = value;
			}
		}

		public override bool Execute()
		{
			// A fresh builder keeps messages from an earlier run out of this one.
			_errorMsg = new StringBuilder();

			return ExportCS(X_Pos);
		}

		/// <summary>
		/// Any exception while reading the ship data counts as not executable.
		/// </summary>
		public override bool CanExecute()
		{
			try
			{
				//Ship may be undefined.
				if (Ship == null)
					return false;

				if (Ship.ShipData.DataSet == null)
				{
					return false;
				}

				int nCrossSect = Ship.ShipData.DataSet.CCrossSectPositions.Rows.Count;
				if (nCrossSect <= 0)
				{
					return false;
				}
			}
			catch
			{
				return false;
			}

			return true;
		}
		/// <summary>
		/// All input data are transfered to a DataSet object. After that the the data are exported to a 2DL file,
		/// </summary>
		public bool ExportCS(double xPos)
		{
			bool retVal = true;
			// Transfer from Ship to a typed Dataset
			ShipDataDS shipDataDS = Ship.ShipData.DataSet;

			if (shipDataDS == null)
			{
				_errorMsg.Append("Ship data not defined.");
				return false;
			}

			int nCrossSect = shipDataDS.CCrossSectPositions.Rows.Count;
			if (nCrossSect <= 0)
			{
				_errorMsg.Append("No cross sections are defined.");
				return false;
			}

			//Export extrusions to 2DL file....
			//Transfer data from MPanel objects in the currentCrosSectime object to current 2DL file
			if (this.CrossSection == null)
			{
				_errorMsg.Append("No MCrossection object to export");
				return false;
			}

			//If no filename, use as temporarty file
			if (_filename == "")
			{
				// The temp path is stored in _filename, so later runs reuse it and write over the
				// same file.
				_filename = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "TmpCrossect.2dl");
				if (System.IO.File.Exists(_filename))
				{
					System.IO.File.Delete(_filename);
				}
			}

			// Create 2DL file with mainheading
			StreamWriter writer = null;
			try
			{
				// StreamWriter creates or overwrites the file. The finally block closes it whether
				// writing finished or threw, and a failure leaves its message in _errorMsg and
				// returns false.
				writer =  new StreamWriter(_filename);
				WriteShipHeader(writer);
				ExportMCrossection(writer, this.CrossSection);
				End(writer);
			}
			catch (Exception ex)
			{
				_errorMsg.Append(ex.Message);
				retVal = false;
			}
			finally // Clean up
			{
				if (writer != null) writer.Close();
			}

			return retVal;
		}

		private void ExportMCrossection(StreamWriter writer, MCrossSection crossSection)
		{
			// The position written here comes from X_Pos, not from the xPos passed to ExportCS.
			WriteCSHeader(writer, X_Pos);

			//Write the rest of file
			foreach (MPanel p in crossSection.Panels)
			{
				WritePanelStart(writer, p.Name);
				ExportMPanel(writer, p);
				WritePanelEnd(writer);
			}
		}

		/// <summary>
		/// A panel without segments still gets its PANEL block, but with an empty SHAPE. The NODE
		/// line is the first segment's start with id 0, and each SEGMENT line is that segment's end
		/// with id j+1, so three segments give ids 0, 1, 2 and 3.
		/// </summary>
		private void ExportMPanel(StreamWriter writer, MPanel panel)
		{
			//MSegments to nodes and segments
			if (panel.Segments.Count > 0)
			{
				//First node
				MSegment mSegment = panel.Segments[0];
				WriteNode(writer, mSegment.StartNode.Y, mSegment.StartNode.Z, 0);
				//All segments
				for (int j = 0; j < panel.Segments.Count; j++)
				{
					mSegment = panel.Segments[j];
					// The level positions and the form are written as their enum integer values,
					// and the radius uses the invariant culture.
					WriteSegment(writer, mSegment.EndNode.Y, mSegment.EndNode.Z, j + 1, (int)mSegment.Level1Position, (int)mSegment.Level2Position, mSegment.Radius.ToString(CultureInfo.InvariantCulture), ((int)mSegment.Form).ToString());
				}
			}
		}

		private void WriteShipHeader(StreamWriter writer)
		{
			writer.WriteLine("FILEVERSION \"3.00\"");
			writer.WriteLine("SHIPID");
			writer.WriteLine("BEGIN");
			writer.WriteLine("   PROJNAME \" \"");
			writer.WriteLine("   SHIPID \" \"");
			writer.WriteLine("   DATE \" \"");
			writer.WriteLine("   SIGN \" \"");
			writer.WriteLine("   COMMENTS \" \"");
			writer.WriteLine("END");
		}

		/// <summary>
		/// All headings
		/// </summary>

		private void WriteCSHeader(StreamWriter writer, double fDistAP)
		{
			writer.WriteLine("CROSS_SECTION");
			writer.WriteLine("   BEGIN");
			writer.WriteLine("   IDDATA");
			writer.WriteLine("   NAME \" \"");
			writer.WriteLine("   DATE \" \"");
			writer.WriteLine("   SIGNATURE \" \"");
			writer.WriteLine("   COMMENTS \" \"");
			writer.WriteLine("   POSITION");
			writer.WriteLine("   MIDSHIP");
			// DISTAP is the position divided by 1000, so an X_Pos of 125000 writes DISTAP 125.
			string str = "DISTAP " + (fDistAP / 1000).ToString(CultureInfo.InvariantCulture);
			writer.WriteLine(str);
			writer.WriteLine("   MATERIAL");
			writer.WriteLine("   YIELDBOTT \"NV-32\"");
			writer.WriteLine("   YIELDDECK \"NV-32\"");
			writer.WriteLine("   YIELDBETW \"NV-32\"");
			writer.WriteLine("   HHSBOTT 0.0");
			writer.WriteLine("   HHSDECK 0.0");

			writer.WriteLine("   CONTMEMBER");
			writer.WriteLine("   DISTCL 0.0");
			writer.WriteLine("   HBL 0.0");
			writer.WriteLine("   MISC");
			writer.WriteLine("   STRUCTTYPE \"SECTION\"");
			writer.WriteLine("   HSIDE 0.0");
			writer.WriteLine("   STDSPAN 0.0");
			writer.WriteLine("   STDSPACE 0.0");
			writer.WriteLine("   MOMENTS");
			writer.WriteLine("   BEGIN");
			writer.WriteLine("   END");
		}

		private void WritePanelStart(StreamWriter writer, string panelName)
		{
			writer.WriteLine("PANEL");
			writer.WriteLine("BEGIN");
			string _tmpStr = "   NAME \"" + panelName + "\"";
			writer.WriteLine(_tmpStr);
			writer.WriteLine("   SHAPE");
			writer.WriteLine("   BEGIN");
		}

		private void WritePanelEnd(StreamWriter writer)
		{
			writer.WriteLine("   END");
			writer.WriteLine("END");
		}

		private void WriteNode(StreamWriter writer, double fY, double fZ, int idNo)
		{
			// Numbers use the invariant culture, so 12.5 is always written as
			// "12.5".
			string _tmpStr = "      NODE " + fY.ToString(CultureInfo.InvariantCulture) + " " + fZ.ToString(CultureInfo.InvariantCulture) + " " + idNo.ToString();
			writer.WriteLine(_tmpStr);
		}

		/// <summary>
		/// The field order is Y, Z, id, level 1 code, level 2 code, radius and form code.
		/// </summary>
		private void WriteSegment(StreamWriter writer, double fY, double fZ, int idNo, int segCode, int girder, string radius, string straightCode)
		{
			string _tmpStr = "      SEGMENT " + fY.ToString(CultureInfo.InvariantCulture) + " " + fZ.ToString(CultureInfo.InvariantCulture) + " " + idNo.ToString() + " " + segCode.ToString() + " " + girder.ToString() + " " + radius + " " + straightCode;
			writer.WriteLine(_tmpStr);
		}

		/// <summary>
		/// Written once, after the last panel block.
		/// </summary>
		private void End(StreamWriter writer)
		{
			writer.WriteLine("END");
		}
	}
}
