/*
 * Lets an object return script text that represents itself.
 */
namespace GALDALOR.Commons.ObservableModel.Scripting
{
    public interface ICustomScriptConverter
    {
        string ConvertToScript();
    }
}
