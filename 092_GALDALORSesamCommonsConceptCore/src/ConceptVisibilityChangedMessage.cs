/*
 * Message that tells which concept changed visibility, its new state, and the view setting that
 * caused it.
 */
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	public class ConceptVisibilityChangedMessage
	{
		public Concept Concept { get; set; }
		public bool IsVisible { get; set; }
		public ViewSetting Sender { get; set; }
	}
}
