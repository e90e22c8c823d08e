/*
 * Loads a unit table from an XML file once per process and answers lookups on it: quantity names,
 * their unit names, short names, labels, and conversions between two units of one quantity. Each
 * lookup first finds a Physical element by its Name attribute, then a Unit child by Name or Short.
 * A conversion maps the value to a common base with value*Factor+Delta, then out again with the
 * target unit's Factor and Delta. Numbers in the file are read through
 * CultureStuff.GetDoubleValue.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using System.IO;
using GALDALOR.NMCP.Common.Core;



namespace GALDALOR.NMCP.Common.Win {
	public class UnitConversion {
        /// <summary>
        /// Shared by every instance; filled by the static constructor before any method runs.
        /// </summary>
        private static readonly XmlDocument _xmlDoc;

		// Throws a detailed exception when there's an error in the loading of the Unit configuration file.
		static UnitConversion()
		{
            _xmlDoc = new XmlDocument();
			// The file is resolved from the root of the system drive, joined with
			// VersionService.DataPath.
			string unitConversionFilePath = Path.Combine(Path.GetPathRoot(Environment.SystemDirectory), VersionService.DataPath + @"\UnitBase.xml");
			try
			{
				_xmlDoc.Load(unitConversionFilePath);
			}
			catch(FileNotFoundException ex)
			{
				// Only a missing file is rewrapped; other load errors propagate unchanged. Either
				// way the exception leaves the static constructor, so every later use of the type
				// fails with TypeInitializationException.
				throw new Exception("Unable to locate UnitBase.xml configuration file on the following folder: " + unitConversionFilePath + "\n\nError message:\n" + ex.Message);
			}
		}

		#region Public Get Methods	
		public string[] GetPhysicals()
		{
			string[] physicalArray = null;

			if(_xmlDoc != null)
			{
				// Returns the quantity names in document order, or an empty array when there are
				// none.
				XmlNodeList xnlPhysical = _xmlDoc.SelectNodes("NMCP/UnitBase/Physical");
				if (xnlPhysical != null)
				{
					physicalArray = new string[xnlPhysical.Count];
					for(int physicalCounter = 0; physicalCounter < xnlPhysical.Count; physicalCounter++)
					{
						XmlElement xe = (XmlElement) xnlPhysical[physicalCounter];
						physicalArray[physicalCounter] = xe.GetAttribute("Name");
					}
				}
			}
			return physicalArray;
		}

		/// <summary>
		/// Units are matched by Name. If the names are equal, or the quantity or either unit is
		/// missing, the input is returned unchanged.
		/// </summary>
		public double Convert(string sPhysical, string sFromUnit, string sToUnit, double dValue)
		{
			double convertValue = dValue;
			if(sFromUnit != sToUnit)
			{
				XmlElement xePhysical = (XmlElement) _xmlDoc.SelectSingleNode("NMCP/UnitBase/Physical[@Name=\"" + sPhysical + "\"]");
				if(xePhysical != null)
				{
					XmlElement xeFromUnit = (XmlElement)xePhysical.SelectSingleNode("Unit[@Name=\"" + sFromUnit + "\"]");
					XmlElement xeToUnit = (XmlElement) xePhysical.SelectSingleNode("Unit[@Name=\"" + sToUnit + "\"]");
					if(xeFromUnit != null && xeToUnit != null)
					{
						double fromFactor = CultureStuff.GetDoubleValue(xeFromUnit.GetAttribute("Factor"));
						double fromDelta = CultureStuff.GetDoubleValue(xeFromUnit.GetAttribute("Delta"));


						double toFactor = CultureStuff.GetDoubleValue(xeToUnit.GetAttribute("Factor"));
						double toDelta = CultureStuff.GetDoubleValue(xeToUnit.GetAttribute("Delta"));

						// Example: from Factor 1000, Delta 0 to Factor 1, Delta 0, an input of 2
						// gives 2000; from Factor 1, Delta 273.15 to Factor 1, Delta 0, an input
						// of 20 gives 293.15.
						double fromValue = dValue * fromFactor + fromDelta;

						// A zero factor, which also results when the attribute fails to parse, is
						// treated as 1 so the division below stays finite.
						if(toFactor == 0) {toFactor = 1;}

						convertValue = (fromValue - toDelta)/toFactor;
					}
				}
			}
			return convertValue;
		}

		/// <summary>
		/// Units are matched by their Short attribute. Unlike Convert, a failed lookup returns 0
		/// rather than the input, and equal units are still run through the factors unless the
		/// value is zero.
		/// </summary>
		public double ConvertShort(string sPhysical, string sFromUnit, string sToUnit, double dValue)
		{
			double convertValue = 0;

			// If value is zero and both units are the same then converted value is zero too
			if (dValue == 0 && sFromUnit == sToUnit) return dValue;

			XmlElement xePhysical = (XmlElement) _xmlDoc.SelectSingleNode("NMCP/UnitBase/Physical[@Name=\"" + sPhysical + "\"]");
			if(xePhysical != null)
			{
				XmlElement xeFromUnit = (XmlElement)xePhysical.SelectSingleNode("Unit[@Short=\"" + sFromUnit + "\"]");
				XmlElement xeToUnit = (XmlElement) xePhysical.SelectSingleNode("Unit[@Short=\"" + sToUnit + "\"]");
				if(xeFromUnit != null && xeToUnit != null)
				{
					double fromFactor = CultureStuff.GetDoubleValue(xeFromUnit.GetAttribute("Factor"));
					double fromDelta = CultureStuff.GetDoubleValue(xeFromUnit.GetAttribute("Delta"));


					double toFactor = CultureStuff.GetDoubleValue(xeToUnit.GetAttribute("Factor"));
					double toDelta = CultureStuff.GetDoubleValue(xeToUnit.GetAttribute("Delta"));

					double fromValue = dValue * fromFactor + fromDelta;

					if(toFactor == 0) {toFactor = 1;}

					convertValue = (fromValue - toDelta)/toFactor;
				}
			}
			return convertValue;
		}

		public string[] GetUnits(string physical)
		{
			string[] unitArray = null;
			if(_xmlDoc != null)
			{
				// Returns null when the quantity is not found.
				XmlElement xePhysical = (XmlElement) _xmlDoc.SelectSingleNode("NMCP/UnitBase/Physical[@Name=\"" + physical + "\"]");
				if(xePhysical != null)
				{
					XmlNodeList xeUnits = xePhysical.SelectNodes("Unit");
					if (xeUnits != null)
					{
						unitArray = new string[xeUnits.Count];
						for(int unitCounter = 0; unitCounter < xeUnits.Count; unitCounter++)
						{
							XmlElement xe = (XmlElement) xeUnits[unitCounter];
							unitArray[unitCounter] = xe.GetAttribute("Name");
						}
					}
				}
			}
			return unitArray;
		}

		public string GetShortName(string physical, string unit)
		{
			if(_xmlDoc != null)
			{
				XmlElement xePhysical = (XmlElement) _xmlDoc.SelectSingleNode("NMCP/UnitBase/Physical[@Name=\"" + physical + "\"]");
				if(xePhysical != null)
				{
					XmlElement xeUnit = (XmlElement) xePhysical.SelectSingleNode("Unit[@Name=\"" + unit + "\"]");
					if(xeUnit != null)
					{
						// GetAttribute gives "" for a missing attribute, the same as the not-found
						// result below.
						return xeUnit.GetAttribute("Short");
					}
				}
			}
			return "";
		}

		public string GetNMCPLabelText(string physical, string unit)
		{
			if(_xmlDoc != null)
			{
				XmlElement xePhysical = (XmlElement)_xmlDoc.SelectSingleNode("NMCP/UnitBase/Physical[@Name=\"" + physical + "\"]");
				if(xePhysical != null)
				{
					// Here the unit argument is matched against Short, not Name.
					XmlElement xeUnit = (XmlElement)xePhysical.SelectSingleNode("Unit[@Short=\"" + unit + "\"]");
					if(xeUnit != null)
					{
						string label = xeUnit.GetAttribute("NMCPLabel");
						// A missing or empty NMCPLabel falls back to the short name passed in; an
						// unknown quantity or unit returns it too.
						if (label=="")
							label = unit;

						return label;
					}
				}
			}
			return unit;
		}
		#endregion
	}
}
