using System.Collections.Generic;

namespace OBBEBEX.One.Graphics.GestureManager
{
    /// <summary>
    /// Hands each input event of a view to its recognizers in turn until one handles it.
    /// </summary>
    public class GestureManager
    {
        public IList<GestureRecognizer> Recognizers { get; } = new List<GestureRecognizer>();

        public bool HandleEvent(IVisualizationView sender, InputEventArgs args)
        {
            foreach (var recognizer in this.Recognizers)
            {
                if (recognizer.Handle(sender, args))
                {
                    return true;
                }
            }

            return false;
        }

        public void OnFrame(IVisualizationView sender)
        {
            foreach (var recognizer in this.Recognizers)
            {
                recognizer.OnFrame(sender);
            }
        }
    }
}
