/*
 * Lets a text source supply the completion context at a character offset.
 */
namespace GALDALOR.Commons.Scripting.AutoCompletion
{
    public interface ITextDocument
    {
        bool TryGetCompletionContext(int offset, out CompletionContext completionContext);
    }
}
