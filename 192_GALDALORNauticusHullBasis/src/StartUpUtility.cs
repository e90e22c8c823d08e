using System;
using System.Collections;
using System.IO;

namespace GALDALOR.Nauticus.Hull.Basis
{
	/// <summary>
	/// Holds at most one startup file; failed loads clear it and every accessor then returns an
	/// empty or default value.
	/// </summary>
	public class StartUpUtility
	{
		private StartUpXML _xml;
		private string _startupFileName = "";
		private string _pathVessels="";
		private string _pathInstall="";
        private string _pathVesselsLocal = "";
		/// <summary>
		/// return the hull installation folder
		/// </summary>
		public string PathHullInstalled()
		{
			// Each path is resolved once and cached; an empty result is looked up again next call.
			if (_pathInstall=="")
				_pathInstall = HullPath.InstallDir();

			return _pathInstall;
		}

		/// <summary>
		/// return path to vessels \vessels folder where all vessels are stored
		/// </summary>
		public string PathVessels()
		{
			if (_pathVessels == "")
				_pathVessels = HullPath.ShipDir();

			return _pathVessels;
		}

        /// <summary>
        /// return path to vessels \Local\vessels folder where all vessels are stored, with locked models and inputs
        /// </summary>
        public string PathVesselsLocal()
        {
            if (_pathVesselsLocal == "")
                _pathVesselsLocal = HullPath.ShipDirLocal();

            return _pathVesselsLocal;
        }

		/// <summary>
		/// read paths from the nauticus.ini settings.
		/// </summary>
		/// <param name="section">ini file data section</param>
		/// <param name="key">file key within section</param>
		public string NauticusIniRead(string section, string key)
        {
			return NauticusIniFile.ReadValue(section, key);
		}

		/// <summary>
		/// write a value under the section/key specified to the nauticus.ini
		/// </summary>
		/// <param name="section">ini file section</param>
		/// <param name="key">key within section</param>
		/// <param name="val">value to be written</param>
		public void NauticusIniWrite(string section, string key, string val)
        {
			NauticusIniFile.WriteValue(section, key, val);
		}

		/// <summary>
		/// Load a startup XMl (arguments for hull)
		/// </summary>
		/// <param name="xmlfile"></param>
		public bool LoadStartupXML(string xmlfile)
		{
			string dummy;
			return LoadStartupXML(xmlfile, out dummy);
		}

		/// <summary>
		/// Create a new startup XML
		/// </summary>
		/// <param name="xmlfile"></param>
		public bool CreateStartupXML(string xmlfile, out string errmsg)
		{
			errmsg = "";
			// Surrounding quotes from a command line are stripped.
			if (xmlfile.StartsWith("\"") && xmlfile.EndsWith("\""))
				xmlfile = xmlfile.Trim(new char[]{'"'});

			try
			{
				_xml = new StartUpXML();
				// Only sets the target name; nothing is written until SaveStartupXML.
				_startupFileName = xmlfile;
				return true;
			
			}
			catch (Exception exc)
			{
				errmsg = exc.Message;
			}
			_xml = null;
			_startupFileName = "";
			
			return false;
		}

		/// <summary>
		/// Load a XML
		/// </summary>
		/// <param name="xmlfile"></param>
		public bool LoadStartupXML(string xmlfile, out string errmsg)
		{
            errmsg = "";
            if (xmlfile.StartsWith("\"") && xmlfile.EndsWith("\""))
                xmlfile = xmlfile.Trim(new char[] { '"' });

            if (File.Exists(xmlfile))
			{
				try
				{
                    _xml = StartUpXML.ReadXML(xmlfile, out errmsg);
                    if (_xml == null)
                    {
                        _startupFileName = "";
                        return false;
                    }
					_startupFileName = xmlfile;

                    // Read warnings with a usable document are kept in its message log instead of
                    // failing the load.
                    if (_xml != null && !string.IsNullOrWhiteSpace(errmsg))
                    {
                        _xml.MessageLog.Add(new LMessage(2, "Error when loading Startup XML", errmsg));
                    }

                    // special cases when a vessel is placed in special folder (eg. vessel template during new)
                    var spesfolder = GetComandArgument("SpecialVesselFolder");
                    // A SpecialVesselFolder command registers the folder process-wide for the
                    // file's vessel id, so HullPath resolves it there afterwards.
                    if (!string.IsNullOrWhiteSpace(spesfolder))
                    {
                        var vesselId = this.VesselId();
                        if (!string.IsNullOrWhiteSpace(vesselId))
                        {
                            HullPath.SpecialVesselFolder_Add(vesselId, spesfolder);
                        }
                    }
					return true;			
				}
				catch (Exception exc)
				{
					errmsg = exc.Message;
				}
			}
			else
			{
				errmsg = "File not found: '" + xmlfile + "'.";
			}

			// Any failure leaves no document loaded and no file name set.
			_xml = null;
			_startupFileName = "";
			return false;
		}

		/// <summary>
		/// get the value of the vesselId attribute
		/// </summary>
		public string VesselId()
		{
			if (_xml != null)
				return _xml.VesselId;
			return "";
		}

		public string [] GetCommandsAndArgumentsArray()
		{
			string [] aRes = null;
			ArrayList al = new ArrayList();

			if (_xml != null)
			{
				foreach (AppCommand ac in _xml.AppCommands)
					al.Add((ac.command + " " + ac.attribute).Trim());
				
				aRes = (string [])al.ToArray(typeof(System.String));
			}

			// Null, not empty, when nothing is loaded.
			return aRes;
		}

		public string GetComandAndArgument(int index)
		{
			string res = "";
			if (_xml != null)
			{
				if (index >=0 && index < _xml.AppCommands.Length)
					res = (_xml.AppCommands[index].command + " " + _xml.AppCommands[index].attribute).Trim();
			}
			return res;
		}

		public string GetComand(int index)
		{
			string res = "";
			if (_xml != null)
			{
				if (index >=0 && index < _xml.AppCommands.Length)
					res = _xml.AppCommands[index].command;
			}
			return res;
		}

		public string GetComandArgument(int index)
		{
			string res = "";
			if (_xml != null)
			{
				if (index >=0 && index < _xml.AppCommands.Length)
					res = _xml.AppCommands[index].attribute;
			}
			return res;
		}

		public string GetComandArgument(string command)
		{
			string res = "";
			if (_xml != null)
			{
				foreach (AppCommand c in _xml.AppCommands)
					if (c.command == command) return c.attribute;
			}
			return res;
		}

		public int CountCommands()
		{
			if (_xml != null)
			{
				return _xml.AppCommands.Length;
			}
			// -1 distinguishes "nothing loaded" from a file with zero commands.
			return -1;
		}

		public string SaveStartupXML()
		{
			// Requires a prior successful load or create; returns an error text instead of
			// throwing.
			if (_xml == null || _startupFileName == "")
				return "An XML file must be loaded before save.";

			try
			{
				_xml.WriteXML(_startupFileName);
				return "";
			}
			catch (Exception exc)
			{
				return "FAIL to save '" + _startupFileName + "'. " + exc.Message;
			}
		}

		public string XPos
		{
			get
			{
				if (_xml != null)
					return _xml.XPos;
				return "";
			}
			set
			{
				if (_xml != null)
					_xml.XPos = value;
			}
		}

		/// <summary>
		/// Set result values if startupxml is present.
		/// </summary>
		/// <param name="resultValue"></param>
		/// <param name="resultDescription"></param>
		public void SetResult(int resultValue, string resultDescription)
		{
			if (_xml != null)
			{
				_xml.ResultDescription = resultDescription;
				_xml.ResultValue = resultValue;
			}
		}

		public bool GetResult(ref int resultValue, ref string resultDescription)
		{
			if (_xml != null)
			{
				resultDescription = _xml.ResultDescription;
				resultValue = _xml.ResultValue;
				return true;
			}
			return false;
		}

		public void AddMessage(int type, string msg)
		{
            // Null or empty messages are dropped.
            if (_xml != null && msg != null && msg != "")
				_xml.MessageLog.Add(new LMessage(type, msg));
		}

		public void AddMessage(int type, string msg, string description)
		{
			if (_xml != null && msg != null && msg != "")
				_xml.MessageLog.Add(new LMessage(type, msg, description));
		}

		/// <summary>
		/// Return the messages loaded from startup xml with AddMessage().
		/// </summary>
		public LMessage[] GetMessageLog()
		{
            if (_xml != null)
                return _xml.MessageLog.ToArray();

            return new LMessage[0];
		}
	}
}
