/*
 * Two text elements that carry an optional list of tab positions; RTFTabbedText and
 * RTFUniSpaceText are built the same way and differ only in type.
 */
namespace GALDALOR.NMCP.Common.Core.RTF
{
    public class RTFTabbedText : RTFBase
    {
        public RTFTabbedText(string text)
        {
            Text = text;
        }

        public RTFTabbedText(string text, double[] tabs)
            : this(text)
        {
            // The array is cloned so later edits to the caller's array don't change this element;
            // Tabs stays null when the one-argument constructor is used.
            Tabs = (double[])tabs.Clone();
        }

        public double[] Tabs { get; private set; }
    }

    public class RTFUniSpaceText : RTFBase
    {
        public RTFUniSpaceText(string text)
        {
            Text = text;
        }

        public RTFUniSpaceText(string text, double[] tabs)
            : this(text)
        {
            Tabs = (double[])tabs.Clone();
        }

        public double[] Tabs { get; private set; }
    }
}
