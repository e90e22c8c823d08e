/*
 * A contract with one hook, BeforeDeletingGeneralPanel, that takes no arguments and returns
 * nothing.
 */
namespace GALDALOR.Commons.SurfaceConcepts.Interfaces
{
    public interface IGeneralPanelDeleter
    {
        void BeforeDeletingGeneralPanel();
    }
}
