/*
 * Checks the spell checker of the Windows controls library, including its modal change dialog,
 * which the tests drive from Application.Idle handlers. CheckSpelling blocks while the dialog is
 * open, so each handler waits for a visible SpellDialog and then fills in or clicks its controls
 * by name. Each handler is removed in a finally block so none outlives its test. The events
 * WordMispelled and WordChanged report the word found, its position and the text after a change.
 * The last test checks the static default dictionary name.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace GALDALOR.BRIX.Win.SpellChecking.Tests
{
    /// <summary>A fact that needs a display for WinForms controls: skipped outside Windows when DISPLAY is unset (run under xvfb-run).</summary>
    public sealed class DisplayFactAttribute : FactAttribute
    {
        public DisplayFactAttribute()
        {
            // An empty DISPLAY counts as unset, the same as a missing one.
            if (Environment.OSVersion.Platform == PlatformID.Unix && string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")))
                Skip = "needs a display: run under xvfb-run";
        }
    }

    /// <summary>
    /// The speller is one per process (SpellerFactory), so all checks are in this one class. Texts hold only words the
    /// speller settles without a word list: all-caps words ignored, punctuation, and the made-up word "qzxv".
    /// </summary>
    public class SpellCheckTests
    {
        [DisplayFact]
        public void CheckSpelling_TextWithoutMisspellings_ReturnsNoMispelledWordsWithoutDialog()
        {
            using (var form = new Form())
            {
                var check = new SpellCheck(form.Handle);
                // A text with nothing to flag returns NoMispelledWords without showing a dialog,
                // so this test needs no Idle handler.
                var result = check.CheckSpelling("THE HULL, PLATE (S355).", false, "en-GB", true, true, form);
                Assert.Equal(SpellCheckResult.NoMispelledWords, result);
            }
        }

        [DisplayFact]
        public void CheckSpelling_ChangeInDialog_RaisesEventsWithPositionsAndCompletes()
        {
            using (var form = new Form())
            {
                var check = new SpellCheck(form.Handle);
                WordMispelledEventArgs mispelled = null;
                WordChangedEventArgs changed = null;
                // Only the first reported misspelling is kept.
                check.WordMispelled += (s, e) => { if (mispelled == null) mispelled = e; };
                check.WordChanged += (s, e) => changed = e;

                string shown = null;
                EventHandler onIdle = null;
                // Runs in the dialog's message loop while CheckSpelling waits; it removes itself
                // on the first visit that finds the dialog shown, so the change is made only once.
                onIdle = (s, e) =>
                {
                    var dialog = Application.OpenForms.OfType<SpellDialog>().FirstOrDefault();
                    if (dialog == null || !dialog.Visible) return;
                    Application.Idle -= onIdle;
                    shown = dialog.Controls["txtMisspelled"].Text;
                    dialog.Controls["txtChangeTo"].Text = "vessel";
                    ((Button)dialog.Controls["btnChange"]).PerformClick();
                };
                Application.Idle += onIdle;
                SpellCheckResult result;
                // The finally block also removes the handler when the dialog never appeared.
                try { result = check.CheckSpelling("THE qzxv HULL", false, "en-GB", true, true, form); }
                finally { Application.Idle -= onIdle; }

                Assert.Equal(SpellCheckResult.Complete, result);
                Assert.Equal("qzxv", shown);
                Assert.Equal("qzxv", mispelled.MispelledWord);
                // The index counts the characters before the word: "THE " is 4 long.
                Assert.Equal(4, mispelled.StringIndex);
                Assert.Equal("THE vessel HULL", changed.NewText);
            }
        }

        [DisplayFact]
        public void CheckSpelling_UndoInDialog_RestoresWordAndShowsItAgain()
        {
            using (var form = new Form())
            {
                var check = new SpellCheck(form.Handle);
                WordChangedEventArgs changed = null;
                check.WordChanged += (s, e) => changed = e;

                string shownAfterUndo = null;
                int step = 0;
                // Each visit that finds the dialog shown does one step and then counts up: change
                // qzxv to vessel, undo it, then read the word shown and cancel.
                EventHandler onIdle = (s, e) =>
                {
                    var dialog = Application.OpenForms.OfType<SpellDialog>().FirstOrDefault();
                    if (dialog == null || !dialog.Visible) return;
                    if (step == 0)
                    {
                        dialog.Controls["txtChangeTo"].Text = "vessel";
                        ((Button)dialog.Controls["btnChange"]).PerformClick();
                    }
                    else if (step == 1)
                        ((Button)dialog.Controls["btnUndo"]).PerformClick();
                    else if (step == 2)
                    {
                        // After the undo the dialog shows qzxv again rather than the next word,
                        // wqxz.
                        shownAfterUndo = dialog.Controls["txtMisspelled"].Text;
                        ((Button)dialog.Controls["btnCancel"]).PerformClick();
                    }
                    step++;
                };
                Application.Idle += onIdle;
                SpellCheckResult result;
                try { result = check.CheckSpelling("THE qzxv wqxz HULL", false, "en-GB", true, true, form); }
                finally { Application.Idle -= onIdle; }

                Assert.Equal(SpellCheckResult.Cancel, result);
                // The last WordChanged event carries the text restored by the undo.
                Assert.Equal("THE qzxv wqxz HULL", changed.NewText);
                Assert.Equal("qzxv", shownAfterUndo);
            }
        }

        [Fact]
        public void DictionaryDefault_NormalisesCultureNameAndRejectsUnknownOnes()
        {
            // The default is static and shared by the process, so the finally block puts the saved
            // value back.
            string saved = SpellCheck.DictionaryDefault;
            try
            {
                SpellCheck.DictionaryDefault = "EN-gb";
                Assert.Equal("en-GB", SpellCheck.DictionaryDefault);
                // A name that is not a culture throws SpellCheckException.
                Assert.Throws<SpellCheckException>(() => SpellCheck.DictionaryDefault = "no-such-culture-xx");
            }
            finally { SpellCheck.DictionaryDefault = saved; }
        }
    }
}
