/*
 * Document pane contract: an optional bound concept plus a CanClose check.
 */
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.PresentationCore;

public interface IDocumentViewModel : IContentViewModel
{
	IConcept? Concept { get; set; }

	bool CanClose();
}
