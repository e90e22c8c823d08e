/*
 * Provides the abstract base for persistent domain objects that a unit of work tracks and loads
 * lazily. An object is either created new, with a fresh Guid and registered as new, or created as
 * a ghost that holds only its Oid. Most property getters and setters call Load, which asks the
 * unit of work to fill in a ghost on first access. Setters report changes through markDirty. The
 * markNew, markClean, markDirty and markRemoved steps keep the three state flags consistent and
 * register the object with the unit of work. The object also owns attachment and recording
 * collections, with helpers that look up valid recordings by concept or phenomenon type and that
 * replace a value by invalidating the old recording in favour of a new one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using GALDALOR.BRIX.Common.Util;
using System.Xml.Serialization;
using System.IO;
using log4net;

namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// Base class for BusinessObject types
	/// </summary>
	public abstract class BusinessObject : IRecordable, IBusinessObject
	{
		protected const string w3cSchemaNamespace = "http://www.w3.org/2001/XMLSchema";

		/// <summary>
		/// Lifecycle of the data behind the object. Poltergeist is the ghost state, where only the
		/// Oid is known and Load will fetch the rest. Loading and Loaded are set through
		/// MarkLoading and MarkLoaded.
		/// </summary>
		public enum LoadState
		{
			NotInitialized,
			Poltergeist,
			Loading,
			Loaded
		}

		public delegate void NotifyLoad(IBusinessObject loadedobject);

		/// <summary>
		/// Read by IsGhost, IsLoaded and IsLoading. The field stays NotInitialized until a
		/// constructor, MarkLoading or MarkLoaded sets it.
		/// </summary>
		private BusinessObject.LoadState LoadStatus
		{
			get { return status; }
		}

		private LoadState status; // {NotInitialized, Loaded, Loading, Poltergeist}
		/// <summary>
		/// Cleared by Disconnect and set again by Connect; Connect uses it to refuse an object that
		/// is still connected to another unit of work.
		/// </summary>
		private bool connected = true;  // {true, false}
		private Guid oid;
		private string uid;
		private byte[] timeStamp;
		
		/// <summary>
		/// Each mark method resets all three flags together, so at most one of them is true at a
		/// time.
		/// </summary>
		private bool isnew = false;
		private bool isdirty = false;
		private bool isdeleted = false;
		
		private BusinessObjectCollection<Attachment> attachments;
		protected BusinessObjectCollection<IRecording> recordings;
		protected BusinessObjectCollection<IRecording> validRecordings;
		private IUnitOfWork unitOfWork;
		protected ILog log = null;

		public BusinessObject()
			: base()
		{
			// Every other constructor chains here, so the logger is named after the concrete
			// subclass type.
			log = LogManager.GetLogger(GetType());
		}
		
		public BusinessObject(IUnitOfWork unitOfWork)
			: this()
		{
			// The Oid is assigned while the state is still NotInitialized, so the Oid setter
			// leaves the loaded map alone here; the object enters the unit of work through markNew
			// instead.
			Oid = GuidGenerator.GetUniqueInstance().GetNextGuid();
			uid = unitOfWork.User;
			status = LoadState.Loaded;
			this.unitOfWork = unitOfWork;
			this.attachments = new BusinessObjectCollection<Attachment>(new Attachments(this));
			// The collections of a brand-new object start empty and are marked loaded at once.
			this.attachments.MarkLoaded();
            this.recordings = new BusinessObjectCollection<IRecording>(new Recordings(this));
            this.recordings.MarkLoaded();
            this.validRecordings = new BusinessObjectCollection<IRecording>(new Recordings(this));
            this.validRecordings.MarkLoaded();
			// Must run after unitOfWork is assigned, because markNew registers the object with it.
			markNew();

			this.Log.DebugFormat("Newed oid = {0}", this.oid);
		}

        protected BusinessObject(Guid anOid, IUnitOfWork unitOfWork)
            : this()
        {
            this.uid = unitOfWork.User;
            // Status becomes Poltergeist before the Oid is set, so the Oid setter sees IsLoaded as
            // false and skips the loaded map. The collections are left unmarked, and markClean
            // registers the ghost as clean.
            status = LoadState.Poltergeist;
            this.Oid = anOid;
            this.unitOfWork = unitOfWork;
            this.attachments = new BusinessObjectCollection<Attachment>(new Attachments(this));
            this.recordings = new BusinessObjectCollection<IRecording>(new Recordings(this));
            this.validRecordings = new BusinessObjectCollection<IRecording>(new Recordings(this));
            this.markClean();

            this.Log.DebugFormat("Created oid = {0}", this.oid);
        }

        [NLibPersist(false)]
		public virtual Guid Oid
		{
			get { return oid; }
			// For a loaded object, the map entry under the old Oid is removed before the change
			// and the object is added back afterwards, so the map stays keyed by the current Oid.
			// For ghosts and loading objects the map is not touched.
			set
			{
                if (this.IsLoaded)
                    this.UnitOfWork.LoadedMap.Remove(this.oid);			
                oid = value;
                if (this.IsLoaded)
                    this.UnitOfWork.LoadedMap.Add(this);
			}
		}

		public string Uid
		{
			get
			{
				// Reading most properties loads a ghost first. Oid, UnitOfWork and the state
				// properties do not call Load, so they stay cheap on ghosts.
				this.Load();
				return uid;
			}
			set
			{
				this.Load();
				// markDirty(bool) takes "unchanged", so setting Uid to its current value leaves
				// the flags alone, while a different value marks a loaded, clean object dirty.
				this.markDirty(this.uid == value);
				uid = value;
			}
		}

		public byte[] TimeStamp
		{
			get 
			{
				this.Load();
				return timeStamp;
			}
			set 
			{
				this.Load();
				this.markDirty(this.timeStamp == value);
				timeStamp = value;
			}
		}

        [NLibPersist(false)]
		public virtual BusinessObjectCollection<Attachment> Attachments
		{
			get
			{
				this.Load();
				return attachments;
			}
			set
			{
				this.Load();
				this.markDirty(this.attachments == value);
				attachments = value;
			}
		}

        [NLibPersist(false)]
        public virtual BusinessObjectCollection<IRecording> Recordings
        {
            get
            {
                this.Load();
                return recordings;
            }
            set
            {
                this.Load();
                // Unlike the Attachments setter, replacing the recordings collection does not mark
                // the object dirty.
                recordings = value;
            }
        }

        public BusinessObjectCollection<IRecording> ValidRecordings
        {
            get
            {
                this.Load();
                return validRecordings;
            }
            set
            {
                this.Load();
                validRecordings = value;
            }
        }


        public virtual bool HasAttachment
		{
			// Goes through the Attachments getter, so on a ghost this loads the object before
			// counting.
			get { return this.Attachments.Data.Count > 0; }
			set {}
		}

		public IUnitOfWork UnitOfWork
		{
			get { return this.unitOfWork; }
		}

		protected ILog Log
		{
			get { return this.log; }
		}

		public bool IsGhost
		{
			get { return LoadState.Poltergeist == LoadStatus;}
		}

		public bool IsLoaded
		{
            get { return LoadState.Loaded == LoadStatus;}
		}

		public bool IsLoading
		{
			get { return LoadStatus == LoadState.Loading; }
		}

		public bool IsConnected
		{
			get { return this.connected; }
		}

		public virtual bool HasProperty(string property)
		{
			return this.GetType().GetProperty(property) != null;
		}

		public virtual string GetPropertyValue(string property)
		{
			// The name may be a dotted path, walked one public property at a time. For example,
			// "Attachments.Count" reads Attachments on this object and then Count on the
			// collection. Empty segments are dropped, so "" or ".." yields String.Empty. A missing
			// property or a null intermediate value yields null.
			String[] parts = property.Split(new String[1]{"."}, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0) 
				return String.Empty;
			Object o = this;
			foreach(String part in parts)
			{
				PropertyInfo pi = o == null ? null : o.GetType().GetProperty(part);
				if (pi == null || o == null) 
					return null;
				// Reflection runs the real property getters, so a path that reads a ghost's
				// properties loads the object.
				o = pi.GetValue(o, null);
			}
			return o == null ? null : o.ToString();
		}

		public virtual Boolean SetPropertyValue(string property, Object value)
		{
			// Sets only a single, non-dotted property of this object. The method returns false
			// when no public property has that name, and PropertyInfo.SetValue throws for a value
			// of the wrong type.
			PropertyInfo pi = this.GetType().GetProperty(property);
			if (pi == null) 
				return false;
			pi.SetValue(this, value, null);
			return true;
		}

		/// <summary>
		/// Method derives path to this object from path to parent.
		/// </summary>
		/// <param name="parentPath">path to parent</param>
		/// <param name="parentLevel">level of parent</param>
		/// <returns>path</returns>
		protected byte[] GetPath(byte[] parentPath, int parentLevel)
		{
			// The path is the parent path followed by the 16 bytes of this object's Oid, so each
			// level adds 16 bytes. For example, a 16-byte parent path gives a 32-byte path whose
			// last 16 bytes identify this object.
			byte[] ownid = this.Oid.ToByteArray();
			byte[] path = new byte[parentPath.Length + 16];
			for (int i = 0; i < parentPath.Length; i++)
				path[i] = parentPath[i];
			for (int i = 0; i < 16; i++)
				path[i + parentPath.Length] = ownid[i];
			return path;
		}

		public virtual void MarkLoading()
		{
			this.log.DebugFormat("MarkLoading: {0}", this.oid.ToString());
			status = LoadState.Loading;
		}

		public void MarkLoaded()
		{
			this.log.DebugFormat("MarkLoaded: {0}", this.oid.ToString());
			status = LoadState.Loaded;
		}

		protected virtual void Load()
		{
			// Only ghosts trigger a load; objects that are NotInitialized, Loading or Loaded
			// return at once.
			if (this.IsGhost)
			{
				this.log.DebugFormat("Loading {0}", this.Oid);
				this.unitOfWork.Load(this);
			}
		}

		protected virtual void markNew()
		{
			// Calling this on an object that is already new does nothing, so it is never
			// registered twice. Otherwise it is registered as clean and then as new, in that
			// order.
			if (this.IsNew) return;
			this.isnew = true;
			this.isdirty = false;
			this.isdeleted = false;
			this.Log.DebugFormat("Mark new, oid {0}",this.Oid);
			this.unitOfWork.registerClean(this);
			this.unitOfWork.registerNew(this);
		}

        public virtual void markClean()
        {
            this.isnew = false;
            this.isdirty = false;
            this.isdeleted = false;
            this.Log.DebugFormat("Mark clean, oid {0}", this.Oid);
            this.unitOfWork.registerClean(this);
        }

		public virtual void markDirty()
		{
            // Only a loaded object that is not yet dirty, new or deleted becomes dirty, so it is
            // registered as dirty once. For example, changing a property of a newly created object
            // keeps it new, and changes made while the object is Loading do not dirty it.
            if (this.IsLoaded & !this.IsDirty & !this.IsNew & !this.IsDeleted)
            {
                this.isnew = false;
                this.isdirty = true;
                this.isdeleted = false;
                this.Log.DebugFormat("Mark dirty, oid {0}", this.Oid);
                this.unitOfWork.registerDirty(this);
            }
		}

		protected void markDirty(string oldvalue, string newvalue)
		{
			// string.Compare returns 0 for equal strings and also when both are null, so both
			// cases count as unchanged.
			markDirty(0 == string.Compare(oldvalue, newvalue));
		}

		/// <summary>
		/// Method marks object dirty if it is changed
		/// </summary>
		/// <param name="unChanged"><code>true</code> if is it unchanged, <code>false</code> if it changed</param>
		public void markDirty(bool unChanged)
		{
            if (!unChanged) this.markDirty();
		}

		protected virtual void markRemoved()
		{
			this.isnew = false;
			this.isdirty = false;
			this.isdeleted = true;
			this.Log.DebugFormat("Mark removed, oid {0}", this.Oid);
			// New and dirty are cleared, so a removed object is registered only for removal.
			this.unitOfWork.registerRemoved(this);
		}

		public virtual void Delete()
		{
			this.Log.DebugFormat("Deleting {0}, oid {1}", this.GetType(), this.oid);
			// The object is marked removed before its attachments are deleted.
			this.markRemoved();
			this.DeleteAttachments();
		}

		public virtual void Disconnect()
		{
			// Repeated calls do nothing. The unit of work is notified before the reference to it
			// is dropped, since afterwards the object holds none.
			if (!this.connected) return;
			this.Log.DebugFormat("Disconnect, oid {0}", this.Oid);
			this.connected = false;
			this.unitOfWork.Disconnect(this);
			this.unitOfWork = null;
		}

		public virtual void Connect(IUnitOfWork unitOfWork)
		{
			// Connecting again to the same unit of work does nothing. Connecting to a different
			// one needs a prior Disconnect, or NotSupportedException is thrown.
			if (this.unitOfWork == unitOfWork) return;
            if (this.connected) throw new System.NotSupportedException("Can't connect an already connected object");
			this.Log.DebugFormat("Connect, oid {0}", this.Oid);
			this.connected = true;
			this.unitOfWork = unitOfWork;
			this.unitOfWork.Connect(this);
		}

		public void InvalidateCache()
		{
            this.unitOfWork.InvalidateCache(this);
		}

        public void MarkNew()
        {
            markNew();
        }

        public virtual bool IsNew
        {
            get { return isnew; }
        }
        public virtual bool IsDirty
        {
            get { return isdirty; }
        }
        public virtual bool IsDeleted
        {
            get { return isdeleted; }
        }

		public void Refresh()
		{
			this.UnitOfWork.Refresh(this);
		}

        #region Attachments
        public virtual Attachment AddAttachment(string description, 
			string filePath, string fileName, string fileExtension)
		{
			// Opens the file read-only and closes the stream once the overload below has read it.
			Stream s = new FileStream(filePath, FileMode.Open, FileAccess.Read);
			Attachment retVal = AddAttachment(description, filePath, fileName, fileExtension, s);
			s.Close();
			return retVal;
		}

		public virtual Attachment AddAttachment(string description, string filePath, 
			string fileName, string fileExtension, Stream s)
		{
			BinaryReader reader = new BinaryReader(s);

			// Reads the stream's full Length from its current position in one call, so the stream
			// must support Length. Closing the BinaryReader also closes the underlying stream.
			byte[] blobToSave = reader.ReadBytes((int)s.Length);
			reader.Close();

			Attachment attachment;
			// Matching uses Contains on the lower-cased extension, so ".JPEG" and "tiff" both
			// yield an Image, while "pdf" yields a plain Attachment. The extension is stored in
			// its original casing.
			string fe = fileExtension.ToLower();
			if (fe.Contains("gif") || fe.Contains("jpg") || fe.Contains("jpeg") 
				|| fe.Contains("png") || fe.Contains("bmp") || fe.Contains("tif"))
			{
				attachment = new Image(this, this.UnitOfWork);
			}
			else
			{
				attachment = new Attachment(this, this.UnitOfWork);
			}
			attachment.BLOB = blobToSave;
			attachment.FileName = fileName;
			attachment.FileExtension = fileExtension;
			attachment.Path = filePath;
			attachment.Description = description;
			AddAttachment(attachment);
			return attachment;
        }

        /// <summary>
        /// Method gets Attachment
        /// </summary>
        public virtual Attachment GetAttachment(Guid oid)
        {
            // Searches the attachments one by one and returns null when none has the given Oid.
            foreach (Attachment attachment in this.Attachments.Data.Values)
            {
                if (attachment.Oid == oid) return attachment;
            }
            return null;
        }

		/// <summary>
		/// Method deletes Attachment
		/// </summary>
		public virtual void DeleteAttachment(Guid oid)
		{
			this.Log.DebugFormat("Delete attachment, oid {0}", this.Oid);

			Attachment attachment = null;
			foreach (Attachment lnkAttachment in this.Attachments.Data.Values)
			{
				if (lnkAttachment.Oid == oid)
				{
					attachment = lnkAttachment;
					break;
				}
			}
			if (attachment != null)
			{
				// The attachment is taken out of this object's collection before its own Delete is
				// called.
				this.RemoveAttachment(attachment);
				attachment.Delete();
			}
			this.HasAttachment = (this.Attachments.Count > 0);
		}
		
		/// <summary>
		/// Method deletes Attachments
		/// </summary>
		public virtual void DeleteAttachments()
		{
			this.Log.DebugFormat("Delete attachments, oid {0}", this.Oid);
			while (this.Attachments.Count > 0)
				this.Attachments[0].Delete();
			// The old collection is replaced by a new empty one that is marked loaded, as for a
			// newly created object.
			this.Attachments = new BusinessObjectCollection<Attachment>(new Attachments(this));
			this.Attachments.MarkLoaded();
			this.HasAttachment = false;
		}

        /// <summary>
        /// Method adds an Attachment to this object
        /// </summary>
        public virtual void AddAttachment(Attachment attachment)
        {
            this.Log.DebugFormat("Add attachment, oid {0}", this.Oid);
            // The attachment is added to the collection first, then pointed back at this object,
            // so both sides of the link agree.
            this.Attachments.Data.Add(attachment);
            attachment.Object = this;
            this.HasAttachment = true;
        }

        /// <summary>
        /// Method removes an Attachment from this object
        /// </summary>
        public virtual void RemoveAttachment(Attachment attachment)
        {
            this.Log.DebugFormat("Remove attachment, oid {0}", this.Oid);
            if (this.Attachments.Contains(attachment))
            {
                // The removal and the clearing of the back-reference happen only when the
                // collection holds the attachment.
                this.Attachments.Remove(attachment);
                attachment.Object = null;
            }
            this.HasAttachment = (this.Attachments.Count > 0);
        }
        #endregion Attachments

		#region Recordings

        public virtual IRecording AddRecording(IRecording recording)
        {
            Log.DebugFormat("Add recording, {0} to {1}", recording.Oid, this.Oid);
            // Adds the recording, links this object to it as its target, then lets subclasses
            // update derived status through AggregateStatus.
            Recordings.Add(recording);
            recording.Target = this;
            AggregateStatus(recording, true);
            return recording;
        }

        public virtual void RemoveRecording(IRecording recording)
        {
            // Only a recording already held is removed, so AggregateStatus is called with false
            // only when a removal actually happened.
            if (Recordings.Data.ContainsValue(recording))
            {
                Log.DebugFormat("Remove recording, {0} from {1}", recording.Oid, this.Oid);
                Recordings.Remove(recording);
                recording.Target = null;
                AggregateStatus(recording, false);
            }
        }

        /// <summary>
        /// Empty hook. Subclasses override it to react when a recording is added (true) or removed
        /// (false).
        /// </summary>
        public virtual void AggregateStatus(IRecording recording, bool recordingadded)
        { }

        public bool HasRecording(RecordingConcept rc)
        {
            // Matches any qualitative recording whose concept has rc as a super type, without the
            // IsValid check that the lookups below apply.
            foreach (IRecording recording in this.Recordings.Data.Values)
            {
                if ( recording.IsQualitativeRecording() 
                    && recording.QualitativeRecording.RecordingConcept.HasSuperType(rc)) return true;
            }
            return false;
        }

        public IQualitativeRecording GetQualitativeRecording(RecordingConcept rc)
        {
            foreach (IRecording recording in this.Recordings.Data.Values)
            {
                // Returns the first valid qualitative recording whose concept has rc as a super
                // type, or null when there is none.
                if (recording.IsQualitativeRecording() && recording.IsValid()
                    && recording.QualitativeRecording.RecordingConcept.HasSuperType(rc)) 
                    return recording.QualitativeRecording;
            }
            return null;
        }

        public virtual bool IsPresent(RecordingConcept rc)
        {
            foreach (IRecording recording in this.Recordings.Data.Values)
            {
                if (recording.IsPresence() && recording.IsValid()
                    && recording.Presence.RecordingConcept.HasSuperType(rc))
                    return true;
            }
            return false;
        }

        public IPresence GetPresence(RecordingConcept rc)
        {
            foreach (IRecording recording in this.Recordings.Data.Values)
            {
                if (recording.IsPresence() && recording.IsValid()
                    && recording.Presence.RecordingConcept.HasSuperType(rc))
                    return recording.Presence;
            }
            return null;
        }

        public virtual IPresence SetPresence(string name, RecordingConcept concept)
        {
            // An existing valid presence for the concept is returned unchanged, so repeated calls
            // create no duplicate.
            if (IsPresent(concept))
                return GetPresence(concept);
            if (concept == null)
                return null;
            // Any valid qualitative recording for the concept is looked up before the new presence
            // is created. It is then invalidated in favour of the new presence, stamped with the
            // current time.
            IQualitativeRecording previous = GetQualitativeRecording(concept);
            IPresence qualitativeRecording =
                RecordingFactory.GetInstance().CreatePresence(name,
                                                                 this,
                                                                 concept,
                                                                 this.UnitOfWork);
            if (previous != null)
                previous.Invalidate(qualitativeRecording, System.DateTime.Now);
            return qualitativeRecording;
        }

        public virtual IAbsence SetAbsence(string name, RecordingConcept concept)
        {
            if (IsAbsent(concept))
                return GetAbsence(concept);
            if (concept == null)
                return null;
            // Follows the same replacement flow as SetPresence. A valid absence is returned as is;
            // otherwise an earlier valid qualitative recording is invalidated by the new absence.
            IQualitativeRecording previous = GetQualitativeRecording(concept);
            IAbsence qualitativeRecording =
                RecordingFactory.GetInstance().CreateAbsence(name, 
                                                       this, 
                                                       concept,
                                                       this.UnitOfWork);
            if (previous != null)
                previous.Invalidate(qualitativeRecording, System.DateTime.Now);
            return qualitativeRecording;
        }

        public IAbsence GetAbsence(RecordingConcept rc)
        {
            foreach (IRecording recording in this.Recordings.Data.Values)
            {
                if (recording.IsAbsence() && recording.IsValid()
                    && recording.Absence.RecordingConcept.HasSuperType(rc))
                    return recording.Absence;
            }
            return null;
        }

        public bool IsAbsent(RecordingConcept rc)
        {
            foreach (IRecording recording in this.Recordings.Data.Values)
            {
                // Requires the absence's concept to be exactly rc, whereas GetAbsence accepts any
                // concept that has rc as a super type.
                if (recording.IsAbsence() && recording.IsValid()
                    && recording.Absence.RecordingConcept == rc)
                    return true;
            }
            return false;
        }

        public IMeasurement GetMeasurement(PhenomenonType phenomenonType)
        {
            foreach (IRecording recording in this.Recordings.Data.Values)
            {
                // Returns the first valid measurement whose phenomenon type equals the argument by
                // ==, or null when there is none.
                if (recording.IsValid() && recording.IsMeasurement()
                    && recording.Measurement.PhenomenonType == phenomenonType)
                    return recording.Measurement;
            }
            return null;
        }

        public virtual Quantity GetQuantity(PhenomenonType phenomenonType)
        {
            IMeasurement m = GetMeasurement(phenomenonType);
            // Returns null when there is no valid measurement for the phenomenon type.
            return m == null ? null : m.Quantity;
        }

        public IMeasurement SetQuantity(PhenomenonType phenomenonType, Quantity quantity)
        {
            IMeasurement previous = GetMeasurement(phenomenonType);
            if (previous != null)
            {
                // An unchanged value returns the current measurement without creating a new
                // recording. For example, with 5 kg recorded, setting 5 kg returns the existing
                // measurement, while setting 6 kg creates a new one and invalidates the 5 kg
                // recording at the current time.
                if (previous.Quantity.Amount == quantity.Amount
                    && previous.Quantity.Unit == quantity.Unit)
                    return previous;
            }
            IMeasurement measurement =
                RecordingFactory.GetInstance().CreateMeasurement(quantity.ToString(),
                                                           this,
                                                           phenomenonType,
                                                           quantity,
                                                           this.UnitOfWork);
            if (previous != null)
                previous.Invalidate(measurement, System.DateTime.Now);
            return measurement;
        }

        public IMeasurement SetAmount(PhenomenonType phenomenonType, decimal amount)
        {
            // The amount is always expressed in the phenomenon type's own unit.
            return SetQuantity(phenomenonType, new Quantity(amount, phenomenonType.Unit));
        }

        public IMeasurement SetAmount(string phenomenonType, decimal amount)
        {
            // Resolves the phenomenon type by name through this object's unit of work before
            // delegating.
            return SetAmount(PhenomenonType.GetPhenomenonType(phenomenonType, this.UnitOfWork), amount);
        }

        #endregion Recordings
	}
}
