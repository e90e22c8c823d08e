/*
 * Dialog contract for the acceleration of a heavy unit load. InitialiseDialog receives the load,
 * the rule and environment values for x, y and z, and a load condition name; ShowModal runs the
 * dialog; UpdateLoadObject then writes results back by ref and returns a string.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces
{
    public interface IHeavyUnitLoadAcceleration
    {
        bool? ShowModal();
        bool InitialiseDialog(CompAndLoadsDS.CLoadObject currentHeavyUnitLoad, double axRule, double ayRule, double azRule,double axEnv, double ayEnv, double azEnv, string lcName);
        void SetMultiUpdateValue(string accelerationStr);
        string UpdateLoadObject(ref CompAndLoadsDS.CLoadObject currentHeavyUnitLoad);

    }
}
