/*
 * Recording contract that keeps a collection of basis recordings and an associative function, with
 * operations to add, invalidate, revalidate and remove those associations.
 */
using System;

namespace GALDALOR.BRIX.BRUM {
	public interface IAssociatedRecording : IRecording {
		BusinessObjectCollection<IRecording> Basis { get; }

		AssociativeFunction AssociativeFunction { get; set; }

		void AddBasis(IRecording aBasis);
		
		void AddBasis(IRecording aBasis, bool aggregateSeverity);
		
		void InvalidateBasis(IRecording replacement, DateTime validityEndedOn);
		
		void RevalidateBasis();

		void RemoveAssociations();
    }
}
