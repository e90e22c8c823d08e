/*
 * Each Save overload hands its log message to the static BackgroundSaving class, so every adapter
 * instance feeds one shared saver; SetStatus writes that class's IsClosing flag, which then
 * applies to all instances.
 */
using System.ComponentModel;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Models.Behaviors;

namespace GALDALOR.NMCP.WorkflowManager.BRUM.Adapter
{
    public class BackgroundSavingAdapter : IBackgroundSaving
    {
        public BackgroundSavingAdapter()
        {

        }

        public System.Action CallBack { get; set; }

        public BackgroundSavingAdapter(System.Action<AsyncCompletedEventArgs> callback)
        {

        }

        public static void SetStatus(bool value)
        {
            BackgroundSaving.IsClosing = value; 
        }

        public void Save(string logmessage)
        {
            BackgroundSaving.Save(logmessage);
        }

        public void Save(string logmessage, ICalculation calculation, SavingType savingType)
        {
            // The as-cast gives null when calculation is not a CalculationAdapter, and that null
            // is what BackgroundSaving.Save receives; savingType is not passed on.
            BackgroundSaving.Save(logmessage, (calculation as CalculationAdapter));
        }

        public void Save(string logmessage, IAttachment attachment)
        {
            // Same as-cast rule: an attachment that is not an AttachmentAdapter arrives as null.
            BackgroundSaving.Save(logmessage, (attachment as AttachmentAdapter));
        }

        public void Save(string logmessage, ILightProjectProxy project, SavingType savingType)
        {
            // Only the log message reaches BackgroundSaving here and in the overloads below; the
            // object arguments and savingType do not.
            BackgroundSaving.Save(logmessage);
        }

        public void Save(string logmessage, ITreeObject treeObject, IDrawing drawing, SavingType savingType)
        {
            BackgroundSaving.Save(logmessage);
        }

        public void Save(string logmessage, ICalculationTool tool, SavingType savingType)
        {
            BackgroundSaving.Save(logmessage);
        }

        public void Save(string logmessage, IToolFile excitation, SavingType savingType)
        {
            BackgroundSaving.Save(logmessage);
        }
    }
}
