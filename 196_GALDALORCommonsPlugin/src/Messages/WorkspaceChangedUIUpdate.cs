/*
 * Message asking a UI to update, carrying the sender, an event target and an action string; target
 * and action are fixed at construction, while the sender can be reset later.
 */
namespace GALDALOR.Commons.Plugin.Messages
{
    using GALDALOR.Commons.Plugin.Interfaces;

    /// <summary>
    /// Message request the Setuptreeview to update
    /// </summary>
    public class WorkspaceChangedUIUpdate
    {
        public const string ACTION_TRVBHDNODE = "TrvBhd=";

        public WorkspaceChangedUIUpdate(object sender, EventTargets target, string action)
        {
            this.Sender = sender;
            this.Target = target;
            this.Action = action;
        }

        public EventTargets Target { get; }

        public string Action { get; }

        public object Sender { get; set; }
    }
}
