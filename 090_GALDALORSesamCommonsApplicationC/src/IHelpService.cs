/*
 * Contract to open a named help entry or get its file.
 */
namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    public interface IHelpService
    {
        void OpenHelp(string name);

        string GetHelpFile(string name);
    }
}
