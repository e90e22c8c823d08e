/*
 * Models one recording as a business object that loads its own fields lazily, marks itself dirty
 * on most changes, and reports status changes through the NotifyChange delegate to its target and
 * its location items. Its kinds (measurement, presence, absence, qualitative, associated, rejected
 * and others) are role objects kept in a RecordingRoles map keyed by spec. The Make methods add a
 * role if needed and fill it between MarkLoading and MarkLoaded. Invalidate, Revalidate and Reject
 * move the recording through its validity states, and rejection cascades to assessments and the
 * replacement. AddAssessment gives the assessing recording an associated-recording role whose
 * basis includes this recording.
 */
using System;
using System.Xml;
using System.Text;
using System.Collections.Generic;


namespace GALDALOR.BRIX.BRUM
{
    public class RecordingCore : Recording
    {

        #region Attributes

        /// <summary>
        /// Multicast delegate fed with the AggregateStatus handlers of the target and of each
        /// location item; it is raised with (this, true) from SetLocation and (this, false) from
        /// invalidation, revalidation and rejection, and it is checked for null before each call
        /// because it may have no subscribers.
        /// </summary>
        public NotifyChangedEventHandler NotifyChange;
        private string name = "";
        private string number = "";
        private string description = "";
        private string pmodRef = "";
        private IRecordable target;
        private BusinessObjectCollection<Item> items;
        private BusinessObjectCollection<Accountability> accountabilities;
        private string locationName1 = "";
        private string locationName2 = "";
        private string imagePath;
        /// <summary>
        /// Starts true; the ValidUntil setter and InvalidateInternal clear it, and only Revalidate
        /// sets it back to true.
        /// </summary>
        private bool isValid = true;
        private System.DateTime recordedOn = System.DateTime.Now;
        private bool nonConformity = false;
        private bool isPrimary = true;
        private bool hasAttachment = false;
        private RecordingRoles roles;
        private ITask task;
        private ITask followUpTask;
        private Party recordedBy;
        private Geometry location;
        private RecordingProtocol recordingProtocol;
        /// <summary>
        /// Holds the default DateTime until it is set; Revalidate sets it to DateTime.MaxValue.
        /// </summary>
        private System.DateTime validUntil;
        private IRecording replacement;
        private IRecording replaced;
        private IRecording rejected;
        private BusinessObjectCollection<IRecording> assessments;
        private string table = "Recording";
        private System.Xml.XmlDocument properties = new System.Xml.XmlDocument();
        /// <summary>
        /// Records whether the change handlers are attached to the properties document, so they are
        /// attached only once and only after loading.
        /// </summary>
        private bool propertiesEventsAdded = false;

        #endregion Attributes

        #region Constructors

        /// <summary>
        /// Builds a new recording: the collections are marked loaded at once because there is
        /// nothing to fetch, and the target is subscribed to NotifyChange.
        /// </summary>
        public RecordingCore(IRecordable aTarget, IUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
            target = aTarget;
            // A null target or one that is not an INamedObject gives "No target" here, because the
            // is test fails for both.
            locationName2 = target is INamedObject ? ((INamedObject) target).Name : "No target";
            assessments = new BusinessObjectCollection<IRecording>(new RecordingCores(this));
            items = new BusinessObjectCollection<Item>(new Items(this));
            accountabilities = new BusinessObjectCollection<Accountability>(new Accountabilities(this));
            roles = new RecordingRoles(this);
            assessments.MarkLoaded();
            accountabilities.MarkLoaded();
            items.MarkLoaded();
            if (Target != null) NotifyChange += Target.AggregateStatus;
        }

        /// <summary>
        /// Rebuilds an existing recording by oid; its collections are left unmarked so they fill on
        /// first load, and no target is subscribed here.
        /// </summary>
        internal RecordingCore(Guid oid, IUnitOfWork unitOfWork) : base(oid, unitOfWork)
        {
            assessments = new BusinessObjectCollection<IRecording>(new RecordingCores(this));
            items = new BusinessObjectCollection<Item>(new Items(this));
            accountabilities = new BusinessObjectCollection<Accountability>(new Accountabilities(this));
            roles = new RecordingRoles(this);
        }

        #endregion Constructors

        #region Properties

        public override Item Item
        {
            get { return Target as Item; }
            // The value must not be null, since AddRecording is called on it after it becomes the
            // target.
            set
            {
                Target = value;
                value.AddRecording(this);
            }
        }

        public override IRecordable Target
        {
            get
            {
                Load();
                return target;
            }
            set
            {
                Load();
                // Setting the same target again returns early, which avoids a dirty mark and a
                // second subscription of the same handler.
                if (target == value) return;

                markDirty();

                // Moves the NotifyChange subscription from the old target to the new one so status
                // changes reach only the current target.
                if (target != null) NotifyChange -= target.AggregateStatus;

                target = value;

                if (target != null) NotifyChange += target.AggregateStatus;

                // The name is refreshed only once loading is over, so the stored name survives
                // while fields are being loaded; a target without a name gives "" here, not the
                // constructor's "No target".
                if (IsLoaded) locationName2 = value is INamedObject ? ((INamedObject) value).Name : "";
            }
        }

        public override BusinessObjectCollection<Accountability> Accountabilities
        {
            get
            {
                Load();
                return accountabilities;
            }
            set
            {
                Load();
                accountabilities = value;
                markDirty();
            }
        }

        public override string LocationName1
        {
            get
            {
                Load();
                return locationName1;
            }
            set
            {
                Load();
                locationName1 = value;
                markDirty();
            }
        }

        public override string LocationName2
        {
            get
            {
                Load();
                return locationName2;
            }
            set
            {
                Load();
                locationName2 = value;
                markDirty();
            }
        }

        public override Geometry Location
        {
            get
            {
                Load();
                return location;
            }
            set
            {
                Load();
                location = value;
                markDirty();
            }
        }

        public override BusinessObjectCollection<Item> Items
        {
            get
            {
                Load();
                return items;
            }
            set
            {
                Load();
                items = value;
                markDirty();
            }
        }

        public override BusinessObjectCollection<IRecording> Assessments
        {
            get
            {
                Load();
                return assessments;
            }    
        }

        public override RecordingRole Role(RecordingRoleSpec spec)
        {
            // Throws KeyNotFoundException when the role is absent; callers that are unsure use
            // HasRole first.
            if (!Roles.ContainsKey(spec)) throw new KeyNotFoundException(String.Format("Recording does not have role {0}", spec.ToString()));

            return Roles[spec];
        }

        public override System.DateTime RecordedOn
        {
            get
            {
                Load();
                return recordedOn;
            }
            set
            {
                Load();
                recordedOn = value;
                markDirty();
            }
        }

        public override IRecording Replacement
        {
            get
            {
                Load();
                return replacement;
            }
            set
            {
                Load();
                replacement = value;
                markDirty();
            }
        }

        public override IRecording Replaced
        {
            get
            {
                Load();
                return replaced;
            }
            set
            {
                Load();
                replaced = value;
                markDirty();
            }
        }

        public override IRecording Rejected
        {
            get
            {
                Load();
                return rejected;
            }
            set
            {
                Load();
                rejected = value;
                markDirty();
            }
        }

        public override string PmodRef
        {
            get
            {
                Load();
                return pmodRef;
            }
            set
            {
                Load();
                pmodRef = value;
                markDirty();
            }
        }

        public override System.DateTime ValidUntil
        {
            get
            {
                Load();
                return validUntil;
            }
            set
            {
                Load();
                validUntil = value;
                // Any assignment also marks the recording invalid, even DateTime.MaxValue, which
                // is why Revalidate sets isValid back afterwards.
                isValid = false;
                markDirty();
            }
        }

        public RecordingRoles Roles 
        {
            get 
            {
                Load();
                return roles;
            }
        }
    
        public override Party RecordedBy
        {
            get 
            {
                Load();
                return recordedBy;
            }
            set 
            {
                Load();
                recordedBy = value;
                markDirty();
            }
        }

        [Info("Name")]
        public override string Name
        {
            get 
            {
                Load();
                return name;
            }
            set 
            {
                Load();
                // Values longer than 80 characters are cut to 77 characters plus "..", for example
                // 100 characters become 79; a null value throws on Length.
                name = value.Length > 80 ? value.Substring(0, 77) + ".." : value;
                markDirty();
            }
        }

        [Info("Number")]
        public override string Number
        {
            get
            {
                Load();
                return number;
            }
            set
            {
                Load();
                number = value;
                markDirty();
            }
        }

        [Info("Description")]
        public override string Description
        {
            get 
            {
                Load();
                return description;
            }
            set 
            {
                Load();
                // Values longer than 4000 characters become 3990 characters plus "..", 3992 in
                // all.
                description = value.Length > 4000 ? value.Substring(0, 3990) + ".." : value;
                markDirty();
            }
        }

        public override string ImagePath
        {
            get 
            {
                Load();
                return imagePath;
            }
            set 
            {
                Load();
                imagePath = value;
                markDirty();
            }
        }

        public override RecordingProtocol RecordingProtocol
        {
            get 
            {
                Load();
                return recordingProtocol;
            }
            set 
            {
                Load();
                recordingProtocol = value;
                markDirty();
            }
        }

        public override ITask Task
        {
            get 
            {
                Load();
                return task;
            }
            set 
            {
                Load();
                task = value;
                markDirty();
            }
        }

        public override ITask FollowUpTask
        {
            get
            {
                Load();
                return followUpTask;
            }
            set
            {
                Load();
                followUpTask = value;
                markDirty();
            }
        }

        public override bool NonConformity
        {
            get 
            {
                Load();
                return nonConformity;
            }
            set 
            {
                Load();
                nonConformity = value;
                markDirty();
            }
        }

        public override bool IsPrimary
        {
            get 
            {
                Load();
                return isPrimary;
            }
            set 
            {
                Load();
                isPrimary = value;
                markDirty();
            }
        }

        public override bool HasAttachment
        {
            get
            {
                Load();
                return hasAttachment;
            }
            set
            {
                Load();
                hasAttachment = value;
                markDirty();
            }
        }
        
        /// <summary>
        /// Neither loads the object nor marks it dirty.
        /// </summary>
        public string Table
        {
            get { return table; }
            set { table = value; }
        }

        public override XmlDocument Properties
        {
            get
            {
                Load();
                // Handlers are attached only after loading, so node edits made while fields are
                // being loaded do not mark the recording dirty; the flag keeps them from being
                // attached twice.
                if (IsLoaded & !propertiesEventsAdded)
                {
                    propertiesEventsAdded = true;
                    properties.NodeChanged += new XmlNodeChangedEventHandler(properties_Changed);
                    properties.NodeInserted += new XmlNodeChangedEventHandler(properties_Changed);
                    properties.NodeRemoved += new XmlNodeChangedEventHandler(properties_Changed);
                }
                return properties;
            }
            set
            {
                Load();
                markDirty(properties == value);
                // Handlers are detached from the old document before it is replaced; the new
                // delegate instances compare equal to the attached ones because they wrap the same
                // method on the same object.
                if (propertiesEventsAdded && properties != null)
                {
                    properties.NodeChanged -= new XmlNodeChangedEventHandler(properties_Changed);
                    properties.NodeInserted -= new XmlNodeChangedEventHandler(properties_Changed);
                    properties.NodeRemoved -= new XmlNodeChangedEventHandler(properties_Changed);
                }
                properties = value;
                propertiesEventsAdded = false;
                if (IsLoaded && value != null)
                {
                    propertiesEventsAdded = true;
                    properties.NodeChanged += new XmlNodeChangedEventHandler(properties_Changed);
                    properties.NodeInserted += new XmlNodeChangedEventHandler(properties_Changed);
                    properties.NodeRemoved += new XmlNodeChangedEventHandler(properties_Changed);
                }
            }
        }

        /// <summary>
        /// Any change, insert or removal of a node in the properties document marks the recording
        /// dirty.
        /// </summary>
        private void properties_Changed(object sender, XmlNodeChangedEventArgs e)
        {
            markDirty();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Uses the recording itself or the core behind a role wrapper; input that is neither makes
        /// asmt null and fails at the next call. The assessment gets an associated-recording role
        /// with this recording added to its basis, and the argument is returned as passed in.
        /// </summary>
        public override IRecording AddAssessment(IRecording anAssessment)
        {
            RecordingCore asmt = anAssessment is RecordingCore ? anAssessment as RecordingCore : (anAssessment as RecordingRole).Core;
            asmt.MakeAssociatedRecording(new Recordings());
            asmt.AssociatedRecording.AddBasis(this);
            Assessments.Add(asmt);
            
            return anAssessment;
        }

        /// <summary>
        /// Same as the single-argument overload, except that the severity flag is passed on to
        /// AddBasis.
        /// </summary>
        public override IRecording AddAssessment(IRecording anAssessment, bool aggregateSeverity)
        {
            RecordingCore asmt = anAssessment is RecordingCore ? anAssessment as RecordingCore : (anAssessment as RecordingRole).Core;
            asmt.MakeAssociatedRecording(new Recordings());
            asmt.AssociatedRecording.AddBasis(this, aggregateSeverity);
            Assessments.Add(asmt);
            
            return anAssessment;
        }

        /// <summary>
        /// Acts only when the assessment is listed; once its basis becomes empty its associations
        /// are removed as well.
        /// </summary>
        public override void RemoveAssessment(IAssociatedRecording anAssessment)
        {
            if (Assessments.Contains(anAssessment))
            {
                Assessments.Remove(anAssessment);

                anAssessment.Basis.Remove(this);
                if (anAssessment.Basis.Count == 0) anAssessment.RemoveAssociations();
            }
        }

        /// <summary>
        /// Links both ways: this recording points to the task, and the task lists this recording as
        /// one that triggered it.
        /// </summary>
        public override ITask AddFollowUpTask(ITask aTask)
        {
            FollowUpTask = aTask;
            aTask.TriggeredByRecordings.Add(this);
            return aTask;
        }

        public override bool HasRole(RecordingRoleSpec spec)
        {
            return Roles.ContainsKey(spec);
        }

        /// <summary>
        /// Does nothing if the role is present; if CreateFor returns null, no role is added and a
        /// later Role call for that spec throws.
        /// </summary>
        public override void AddRole(RecordingRoleSpec spec)
        {
            if (HasRole(spec)) return;
            
            var role = RecordingRole.CreateFor(spec, this);
            if (role != null)
            {
                role.MarkLoading();
                roles[spec] = role;
                role.MarkLoaded();
            }
        }

        public override void RemoveRole(RecordingRoleSpec spec)
        {
            if (HasRole(spec)) roles.Remove(spec);
        }

        /// <summary>
        /// Replaces the location names, appends the given items and subscribes each of them, then
        /// invalidates a qualitative role for those items and raises NotifyChange with true.
        /// </summary>
        public override void SetLocation(BusinessObjectCollection<Item> locations, string locationName, string locationName2)
        {
            LocationName1 = locationName;
            LocationName2 = locationName2;

            // Only the handlers of the current items are removed; the items stay in Items, and the
            // new locations are appended after them.
            foreach (Item loc in Items) NotifyChange -= loc.AggregateStatus;
            
            foreach (Item loc in locations) 
            {
                Items.Add(loc);
                loc.RecordingsLocatedOn.Data.Add(this);
                NotifyChange += loc.AggregateStatus;
            }

            if (IsQualitativeRecording()) this.QualitativeRecording.Invalidate(locations);

            if (NotifyChange != null) NotifyChange(this, true);
        }

        // needed because recordings are loaded lazily, but assessments of another recording causes it to load immediately
        public void MarkAssessmentsLoading()
        {
            assessments.MarkLoading();
        }

        public void MarkAssessmentsLoaded()
        {
            assessments.MarkLoaded();
        }

        // needed because roles are loaded lazily, but removing a presence marks the recording of this role
        public void MarkDirtyRole()
        {
            markDirty();
        }

        public override IRecording Copy()
        {
            // The copy gets a fresh oid and the same target, and each copied role is rebuilt for
            // that oid.
            var recording = new RecordingCore(Target, UnitOfWork) { Oid = Guid.NewGuid() };

            foreach (var role in Roles.Values)
            {
                // Only these four role kinds are copied; other roles such as Absence,
                // SimpleRecording or RejectedRecording are not carried over.
                if (role is AssociatedRecording) recording.Roles[RecordingRoleSpec.AssociatedRecording] = (role as AssociatedRecording).CopyRole(recording.Oid);
                else if (role is Presence) recording.Roles[RecordingRoleSpec.Presence] = (role as Presence).CopyRole(recording.Oid);
                else if (role is QualitativeRecording) recording.Roles[RecordingRoleSpec.QualitativeRecording] = (role as QualitativeRecording).CopyRole(recording.Oid);
                else if (role is Measurement) recording.Roles[RecordingRoleSpec.Measurement] = (role as Measurement).CopyRole(recording.Oid);
            }

            // Of the plain fields, only name, tasks, protocol and the nonconformity flag are
            // copied; others such as description, location and items keep the constructor
            // defaults, and RecordedOn is the time of copying.
            recording.Name = Name;
            recording.Task = Task;
            recording.FollowUpTask = FollowUpTask;
            recording.RecordingProtocol = RecordingProtocol;

            recording.NonConformity = NonConformity;
 
            return recording;
        }

        public override void Delete()
        {
            base.Delete();
            // After deletion the item no longer lists this recording, and a recording it replaced
            // becomes valid again through Revalidate.
            if (Item != null) Item.Recordings.Remove(this);
            if (Replaced != null) Replaced.Revalidate();
        }

        public override void Invalidate(System.DateTime validityEndedOn)
        {
            // The associated role is invalidated first, even when the core is already invalid, and
            // then the core itself.
            if (IsAssociatedRecording()) AssociatedRecording.Invalidate(validityEndedOn);
            InvalidateInternal(validityEndedOn);
        }

        private void InvalidateInternal(System.DateTime validityEndedOn)
        {
            // An already invalid recording keeps its first end date and raises no second
            // notification.
            if (!IsValid())
                return;

            ValidUntil = validityEndedOn;
            isValid = false;

            if (NotifyChange != null) NotifyChange(this, false);
        }

        /// <summary>
        /// Links both ways: this recording points to its replacement, and the replacement's back
        /// link is set only if it has none yet.
        /// </summary>
        public override void Invalidate(IRecording newrecording, System.DateTime validityEndedOn)
        {
            Replacement = newrecording;
            if (newrecording.Replaced == null) newrecording.Replaced = this;
            if (IsAssociatedRecording()) AssociatedRecording.Invalidate(validityEndedOn);
            InvalidateInternal(validityEndedOn);
        }

        public override void Revalidate()
        {
            // ValidUntil must be set before isValid, because the ValidUntil setter clears isValid;
            // the other order would leave the recording invalid.
            ValidUntil = System.DateTime.MaxValue;
            isValid = true;

            // if we are replacing any recording in validating this recording, than that recoding need to be rejected
            if (Replacement != null) Replacement.Reject(System.DateTime.Today);
            // The link is cleared after the former replacement has been rejected, so a later
            // rejection of this recording does not cascade to it.
            Replacement = null;

            // Only associated recordings revalidate their basis here.
            if (IsAssociatedRecording()) AssociatedRecording.RevalidateBasis();

            if (NotifyChange != null) NotifyChange(this, false);
        }

        public override void Reject(IRecording rejection, System.DateTime rejectedOn)
        {
            // Records on the rejecting recording which recording it rejects, then rejects this one
            // with the same date.
            rejection.Rejected = this;
            Reject(rejectedOn);
        }

        public override void Reject(System.DateTime rejectedOn)
        {
            // AddRole leaves an existing rejected role in place, so a second rejection only
            // overwrites the date.
            AddRole(RecordingRoleSpec.RejectedRecording);
            RejectedRecording.RejectedOn = rejectedOn;

            // Rejection cascades with the same date to every assessment and to the replacement,
            // and each of them rejects its own assessments and replacement in turn.
            foreach (IRecording assessment in Assessments.Data.Values) assessment.Reject(rejectedOn);

            if (Replacement != null) Replacement.Reject(rejectedOn);

            if (NotifyChange != null) NotifyChange(this, false);
        }

        public override void UndoReject()
        {
            Load();
            if (IsRejected())
            {
                RemoveRole(RecordingRoleSpec.RejectedRecording);
                // The recording is marked dirty here because RemoveRole itself does not call
                // markDirty.
                markDirty();
            }
        }

        public override bool IsValid()
        {
            Load();
            return isValid;
        }

        public void MakeMeasurement(PhenomenonType phenomenonType, Quantity quantity)
        {
            if (!IsMeasurement()) AddRole(RecordingRoleSpec.Measurement);
                
            // Each role gets this recording's oid, so the role and the core share one identity;
            // fields are set inside the loading bracket.
            var role = (Measurement) Role(RecordingRoleSpec.Measurement);
            role.MarkLoading();
            role.Oid = Oid;
            role.PhenomenonType = phenomenonType;
            role.SetQuantity(quantity);
            role.MarkLoaded();
        }

        public ISimpleRecording MakeSimpleRecording(object value)
        {
            if (!IsSimpleRecording()) AddRole(RecordingRoleSpec.SimpleRecording);

            var role = (SimpleRecording)Role(RecordingRoleSpec.SimpleRecording);
            role.MarkLoading();
            role.Oid = Oid;
            role.RecordedValue = value;
            role.MarkLoaded();
            return role;
        }

        /// <summary>
        /// Presence and absence exclude each other: making one removes the other, and the concept
        /// is set after MarkLoaded.
        /// </summary>
        public override IPresence MakePresence(RecordingConcept recordingConcept)
        {
            if (!IsPresence()) AddRole(RecordingRoleSpec.Presence);

            var role = (Presence)Role(RecordingRoleSpec.Presence);
            role.MarkLoading();
            role.Oid = Oid;
            role.MarkLoaded();

            RemoveRole(RecordingRoleSpec.Absence);

            role.RecordingConcept = recordingConcept;
            return role;
        }

        public override IAbsence MakeAbsence(RecordingConcept recordingConcept)
        {
            if (!IsAbsence()) AddRole(RecordingRoleSpec.Absence);

            var role = (Absence)Role(RecordingRoleSpec.Absence);
            role.MarkLoading();
            role.Oid = Oid;
            role.MarkLoaded();

            RemoveRole(RecordingRoleSpec.Presence);

            role.RecordingConcept = recordingConcept;
            return role;
        }

        public void MakeQualitativeRecording(Phenomenon phenomenon)
        {
            // AddRole is a no-op when the role exists, so calling this again reuses the role and
            // only replaces its concept.
            AddRole(RecordingRoleSpec.QualitativeRecording);

            var role = (QualitativeRecording) Role(RecordingRoleSpec.QualitativeRecording);
            role.MarkLoading();
            role.Oid = Oid;
            role.MarkLoaded();

            role.RecordingConcept = phenomenon;
        }

        /// <summary>
        /// Reuses an existing associated role and adds every recording of the given basis to it.
        /// </summary>
        public override IAssociatedRecording MakeAssociatedRecording(Recordings basis)
        {
            AddRole(RecordingRoleSpec.AssociatedRecording);

            var role = (AssociatedRecording) Role(RecordingRoleSpec.AssociatedRecording);
            role.MarkLoading();
            role.MarkBasisLoading();

            role.Oid = Oid;
            foreach (IRecording recording in basis.Values) {
                role.AddBasis(recording);
                // The flag becomes true if any basis recording has a nonconformity and is never
                // set back to false here.
                if (recording.NonConformity) role.NonConformity = true;
            }
            
            role.MarkLoaded();
            role.MarkBasisLoaded();
            
            return role;
        }

        #endregion
        #region Object methods

        /// <summary>
        /// Builds the text from the measurement and the qualitative role joined by ", ", then
        /// appends " with " and the basis for a recording that has both the presence and the
        /// associated role; a recording with none of these gives "".
        /// </summary>
        public override string ToString()
        {
            StringBuilder roletext = new StringBuilder();

            if (IsMeasurement()) roletext.Append(Measurement.ToString());

            if (IsQualitativeRecording())
            {
                if (roletext.Length > 0) roletext.Append(", ");
                roletext.Append(QualitativeRecording.ToString());
            }

            if (IsPresence() && IsAssociatedRecording())
            {
                string basis = AssociatedRecording.Basis.Data.ToString();
                if (basis.Length > 0)
                {
                    roletext.Append(" with ");
                    roletext.Append(basis);
                }
            }
            
            return roletext.ToString();
        }

        #endregion

    }
}
