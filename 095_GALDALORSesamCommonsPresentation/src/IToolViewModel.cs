/*
 * Tool pane contract: content members plus a settable visibility flag.
 */
namespace GALDALOR.Sesam.Commons.PresentationCore;

public interface IToolViewModel : IContentViewModel
{
	bool IsVisible { get; set; }
}
