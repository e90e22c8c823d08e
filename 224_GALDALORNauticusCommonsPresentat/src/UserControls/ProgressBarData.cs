using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using System.Windows;

namespace GALDALOR.Nauticus.Commons.PresentationCore.UserControls
{
    /// <summary>
    /// This class is use to define binding parameters for ProgressBarWindow
    /// </summary>
    public class ProgressBarData : DependencyObject
    {
        /// <summary>
        /// Remaining count of the progress
        /// </summary>
        public int RemainingCount
        {
            // The cast assumes the registered int type, which the property system enforces on
            // SetValue.
            get { return (int)GetValue(RemainingCountProperty); }
            set { SetValue(RemainingCountProperty, value); }
        }

        /// <summary>
        /// Total count of the progress
        /// </summary>
        public int TotalCount
        {
            get { return (int)GetValue(TotalCountProperty); }
            set { SetValue(TotalCountProperty, value); }
        }

        /// <summary>
        /// Header 1 in the progress window.
        /// </summary>
        public string Header1
        {
            get { return (string)GetValue(Header1Property); }
            set { SetValue(Header1Property, value); }
        }

        /// <summary>
        /// Header 2 in the progress window.
        /// </summary>
        public string Header2
        {
            get { return (string)GetValue(Header2Property); }
            set { SetValue(Header2Property, value); }
        }

        /// <summary>
        /// Current message in the progress window.
        /// </summary>
        public string MessageCurrent
        {
            get { return (string)GetValue(MessageCurrentProperty); }
            set { SetValue(MessageCurrentProperty, value); }
        }

        /// <summary>
        /// Detailed section in progress window.
        /// </summary>
        public string Detailed1
        {
            get { return (string)GetValue(Detailed1Property); }
            set { SetValue(Detailed1Property, value); }
        }

        /// <summary>
        /// Detailed section in progress window.
        /// </summary>
        public string Detailed2
        {
            get { return (string)GetValue(Detailed2Property); }
            set { SetValue(Detailed2Property, value); }
        }

        /// <summary>
        /// Detailed section in progress window.
        /// </summary>
        public string Detailed3
        {
            get { return (string)GetValue(Detailed3Property); }
            set { SetValue(Detailed3Property, value); }
        }

        /// <summary>
        /// The Name of the Row for Current row in ProgressWindow.
        /// </summary>
        public string CurrentRowName
        {
            get { return (string)GetValue(CurrentRowNameProperty); }
            set { SetValue(CurrentRowNameProperty, value); }
        }

        /// <summary>
        /// The name of the Row 1 in Detailed section of ProgressWindow.
        /// </summary>
        public string Detailed1RowName
        {
            get { return (string)GetValue(Detailed1RowNameProperty); }
            set { SetValue(Detailed1RowNameProperty, value); }
        }

        /// <summary>
        /// The name of the Row 2 in Detailed section of ProgressWindow.
        /// </summary>
        public string Detailed2RowName
        {
            get { return (string)GetValue(Detailed2RowNameProperty); }
            set { SetValue(Detailed2RowNameProperty, value); }
        }

        /// <summary>
        /// The name of the Row 3 in Detailed section of ProgressWindow.
        /// </summary>
        public string Detailed3RowName
        {
            get { return (string)GetValue(Detailed3RowNameProperty); }
            set { SetValue(Detailed3RowNameProperty, value); }
        }
        
        /// <summary>
        /// Every property here is a dependency property, so a ProgressBarWindow bound to one
        /// instance sees each set at once. Being a DependencyObject, an instance must be created
        /// and set on the thread that owns it.
        /// </summary>
        public static readonly DependencyProperty RemainingCountProperty = DependencyProperty.Register("RemainingCount",
            typeof(int), typeof(ProgressBarData), new FrameworkPropertyMetadata(0));

        /// <summary>
        /// TotalCount and RemainingCount start at 0 and no coercion links them, so RemainingCount
        /// may exceed TotalCount or go negative unless the caller prevents it.
        /// </summary>
        public static readonly DependencyProperty TotalCountProperty = DependencyProperty.Register("TotalCount",
            typeof(int), typeof(ProgressBarData), new FrameworkPropertyMetadata(0));

        /// <summary>
        /// Text properties default to an empty string rather than null, so bound text shows blank
        /// until the caller sets a value.
        /// </summary>
        public static readonly DependencyProperty Header1Property = DependencyProperty.Register("Header1",
            typeof(string), typeof(ProgressBarData), new FrameworkPropertyMetadata(""));

        public static readonly DependencyProperty Header2Property = DependencyProperty.Register("Header2",
            typeof(string), typeof(ProgressBarData), new FrameworkPropertyMetadata(""));

        public static readonly DependencyProperty MessageCurrentProperty = DependencyProperty.Register("MessageCurrent",
            typeof(string), typeof(ProgressBarData), new FrameworkPropertyMetadata(""));

        public static readonly DependencyProperty Detailed1Property = DependencyProperty.Register("Detailed1",
            typeof(string), typeof(ProgressBarData), new FrameworkPropertyMetadata(""));

        public static readonly DependencyProperty Detailed2Property = DependencyProperty.Register("Detailed2",
            typeof(string), typeof(ProgressBarData), new FrameworkPropertyMetadata(""));

        public static readonly DependencyProperty Detailed3Property = DependencyProperty.Register("Detailed3",
            typeof(string), typeof(ProgressBarData), new FrameworkPropertyMetadata(""));

        /// <summary>
        /// The row names label the current and detailed rows. They are separate from the text in
        /// MessageCurrent and Detailed1..3, so a label and its value can be set independently.
        /// </summary>
        public static readonly DependencyProperty CurrentRowNameProperty = DependencyProperty.Register("CurrentRowName",
            typeof(string), typeof(ProgressBarData), new FrameworkPropertyMetadata(""));

        public static readonly DependencyProperty Detailed1RowNameProperty = DependencyProperty.Register("Detailed1RowName",
            typeof(string), typeof(ProgressBarData), new FrameworkPropertyMetadata(""));

        public static readonly DependencyProperty Detailed2RowNameProperty = DependencyProperty.Register("Detailed2RowName",
            typeof(string), typeof(ProgressBarData), new FrameworkPropertyMetadata(""));

        public static readonly DependencyProperty Detailed3RowNameProperty = DependencyProperty.Register("Detailed3RowName",
            typeof(string), typeof(ProgressBarData), new FrameworkPropertyMetadata(""));
    }
}
