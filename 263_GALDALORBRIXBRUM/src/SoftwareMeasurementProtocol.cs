/*
 * Software recording protocol tied to a PhenomenonType. It reports itself as a value element and
 * as relevant to the response group Measurements. The isAttribute flag follows the phenomenon type
 * and is true when that type's Unit is null.
 */
using System;
using System.Collections.Generic;

namespace GALDALOR.BRIX.BRUM {
	public class SoftwareMeasurementProtocol : SoftwareRecordingProtocol {
		PhenomenonType phenomenonType;
	
		public SoftwareMeasurementProtocol(Guid anOid, IUnitOfWork unitOfWork) : base(anOid, unitOfWork) {
		}

        /// <summary>
        /// Looks up the phenomenon type named Default through IPhenomenonTypeFinder and creates a
        /// new one with that name if none is found, so this constructor ends with a non-null type.
        /// </summary>
        public SoftwareMeasurementProtocol(string aName, IUnitOfWork unitOfWork) : base(aName, unitOfWork) {
            phenomenonType = ((IPhenomenonTypeFinder)unitOfWork.Finder("IPhenomenonTypeFinder")).Find("Default");
            if (phenomenonType == null) phenomenonType = new PhenomenonType("Default", unitOfWork);
            isAttribute = phenomenonType.Unit == null;
        }
		
		/// <summary>
		/// isAttribute is recomputed only when phenomenonType is already non-null here; otherwise
		/// it is left unchanged.
		/// </summary>
		public SoftwareMeasurementProtocol(string aName, string aCode, string aDescription, IUnitOfWork unitOfWork) : base(aName, aCode, aDescription, unitOfWork) {
			if (phenomenonType != null) isAttribute = phenomenonType.Unit == null;
		}

		public SoftwareMeasurementProtocol(string aName, string aCode, string aDescription, SoftwareMeasurementProtocol extends, IUnitOfWork unitOfWork) : base(aName, aCode, aDescription, extends, unitOfWork) {
			if (phenomenonType != null) isAttribute = phenomenonType.Unit == null;
		}

        public override bool IsValueElement {
            get { return true; }
        }

        public PhenomenonType PhenomenonType {
            get {
                Load();
                return phenomenonType;
            }
            set {
                Load();
                phenomenonType = value;
                markDirty();
            }
        }
        
        /// <summary>
        /// A null responseGroups counts as relevant. Otherwise the list must contain exactly
        /// "Measurements": List.Contains compares strings case-sensitively, so a list holding only
        /// "measurements" gives false.
        /// </summary>
        public override bool IsRelevant(List<string> responseGroups) {
            if (responseGroups == null) return true;
            return responseGroups.Contains("Measurements");
        }
	}
}
