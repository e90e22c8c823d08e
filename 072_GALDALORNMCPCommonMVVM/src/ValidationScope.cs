namespace GALDALOR.NMCP.Common.MVVM
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Groups the bound inputs of one view by scope name, so committing one input of a scope
    /// also updates (and so revalidates) the others.
    /// </summary>
    public class ValidationScope
    {
        private readonly Dictionary<string, List<BindingTarget>> _targets = new Dictionary<string, List<BindingTarget>>();

        public void AddBindingTarget(string scopeName, BindingTarget bindingTarget)
        {
            List<BindingTarget> targets;
            if (!_targets.TryGetValue(scopeName, out targets))
            {
                targets = new List<BindingTarget>();
                _targets.Add(scopeName, targets);
            }

            targets.Add(bindingTarget);
        }

        public IEnumerable<BindingTarget> GetScopedBindingTargets(string scopeName)
        {
            List<BindingTarget> targets;
            return _targets.TryGetValue(scopeName, out targets) ? targets.ToList() : new List<BindingTarget>();
        }
    }
}
