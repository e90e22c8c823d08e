/*
 * Wraps one calculation tool stored as a `File` record through `IFileHandler`. The tool's metadata
 * lives in typed `FileAttribute` entries attached to that file. One constructor wraps an existing
 * record. Another uploads a local file as a new tool. A third holds plain values with no record,
 * and a fourth fetches a record by ID. Most property setters change the attribute object held in
 * the file's own attribute array and then send the whole file back through `UpdateFileData`. When
 * there is no record or attribute, they fall back to local fields. `CheckOut` reloads the latest
 * version of the tool and locks it for the current user. `CheckIn` then uploads new content, but
 * only for that same user.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.FileHandler;
using File = GALDALOR.BRIX.FileHandler.File;

namespace GALDALOR.NMCP.WorkflowManager.BRUM
{
	public class CalculationTool
	{
		/// <summary>
		/// When `_file` is null, the object was built from plain values, and getters return their
		/// fallback fields or empty defaults.
		/// </summary>
		private File _file;
		private FileAttribute _category;
		private FileAttribute _ruleref;
		private FileAttribute _tooldescription;
		private FileAttribute _toolApplication;
		private FileAttribute _type;
		private FileAttribute _revisionresponsible;
		private FileAttribute _revisiondescription;
		private FileAttribute _revisionaction;
		private FileAttribute _checkOutStatus;
		private FileAttribute _responsibleUnit;
		private FileAttribute _ruleEdition;
		/// <summary>
		/// This stays null for the plain-values constructor. That is harmless, because in that case
		/// every setter takes its fallback branch and never calls it.
		/// </summary>
		private readonly IFileHandler _fileHandlerFacade;
		private Guid _fileOid = Guid.Empty;
		private string _version = string.Empty;
		private string _name = string.Empty;
		private string _ruleReference = string.Empty;
		private string _responseUnit = string.Empty;
		private string _description = string.Empty;
		private string _ruleEd = string.Empty;
		private static readonly TraceSwitch _traceSwitch = new TraceSwitch("GALDALOR.NMCP.WorkflowManager.BL", "CalculationTool"); 
		private enum ToolApplications
		{
			Excel,
			Mathlab,
			Mathcad,
			Unknown
		}
		/// <summary>
		/// These texts are the values the revision-action attribute can hold.
		/// </summary>
		public struct ActionType
		{
			public const string Add = "Add";
			public const string EditFile = "Edit file";
			public const string EditInformation = "Edit information";
			public const string Delete = "Delete";
			public const string Unknown = "Unknown";
		}

		private readonly List<FileItem> _files = new List<FileItem>();

		/// <summary>
		/// Requires `f.attributes` to be non-null, because `InitProperties` loops over it straight
		/// away.
		/// </summary>
		public CalculationTool(File f, IFileHandler fhf)
		{
			_file = f;
			_fileHandlerFacade = fhf;
			InitProperties();
		}

		/// <summary>
		/// `isExist` comes back true only when a tool with the same original file name is already
		/// stored. In that case nothing is uploaded.
		/// </summary>
		public CalculationTool(string f, IFileHandler fhf, string newName, string revisionDescription, ref bool isExist)
		{
			isExist = false;
			_fileHandlerFacade = fhf;
			try
			{
				//Lookup if tool has been added before
				Guid fileGuid = Guid.NewGuid();
				int newRev = 1;
				FileSearch fileNameSearch = new FileSearch();
				fileNameSearch.types = new[] { "CalculationToolType" };
				fileNameSearch.nameOriginal = Path.GetFileName(f);
				File[] searchResult = _fileHandlerFacade.SearchFiles(fileNameSearch);
			
				foreach (var v in searchResult)
				{
					v.name = newName;
					fileGuid = v.group;
					// This computes the highest stored version plus one: with versions 1 and 2
					// found, `newRev` becomes 3.
					if (v.versionNumber >= newRev)
					{
						newRev = v.versionNumber + 1;
					}
				}

				//Add file to repository
				string s = "Add";
				FileInfo fi = new FileInfo(f);
				//Create byte array of file
				byte[] fileBytes = System.IO.File.ReadAllBytes(f);

				_file = new File
				{
					name = Path.GetFileNameWithoutExtension(f),
					nameOriginal = Path.GetFileName(f),
					path = Path.GetFullPath(f),
					fileExtension = Path.GetExtension(f),
					created = fi.CreationTime,
					lastModified = fi.LastWriteTime,
					origin = enumOrigin.Other,  //first time file is loaded into DB it has to be calculated
					group = fileGuid,
					type = "CalculationToolType",
					size = fileBytes.Length,
					versionNumber = ((searchResult != null)?  searchResult.Length + 1 : 1)
				};
				// For an existing tool the method returns before any attribute is created and
				// before `AddFile`. The built `File` is never stored, and the attribute fields
				// stay null.
				if (newRev > 1)
				{
					MessageBox.Show(string.Format("The tool \"{0}\" has already existed", Name), "Warning", MessageBoxButtons.OK,
						MessageBoxIcon.Asterisk);
					isExist = true;
					return;
				}

				// A new tool gets all ten attributes. Each starts empty except revision
				// responsible (the current user), revision description (the argument) and revision
				// action ("Add").
				_responsibleUnit = new FileAttribute
				{
					type = "CalculationToolResponsibleUnit",
					value = String.Empty
				};

				_ruleEdition = new FileAttribute
				{
					type = "CalculationToolRuleEdition",
					value = String.Empty
				};

				_category = new FileAttribute
				{
					type = "CalculationToolCategory",
					value = String.Empty
				};

				_ruleref = new FileAttribute
				{
					type = "CalculationToolRuleReference",
					value = String.Empty
				};

				_tooldescription = new FileAttribute
				{
					type = "CalculationToolDescription",
					value = String.Empty
				};
				_toolApplication = new FileAttribute
				{
					type = "CalculationToolApplication",
					value = String.Empty
				};

				_type = new FileAttribute
				{
					type = "CalculationToolToolType",
					value = String.Empty
				};
				_revisionresponsible = new FileAttribute
				{
					type = "CalculationToolRevisionResponsible",
					value = Environment.UserName
				};
				_revisiondescription = new FileAttribute
				{
					type = "CalculationToolRevisionDescription",
					value = revisionDescription
				};
				_revisionaction = new FileAttribute
				{
					type = "CalculationToolRevisionAction",
					value = s
				};
				_file.attributes = new[] { _category, _ruleEdition, _responsibleUnit, _ruleref, _tooldescription, _toolApplication, _type, _revisionresponsible, _revisiondescription, _revisionaction };
			
				// The ID returned for the stored file is kept in `_fileOid`.
				_fileOid = _fileHandlerFacade.AddFile(fileBytes, _file, true);

			}
			catch (Exception e)
			{

				// On any failure the object is left partly built and `isExist` stays false. The
				// error is logged and also shown to the user.
				string message = "Unable to create tool";
				BxLog.LogException("GALDALOR.NMCP.WorkflowManager.BL.CalculationTool", message, e,
					Environment.UserName, _traceSwitch, true);
				MessageBox.Show(message, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// Adds responsible-unit and rule-edition attributes to records that lack them. It then
		/// sets `RevisionAction`, which saves the file and with it the added attributes. Needs a
		/// loaded `_file` and an existing revision-action attribute, or the setter throws.
		/// </summary>
		public void InitialMissingAttributes()
		{
			if ((_responsibleUnit == null) || (_ruleEdition == null))
			{
				if (_responsibleUnit == null)
				{
					_responsibleUnit = new FileAttribute
					{
						type = "CalculationToolResponsibleUnit",
						value = String.Empty
					};
				}
				if (_ruleEdition == null)
				{
					_ruleEdition = new FileAttribute
					{
						type = "CalculationToolRuleEdition",
						value = String.Empty
					};
				}

				var attributes = new List<FileAttribute>();
				foreach (FileAttribute fa in _file.attributes)
				{
					attributes.Add(fa);
				}
				// When only one attribute was missing, the other is already in the list as the
				// same object, so this check prevents adding it a second time.
				if (!attributes.Contains(_responsibleUnit))
				{
					attributes.Add(_responsibleUnit);
				}
				if (!attributes.Contains(_ruleEdition))
				{
					attributes.Add(_ruleEdition);
				}
				_file.attributes = attributes.ToArray();
			}
			RevisionAction = ActionType.EditInformation;
		}

		/// <summary>
		/// With no record and no handler, every value is held in a local field. This is the only
		/// place `VersionNauticusToolLocal` is set.
		/// </summary>
		public CalculationTool(string name, string ruleReference, string version, string toolType, string description)
		{
			this.Name = name;
			this.RuleReference = ruleReference;
			this.VersionNauticusToolLocal = version;
			this.ToolTypeDescription = toolType;
			this.Description = description;
		}

		/// <summary>
		/// Builds its own handler with the default connection type. `InitProperties` is not called,
		/// so the attribute fields stay null until `CheckOut` fills them.
		/// </summary>
		public CalculationTool(Guid oid)
		{
			_fileHandlerFacade = new FileHandlerCF(default(BFConnectionType), BasisCommon.DefaultUserInfo);
			_file = _fileHandlerFacade.GetFile(oid);
		}

		/// <summary>
		/// The getter reads the attribute if one exists, otherwise the local field. The setter
		/// saves the whole file through the handler when the attribute exists, otherwise it only
		/// stores locally. The properties below follow the same pattern.
		/// </summary>
		public string RuleReference
		{
			get
			{
				if (_ruleref == null)
				{
					return _ruleReference;
				}
				return _ruleref.value;
			}
			set
			{
				if (_ruleref != null)
				{
					_ruleref.value = value;
					_fileHandlerFacade.UpdateFileData(_file);
				}
				else
				{
					_ruleReference = value;
				}
			}
		}

		public string RuleEdition
		{
			get
			{
				if (_ruleEdition == null)
				{
					return _ruleEd;
				}
				return _ruleEdition.value;
			}
			set
			{
				if (_ruleEdition != null)
				{
					_ruleEdition.value = value;
					_fileHandlerFacade.UpdateFileData(_file);
				}
				else
				{
					_ruleEd = value;
				}
			}
		}

		public string ResponsibleUnit
		{
			get
			{
				if (_responsibleUnit == null)
				{
					return _responseUnit;
				}
				return _responsibleUnit.value;
			}
			set
			{
				if (_responsibleUnit != null)
				{
					_responsibleUnit.value = value;
					_fileHandlerFacade.UpdateFileData(_file);
				}
				else
				{
					_responseUnit = value;
				}
			}
		}

		public string Description
		{
			get
			{
				if (_tooldescription == null)
				{
					return _description;
				}
				return _tooldescription.value;
			}
			set
			{
				if (_tooldescription != null)
				{
					_tooldescription.value = value;
					_fileHandlerFacade.UpdateFileData(_file);
				}
				else
				{
					_description = value;
				}
			}
		}


		public string Name
		{
			get
			{
				if (_file == null)
				{
					return _name;
				}
				return _file.name;
			}
			set
			{
				if (_file != null)
				{
					_file.name = value;
					_fileHandlerFacade.UpdateFileData(_file);
				}
				else
				{
					_name = value;
				}
			}
		}

		/// <summary>
		/// This is the original file name including its extension. `CheckOut` and
		/// `VersionLatestRevision` search for other versions by it.
		/// </summary>
		public string FullName
		{
			get
			{
				if (_file == null)
				{
					return String.Empty;
				}
				return _file.nameOriginal;
			}
			set
			{
				if (_file != null)
				{
					_file.nameOriginal = value;
					_fileHandlerFacade.UpdateFileData(_file);
				}
			}
		}

		/// <summary>
		/// Any non-empty "CheckedOutBy" value counts as checked out, and that value is the user
		/// holding the tool.
		/// </summary>
		public bool CheckOutStatus
		{
			get
			{
				if (_checkOutStatus == null)
				{
					return false;
				}
				return _checkOutStatus.value.Length > 0;
			}
		}

		public string CheckedOutResponsible
		{
			get
			{
				if (CheckOutStatus)
				{
					return _checkOutStatus.value;
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// Returns false with a message if someone already holds the tool. Otherwise it swaps in
		/// the newest stored version, rebinds the attribute fields to it, checks out its group for
		/// the current user and reads back the lock attribute. If the search finds nothing,
		/// indexing `result[0]` throws.
		/// </summary>
		public bool CheckOut(out string message)
		{
			message = String.Empty;
			if (!CheckOutStatus)
			{
				FileSearch fs = new FileSearch();
				fs.types = new[] { "CalculationToolType" };
				fs.nameOriginal = Path.GetFileName(FullName);
				File[] result = _fileHandlerFacade.SearchFiles(fs);

				int maxVer = 1;
				int maxIndex = 0;
				//Find latest version of file
				for (int i = 0; i < result.Length; i++)
				{
					// Because of `>=`, the last entry among equal highest versions wins. For
					// versions [1, 3, 2], index 1 is chosen.
					if (result[i].versionNumber >= maxVer)
					{
						maxVer = result[i].versionNumber;
						maxIndex = i;
					}
				}

				//Update this object to the latest version of File object
				_file = result[maxIndex];
				foreach (FileAttribute fa in _file.attributes)
				{
					switch (fa.type)
					{
						case "CalculationToolCategory":
							_category = fa;
							break;
						case "CalculationToolResponsibleUnit":
							_responsibleUnit = fa;
							break;
						case "CalculationToolRuleEdition":
							_ruleEdition = fa;
							break;
						case "CalculationToolRuleReference":
							_ruleref = fa;
							break;
						case "CalculationToolDescription":
							_tooldescription = fa;
							break;
						case "CalculationToolToolType":
							_type = fa;
							break;
						case "CalculationToolApplication":
							_toolApplication = fa;
							break;
						case "CalculationToolRevisionResponsible":
							_revisionresponsible = fa;
							break;
						case "CalculationToolRevisionDescription":
							_revisiondescription = fa;
							break;
						case "CalculationToolRevisionAction":
							_revisionaction = fa;
							break;
					}

				}

				//Check out file and get check out attribute of the file revision
				_fileHandlerFacade.CheckOut(_file.group, Environment.UserName);
				// If the revision has no "CheckedOutBy" attribute, `as` yields null, and
				// `CheckOutStatus` then reports false.
				_checkOutStatus = _fileHandlerFacade.GetFileRevision(_file, 1).AttributeList.FindItem("type", "CheckedOutBy") as FileAttribute;
				return true;
			}
			else
			{
				message = String.Format("The tool is checked out by user '{0}'.", CheckedOutResponsible.ToUpper());
				return false;
			}
		}

		/// <summary>
		/// Works only when the tool is checked out to exactly `Environment.UserName`, compared
		/// case-sensitively. Unreadable or empty files are refused with a message. On success
		/// `_file` is replaced by the record the handler returns, and the lock attribute is read
		/// again.
		/// </summary>
		public bool CheckIn(string fileName, out string message)
		{
			message = string.Empty;
			if (CheckOutStatus && (CheckedOutResponsible == Environment.UserName))
			{
				Exception exception;
				//Create byte array of file
				var content = Utilities.FileToByteArray(fileName, out exception);
				if (exception != null)
				{
					message = exception.Message;
					return false;
				}
				if (content.Length == 0)
				{
					message = "Unable to check in as the file is empty.";
					return false;
				}

				_file = _fileHandlerFacade.CheckIn(content, _file, Environment.UserName);
				_checkOutStatus = _fileHandlerFacade.GetFileRevision(_file, 1).AttributeList.FindItem("type", "CheckedOutBy") as FileAttribute;
				return true;
			}
			message = string.Format("Unable to check in as the tool is checked out by user '{0}'", CheckedOutResponsible.ToUpper());
			return false;
		}

		/// <summary>
		/// Fetches the content from the repository on every access. Needs `_file` to be set.
		/// </summary>
		public byte[] ByteArray
		{
			get
			{
				return _fileHandlerFacade.GetFile(_file.guid).content;
			}
		}

		public string OriginalPath
		{
			get
			{
				if (_file == null)
				{
					return String.Empty;
				}
				return _file.path;
			}
			set
			{
				if (_file != null)
				{
					_file.path = value;
					_fileHandlerFacade.UpdateFileData(_file);
				}
			}
		}

		public string RevisionDescription
		{

			get
			{
				if (_revisiondescription == null)
				{
					return String.Empty;
				}
				return _revisiondescription.value;
			}
			set
			{
				if (_revisiondescription != null)
				{
					_revisiondescription.value = value;
					_fileHandlerFacade.UpdateFileData(_file);
				}
			}
		}

		/// <summary>
		/// The getter ignores the stored text: it returns Add for version 1, "Edit file" for any
		/// other version, and Unknown when there is no attribute. The setter turns null into "" and
		/// throws if the attribute is missing.
		/// </summary>
		public string RevisionAction
		{
			get
			{
				if (_revisionaction != null)
				{
					if (Version == 1)
					{
						return CalculationTool.ActionType.Add;
					}
					return CalculationTool.ActionType.EditFile;
				}
				return CalculationTool.ActionType.Unknown;
			}
			set
			{
				_revisionaction.value = value ?? string.Empty;
				_fileHandlerFacade.UpdateFileData(_file);
			}
		}

		public string RevisionResponsible
		{
			get
			{
				if (_revisionresponsible == null)
				{
					return String.Empty;
				}
				// The stored user name is returned in upper case.
				return _revisionresponsible.value.ToUpper();
			}
			set
			{
				if (_revisionresponsible != null)
				{
					_revisionresponsible.value = value;
					_fileHandlerFacade.UpdateFileData(_file);
				}
			}
		}

		public string RevisionDate
		{
			get
			{
				if (_file != null)
				{
					// `lastModified` is nullable, and `.Value` throws if it has no value.
					return Utilities.FormatToCustomDateTimeString(_file.lastModified.Value);
				}
				return string.Empty;
			}
		}

		public DateTime RevisionDateSort
		{
			get
			{
				if (_file != null)
				{
					return _file.lastModified.Value;
				}
				// With no file this returns the current time. The setter only changes the local
				// record and does not save it.
				return DateTime.Now;
			}
			set
			{
				if (_file != null)
				{
					_file.lastModified = value;
				}
			}
		}

		/// <summary>
		/// Returns the stored application name when it is not empty. Otherwise it derives a name
		/// from the file extension, and it returns Unknown when there is no application attribute.
		/// </summary>
		public string ToolTypeDescription
		{
			get
			{
				if (_toolApplication != null)
				{
					if (_toolApplication.value != string.Empty)
					{
						return _toolApplication.value;
					}
					return GetToolType(_file.fileExtension);
				}
				return ToolApplications.Unknown.ToString();
			}
			set
			{
				if (_toolApplication != null)
				{
					_toolApplication.value = value;
					_fileHandlerFacade.UpdateFileData(_file);
				}
			}
		}

		/// <summary>
		/// Matching ignores case, so ".XLSX" gives Excel, ".xmcd" gives Mathcad, ".m" gives
		/// Mathlab, and any other extension gives Unknown. A null extension throws.
		/// </summary>
		public static string GetToolType(string fileExtension)
		{
			string val = ToolApplications.Unknown.ToString();
			if (fileExtension.ToLower() == ".xls" || fileExtension.ToLower() == ".xlt" || fileExtension.ToLower() == ".xlsx")
			{
				val = ToolApplications.Excel.ToString();
			}
			else if (fileExtension.ToLower() == ".mcd" || fileExtension.ToLower() == ".xmcd")
			{
				val = ToolApplications.Mathcad.ToString();
			}
			else if (fileExtension.ToLower() == ".m")
			{
				val = ToolApplications.Mathlab.ToString();
			}
			return val;
		}

		/// <summary>
		/// Any tool backed by a file counts as Library, and one without a file counts as Nauticus.
		/// `ActivateIdentifier` therefore returns the file GUID or the name.
		/// </summary>
		private ToolType ToolTypeEnum
		{
			get
			{
				if (_file != null)
				{
					return ToolType.Library;
				}
				return ToolType.Nauticus;

			}
		}
		public string ActivateIdentifier
		{
			get
			{
				if (ToolTypeEnum == ToolType.Library)
				{
					return OID.ToString();
				}
				if (ToolTypeEnum == ToolType.Nauticus)
				{
					return Name;
				}
				return string.Empty;
			}
		}

		public Guid OID
		{
			get
			{
				if (_file == null)
				{
					return Guid.Empty;
				}
				return _file.guid;
			}
		}

		public string VersionNauticusToolLocal
		{
			get
			{
				return _version;
			}
			private set
			{
				_version = value;
			}
		}

		public int Version
		{
			get
			{
				if (_file == null)
				{
					return 0;
				}
				return _file.versionNumber;
			}
		}
		public int VersionLatest
		{
			get
			{
				if (_file == null)
				{
					return 0;
				}
				return VersionLatestRevision();
			}
		}

		/// <summary>
		/// Returns the highest version among stored tools with the same original name, and never
		/// less than 1. For versions [2, 5, 3] it returns 5, and for no matches it returns 1.
		/// </summary>
		private int VersionLatestRevision()
		{
			FileSearch fs = new FileSearch();
			fs.types = new[] { "CalculationToolType" };
			fs.nameOriginal = Path.GetFileName(FullName);
			File[] result = _fileHandlerFacade.SearchFiles(fs);

			int maxVer = 1;

			//Find latest version of file
			foreach (var t in result)
			{
				if (t.versionNumber >= maxVer)
				{
					maxVer = t.versionNumber;
				}
			}

			return maxVer;
		}

		/// <summary>
		/// Binds each field to the attribute object inside `_file.attributes` itself, so later
		/// setter changes travel with `_file`. Unknown types are skipped, and a repeated type keeps
		/// the last one. Unlike `CheckOut`, it also picks up "CheckedOutBy".
		/// </summary>
		protected void InitProperties()
		{
			foreach (FileAttribute fa in _file.attributes)
			{
				switch (fa.type)
				{
					case "CalculationToolCategory":
						_category = fa;
						break;
					case "CalculationToolResponsibleUnit":
						_responsibleUnit = fa;
						break;
					case "CalculationToolRuleEdition":
						_ruleEdition = fa;
						break;
					case "CalculationToolRuleReference":
						_ruleref = fa;
						break;
					case "CalculationToolDescription":
						_tooldescription = fa;
						break;
					case "CalculationToolToolType":
						_type = fa;
						break;
					case "CalculationToolApplication":
						_toolApplication = fa;
						break;
					case "CalculationToolRevisionResponsible":
						_revisionresponsible = fa;
						break;
					case "CalculationToolRevisionDescription":
						_revisiondescription = fa;
						break;
					case "CalculationToolRevisionAction":
						_revisionaction = fa;
						break;
					case "CheckedOutBy":
						_checkOutStatus = fa;
						break;
				}

			}
		}
		/// <summary>
		/// Creates a `FileItem`, appends it to `_files` and returns it to the caller.
		/// </summary>
		public FileItem AddFile(string name, long size, string md5)
		{
			var fi = new FileItem(name, size, md5);
			_files.Add(fi);
			return fi;
		}

	}

	/// <summary>
	/// Holds a file name, size and MD5 text, which are set once in the constructor and not changed
	/// afterwards.
	/// </summary>
	public class FileItem
	{
		private readonly long _filesize;
		private readonly string _filename = string.Empty;
		private readonly string _filemd5 = string.Empty;

		public FileItem(string name, long size, string md5)
		{
			_filename = name;
			_filesize = size;
			_filemd5 = md5;
		}
	}
}
