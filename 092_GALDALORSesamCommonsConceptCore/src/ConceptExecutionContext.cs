/*
 * Base for execution contexts that belong to a Concept. The constructor stores the owner and
 * copies its name into Name only once.
 */
using System.Xml.Serialization;

using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ExecutionModel;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	[NotDocumented]
	public abstract class ConceptExecutionContext : SesamExecutableContext
	{
		protected ConceptExecutionContext( Concept owner )
		{
			this.Owner = owner;
			this.Name = owner.Name;
		}

		public Concept Owner { get; set; }
	}
}
