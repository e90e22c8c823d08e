using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Win32;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.Common.Core;

namespace GALDALOR.NMCP.WorkflowManager.Sqlite
{
    /// <summary>
    /// Represents a drawing and its binary data.
    /// </summary>
    public class DrawingObject : SimpleNotifyPropertyChangeBase, IDrawing, IAttachment
    {
        #region Private Member Variables

        private bool _isOpen;
		private DateTime _lastModified;
		private string _modifiedBy;
		private bool _isReadOnly;

		#endregion // Private Member Variables
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="DrawingObject"/> class.
		/// </summary>
		public DrawingObject()
		{
			this.OID = Guid.NewGuid();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DrawingObject"/> class with the specified OID.
		/// </summary>
		/// <param name="oid">The OID.</param>
		public DrawingObject(Guid oid)
        {
            this.OID = oid;
        }

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the data.
		/// </summary>
		/// <value>The data.</value>
		public byte[] Data { get; set; }

		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		/// <value>The description.</value>
		public string Description { get; set; }

		/// <summary>
		/// Gets or sets the display name.
		/// </summary>
		/// <value>The display name.</value>
		public string DisplayName { get; set; }

		/// <summary>
		/// Gets or sets the name of the file.
		/// </summary>
		/// <value>The name of the file.</value>
		public string FileName { get; set; }

		/// <summary>
		/// Gets the file path.
		/// </summary>
		/// <value>The file path.</value>
		public string FilePath
		{
			get
			{
				// Throws if FileName is null or empty, so read FilePath only after a file name is
				// set.
				var file = new FileInfo(this.FileName);
				// A bare root path such as "C:\" has no parent directory, so an empty string is
				// returned.
				return file.Directory is null ? "" : file.Directory.FullName;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is open.
		/// </summary>
		/// <value><see langword="true"/> if this instance is open; otherwise, <see langword="false"/>.</value>
		public bool IsOpen
		{
			get { return _isOpen; }
			set
			{
				_isOpen = value;
				this.OnPropertyChanged("IsOpen");
			}
		}

		/// <summary>
		/// Gets or sets the last modified.
		/// </summary>
		/// <value>The last modified.</value>
		public DateTime LastModified
		{
			get
			{
				return _lastModified;
			}

			set
			{
				_lastModified = value;
				this.OnPropertyChanged("LastModified");
			}
		}

		/// <summary>
		/// Gets or sets the modified by.
		/// </summary>
		/// <value>The modified by.</value>
		public string ModifiedBy
		{
			get { return _modifiedBy; }
			set
			{
				_modifiedBy = value;
				this.OnPropertyChanged("ModifiedBy");
			}
		}

		/// <summary>
		/// Gets or sets the OID.
		/// </summary>
		/// <value>The OID.</value>
		public Guid OID { get; private set; }

		/// <summary>
		/// Gets or sets a value indicating whether [read only].
		/// </summary>
		/// <value><see langword="true"/> if [read only]; otherwise, <see langword="false"/>.</value>
		public bool ReadOnly
		{
			get
			{
				return _isReadOnly;
			}

			set
			{
				_isReadOnly = value;
				this.OnPropertyChanged("ReadOnly");
			}
		}

		/// <summary>
		/// Gets or sets the name of the drawing.
		/// </summary>
		/// <value>The name of the drawing.</value>
		public string DrawingName
		{
			// DrawingName and DisplayName share one value. Setting DrawingName raises a change for
			// DrawingName but not for DisplayName.
			get { return this.DisplayName; }
			set
			{
				this.DisplayName = value;
				this.OnPropertyChanged("DrawingName");
			}
		}

		/// <summary>
		/// Gets or sets the drawing orientation.
		/// </summary>
		/// <value>The drawing orientation.</value>
		public DrawingOrientation DrawingOrientation { get; set; }

		/// <summary>
		/// Gets or sets the drawing number.
		/// </summary> 
		/// <value>The drawing number.</value>
		public string DrawingNumber { get; set; }

		/// <summary>
		/// Gets or sets the drawing revision.
		/// </summary>
		/// <value>The drawing revision.</value>
		public string DrawingRevision { get; set; }

		#endregion

		#region Public Methods

		/// <summary>
		/// Creates a new drawing object.
		/// </summary>
		/// <param name="filename">The filename.</param>
		/// <returns>A new instance of DrawingObject.</returns>
		public static DrawingObject CreateDrawing(string filename)
        {
            // The constructor gives a new OID, so every call makes a distinct drawing, even for
            // the same file.
            DrawingObject drawingObj = new DrawingObject();

            try
            {
                // The whole file is read into memory, and any read failure is wrapped in an
                // NmcpException that carries the file name.
                drawingObj.Data = File.ReadAllBytes(filename);
            }
            catch (Exception ex)
            {
                throw new NmcpException("Exception: Cannot read drawing data from file '" + filename + "'.", ex);
            }

            drawingObj.FileName = filename;
            FileInfo fileInfo = new FileInfo(filename);
            drawingObj.DrawingName = Path.GetFileNameWithoutExtension(fileInfo.Name);
            drawingObj.DisplayName = Path.GetFileNameWithoutExtension(fileInfo.Name);
            drawingObj.DrawingOrientation = default;
            drawingObj.Description = string.Empty;
            // New drawings start at revision "1" and are stamped with the local time and the
            // current Windows user.
            drawingObj.DrawingRevision = "1";
            drawingObj.DrawingNumber = string.Empty;
            drawingObj.LastModified = DateTime.Now;
            drawingObj.ModifiedBy = Environment.UserName;

            return drawingObj;
        }

        public FileInfo Download()
        {
            throw new NotSupportedException();
        }

        public System.Diagnostics.Process Open(out string watchfile, out string message)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Only the in-memory Data is replaced. Nothing here writes to a file or the database.
        /// </summary>
        public async Task SaveDataAsync(byte[] data) => await Task.Run(() => this.Data = data);

        /// <summary>
        /// Method to return the name as a string.
        /// </summary>
        /// <returns>The name of the item.</returns>
        public override string ToString()
        {
            return this.DisplayName;
        }

		#endregion
	}
}
