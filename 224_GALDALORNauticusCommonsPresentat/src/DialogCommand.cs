/*
 * Delegate command that also carries a name and two flags saying whether it is the dialog's
 * default or cancel command, all fixed at construction.
 */
using System;
using GALDALOR.Commons.Plugin.Commands;

namespace GALDALOR.Nauticus.Commons.PresentationCore
{
    public class DialogCommand : DelegateCommand
    {
        public DialogCommand(string commandName, Action execute, Func<bool> canExecute, bool isDefault, bool isCancel)
            : base(execute, canExecute)
        {
            CommandName = commandName;
            IsDefault = isDefault;
            IsCancel = isCancel;
        }

        public string CommandName { get; private set; }

        public bool IsCancel { get; private set; }

        public bool IsDefault { get; private set; }
    }
}
