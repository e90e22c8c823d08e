/*
 * Base class for model objects: each carries a name, a script ID, a parent link forming a tree,
 * and a set of analysis objects. It also journals edits: while the static ScriptLines list exists,
 * setters and methods call __ScriptProperty or __ScriptMethod to append one script statement each.
 * Two static flags shared by all instances block nested journaling, so a caller must follow
 * __ScriptProperty with __EndScriptProperty and __ScriptMethod with __EndScriptMethod, since a
 * flag left set makes every later call skip its line. Static helpers build script IDs by cleaning
 * invalid characters and appending the next free number after a prefix.
 */
using EHeelType = GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS.EHeelType;
using ESuppStiffener = GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS.ESuppStiffener;
using EWeldedTo = GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS.EWeldedTo;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CrossSection.OM;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml.Serialization;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
	[RuleInterfaceVisible("PilotObject", "object", false, "The PilotObject")]
    public class MPilotObject : IReportable
	{
		private bool reportable = false;

		/// <summary>
		/// While this is null, both journaling methods return without writing anything.
		/// </summary>
		public static List<string> ScriptLines = null;

		/// <summary>
		/// Indicate that scripting calls are made from within a method. This will prevent the scripting code
		/// from calling the ScriptLines method multiple times.
		/// </summary>
		private static bool _isInsideScriptMethod = false;
		public static bool IsInsideScriptMethod
        {
			get { return _isInsideScriptMethod; }
            set { _isInsideScriptMethod = value; }
        }

		/// <summary>
		/// Indicate that scripting calls are made from within a property. This will prevent the scripting code
		/// from calling the ScriptLines method multiple times.
		/// </summary>
		private static bool _isInsideScriptProperty = false;
		public static bool IsInsideScriptProperty
        {
			get { return _isInsideScriptProperty; }
            set { _isInsideScriptProperty = value; }
        }

		/// <summary>
		/// Whether it is reading XML script or not
		/// </summary>
		public static bool IsReadingXML = false;
		
		/// <summary>
		/// Whether scripting is skipped
		/// </summary>
		public static bool SkipScripting = false;

		/// <summary>
		/// Whether scripting of object name is enabled or not.
		/// </summary>
		public bool ScriptName;

		/// <summary>
		/// The scripting journal file
		/// </summary>
		public static string JournalFile = null;

		private string _name = "Undefined";
		private string _scriptId = "Undefined";
		[XmlIgnore]
		public MPilotObject _parent;
		private MAnalysisObjects _analysisObjects = new MAnalysisObjects();
		[XmlIgnore]
		public MViewCaseStatus          ViewCaseStatus = new MViewCaseStatus();

		[XmlIgnore]
		public bool Reportable {
			get => reportable;
			set => reportable = value;
		}
		
		[RuleInterfaceVisible("ScriptId", "System.String", false, "Unique Script Id of this object")]
		public string ScriptId
		{
			get
			{
				return _scriptId;
			}
			set
			{
				// Every assigned ID passes through Misc.ReplaceInvalidScriptChars before it is
				// stored.
				_scriptId = GetUniqueScriptID(value);
			}
		}

		[XmlIgnore]
		public MPilotObject Parent
		{
			get { return _parent; }
			set { _parent = value; }
		}

		[RuleInterfaceVisible("Name", "System.String", false, "Name of this object")]
		public string Name
		{
			get { return _name; }
			set
			{
				// Journaling is opt-in per object through ScriptName; the end call clears the
				// static flag that the start call set.
				if (ScriptName) { __ScriptProperty("Name", value); }
				_name = value;
				if (ScriptName) { __EndScriptProperty(); }
			}
		}

		[XmlIgnore]
		[RuleInterfaceVisible("AnalysisObjects", "MAnalysisObjects", false, "Array of analysis objects")]
		public MAnalysisObjects AnalysisObjects
		{
			get { return _analysisObjects; }
			set { _analysisObjects = value; }
		}
		
		public MPilotObject() {}
		
		/// <summary>
		/// Returns the Long Scripting ID of an Object. Looping through the Parents to get the ID's
		/// </summary>
		/// <returns>String</returns>
		public string GetLongScriptID()
		{
			// Builds the path root first: a root "CS" with child "P1" gives "CS", the directory
			// separator, then "P1".
			MPilotObject po = this;
			StringBuilder sb = new StringBuilder(_scriptId);
			while (po.Parent != null)
			{
				po = po.Parent;
				sb.Insert(0, po.ScriptId + System.IO.Path.DirectorySeparatorChar);
			}
			return sb.ToString();
		}

		public virtual string GetScriptPrefix()
		{
			if (Parent == null) return ScriptId;
			// Unlike GetLongScriptID this joins with dots, e.g. "CS.P1"; __ScriptMethod uses this
			// full prefix, while __ScriptProperty writes only the object's own ID.
			return Parent.GetScriptPrefix() + "." + ScriptId;
		}

		public virtual void __ScriptProperty(string propertyP, object valueP)
		{
			// Each guard exits before the flag is set, so a skipped call leaves the flags
			// unchanged and a later __EndScriptProperty does no harm.
			if (IsReadingXML) return;		  
			if (SkipScripting) return;			  
			if (_isInsideScriptProperty) return;
			if (_isInsideScriptMethod) return;
			if(ScriptLines == null) return;
			
			try
			{
				// Set before formatting and left set after return; any exception while formatting
				// is swallowed, the line is simply not added, and the flag stays set until
				// __EndScriptProperty.
				_isInsideScriptProperty = true;
				StringBuilder sb = new StringBuilder();
				
				sb.Append(_scriptId + "." + propertyP + " = ");
				if (valueP is string) 
				{
					sb.Append("\"" + valueP + "\"");
				}
				else if (valueP is double)
				{
					// The invariant culture writes 1.5 as "1.5" whatever the machine's locale.
					sb.Append(((double)valueP).ToString(CultureInfo.InvariantCulture));
				}
				else if (valueP.GetType() == typeof(MEnumSteelType))
				{
					// Enum values of the listed types are written with their type name, e.g.
					// MEnumSteelType followed by a dot and the value's name.
					sb.Append("MEnumSteelType." + valueP.ToString());
				}
				else if (valueP.GetType() == typeof(MEnumDistRef))
				{
					sb.Append("MEnumDistRef." + valueP.ToString());
				}
				else if (valueP.GetType() == typeof(MEnumSegmentSide))
				{
					sb.Append("MEnumSegmentSide." + valueP.ToString());
				}
				else if (valueP.GetType() == typeof(MEnumWebDirection))
				{
					sb.Append("MEnumWebDirection." + valueP.ToString());
				}
				else if (valueP.GetType() == typeof(MPoint))
				{
					// The coordinates use the current culture, so commas are turned into dots: Y
					// 1,5 and Z 2 give "new MPoint(1.5,2)".
					sb.Append("new MPoint(" + ((MPoint)valueP).Y.ToString().Replace(',', '.') +"," + ((MPoint)valueP).Z.ToString().Replace(',', '.') + ")");
				}
				else if (valueP.GetType() == typeof(MEnumLevel1))
				{
					sb.Append("MEnumLevel1." + valueP.ToString());
				}
				else if (valueP.GetType() == typeof(MEnumLevel2))
				{
					sb.Append("MEnumLevel2." + valueP.ToString());
				}
				else if (valueP.GetType() == typeof(EHeelType))
				{
					sb.Append("EHeelType." + valueP.ToString());
				}
				else if (valueP.GetType() == typeof(EWeldedTo))
				{
					sb.Append("EWeldedTo." + valueP.ToString());
				}
				else if (valueP.GetType() == typeof(ESuppStiffener))
				{
					sb.Append("ESuppStiffener." + valueP.ToString());
				}
				else if (valueP.GetType() == typeof(MCutOutType))
				{
					sb.Append("MCutOutType." + valueP.ToString());
				}
				else if (valueP.GetType() == typeof(bool))
				{
					// Lower-cases the bool text, giving "true" or "false".
					sb.Append(valueP.ToString().ToLower());
				}
                else
				{
					sb.Append(valueP.ToString());
				}

				sb.Append(";");
				// For example, object ID P1, property Name and value Deck produce the line:
				// P1.Name = "Deck";
				ScriptLines.Add(sb.ToString());
			}
			catch (Exception)
			{
			}
		}
		
		public virtual void __EndScriptProperty()
        {
			_isInsideScriptProperty = false;			
        }

		/// <summary>
		/// Writes a call line like "CS.P1.Method(\"a\",2);"; strings are quoted, other arguments
		/// are formatted with the invariant culture.
		/// </summary>
		public virtual void __ScriptMethod(string nameP, params object[] args)
		{
			if (IsReadingXML) return;
			if (SkipScripting) return;
			if (_isInsideScriptMethod) return;
			if (_isInsideScriptProperty) return;
			if(ScriptLines == null) return;
			try
			{
				_isInsideScriptMethod = true;
				StringBuilder sb = new StringBuilder();
				
				// Arguments are joined by commas with no spaces; strings are wrapped in quotes,
				// and everything else goes through Convert.ToString with the invariant culture.
				sb.Append(GetScriptPrefix() + "." + nameP + "(");
				
				bool isFirst = true;
				foreach(object argument in args)
				{
					if (!isFirst) { sb.Append(","); }
					if( argument.GetType() == typeof(string))
					{
						sb.Append("\"");
					}
					sb.Append( Convert.ToString(argument, CultureInfo.InvariantCulture));
					if( argument.GetType() == typeof(string))
					{
						sb.Append("\"");
					}
					isFirst = false;
				}
				sb.Append(");");
				ScriptLines.Add(sb.ToString());
			}
			catch (Exception)
			{
			}
		}
		
		public void __EndScriptMethod()
        {
			_isInsideScriptMethod = false;
		}

		public virtual bool isEqual(MPilotObject objToCompare) 
		{
			// Reference equality only; subclasses may override this.
			if (objToCompare == this) { return true; }
			return false;
		}
		
		public virtual void Update(MPilotObject objToUpdateFrom){}
		
		public virtual void Remove() {}
		
		public static string GetUniqueScriptID(string scriptIDInput)
		{
			return Misc.ReplaceInvalidScriptChars(scriptIDInput);
		}

        /// <summary>
        /// Returns the prefix plus one more than the highest number after it in existing IDs: IDs
        /// P1, P3 and Px with prefix P split into 1, 3 and x, the highest parsed value is 3, so the
        /// result is P4. An empty list gives P1, and any item that is not an MPilotObject ends the
        /// search with an ID made from the prefix, "_InvalidObject_" and a new GUID.
        /// </summary>
        public static string GetUniqueScriptID(System.Collections.ArrayList list, string prefix)
        {
            int lastIndex = 0;
            prefix = GetUniqueScriptID(prefix);
            foreach (object o in list)
            {
                if (o is MPilotObject obj)
                {
                    string[] stringSep = (new [] {prefix});
                    // No StartsWith check is made here, so an ID is counted whenever its first
                    // piece after splitting on the prefix parses as a number.
                    var sliced = obj.ScriptId.Split(stringSep, StringSplitOptions.RemoveEmptyEntries);
                    if (sliced.Length > 0)
                    {
                        string str = sliced[0];
                        int index = -1;
                        try
                        {
                            index = int.Parse(str);
                            if (index > lastIndex)
                            {
                                lastIndex = index;
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                else { return prefix + "_InvalidObject_" + Guid.NewGuid(); }
            }
            lastIndex += 1;
			return GetUniqueScriptID(prefix + lastIndex);
        }

        /// <summary>
        /// Same numbering over plain strings, but null entries and those not starting with the
        /// prefix are skipped: {"S2", "S10", null, "T5"} with prefix S gives 10, so the result is
        /// S11.
        /// </summary>
        public static string GetUniqueScriptID(string[] list, string prefix)
        {
            int index = 0;
            prefix = GetUniqueScriptID(prefix);
            string[] stringSep = (new[] { prefix });
            foreach (string str1 in list)
            {
                if (str1 != null && str1.StartsWith(prefix))
                {
                    string[] sliced = str1.Split(stringSep, StringSplitOptions.RemoveEmptyEntries);
                    if (sliced.Length > 0)
                    {
                        string str = sliced[0];
                        if (int.TryParse(str, out int result) && result > index)
                        {
                            index = result;
                        }
                    }
                }
            }
            index += 1;
            return GetUniqueScriptID(prefix + index);
        }

		public MAnalysisObject GetAnalysisObject(MEnumAnalysisObjectType type)
		{
			return AnalysisObjects.GetAnalysisObject(type);
		}

		/// <summary>
		/// Shared static instance created once for all callers.
		/// </summary>
		public static MPilotObject NOOBJECT = new MPilotObject();
	}
}
