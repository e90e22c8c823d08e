using System.Linq;
using GALDALOR.Sesam.Commons.ApplicationCore;
namespace GALDALOR.Sesam.Commons.ConceptCore
{
	/// <summary>
	/// Decorator for concepts, checking if they where created from a template or not
	/// </summary>
	public interface IConceptFromTemplate
	{
		/// <summary>
		/// Indicated if the concept was created from a template or not
		/// </summary>
		bool FromConceptTemplate { get; set; }
	}
}
