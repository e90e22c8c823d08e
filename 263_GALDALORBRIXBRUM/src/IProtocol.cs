/*
 * Declares a protocol with a name, code, description and Guid that can extend another protocol and
 * holds steps that are themselves IProtocol instances, so protocols nest as a tree. GetStep looks
 * a step up by name, optionally with a Stack, and AddStep, RemoveStep and AddDerivedProtocol each
 * return an IProtocol.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// Protocol
	/// </summary>
	public interface IProtocol
	{
		#region members
		string Name {get; set;}
		string Code {get; set;}
		string Description {get; set;}
		Guid Oid {get;}
		bool IsTopProtocol {get;}

		List<IProtocol> AllSteps {get;}
		IProtocol Extends {get;}
		bool ExtendsProtocol(IProtocol protocol);
		IProtocol AddDerivedProtocol(IProtocol derivedProtocol);
		IProtocol GetStep(string protocolName);
		IProtocol GetStep(string protocolName,Stack protocolStack);
		IProtocol AddStep(IProtocol step);
		IProtocol RemoveStep(IProtocol step);
		void RemoveSteps();
		IUnitOfWork UnitOfWork {get;}
		#endregion	// members
	}
}
