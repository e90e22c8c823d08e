/*
 * Declares a menu entry: name, header, icon string, input gesture text and the ICommand it
 * triggers.
 */
using System.Windows.Input;

namespace GALDALOR.Commons.Plugin.Interfaces
{
    public interface IMenuItem
    {
        string Name { get; }

        string Header { get; }

        string Icon { get; }

        string InputGestureText { get; }

        ICommand Command { get; }
    }
}
