/*
 * Builds new recordings: measurements, presences, absences, their associated variants and simple
 * value recordings. Each one starts as a fresh RecordingCore with a new Guid, the given name and
 * the unit of work's PmodRef. The core builders shape that core through its Make methods and
 * return a typed role from Role, not the core itself. Thin overloads chain into the core builders
 * and then add a protocol, a task or an associative function, in that order. The class keeps no
 * state beyond its one shared instance, which callers get from GetInstance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using log4net;
using log4net.Config;
using System.Runtime.CompilerServices;

namespace GALDALOR.BRIX.BRUM {
	public class RecordingFactory {

		/// <summary>
		/// Lock object that guards creation of the instance; being static readonly, every caller
		/// locks the same object.
		/// </summary>
		private static readonly object padlock = new object();

		/// <summary>
		/// Shared instance, created lazily; it stays null until the first GetInstance call.
		/// </summary>
		static RecordingFactory uniqueinstance;

		/// <summary>
		/// Private constructor to prevent multiple instantiations of this singleton
		/// </summary>
		private RecordingFactory() {
		}

		/// <summary>
		/// The null check and the creation both happen inside the lock, so two threads calling at
		/// once still get one instance. The lock is taken on every call, even after the instance
		/// exists.
		/// </summary>
		public static RecordingFactory GetInstance() {

			lock (padlock)  {
				if (uniqueinstance == null) {
					uniqueinstance = new RecordingFactory();
				}
				return uniqueinstance;            
			}
		}
        
        /// <summary>
        /// Builds the recording through the protocol-driven overload, hands it to task.AddRecording
        /// and returns what that call returns, so task must not be null. When location is non-null,
        /// the inner builders also call location.AddRecording, so the recording is attached to
        /// both.
        /// </summary>
        public IRecording CreateRecording(BusinessObject location, ITask task, RecordingProtocol protocol, IUnitOfWork unitOfWork) {
            return task.AddRecording(CreateRecording(location, protocol, unitOfWork));
        }
        
        /// <summary>
        /// Chooses the recording kind from the runtime type of rp. A protocol that is neither
        /// qualitative nor a measurement protocol yields null, not an exception. Both branches
        /// leave the name empty.
        /// </summary>
        public IRecording CreateRecording(BusinessObject location, RecordingProtocol rp, IUnitOfWork unitOfWork) {
            IRecording recording = null;
            
            if (rp is QualitativeRecordingProtocol) {
                QualitativeRecordingProtocol qualitativeRecordingProtocol = (QualitativeRecordingProtocol)rp;
                RecordingConcept recordingConcept = null;
                // PossibleRecordingConcepts.Data is enumerated as KeyValuePair<Guid,
                // RecordingConcept> entries. Only the first entry the enumerator yields becomes
                // the concept for the presence.
                IEnumerator pRcEnum = qualitativeRecordingProtocol.PossibleRecordingConcepts.Data.GetEnumerator();
                // An empty concept collection throws a plain Exception, so a qualitative protocol
                // needs at least one possible concept before recordings can be made from it.
                if (pRcEnum.MoveNext()) recordingConcept = ((KeyValuePair<Guid, RecordingConcept>)pRcEnum.Current).Value;
                else throw new Exception("No recording concepts available");
                // Resolves to the overload that takes a QualitativeRecordingProtocol, so the
                // protocol is set on the new presence.
                recording = CreatePresence("", location, recordingConcept, qualitativeRecordingProtocol, unitOfWork);
            }
            
            if (rp is MeasurementProtocol) {
                MeasurementProtocol measurementProtocol = (MeasurementProtocol)rp;
                // Resolves to the overload that takes a Quantity and a MeasurementProtocol. The
                // quantity is null here, and the phenomenon type comes from
                // measurementProtocol.PhenomenonType.
                recording = CreateMeasurement("", location, null, measurementProtocol, unitOfWork);
            }
            return recording;
        }
        
        /// <summary>
        /// Core measurement builder; every non-associated CreateMeasurement overload ends here.
        /// Location may be null, in which case the recording is built but attached to nothing.
        /// </summary>
        public IMeasurement CreateMeasurement(string name, BusinessObject location, PhenomenonType phenomenonType, Quantity quantity, IUnitOfWork unitOfWork) {
    		Guid recordingOid = Guid.NewGuid();
    		RecordingCore recordingCore = new RecordingCore(location, unitOfWork);
    		recordingCore.Oid = recordingOid;
    		recordingCore.Name = name;
    		// MakeMeasurement shapes the core with the type and quantity before the role is read.
    		// The cast in the return depends on Role(RecordingRoleSpec.Measurement) yielding an
    		// IMeasurement.
    		recordingCore.MakeMeasurement(phenomenonType, quantity);
    		// PmodRef is read from unitOfWork, so unitOfWork must be non-null.
    		recordingCore.PmodRef = unitOfWork.PmodRef;
		// The location receives the core, while the caller gets the measurement role of the same
		// recording.
		if (location != null) location.AddRecording(recordingCore);
    		return (IMeasurement)recordingCore.Role(RecordingRoleSpec.Measurement);
        }
        
        /// <summary>
        /// Builds a measurement with a null location, so no AddRecording call happens.
        /// </summary>
        public IMeasurement CreateMeasurement(string name,  PhenomenonType phenomenonType, Quantity quantity, IUnitOfWork unitOfWork) {
            return CreateMeasurement(name, null, phenomenonType, quantity, unitOfWork);
        }
        
        /// <summary>
        /// Wraps amount in a Quantity that uses the phenomenon type's own Unit, so phenomenonType
        /// must be non-null. For example, amount 12.5 becomes new Quantity(12.5,
        /// phenomenonType.Unit).
        /// </summary>
        public IMeasurement CreateMeasurement(string name,  PhenomenonType phenomenonType, decimal amount, IUnitOfWork unitOfWork) {
            return CreateMeasurement(name, phenomenonType, new Quantity(amount, phenomenonType.Unit), unitOfWork);
        }
        
        /// <summary>
        /// Takes the phenomenon type from protocol, so protocol must be non-null. The protocol is
        /// set only after the core builder has attached the recording to the location.
        /// </summary>
        public IMeasurement CreateMeasurement(string name, BusinessObject location, Quantity quantity, MeasurementProtocol protocol, IUnitOfWork unitOfWork) {
            IMeasurement measurement = CreateMeasurement(name, location, protocol.PhenomenonType, quantity, unitOfWork);
            measurement.RecordingProtocol = protocol;
            return measurement;
        }
        
        /// <summary>
        /// Sets the task last, after the protocol; the task is stored as given, null included.
        /// </summary>
        public IMeasurement CreateMeasurement(string name, BusinessObject location, ITask task, Quantity quantity, MeasurementProtocol protocol, IUnitOfWork unitOfWork) {
            IMeasurement measurement = CreateMeasurement(name, location, quantity, protocol, unitOfWork);
            measurement.Task = task;
            return measurement;
        }
        
        
        /// <summary>
        /// Associated variant: the core is shaped as a measurement first and then made an
        /// associated recording over basis. Unlike CreateMeasurement, it passes location only to
        /// the RecordingCore constructor and never calls location.AddRecording.
        /// </summary>
        public IMeasurement CreateAssociatedMeasurement(string name, BusinessObject location, PhenomenonType phenomenonType, Quantity quantity, Recordings basis, IUnitOfWork unitOfWork) {
    		Guid recordingOid = Guid.NewGuid();
    		RecordingCore recordingCore = new RecordingCore(location, unitOfWork);
    		recordingCore.Oid = recordingOid;
    		recordingCore.Name = name;
    		recordingCore.MakeMeasurement(phenomenonType, quantity);
    		recordingCore.MakeAssociatedRecording(basis);
    		recordingCore.PmodRef = unitOfWork.PmodRef;
    		return (IMeasurement)recordingCore.Role(RecordingRoleSpec.Measurement);
        }

        /// <summary>
        /// Same protocol layering as the plain measurement path, with the phenomenon type read from
        /// protocol.
        /// </summary>
        public IMeasurement CreateAssociatedMeasurement(string name, BusinessObject location, Quantity quantity, MeasurementProtocol protocol, Recordings basis, IUnitOfWork unitOfWork) {
            IMeasurement measurement = CreateAssociatedMeasurement(name, location, protocol.PhenomenonType, quantity, basis, unitOfWork);
            measurement.RecordingProtocol = protocol;
            return measurement;
        }
        
        /// <summary>
        /// Sets the task after the protocol on the associated measurement.
        /// </summary>
        public IMeasurement CreateAssociatedMeasurement(string name, BusinessObject location, ITask task, Quantity quantity, MeasurementProtocol protocol, Recordings basis, IUnitOfWork unitOfWork) {
            IMeasurement measurement = CreateAssociatedMeasurement(name, location, quantity, protocol, basis, unitOfWork);
            measurement.Task = task;
            return measurement;
        }
        
        
        /// <summary>
        /// Core presence builder; location here is any IRecordable, and a null location skips
        /// registration.
        /// </summary>
        public IPresence CreatePresence(string name, IRecordable location, RecordingConcept recordingConcept, IUnitOfWork unitOfWork) {
    		Guid recordingOid = Guid.NewGuid();
    		RecordingCore recordingCore = new RecordingCore(location, unitOfWork);
    		recordingCore.Oid = recordingOid;
    		recordingCore.Name = name;
    		// MakePresence shapes the core with the concept before
    		// Role(RecordingRoleSpec.Presence) is read and cast to IPresence.
    		recordingCore.MakePresence(recordingConcept);
    		recordingCore.PmodRef = unitOfWork.PmodRef;
		if (location != null) location.AddRecording(recordingCore);
		return (IPresence)recordingCore.Role(RecordingRoleSpec.Presence);
	}
        
        /// <summary>
        /// Builds a presence with a null location, so no AddRecording call happens.
        /// </summary>
        public IPresence CreatePresence(string name, RecordingConcept recordingConcept, IUnitOfWork unitOfWork) {
            return CreatePresence(name, null, recordingConcept, unitOfWork);
        }
        
        /// <summary>
        /// Sets the qualitative protocol after the core builder has already registered the
        /// recording on the location.
        /// </summary>
        public IPresence CreatePresence(string name, IRecordable location, RecordingConcept recordingConcept, QualitativeRecordingProtocol qualitativeRecordingProtocol, IUnitOfWork unitOfWork) {
            IPresence presence = CreatePresence(name, location, recordingConcept, unitOfWork);
            presence.RecordingProtocol = qualitativeRecordingProtocol;
            return presence;
        }
        
        /// <summary>
        /// Takes the name from recordingConcept.Name, so recordingConcept must be non-null.
        /// </summary>
        public IPresence CreatePresence(IRecordable location, RecordingConcept recordingConcept, QualitativeRecordingProtocol qualitativeRecordingProtocol, IUnitOfWork unitOfWork) {
            return CreatePresence(recordingConcept.Name, location, recordingConcept, qualitativeRecordingProtocol, unitOfWork);
        }
        
        /// <summary>
        /// Adds the task on top of the presence that carries the protocol; the BusinessObject
        /// location is passed where an IRecordable is expected.
        /// </summary>
        public IPresence CreatePresence(string name, BusinessObject location, ITask task, RecordingConcept recordingConcept, QualitativeRecordingProtocol qualitativeRecordingProtocol, IUnitOfWork unitOfWork) {
            IPresence presence = CreatePresence(name, location, recordingConcept, qualitativeRecordingProtocol, unitOfWork);
            presence.Task = task;
            return presence;
        }
        
        
        /// <summary>
        /// Associated presence builder. Unlike the measurement and absence counterparts, it makes
        /// the core associated over basis before calling MakePresence, and it does register the
        /// core on a non-null location.
        /// </summary>
        public IPresence CreateAssociatedPresence(string name, BusinessObject location, RecordingConcept recordingConcept, Recordings basis, IUnitOfWork unitOfWork) {
            IPresence recording = null;
    		Guid recordingOid = Guid.NewGuid();
    		RecordingCore recordingCore = new RecordingCore(location, unitOfWork);
    		recordingCore.Oid = recordingOid;
    		recordingCore.Name = name;
    		recordingCore.MakeAssociatedRecording(basis);
    		recordingCore.MakePresence(recordingConcept);
    		recordingCore.PmodRef = unitOfWork.PmodRef;
    		if (location != null) location.AddRecording(recordingCore);
		recording = (IPresence)recordingCore.Role(RecordingRoleSpec.Presence);
		return recording;
        }
        
        /// <summary>
        /// Adds the qualitative protocol to an associated presence.
        /// </summary>
        public IPresence CreateAssociatedPresence(string name, BusinessObject location, RecordingConcept recordingConcept, QualitativeRecordingProtocol qualitativeRecordingProtocol, Recordings basis, IUnitOfWork unitOfWork) {
            IPresence presence = CreateAssociatedPresence(name, location, recordingConcept, basis, unitOfWork);
            presence.RecordingProtocol = qualitativeRecordingProtocol;
            return presence;
        }
        
        /// <summary>
        /// Sets the task after the protocol.
        /// </summary>
        public IPresence CreateAssociatedPresence(string name, BusinessObject location, ITask task, RecordingConcept recordingConcept, QualitativeRecordingProtocol qualitativeRecordingProtocol, Recordings basis, IUnitOfWork unitOfWork) {
            IPresence presence = CreateAssociatedPresence(name, location, recordingConcept, qualitativeRecordingProtocol, basis, unitOfWork);
            presence.Task = task;
            return presence;
        }
        
        /// <summary>
        /// Sets the associative function through the presence's AssociatedRecording, once basis and
        /// protocol are in place.
        /// </summary>
        public IPresence CreateAssociatedPresence(string name, BusinessObject location, RecordingConcept recordingConcept, QualitativeRecordingProtocol qualitativeRecordingProtocol, Recordings basis, AssociativeFunction associativeFunction, IUnitOfWork unitOfWork) {
            IPresence presence = CreateAssociatedPresence(name, location, recordingConcept, qualitativeRecordingProtocol, basis, unitOfWork);
            presence.AssociatedRecording.AssociativeFunction = associativeFunction;
            return presence;
        }
        
        /// <summary>
        /// Same as the previous overload, with the task set before the associative function.
        /// </summary>
        public IPresence CreateAssociatedPresence(string name, BusinessObject location, ITask task, RecordingConcept recordingConcept, QualitativeRecordingProtocol qualitativeRecordingProtocol, Recordings basis, AssociativeFunction associativeFunction, IUnitOfWork unitOfWork) {
            IPresence presence = CreateAssociatedPresence(name, location, task, recordingConcept, qualitativeRecordingProtocol, basis, unitOfWork);
            presence.AssociatedRecording.AssociativeFunction = associativeFunction;
            return presence;
        }
        
        /// <summary>
        /// Core absence builder; like the presence and measurement builders, it registers the
        /// recording on a non-null location.
        /// </summary>
        public IAbsence CreateAbsence(string name, BusinessObject location, RecordingConcept recordingConcept, IUnitOfWork unitOfWork) {
    		Guid recordingOid = Guid.NewGuid();
    		RecordingCore recordingCore = new RecordingCore(location, unitOfWork);
    		recordingCore.Oid = recordingOid;
    		recordingCore.Name = name;
    		recordingCore.MakeAbsence(recordingConcept);
    		recordingCore.PmodRef = unitOfWork.PmodRef;
    		// NonConformity is set to false explicitly here. The associated absence builder does
    		// not set it and leaves whatever value RecordingCore holds.
    		recordingCore.NonConformity = false;
    		if (location != null) location.AddRecording(recordingCore);
    		return (IAbsence)recordingCore.Role(RecordingRoleSpec.Absence);
        }
        
        /// <summary>
        /// Adds the qualitative protocol after the absence is built and registered.
        /// </summary>
        public IAbsence CreateAbsence(string name, BusinessObject location, RecordingConcept recordingConcept, QualitativeRecordingProtocol qualitativeRecordingProtocol, IUnitOfWork unitOfWork) {
            IAbsence absence = CreateAbsence(name, location, recordingConcept, unitOfWork);
            absence.RecordingProtocol = qualitativeRecordingProtocol;
            return absence;
        }
        
        /// <summary>
        /// Sets the task after the protocol.
        /// </summary>
        public IAbsence CreateAbsence(string name, BusinessObject location, ITask task, RecordingConcept recordingConcept, QualitativeRecordingProtocol qualitativeRecordingProtocol, IUnitOfWork unitOfWork) {
            IAbsence absence = CreateAbsence(name, location, recordingConcept, qualitativeRecordingProtocol, unitOfWork);
            absence.Task = task;
            return absence;
        }
        
        /// <summary>
        /// Associated absence: MakeAbsence runs before MakeAssociatedRecording. As in the
        /// associated measurement path, location goes only to the RecordingCore constructor, with
        /// no AddRecording call.
        /// </summary>
        public IAbsence CreateAssociatedAbsence(string name, BusinessObject location, RecordingConcept recordingConcept, Recordings basis, IUnitOfWork unitOfWork) {
    		Guid recordingOid = Guid.NewGuid();
    		RecordingCore recordingCore = new RecordingCore(location, unitOfWork);
    		recordingCore.Oid = recordingOid;
    		recordingCore.Name = name;
    		recordingCore.MakeAbsence(recordingConcept);
    		recordingCore.MakeAssociatedRecording(basis);
    		recordingCore.PmodRef = unitOfWork.PmodRef;
    		return (IAbsence)recordingCore.Role(RecordingRoleSpec.Absence);
        }
        
        /// <summary>
        /// Adds the qualitative protocol to an associated absence.
        /// </summary>
        public IAbsence CreateAssociatedAbsence(string name, BusinessObject location, RecordingConcept recordingConcept, QualitativeRecordingProtocol qualitativeRecordingProtocol, Recordings basis, IUnitOfWork unitOfWork) {
            IAbsence absence = CreateAssociatedAbsence(name, location, recordingConcept, basis, unitOfWork);
            absence.RecordingProtocol = qualitativeRecordingProtocol;
            return absence;
        }
        
        /// <summary>
        /// Sets the task after the protocol.
        /// </summary>
        public IAbsence CreateAssociatedAbsence(string name, BusinessObject location, ITask task, RecordingConcept recordingConcept, QualitativeRecordingProtocol qualitativeRecordingProtocol, Recordings basis, IUnitOfWork unitOfWork) {
            IAbsence absence = CreateAssociatedAbsence(name, location, recordingConcept, qualitativeRecordingProtocol, basis, unitOfWork);
            absence.Task = task;
            return absence;
        }
        
        /// <summary>
        /// Sets the associative function through AssociatedRecording once basis and protocol are
        /// set.
        /// </summary>
        public IAbsence CreateAssociatedAbsence(string name, BusinessObject location, RecordingConcept recordingConcept, QualitativeRecordingProtocol qualitativeRecordingProtocol, Recordings basis, AssociativeFunction associativeFunction, IUnitOfWork unitOfWork) {
            IAbsence absence = CreateAssociatedAbsence(name, location, recordingConcept, qualitativeRecordingProtocol, basis, unitOfWork);
            absence.AssociatedRecording.AssociativeFunction = associativeFunction;
            return absence;
        }
        
        /// <summary>
        /// Chains through the overload that takes a task, then sets the associative function.
        /// </summary>
        public IAbsence CreateAssociatedAbsence(string name, BusinessObject location, ITask task, RecordingConcept recordingConcept, QualitativeRecordingProtocol qualitativeRecordingProtocol, Recordings basis, AssociativeFunction associativeFunction, IUnitOfWork unitOfWork) {
            IAbsence absence = CreateAssociatedAbsence(name, location, task, recordingConcept, qualitativeRecordingProtocol, basis, unitOfWork);
            absence.AssociatedRecording.AssociativeFunction = associativeFunction;
            return absence;
        }
        
        /// <summary>
        /// Builds a simple recording that holds any value. Unlike the other builders, it returns
        /// the interface straight from MakeSimpleRecording instead of reading a role.
        /// </summary>
        public ISimpleRecording CreateSimpleRecording(string name, BusinessObject location, object value, IUnitOfWork unitOfWork) {
    		Guid recordingOid = Guid.NewGuid();
    		RecordingCore recordingCore = new RecordingCore(location, unitOfWork);
    		recordingCore.Oid = recordingOid;
    		recordingCore.Name = name;
		ISimpleRecording recording = recordingCore.MakeSimpleRecording(value);
    		recordingCore.PmodRef = unitOfWork.PmodRef;
    		// AddRecording is called without a null check, so location must be non-null or a
    		// NullReferenceException follows after the core is built.
    		location.AddRecording(recordingCore);
    		return recording;
        }
        
	}
}
