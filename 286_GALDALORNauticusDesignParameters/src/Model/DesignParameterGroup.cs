/*
 * A named group of design parameters that lives under a DesignParameters root and is exposed to
 * scripting as a variable named "DP_" followed by the group name. The three-argument constructor
 * attaches the group to its root and then binds it. A rename runs inside an undo scope: it sets
 * the name, unbinds the old variable if present, rebuilds the scriptable name and binds again,
 * with the journal suspended for the scripting steps.
 */
using System;
using System.Diagnostics;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.DesignParameters.Plugin.Model.Interfaces;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.DesignParameters.Plugin.Model
{
  [Serializable]
  [DebuggerDisplay("Name = {_name}")]
  public class DesignParameterGroup : DynamicObject, IDesignParameterGroup
  {
      public DesignParameterGroup() : base()
      {
      }

      public DesignParameterGroup(string dynamicName) : base(dynamicName)
      {
      }

      /// <summary>
      /// The base receives the prefixed name, e.g. "Hull" gives the scriptable name "DP_Hull". The
      /// group is added to the root's Children before it is bound.
      /// </summary>
      public DesignParameterGroup(DesignParameters designParameters, string name) : 
            base(designParameters, CreateScriptableName(name))
      {
          _name = name;
          designParameters.Children.Add(this);
          BindInScripting();
      }

      /// <summary>
      /// Makes the group a script variable under its scriptable name (DP_Name), so scripts read
      /// its parameters as DP_Name.Parameter.
      /// </summary>
      internal void BindInScripting()
      {
          var scripting = ScriptingServiceOf(this);
          if (scripting != null && !string.IsNullOrEmpty(ScriptableName))
          {
              scripting.BindVariable(ScriptableName, this);
          }
      }

      private GALDALOR.Commons.ModelCore.RelationalList<DesignParameter> _children;
      private string _name;

      public string Name
      {
          get { return _name; }
          set
          {
              // If anything inside throws, Complete is not reached and the scope is disposed
              // without completing.
              using (var _ = BeginUndoScope())
              {
                  SetValue(ref _name, value, () => Name);
                  // Only the name change itself is journaled; the unbind and rebind run while the
                  // journal is suspended.
                  using (GetJournalService().Suspend())
                  {
                      // The script variable follows the name.
                      var scripting = ScriptingServiceOf(this);
                      if (scripting != null && !string.IsNullOrEmpty(ScriptableName) && scripting.HasVariable(ScriptableName))
                      {
                          scripting.UnbindVariable(ScriptableName);
                      }
                      // For example, renaming "Hull" to "Deck" unbinds "DP_Hull" if it was bound
                      // and binds "DP_Deck".
                      ScriptableName = CreateScriptableName(value);
                      BindInScripting();
                  }
                  _.Complete();
              }
          }
      }

        [XmlArrayItem("Parameter")]
      public RelationalList<DesignParameter> Children
      {
          // The list is created on first access and owned by this group.
          get { return _children ?? (_children = new RelationalList<DesignParameter>(this, () => Children, true)); }
      }

      /// <summary>
      /// The scripting service of the object's workspace, or the program's one for a model read
      /// from a file and not (yet) in the workspace tree.
      /// </summary>
      internal static IScriptingService ScriptingServiceOf(DynamicObject model)
      {
          // Falls back to the container's service. That can be null when no container exists or
          // nothing is registered, and callers then skip binding.
          return ((IScriptableObject)model).GetScriptingService()
                 ?? GALDALOR.Commons.ComponentModel.ServiceContainer.Current?.TryResolve<IScriptingService>();
      }

      private  static string CreateScriptableName(string value)
      {
            return $"DP_{value}";
      }
  }
}
