namespace GALDALOR.BRIX.BRUM {
    using System;				// Using the System namespace.
    using System.Xml.Serialization;		// Used for [XmlIgnore]
	using System.IO;
	
	/// <summary>
	/// The Attachment can be used to link documents or pictures to other objects.
	/// </summary>
	[Serializable]
	public class Attachment : BusinessObject {
		// Declare a object obj.
		IBusinessObject obj;

		/// <summary>
		/// ReferenceOid is the oid of the <code>IBusinessObject</code> that holds this attachment.
		/// </summary>
		private Guid referenceOid;
		
		/// <summary>
		/// The path to the attachment.
		/// </summary>
		private string path = "";
		
		/// <summary>
		/// The description of the attachment.
		/// </summary>
		private string description = "";

		/// <summary>
		/// The filename is a short name of the attachment.
		/// </summary>
		private string filename = "";

		/// <summary>
		/// What extension is the file
		/// </summary>
		private string fileextension = "";

		/// <summary>
		/// When it was created
		/// </summary>
		private DateTime createdOn = DateTime.Now;
		
		/// <summary>
		/// An empty array rather than null, so BLOB and Write work before any content is set.
		/// </summary>
		private byte[] blob = new byte[0];

		/// <summary>
		/// Used when loading an existing attachment by oid.
		/// </summary>
		internal Attachment(Guid oid, IUnitOfWork unitOfWork) : base(oid, unitOfWork) {}
		
		/// <summary>
		/// Constructor that takes an IBusinessObject. Saves the oid of the IBusinessObject 
		/// as ReferenceOid.
		/// </summary>
		/// <param name="reference">The business objekt to be assigned to this instance.</param>
		/// <param name="unitOfWork">The unit of work.</param>
		public Attachment(IBusinessObject reference, IUnitOfWork unitOfWork) : base(unitOfWork) {
			obj = reference;
			// The reference must not be null, because its oid is read at once.
			referenceOid = obj.Oid;
		}

		/// <summary>
		/// Constructor that takes the unit of work.
		/// </summary>
		public Attachment(IUnitOfWork unitOfWork) : base(unitOfWork) {}
		
		/// <summary>
		/// Gets and sets the path to this attachment.
		/// </summary>
		[Info("Path")]
		public string Path {
			get {
				Load();
				return path;
			}
			set {
				Load();
				path = value;
				markDirty();
			}
		}

		[Info("FileName")]
		public string FileName
		{
			get
			{
				Load();
				return filename;
			}
			set
			{
				Load();
				filename = value;
				markDirty();
			}
		}

		/// <summary>
		/// Gets and sets the description.
		/// </summary>
		[Info("Description", true)]
		public string Description {
			get {
				Load();
				return description;
			}
			set {
				Load();
                // Descriptions longer than 80 characters are cut to 77 plus "..", giving 79; for
                // example, 100 characters become 79.
                description = value.Length>80?value.Substring(0,77)+"..":value;
				markDirty();
			}
		}

		/// <summary>
		/// The extension of the file (.txt, .tiff, .jpg)
		/// </summary>
		public string FileExtension
		{
			get
			{
				Load();
				return fileextension;
			}
			set
			{
				Load();
				fileextension = value;
				markDirty();
			}
		}

		/// <summary>
		/// When was the file saved
		/// </summary>
		public DateTime CreatedOn
		{
			get
			{
				Load();
				return createdOn;
			}
			set
			{
				Load();
				createdOn = value;
				markDirty();
			}

		}

		/// <summary>
		/// Gets and sets the related business object.
		/// </summary>
		[XmlIgnore]
		public IBusinessObject Object {
			get {
				Load();
				return obj;
			}
			set {
				Load();
				markDirty(obj == value);
				obj = value;
                // The reference oid follows the object only on a loaded instance; assigning null
                // leaves the previous oid in place.
                if(IsLoaded && obj!= null)
				    referenceOid = obj.Oid;
			}
		}

		/// <summary>
		/// Gets and sets the oid of the related businessObject.
		/// </summary>
		public Guid ReferenceOid {
			get {
				Load();
				return referenceOid;
			}
			set {
				Load(); 
				markDirty(referenceOid == value);
				referenceOid = value;
			}
		}

		/// <summary>
		/// Gets and sets the actual content of the attachment.  
		/// </summary>
		public byte[] BLOB {
			get {
				Load();
				return blob;
			}
			set {
				Load();
				blob = value;
				markDirty();
			}
		}

		/// <summary>
		/// Initiate the attachment, given that you already have the cotent of the attachment in memory
		/// </summary>
		/// <param name="filename">The file path of where the file is stored (or should be stored)</param>
		/// <param name="blob">the content of the file</param>
		public void Initialise(string filename, byte[] blob)
		{
			// The name is split on backslashes only, so the last piece is the file name and
			// everything before it is the path. For example, "C:\docs\a.txt" gives file "a.txt",
			// path "C:\docs\" and extension "txt".
			string[] splitted = filename.Split("\\".ToCharArray(), 100);
			FileName = splitted[splitted.Length - 1];
			Path = filename.Substring(0, filename.Length - FileName.Length);
			splitted = FileName.Split(".".ToCharArray(), 100);
			// A name without a dot yields the whole name as its extension.
			FileExtension = splitted[splitted.Length - 1];
			BLOB = blob;
		}

		/// <summary>
		/// Initiate the attachment, and find the content from the given file
		/// </summary>
		/// <param name="filename">the path of the file to be read</param>
		public void Initialise(string filename)
		{
			FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
			BinaryReader br = new BinaryReader(fs);
			// The cast to int limits a single read to files under 2 GB.
			byte[] blob = br.ReadBytes((int)fs.Length);
			Initialise(filename, blob);
			br.Close();
			fs.Close();
		}

		public override string ToString()
		{
			return Path + FileName;
		}

		public void Write(string path)
		{
			string[] splitted = FileName.Split('\\');
			// The file name is prefixed with this attachment's oid, so attachments that share a
			// name do not overwrite each other in the same folder.
			string filename = Oid.ToString() + splitted[splitted.Length - 1];
			string pathName = System.IO.Path.Combine(path, filename);
			// An existing file with the generated name is kept as it is and not rewritten.
			if (!File.Exists(pathName))
			{
				FileStream fs = new FileStream(pathName, FileMode.Create);
				foreach (byte b in BLOB)
				{
					fs.WriteByte(b);
				}
				fs.Close();
			}
			// After writing, Path holds the folder with its separator while FileName holds the
			// generated name, so ToString joins the two.
			Path = pathName.Substring(0, pathName.Length - filename.Length);
			FileName = filename;
		}

		public override void Delete()
		{
			// Only BusinessObject holders are told to drop this attachment; any other
			// IBusinessObject keeps its reference.
			if (Object is BusinessObject)
				(Object as BusinessObject).RemoveAttachment(this);
			base.Delete();
		}
	}
}
