/*
 * Shared view model that mirrors the user-notes text of one IHasUserNotes part into a WPF
 * FlowDocument. Setting Part copies that part's notes into the document on the UI thread.
 * UpdatePart writes the document text back to the part only when it differs. Text converts between
 * string and document on every read and write.
 */
using System.Windows.Documents;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;

namespace GALDALOR.Nauticus.Commons.PresentationCore.ViewModels
{
    public class UserNotesVM : Observable
    {
        private static UserNotesVM _instance;
        private IHasUserNotes _part;

        public FlowDocument Document { get; } = new FlowDocument();

        /// <summary>
        /// The constructor records itself as the shared instance, so CurrentInstance creates one on
        /// first access and reuses it afterwards.
        /// </summary>
        private UserNotesVM() => _instance = this;

        public static UserNotesVM CurrentInstance => _instance ?? (new UserNotesVM());

        public IHasUserNotes Part
        {
            get => _part;
            set
            {
                _part = value;
                var dispatcher = System.Windows.Application.Current?.Dispatcher;

                // FlowDocument is bound to the thread that created it, so a call from another
                // thread is marshalled with Invoke, which blocks until the update finishes.
                if (dispatcher != null && !dispatcher.CheckAccess())
                {
                    dispatcher.Invoke(UpdateText);
                }
                else
                {
                    UpdateText();
                }

                this.RaisePropertyChanged(nameof(Part));
                this.RaisePropertyChanged(nameof(ShowNotes));
            }
        }

        public bool ShowNotes => Part != null;

        internal void UpdatePart()
        {
            // improve performance when view refresh during modeling view navigation
            if (Part == null || Text == Part.UserNotes) 
            {
                return;
            }
            Part.UserNotes = Text;
        }

        private void UpdateText()
        {
            if (_part != null)
            {
                Text = _part.UserNotes;
                return;
            }

            // Setting Part to null also clears the document.
            Text = string.Empty;
        }

        public string Text
        {
            // Each read converts the whole document, so the comparison in UpdatePart costs a full
            // conversion.
            get => FlowDocumentConverter.FlowDocumentToString(Document);
            set
            {
                FlowDocumentConverter.StringToFlowDocument(value, Document);
                RaisePropertyChanged(nameof(Text));
            }
        }
    }
}
