/*
 * Declares an empty ConceptExtension subclass and makes it discoverable through MEF.
 */
using System.ComponentModel.Composition;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.Environment
{
	/// <summary>
	/// Importers find it under the IExtension contract, not its own type.
	/// </summary>
	[Export(typeof(IExtension))]
	public class EnvironmentExtension : ConceptExtension
	{
	}
}
