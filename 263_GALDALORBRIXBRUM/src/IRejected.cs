/*
 * Declares a recording role that adds the date and time of its rejection.
 */
using System;
namespace GALDALOR.BRIX.BRUM
{

	public interface IRejected : IRecording
	{			
		System.DateTime RejectedOn { get; set; } 

	} // IRejected
}
