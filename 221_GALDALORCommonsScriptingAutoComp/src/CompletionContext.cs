/*
 * Carries the word being completed and the surrounding text; the provider parses only
 * TriggerContext.
 */
namespace GALDALOR.Commons.Scripting.AutoCompletion
{
    public class CompletionContext
    {
        public CompletionContext(string triggerWord, string triggerContext)
        {
            TriggerWord = triggerWord;
            TriggerContext = triggerContext;
        }

        public string TriggerContext { get; private set; }

        public string TriggerWord { get; private set; }
    }
}
