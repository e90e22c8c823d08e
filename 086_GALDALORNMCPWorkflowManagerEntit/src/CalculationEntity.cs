/*
 * Wraps a stored calculation record, turning its string and Guid columns into typed views such as
 * tool type, status, modification time, history and version numbers. It loads its attachment,
 * parent tree object and design code on first use through service classes. To launch a
 * calculation, PreActivate writes the calculation data into temp files and picks a command and
 * watch files. Activate then starts that command, and edited files come back through
 * UpdateAttachment, UpdateAttachmentAsync or SaveDataFromStream. The private _AttachmentEntity
 * cache is state shared by nearly every method: the Attachment getter fills it, the AddAttachment
 * overloads replace it and Refresh clears it.
 */
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Services;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Utilities;
using DateTimeConverter = GALDALOR.NMCP.WorkflowManager.EntityFramework.Utilities.DateTimeConverter;
using GALDALOR.NMCP.WorkflowManager.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using ILogger = GALDALOR.NMCP.Common.Logger.ILogger;
using Logger = GALDALOR.NMCP.Common.Logger.Logger;
using IComponent = GALDALOR.NMCP.WorkflowManager.Models.IComponent;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework
{
	/// <summary>
	/// Members marked [NotMapped] are computed, cached or in-memory only; the plain auto-properties
	/// are the stored columns.
	/// </summary>
	public class CalculationEntity : ICalculation, INotifyPropertyChanged, ILoggable
	{
		/// <summary>
		/// The temp Nauticus data file is named this prefix plus the OID plus ".xml". PreActivate's
		/// cleanup pattern "NauticusCalc*.xml" also matches these files.
		/// </summary>
		private const string _nauticusCalculationPrefix = "NauticusCalc_";

		/// <summary>
		/// The History setter keeps at most this many lines and drops the oldest first.
		/// </summary>
		private const int max_calculation_history_count = 100;

		private readonly XmlElement _xml;

		/// <summary>
		/// This is the backing field for IsActive, so that its setter can raise PropertyChanged.
		/// </summary>
		private bool _isActive;

		#region EventHandler

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raised when LastModifiedString actually changes, and when ModifiedBy is set to a
		/// non-null employee.
		/// </summary>
		internal event LastModifiedEventHandler LastModifiedChanged;

		#endregion

		#region Constructor

		/// <summary>
		/// A new record gets a fresh key and a non-null name, as the [Required] CalculationName
		/// needs.
		/// </summary>
		public CalculationEntity()
		{
			OID = Guid.NewGuid();
			CalculationName = string.Empty;
		}

		/// <summary>
		/// ToolType is set before CopyPropertiesFrom, which keeps the lock and user fields (renew
		/// defaults to true). Reading entity.Attachment can create an attachment on the source when
		/// it has no AttachmentOID. The Attachment setter then stores that attachment's OID here as
		/// well.
		/// </summary>
		public CalculationEntity(CalculationEntity entity)
		{
			OID = entity.OID;
			CalculationName = entity.CalculationName;
			ToolType = entity.ToolType;
			CopyPropertiesFrom(entity);
			IsActive = entity.IsActive;
			ScopeOID = entity.ScopeOID;
			HistoryList = entity.History;
			Attachment = entity.Attachment;
			ReadOnly = entity.ReadOnly;
		}

		/// <summary>
		/// Keeps the given key and starts with an empty name.
		/// </summary>
		public CalculationEntity(Guid oid)
		{
			OID = oid;
			CalculationName = string.Empty;
			InitEntities();
		}

		public CalculationEntity(XmlElement xml)
		{

		}

		#endregion

		#region Elements

		[Key]
		public Guid OID { get; set; }

		[Required]
		public string CalculationName { get; set; }

		public Guid ScopeOID { get; set; }

		public string Comments { get; set; }

		public string Description { get; set; }

		/// <summary>
		/// Holds the history as lines joined by "\r\n". The History property appends to it.
		/// </summary>
		public string HistoryList { get; set; }

		public string ImportedBy { get; set; }

		/// <summary>
		/// Serialized form written by DateTimeConverter.FromDateTime. LastModified parses it back.
		/// </summary>
		public string LastModifiedString { get; set; }

		public string LockedBy { get; set; } = string.Empty;

		/// <summary>
		/// Holds an employee signature. The ModifiedBy property turns it into an IEmployee.
		/// </summary>
		public string modifiedBy { get; set; } = string.Empty;

		public string OfflineBy { get; set; } = string.Empty;

		public string OpenedBy { get; set; } = string.Empty;

		/// <summary>
		/// Guid.Empty means no attachment is linked yet. Reading Attachment in that state creates
		/// one.
		/// </summary>
		public Guid AttachmentOID { get; set; }

		/// <summary>
		/// Its meaning depends on ToolType. Nauticus passes it to NauticusProfile as a profile
		/// name. Library parses it as a Guid. Attachment treats it as a path in Tool.
		/// </summary>
		public string progID { get; set; }

		/// <summary>
		/// Holds a CalculationStatus name. Text that does not parse reads as
		/// CalculationStatus.Unknown.
		/// </summary>
		public string StatusShortName { get; set; }

		/// <summary>
		/// Holds a ToolType name. Empty or unknown text reads as ToolType.Nauticus.
		/// </summary>
		public string ToolTypeString { get; set; }

		/// <summary>
		/// A dotted version string. For example, "6.2" gives MainVersion 6 and MinVersion 2.
		/// </summary>
		public string ToolVersion { get; set; }

		/// <summary>
		/// Key that ParentTreeObject uses for its lookup. The ParentTreeObject setter keeps it in
		/// sync.
		/// </summary>
		public Guid parentTreeObjectID { get; set; }

		public string ProductName { get; set; }

		public string ProjectName { get; set; }

		public Guid DesignCodeOID { get; set; }

		public string AdditionalData { get; set; }

		[NotMapped]
		private ILogger log = new Logger();

		[NotMapped]
		public bool IsActive
		{
			get => _isActive;
			set {
				_isActive = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsActive)));
			}
		}

		[NotMapped]
		public string History
		{
			// A null HistoryList reads as an empty string.
			get => HistoryList ?? string.Empty;
			// Assigning a value appends it as a new last line rather than replacing the text. For
			// example, with "a\r\nb" stored, setting "c" gives "a\r\nb\r\nc". Once the list holds
			// more than 100 entries, the first one is removed.
			set {
				var historyList = string.IsNullOrEmpty(HistoryList) ? new List<string>() : HistoryList.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).ToList();
				historyList.Add(value);
				while (historyList.Count > max_calculation_history_count) {
					historyList.RemoveAt(0);
				}
				// Aggregate needs a non-empty list. The list always holds at least the value just
				// added.
				HistoryList = historyList.Aggregate((h1, h2) => h1 + "\r\n" + h2);
				// Assigning ModifiedBy raises LastModifiedChanged when the logon user is not null.
				ModifiedBy = Utility.LogonUser;
			}
		}

		[NotMapped]
		public string AttachmentName
		{
			get {
				// Reads the cached field directly, so this never starts the lazy attachment
				// lookup. It returns an empty string when nothing is loaded.
				if (_AttachmentEntity != null && _AttachmentEntity.DisplayName != null) {
					return _AttachmentEntity.DisplayName;
				}
				return string.Empty;
			}
		}

		[NotMapped]
		public IList<IAttachment> Attachments
		{
			get {
				// Holds at most one item. Reading Attachment may create an attachment, so the list
				// is empty only when Attachment returns null.
				List<IAttachment> attachments = new List<IAttachment>();
				if (Attachment != null)
					attachments.Add(Attachment);
				return attachments;
			}
		}

		[NotMapped]
		private AttachmentEntity _AttachmentEntity { get; set; }

		[NotMapped]
		public IAttachment Attachment
		{
			get {
				// With no AttachmentOID, a new attachment named after the calculation is created
				// and its OID is recorded. Otherwise the attachment is looked up by OID. The
				// private parentTreeObject field is used, not the property, so no tree lookup runs
				// here.
				if (_AttachmentEntity == null) {
					if (AttachmentOID == Guid.Empty) {
						_AttachmentEntity = new AttachmentServices(null).CreateAttachment(CalculationName, null);
						_AttachmentEntity.ParentTreeObject = this.parentTreeObject;
						this.AttachmentOID = _AttachmentEntity.OID;
					} else {
						_AttachmentEntity = new AttachmentServices(null).FindAttachment(AttachmentOID);
						if (_AttachmentEntity != null)
							_AttachmentEntity.ParentTreeObject = this.parentTreeObject;
					}
				}
				return _AttachmentEntity;
			}
			set {
				// The value must be an AttachmentEntity. Setting null clears the cache but keeps
				// AttachmentOID, so the next read reloads that attachment by OID.
				_AttachmentEntity = (AttachmentEntity)value;
				if (value != null)
					AttachmentOID = value.OID;
			}
		}

		[NotMapped]
		public Icon CalculationIcon { get; set; }

		[NotMapped]
		public string CalculationProgram
		{
			get {
				// Nauticus returns ProgID as it is. Library parses ProgID as a Guid (new Guid
				// throws on bad text) and returns the tool name, or empty when no tool is found.
				// All other types return "".
				if (ToolType == ToolType.Nauticus) {
					return ProgID;
				}
				else if (ToolType == ToolType.Library) {
					var ct = new CalculationToolServices(null).FindCalculationTool(new Guid(ProgID));
					if (ct == null)
						return string.Empty;
					return ct.Name;
				}
				else
					return "";
			}
		}

		[NotMapped]
		public DateTime LastModified
		{
			get {
				// An empty stored string reads as DateTime.MinValue.
				if (string.IsNullOrEmpty(LastModifiedString)) {
					return DateTime.MinValue;
				}
				return DateTimeConverter.ToDateTime(LastModifiedString);
			}
			set {
				var modified = DateTimeConverter.FromDateTime(value);
				// The value is stored, and the event raised, only when its serialized form
				// differs, ignoring case. Assigning the same time again fires nothing.
				if (string.Compare(LastModifiedString, modified, StringComparison.OrdinalIgnoreCase) != 0) {
					LastModifiedString = modified;
					LastModifiedChanged?.Invoke();
				}
			}
		}

		[NotMapped]
		public int MainVersion
		{
			get {
				var ver = this.ToolVersion.Split('.');
				int main = 0;
				// Parses the first dot-separated part. Non-numeric text gives 0, for example "x.2"
				// gives 0.
				int.TryParse(ver[0], out main);
				return main;
			}
		}

		[NotMapped]
		public int MinVersion
		{
			get {
				var ver = this.ToolVersion.Split('.');
				int min = 0;
				// Parses the second part, or gives 0 when there is none, for example "6" gives 0.
				if (ver.Length >= 2)
					int.TryParse(ver[1], out min);
				return min;
			}
		}

		[NotMapped]
		public IEmployee ModifiedBy
		{
			get {
				// Reading this has a side effect: with no stored signature, the current OS user
				// name is written into modifiedBy. Each read then resolves the employee through a
				// new EmployeeServices.
				if (string.IsNullOrEmpty(modifiedBy))
					modifiedBy = Environment.UserName;
				return new EmployeeServices(null).FindOrCreateEmployee(modifiedBy);
			}
			internal set {
				// A non-null value stores its signature and raises LastModifiedChanged. Null
				// clears the signature without raising the event.
				if (value != null) {
					modifiedBy = value.Signature;
					LastModifiedChanged?.Invoke();
				}
				else
					modifiedBy = null;
			}
		}

		[NotMapped]
		public string ModifiedBySignature
		{
			// Returns the raw stored signature, with no lookup and no default user.
			get => modifiedBy;
		}

		[NotMapped]
		public IComponent ParentComponent
		{
			get {
				return null;
			}
		}

		[NotMapped]
		private TreeObjectEntity parentTreeObject { get; set; }

		[NotMapped]
		public TreeObjectEntity ParentTreeObject
		{
			get {
				// The result is cached only when the lookup returns non-null, so a failed lookup
				// is repeated on each read.
				if (parentTreeObject == null)
					parentTreeObject = new TreeObjectServices(null).FindTreeObject(parentTreeObjectID, false);
				return parentTreeObject;
			}
			set {
				// Keeps parentTreeObjectID in step with the object; null maps to Guid.Empty.
				parentTreeObject = value;
				if (value != null)
					parentTreeObjectID = value.OID;
				else
					parentTreeObjectID = Guid.Empty;
			}
		}

		[NotMapped]
		public IMachineryFunction ParentFunction
		{
			// Null when the parent is not a MachineryFunctionEntity.
			get => ParentTreeObject as MachineryFunctionEntity;
		}

		[NotMapped]
		public string ProgID
		{
			get {
				return this.progID;
			}
			set {
				progID = value;
			}
		}

		[NotMapped]
		public bool ReadOnly { get; set; }

		[NotMapped]
		private DesignCodeEntity designcode { get; set; }

		[NotMapped]
		public IDesignCode RuleEdition
		{
			get {
				// Cached once found. A null result is looked up again on the next read.
				if (designcode == null) {
					designcode = new DesignCodeServices().FindDesignCode(DesignCodeOID);
				}
				return designcode;
			}
			set {
				// The value must be a DesignCodeEntity. A non-null value also has its key stored
				// and is persisted through SaveDesignCodeIfMissing. Null clears only the cache.
				designcode = (DesignCodeEntity)value;
				if (designcode != null) {
					DesignCodeOID = designcode.OID;
					new DesignCodeServices().SaveDesignCodeIfMissing(designcode);
				}
			}
		}

		[NotMapped]
		public CalculationStatus Status
		{
			get {
				CalculationStatus status;
				// Unparsable or empty text gives Unknown.
				if (Enum.TryParse<CalculationStatus>(StatusShortName, out status))
					return status;
				return CalculationStatus.Unknown;
			}
			set {
				StatusShortName = value.ToString();
			}
		}

		[NotMapped]
		public string Tool
		{
			get {
				// Attachment returns the file-name part of ProgID, for example "C:\d\a.xls" gives
				// "a.xls". Library and Nauticus resolve as CalculationProgram does. The setter
				// discards its value.
				if (ToolType == ToolType.Attachment)
					return Path.GetFileName(ProgID);
				else if (ToolType == ToolType.Library) {
					var ct = new CalculationToolServices(null).FindCalculationTool(new Guid(ProgID));
					if (ct == null)
						return string.Empty;
					return ct.Name;
				}
				else if (ToolType == ToolType.Nauticus)
					return ProgID;
				else
					return "";
			}
			set { }
		}

		[NotMapped]
		public ToolType ToolType
		{
			get {
				ToolType type = new ToolType();
				// Falls back to Nauticus, so a record without a type takes the Nauticus path in
				// PreActivate.
				if (Enum.TryParse<ToolType>(ToolTypeString, out type))
					return type;
				return ToolType.Nauticus;
			}
			set {
				ToolTypeString = value.ToString();
			}
		}

		[NotMapped]
		internal ScopeEntity _Scope
		{
			get {
				// A scope parent is returned directly. A function parent gives its ParentScope.
				// Any other parent, or none, gives null.
				if (ParentTreeObject is ScopeEntity pScope) {
					return pScope;
				}
				else if (ParentTreeObject is MachineryFunctionEntity pFunction) {
					return (ScopeEntity)pFunction.ParentScope;
				}
				return null;
			}
		}
		#endregion

		#region Methods

		public Process Activate(out string[] watchfiles, out string message, out bool embedInWorkflow)
		{
			string command = "";
			string arguments = "";
			// PreActivate writes the data files and fills in all outputs. An empty command means
			// there is nothing to start, and its message is passed back unchanged.
			PreActivate(out watchfiles, out message, out embedInWorkflow, out command, out arguments);
			Process p = null;
			if (command != "") {
				var extension = Path.GetExtension(command).ToLower();
				// A command with no extension must be an existing file. Otherwise the user is told
				// the calculation has no data.
				if (string.IsNullOrEmpty(extension) && !File.Exists(command)) {
					message = "The calculation '" + CalculationName + "' has no data. Please verify the calculation contains valid data.";
					log.Warn(typeof(CalculationEntity), "Calculation file has no extension and does not exist: " + command);
					return null;
				}
				// Excel and Word files are opened by the application registered for the extension,
				// with the quoted path as the argument. For example, "C:\t\a.doc" gives arguments
				// /z "C:\t\a.doc".
				if (extension == ".xls" || extension == ".doc") {
					arguments = (extension == ".doc" ? "/z \"" : "\"") + command + "\"";
					command = Utility.GetToolForExtension(extension);
				}
				// GetToolForExtension can return an empty string, which is reported as a missing
				// tool.
				if (command != "") {
					try {
						p = Process.Start(command, arguments);
					}
					catch (Exception ex) {
						// A failed start is reported through message and logged, and null is
						// returned instead of throwing.
						message = "Failed to open the calculation '" + CalculationName + "'. The required application for '" + extension + "' files may not be installed.";
						log.Error(typeof(CalculationEntity), "Failed to run command '" + command + "' with arguments '" + arguments + "'", ex);
					}
				}
				else {
					message = "Required tool may not be installed";
					log.Warn(typeof(CalculationEntity), message);
				}
			}
			return p;
		}

		public void PreActivate(out string[] watchfiles, out string message, out bool embedInWorkflow, out string command, out string arguments)
		{
			// Every output is reset first, so a ToolType that matches no case leaves an empty
			// command and null watch files.
			watchfiles = null;
			message = "";
			embedInWorkflow = false;
			command = "";
			arguments = "";
			int mainVersion = 0;
			switch (this.ToolType) {
				case ToolType.Nauticus:
					var tempFolder = FileVisitor.GetTempPath();
					// An empty ToolVersion counts as version 0. Version 6 or later sets
					// embedInWorkflow.
					mainVersion = ToolVersion == "" ? 0 : Convert.ToInt32(VersionService.GetMainVersion(ToolVersion));
					if (mainVersion >= 6)
						embedInWorkflow = true;
					var additionalExtensions = PathUtility.GetAdditionalFileExtensions(ProgID);
					// One watch file is the main XML, plus one more for each additional extension
					// of the profile.
					var numberOfWatchFiles = 1 + (additionalExtensions != null ? additionalExtensions.Length : 0);
					watchfiles = new string[numberOfWatchFiles];
					// Leftover calculation XML files in the temp folder are deleted first. Any
					// file that cannot be deleted, for example one still in use, is skipped.
					var nauticusCalcFiles = Directory.GetFiles(tempFolder, "NauticusCalc*.xml");
					foreach (var nauticusCalcFile in nauticusCalcFiles) {
						try {
							File.Delete(nauticusCalcFile);
						}
						catch { }
					}
					string profile = ProgID;
					string profilefile = CalculationToolLibrary.NauticusProfile(profile);
					// "Shaft Fatigue" has no profile of its own here and falls back to the "Shaft
					// Vibration" profile.
					if (profilefile == "" && profile == "Shaft Fatigue") {
						profile = "Shaft Vibration";
						profilefile = CalculationToolLibrary.NauticusProfile(profile);
					}
					// Returns with an empty command and a watch file array of nulls, so Activate
					// starts nothing.
					if (profilefile == "" && mainVersion < 6)
						return;
					var filename = _nauticusCalculationPrefix + OID.ToString() + ".xml";
					// The folder and file name are joined by plain concatenation, so any trailing
					// separator must come from GetTempPath.
					var calcfile = tempFolder + filename;
					watchfiles[0] = calcfile;
					if (additionalExtensions != null)
						for (int i = 0; i < additionalExtensions.Length; i++) {
							// For "Torsional Vibrations" the extension is added after ".xml"
							// (NauticusCalc_{OID}.xml.ext). Other profiles replace ".xml"
							// (NauticusCalc_{OID}.ext).
							if (profile == "Torsional Vibrations")
								watchfiles[1 + i] = tempFolder + filename + additionalExtensions[i];
							else
								watchfiles[1 + i] = tempFolder + Path.GetFileNameWithoutExtension(filename) + additionalExtensions[i];
						}

					// Stored bytes are matched to the file by name alone. With no match, a
					// skeleton project file is written, holding program section, person,
					// department, date, escaped name and status.
					var att = FindAttachment(calcfile);
					if (att == null) {
						var section = profile;
						// Before version 6, the Gear Faceload section is named "Gear Faceload
						// Distribution".
						if (profile == "Gear Faceload" && mainVersion < 6)
							section = profile + " Distribution";

						var user = Utility.LogonUser;
						// Uses the logon user's signature when there is one. Otherwise it uses the
						// upper-cased OS user name, with an empty department.
						var filesign = user != null ? user.Signature : Environment.UserName.ToUpper();
						var filedept = "";
						if (user != null) {
							filedept = user.Department != null ? user.Department.ShortName : "";
						}
						var filedata = "<?xml version=\"1.0\" encoding=\"ISO-8859-1\" ?>\r\n" +
							"<Project>\r\n" +
							"<ProjectInfo>\r\n" +
							"<CalculationProgram>" + section + "</CalculationProgram>\r\n" +
							"<RespPerson>" + filesign + "</RespPerson>\r\n" +
							"<RespSection>" + filedept + "</RespSection>\r\n" +
							"<Date>" + DateTime.Now.ToString("yyyy-MM-dd") + "</Date>\r\n" +
							"<Description>" + System.Security.SecurityElement.Escape(CalculationName) + "</Description>\r\n" +
							"<Status>" + this.Status.ToString() + "</Status>\r\n" +
							"</ProjectInfo></Project>";
						// Each char is cast to one byte, keeping its low 8 bits. This matches the
						// ISO-8859-1 header for characters up to U+00FF.
						var filedataArr = new byte[filedata.Length];
						for (int i = 0; i < filedata.Length; i++)
							filedataArr[i] = (byte)filedata[i];
						FileVisitor.WriteAllBytes(calcfile, filedataArr);
					}
					else
						FileVisitor.WriteAllBytes(calcfile, att.Data);

					// Additional files are restored from matching attachments. Torsional vibration
					// files then get their mFileName rewritten. Version 3 torsional files that
					// have no stored copy get an empty DSMassElasticSystem document.
					if (additionalExtensions != null) {
						for (int i = 0; i < additionalExtensions.Length; i++) {
							var additional = FindAttachment(watchfiles[1 + i]);
							if (additional != null) {
								FileVisitor.WriteAllBytes(watchfiles[1 + i], additional.Data);
								if (profile == "Torsional Vibrations")
									ManipulateTorsionalVibrationFile(watchfiles[1 + i]);
							}
							else if (profile == "Torsional Vibrations" && mainVersion == 3) {

								var filedata = "<?xml version=\"1.0\" standalone=\"yes\"?><DSMassElasticSystem></DSMassElasticSystem>";
								var filedataArr = new byte[filedata.Length];
								for (int j = 0; j < filedata.Length; j++)
									filedataArr[j] = (byte)filedata[j];
								FileVisitor.WriteAllBytes(watchfiles[1 + i], filedataArr);
							}
						}
					}

					// An .xml profile selects the Net explorer path with "-f". Any other profile
					// selects the COM explorer with "-NoCISLogon -Profile". Both take the profile
					// path joined to the matching profile folder.
					if (Path.GetExtension(profilefile) == ".xml") {
						command = PathUtility.GetBrixExplorerNetPath();
						arguments = "-f \"" + Path.Combine(PathUtility.GetBrixExplorerNetProfilePath(), profilefile) + "\"";
					}
					else {
						command = PathUtility.GetBrixExplorerComPath();
						arguments = "-NoCISLogon -Profile \"" + Path.Combine(PathUtility.GetBrixExplorerComProfilePath(), profilefile) + "\"";
					}
					log.InfoFormat(typeof(CalculationEntity), "Nauticus calculation tool {0} is ready to activate.", profilefile);

					break;
				case ToolType.Library:
					watchfiles = new string[1];
					string calctoollibrarystr = "";
					// The Attachment getter is skipped when nothing is cached or linked, because
					// that getter would create a new empty attachment.
					var calctoollibraryatt = (_AttachmentEntity == null && AttachmentOID == Guid.Empty) ? null : Attachment;
					if (calctoollibraryatt != null) {
						calctoollibrarystr = FileVisitor.GetTempCalculationFilePath(CalculationName, calctoollibraryatt.FileName, OID.ToString());
						FileVisitor.WriteAllBytes(calctoollibrarystr, calctoollibraryatt.Data);
					}
					else {
						// With no attachment, the latest revision of the tool named by ProgID is
						// written instead.
						var RevisionServices = new ToolRevisionServices();
						var revision = RevisionServices.FindLatestRevision(this.ProgID);
						if (revision != null) {
							calctoollibrarystr = FileVisitor.GetTempCalculationFilePath(CalculationName, revision.OriginalPath, OID.ToString());
							FileVisitor.WriteAllBytes(calctoollibrarystr, revision.ByteArray);
						}
					}
					if (calctoollibrarystr != "") {
						// The written data file itself becomes the command. Activate later opens
						// it by its extension.
						command = calctoollibrarystr;
						watchfiles[0] = calctoollibrarystr;
					}
					log.InfoFormat(typeof(CalculationEntity), "Nauticus calculation tool {0} from Tool Library is ready to activate.", calctoollibrarystr);
					break;
				case ToolType.Attachment:
					watchfiles = new string[1];
					// Reading Attachment here may create an empty attachment when none is linked.
					var attachmentatt = Attachment;
					if (attachmentatt != null) {
						var path = FileVisitor.GetTempCalculationFilePath(CalculationName, attachmentatt.FileName, OID.ToString());
						FileVisitor.WriteAllBytes(path, attachmentatt.Data);
						command = path;
						watchfiles[0] = path;
					}
					// Logs the first watch file, which is null when there was no attachment.
					log.InfoFormat(typeof(CalculationEntity), "Calculation tool {0} from Attachment is ready to activate.", watchfiles[0]);
					break;
			}
		}

		/// <summary>
		/// Add attachment with Filename, default Display Name
		/// </summary>
		/// <param name="file"></param>
		public void AddAttachment(string file, string name)
		{
			// Replaces the cached attachment and AttachmentOID with a new entity built from the
			// path. The display name defaults to the path. Data is read only when the file exists,
			// so a missing file leaves an attachment without data. Errors are logged, not
			// rethrown.
			try {
				_AttachmentEntity = new AttachmentEntity(file);
				AttachmentOID = _AttachmentEntity.OID;
				_AttachmentEntity.DisplayName = string.IsNullOrEmpty(name) ? file : name;
				if (File.Exists(file))
					_AttachmentEntity.Data = File.ReadAllBytes(file);
				// Uses the ParentTreeObject property, which may run the tree lookup, unlike the
				// Attachment getter.
				_AttachmentEntity.ParentTreeObject = this.ParentTreeObject;
				_AttachmentEntity.ScopeOID = this.ScopeOID;
				_AttachmentEntity.ModifiedBy = Environment.UserName?.ToUpper();
				new AttachmentServices().AddAttachment(_AttachmentEntity);
				log.Info(typeof(CalculationEntity), ToLog() + " is added.");
			}
			catch (IOException ioEx) {
				log.Error(typeof(CalculationEntity), "Failed to add " + ToShortLog(), ioEx);
			}
			catch (Exception ex) {
				log.Error(typeof(CalculationEntity), "Failed to add " + ToShortLog(), ex);
			}
		}

		/// <summary>
		/// Copy an attachment to calculation.
		/// </summary>
		/// <param name="att"></param>
		/// <param name="model"></param>
		public void AddAttachment(IAttachment att, MachineryDataModel model)
		{
			// Creates the copy in the given model's attachment set and adds it there. Saving is
			// left to whoever owns the model.
			if (att == null)
				return;
			_AttachmentEntity = model.Attachments.Create();
			_AttachmentEntity.ScopeOID = this.ScopeOID;
			_AttachmentEntity.CopyPropertiesFrom(att);
			this.AttachmentOID = _AttachmentEntity.OID;
			_AttachmentEntity.ParentTreeObject = this.ParentTreeObject;
			model.Attachments.Add(_AttachmentEntity);
			log.Info(typeof(CalculationEntity), ToShortLog() + " is added.");
		}

		public void ChangeCalculationActiviate()
		{
			// Persists this whole entity through CalculationServices.SaveCalculation.
			new CalculationServices().SaveCalculation(this);
		}

		public void CopyPropertiesFrom(ICalculation calculation, MachineryDataModel model)
		{
			this.Comments = calculation.Comments;
			this.Description = calculation.Description;
			string calcName = calculation.CalculationName;
			if (string.IsNullOrEmpty(calcName))
				calcName = "Untitled";
			this.CalculationName = calcName;
			// Copies the raw history text directly, bypassing the appending History setter.
			this.HistoryList = calculation.History;
			this.ToolVersion = calculation.ToolVersion;
			this.ToolType = calculation.ToolType;
			this.ProgID = calculation.ProgID;
			this.Tool = calculation.Tool;
			this.ModifiedBy = calculation.ModifiedBy;
			this.OpenedBy = calculation.OpenedBy;
			this.CalculationIcon = calculation.CalculationIcon;
			this.LastModified = calculation.LastModified;
			this.ImportedBy = calculation.ImportedBy;
			this.IsActive = calculation.IsActive;
			this.ProductName = calculation.ProductName;
			this.LockedBy = calculation.LockedBy;
			this.OfflineBy = calculation.OfflineBy;
			this.Status = calculation.Status;
			var dsServices = new DesignCodeServices(model);
			// The rule edition is rebuilt in the target model by society, chapter and version. The
			// RuleEdition setter then also saves it if it is missing.
			this.RuleEdition = calculation.RuleEdition == null ? null : dsServices.CreateDesignCode(calculation.RuleEdition.Society, calculation.RuleEdition.Chapter, calculation.RuleEdition.Version);
			// Only the source's first attachment is copied.
			var attachment = calculation.Attachments.FirstOrDefault();
			if (attachment != null)
				AddAttachment(attachment, model);
		}

		public void CopyCalculationData(ICalculation calculation, bool updateHistory = true)
		{
			// ToolType is set first. With renew false, CopyPropertiesFrom clears the lock,
			// offline, opened, imported and modified-by fields, so the copy starts unlocked and
			// inactive. OID and CalculationName are not copied.
			this.ToolType = calculation.ToolType;
			CopyPropertiesFrom(calculation, false);
			this.ReadOnly = false;
			IsActive = false;
			if (updateHistory) {
				// The History setter then assigns ModifiedBy from Utility.LogonUser. The final
				// modifiedBy is that user's signature, or null when there is no logon user.
				this.modifiedBy = Environment.UserName.ToUpper();
				this.History = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " - Copied by " + Environment.UserName.ToUpper();
			}
			// A source without attachments sets null, which clears only the cache here.
			this.Attachment = calculation.Attachments.Count > 0 ? new AttachmentServices().DuplicateAttachment(calculation.Attachments[0]) : null;
		}

		/// <summary>
		/// Save calculation file to the specified folder.
		/// </summary>
		/// <param name="folderName"></param>
		/// <param name="fileName"></param>
		/// <param name="message"></param>
		/// <returns></returns>
		public bool ExportToFolder(string folderName, string fileName, out string message)
		{
			var result = false;
			message = "";
			// Reading Attachment may create an attachment without data, which lands in the
			// "nothing to export" branch.
			if (Attachment != null && Attachment.Data != null) {
				try {
					if (string.IsNullOrEmpty(fileName))
						fileName = Attachment.FileName;
					// message gathers the text returned by WriteAllBytes, followed by the file
					// name.
					message += FileVisitor.WriteAllBytes(Path.Combine(folderName, fileName), Attachment.Data);
					message += fileName + "\r\n";
					result = true;

					if (ToolType == ToolType.Nauticus) {
						var filepath = Path.Combine(folderName, fileName);
						var filedoc = new XmlDocument();
						filedoc.Load(filepath);
						// For Nauticus files, ProjectReference is set to ProductName. If it is
						// absent, it is inserted after the root's first child. The file is saved
						// in place.
						if (filedoc.DocumentElement.GetElementsByTagName("ProjectReference").Count > 0) {
							filedoc.DocumentElement.GetElementsByTagName("ProjectReference")[0].InnerText = this.ProductName;
						}
						else {
							var projRef = filedoc.CreateElement("ProjectReference");
							projRef.InnerText = this.ProductName;
							filedoc.DocumentElement.InsertAfter(projRef, filedoc.DocumentElement.FirstChild);
						}
						filedoc.Save(filepath);
					}

					log.InfoFormat(typeof(CalculationEntity), ToShortLog() + " is exported to folder {0}", folderName);
				}
				catch (Exception ex) {
					// On failure, message is replaced with the exception text and false is
					// returned.
					message = ex.Message;
					result = false;
					log.Error(typeof(CalculationEntity), "Failed to export " + ToShortLog(), ex);
				}
			}
			else {
				message = ToolType == ToolType.Nauticus ? "Empty/new Nauticus calculation, nothing to export" : "No input file(s) to export.";
				log.Warn(typeof(CalculationEntity), message);
			}
			return result;
		}

		/// <summary>
		/// Load attachment as the Stream.
		/// </summary>
		/// <returns></returns>
		public Stream LoadDataToStream()
		{
			if (Attachment != null && Attachment.Data != null)
				return new MemoryStream(Attachment.Data);
			return null;
		}

		/// <summary>
		/// Refresh calculation data.
		/// </summary>
		public void Refresh()
		{
			// The next Attachment read reloads the attachment by AttachmentOID, or creates one if
			// no OID is set.
			_AttachmentEntity = null;
		}

		/// <summary>
		/// Save attachment from the Stream and refresh calculation data.
		/// </summary>
		/// <param name="stream"></param>
		public void SaveDataFromStream(Stream stream)
		{
			// Needs a seekable stream, since Length and Position are used. The whole length is
			// read with a single Read call into an int-sized buffer, and the data is set in memory
			// only.
			var ms = new byte[stream.Length];
			stream.Position = 0;
			stream.Read(ms, 0, (int)stream.Length);
			Attachment.Data = ms;
			log.Info(typeof(CalculationEntity), "Calculation Entity: Saved Data from Stream.");
		}

		/// <summary>
		/// Set the attachment Filename, default the Display Name of attachment. 
		/// </summary>
		/// <param name="file"></param>
		public void SetAttachment(string file)
		{
			AddAttachment(file, null);
		}

		/// <summary>
		/// Update data and filename of the Attachment.
		/// </summary>
		/// <param name="file"></param>
		public void UpdateAttachment(string file)
		{
			Exception ex;
			var data = IOHelper.FileToByteArray(file, out ex);
			// IOHelper reports read errors through its out parameter, which is turned into an
			// exception here. The new data is set in memory only.
			if (ex != null) {
				throw new Exception("Failed to update attachment, is the file in use?");
			}
			Attachment.Data = data;
			log.Info(typeof(CalculationEntity), "Calculation Entity: Updated attachment.");
		}

		/// <summary>
		/// A count of one lets only one UpdateAttachmentAsync per instance run at a time.
		/// </summary>
		private readonly SemaphoreSlim _updateAttachmentAsyncLock = new SemaphoreSlim(1, 1);
		public async Task UpdateAttachmentAsync(string file)
		{
			// Release is called only after WaitAsync has succeeded.
			var locked = false;
			try {
				await _updateAttachmentAsyncLock.WaitAsync().ConfigureAwait(false);
				locked = true;
				Exception ex;
				var data = IOHelper.FileToByteArray(file, out ex);
				if (ex == null) {
					// The attachment data is saved first and then the calculation record. Read
					// errors and save errors are logged and rethrown.
					await Attachment.SaveDataAsync(data).ConfigureAwait(false);
					log.Info(typeof(CalculationEntity), "Calculation Entity: Updated attachment async.");
					new CalculationServices().SaveCalculation(this);
				}
				else {
					throw ex;
				}
			}
			catch (Exception ex) {
				new Logger().Error(typeof(CalculationEntity), "Failed to update attachment async.", ex);
				throw;
			}
			finally {
				if (locked)
					_updateAttachmentAsyncLock.Release();
			}
		}

		public void ReplaceFile(Guid oid, string file)
		{
			try {
				// This checks only the cache. An attachment linked by OID but not yet loaded still
				// leads to a new one being added. AddAttachment logs its own errors, and
				// UpdateAttachment throws errors that are logged here.
				if (_AttachmentEntity == null) {
					AddAttachment(file, null);
				}
				else {
					UpdateAttachment(file);
				}
			}
			catch (Exception ex) {
				log.Error(typeof(CalculationEntity), string.Format("Calculation Entity: Failed to replace file {0}", file), ex);
			}
		}

		public void Delete()
		{
			// Attachments are deleted before the calculation record.
			foreach (var att in Attachments) {
				(att as AttachmentEntity).Delete();
			}
			new CalculationServices().DeleteCalculation(this);
			log.Info(typeof(CalculationEntity), "Calculation Entity: Deleted.");
		}

		public void SetFileName(string fileName)
		{
			// Builds the attachment from the latest revision of the tool that ProgID names.
			AddAttachment(ProgID);
			log.Info(typeof(CalculationEntity), "Calculation Entity: Filename set.");
		}

		public string ToShortLog()
		{
			// Compact identity line used in log messages.
			return $"CalculationEntity: OID={OID}, " +
				$"CalculationName={CalculationName}, " +
				$"AttachmentOID={AttachmentOID}, " +
				$"ToolType={ToolTypeString}";
		}

		public string ToLog()
		{
			// Dumps every stored column for logging.
			return $"CalculationEntity: OID={OID}, " +
				$"CalculationName={CalculationName}, " +
				$"ScopeOID={ScopeOID}, " +
				$"Comments={Comments}, " +
				$"Description={Description}, " +
				$"HistoryList={HistoryList}, " +
				$"ImportedBy={ImportedBy}, " +
				$"LastModifiedString={LastModifiedString}, " +
				$"LockedBy={LockedBy}, " +
				$"modifiedBy={modifiedBy}, " +
				$"OfflineBy={OfflineBy}, " +
				$"OpenedBy={OpenedBy}, " +
				$"AttachmentOID={AttachmentOID}, " +
				$"progID={progID}, " +
				$"StatusShortName={StatusShortName}, " +
				$"ToolTypeString={ToolTypeString}, " +
				$"ToolVersion={ToolVersion}, " +
				$"parentTreeObjectID={parentTreeObjectID}, " +
				$"ProductName={ProductName}, " +
				$"ProjectName={ProjectName}, " +
				$"DesignCodeOID={DesignCodeOID}, ";
		}

		#endregion

		/// <summary>
		/// Create a new calculation attachment with the specified {ProgID} and default display name.
		/// </summary>
		/// <param name="progid"></param>
		private void AddAttachment(string progid)
		{
			// ProgID must parse as a Guid; a FormatException is caught and logged. With no
			// revision, nothing changes. The display name falls back to the revision's
			// OriginalPath.
			try {
				var id = new Guid(progid);
				var rev = new ToolRevisionServices().FindLatestRevision(id);
				if (rev == null)
					return;
				_AttachmentEntity = new AttachmentServices().CreateAttachment();
				_AttachmentEntity.DisplayName = string.IsNullOrEmpty(rev.Name) ? rev.OriginalPath : rev.Name;
				_AttachmentEntity.FileName = rev.OriginalPath;
				_AttachmentEntity.Description = "Calculation attachment from Calculation Tool '" + rev.Name + "'";
				_AttachmentEntity.ScopeOID = this.ScopeOID;
				_AttachmentEntity.Data = rev.ByteArray;
				AttachmentOID = _AttachmentEntity.OID;
				// Uses the cached parent field, so no tree lookup runs here.
				_AttachmentEntity.ParentTreeObject = this.parentTreeObject;
				new AttachmentServices().AddAttachment(_AttachmentEntity);
				log.Info(typeof(CalculationEntity), "Calculation Entity: Added Calculation data from tool library");
			}
			catch (Exception ex) {
				log.Error(typeof(CalculationEntity), "Failed to add calculation data from tool library.", ex);
			}
		}

		/// <summary>
		/// The source must be a CalculationEntity because of the cast below. LastModified is set to
		/// now rather than copied. renew chooses between copying the user and lock fields and
		/// blanking them. Name, ToolType, history and attachment are not copied here.
		/// </summary>
		internal void CopyPropertiesFrom(ICalculation calculation, bool renew = true)
		{
			this.Comments = calculation.Comments;
			this.Description = calculation.Description;
			this.ToolVersion = calculation.ToolVersion;
			this.ProgID = calculation.ProgID;
			this.CalculationIcon = calculation.CalculationIcon;
			this.LastModified = DateTime.Now;
			this.ProductName = calculation.ProductName;
			this.ProjectName = calculation.ProjectName;
			this.Status = calculation.Status;
			this.RuleEdition = calculation.RuleEdition;
			this.ParentTreeObject = ((CalculationEntity)calculation).ParentTreeObject;
			if (renew) {
				this.LockedBy = calculation.LockedBy;
				this.OfflineBy = calculation.OfflineBy;
				this.ModifiedBy = calculation.ModifiedBy;
				this.OpenedBy = calculation.OpenedBy;
				this.ImportedBy = calculation.ImportedBy;
			}
			else {
				this.LockedBy = string.Empty;
				this.OfflineBy = string.Empty;
				this.OpenedBy = string.Empty;
				this.ImportedBy = string.Empty;
				this.ModifiedBy = null;
			}
		}

		/// <summary>
		/// Sets DSMassElasticSystem/CCurrentSettings/mFileName to the file path without ".dataset".
		/// For example, "C:\t\x.xml.dataset" gives "C:\t\x.xml". The file is re-saved even when the
		/// nodes are missing.
		/// </summary>
		private void ManipulateTorsionalVibrationFile(string file)
		{
			var filedoc = new XmlDocument();
			filedoc.Load(file);
			var datasetnode = filedoc.SelectSingleNode("DSMassElasticSystem") as XmlElement;
			if (datasetnode != null) {
				var mselastnode = datasetnode.SelectSingleNode("CCurrentSettings") as XmlElement;
				if (mselastnode != null) {
					var mfilenamenode = mselastnode.SelectSingleNode("mFileName") as XmlElement;
					if (mfilenamenode != null) {
						mfilenamenode.InnerText = file.Replace(".dataset", "");
						log.InfoFormat(typeof(CalculationEntity), "Calculation tool {0} property 'mFileName' replaced.", mfilenamenode.InnerText);
					}
				}
			}
			filedoc.Save(file);
		}

		/// <summary>
		/// Matches on file name only and returns a new AttachmentEntity built from the match, or
		/// null. Because Attachments holds at most one item, at most one candidate is checked.
		/// </summary>
		private IAttachment FindAttachment(string file)
		{
			file = Path.GetFileName(file);
			IAttachment att = null;
			foreach (var item in this.Attachments) {
				if (Path.GetFileName(item.FileName) == file) {
					att = item;
					break;
				}
			}
			var attServices = att != null ? new AttachmentEntity(att) : null;
			log.InfoFormat(typeof(CalculationEntity), "Calculation Entity: Attachment {0} found.", attServices);
			return attServices;
		}

		private void InitEntities()
		{
		}
	}
}
