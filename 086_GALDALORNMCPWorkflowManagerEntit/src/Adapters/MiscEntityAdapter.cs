/*
 * Wraps a key and value pair created through MiscEntityServices; after construction only Value can
 * be changed.
 */
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Services;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Adapters
{
  public class MiscEntityAdapter
  {
    private MiscEntity misc;

    public MiscEntityAdapter(string key, string value)
    {
      misc = new MiscEntityServices(null).CreateMiscEntity(key, value);
    }

    public string Key
    {
      get { return misc.Key; }
    }

    public string Value
    {
      get { return misc.Value; }
      set { misc.Value = value; }
    }

    public void Save()
    {
      // Does not pass the wrapped entity: it builds another MiscEntityServices and calls its
      // parameterless Save.
      new MiscEntityServices(null).Save();
    }
  }
}
