/*
 * Shows a side-by-side line diff of two text streams in two list boxes. TextDiff clears both
 * lists, loads each reader into a DiffList_TextFile, runs DiffEngine at the FastImperfect level,
 * and hands the span report to Results. Results adds exactly one row to each list per displayed
 * line, so row i means the same line number on both sides. Only then is the control shown in a
 * "File Comparison" window through DepotCommands. The scroll and selection handlers copy one
 * list's position onto the other, and GetDescendantByType finds each list's inner ScrollViewer for
 * the scroll handlers.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using GALDALOR.Commons.Plugin.Container.Commands;
using GALDALOR.Commons.Plugin.Container.Helpers;

namespace GALDALOR.Commons.Plugin.Container.UserControls
{
    public partial class StreamCompareControl : UserControl
    {
        /// <summary>
        /// Overwritten by TextDiff before every diff, so it holds the level of the most recent
        /// comparison.
        /// </summary>
        private DiffEngineLevel _level;

        public StreamCompareControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Depth-first search that returns the first visual whose runtime type equals type exactly,
        /// so subclasses do not match; it returns null when nothing matches.
        /// </summary>
        public Visual GetDescendantByType(Visual element, Type type)
        {
            if (element == null) return null;
            if (element.GetType() == type) return element;
            Visual foundElement = null;
            // A control whose template has not been applied yet has no visual children, so its
            // ScrollViewer could not be found without this call.
            if (element is FrameworkElement) (element as FrameworkElement).ApplyTemplate();

            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                var visual = VisualTreeHelper.GetChild(element, i) as Visual;
                foundElement = GetDescendantByType(visual, type);
                if (foundElement != null)
                    break;
            }

            return foundElement;
        }

        /// <summary>
        /// Each span emits drs.Length rows in both lists. lineNr counts displayed rows across all
        /// spans, not source or destination line numbers. The side that lacks a line gets a gray
        /// row showing only the number. For example, NoChange of length 2 followed by DeleteSource
        /// of length 1 gives plain rows 00001 and 00002 on both sides, then a coral 00003 with text
        /// on the source side and a gray, empty 00003 on the destination side.
        /// </summary>
        public void Results(DiffList_TextFile source, DiffList_TextFile destination, ArrayList DiffLines, double seconds)
        {
            var lineNr = 1;
            foreach (DiffResultSpan drs in DiffLines)
                switch (drs.Status)
                {
                    case DiffResultSpanStatus.DeleteSource:
                        for (var i = 0; i < drs.Length; i++)
                        {
                            var newLbi1 = new ListBoxItem();
                            // The "00000" format pads to five digits, so 7 becomes "00007";
                            // numbers above 99999 simply get wider.
                            newLbi1.Content = lineNr.ToString("00000") + "| " + ((TextLine)source.GetByIndex(drs.SourceIndex + i)).Line;
                            newLbi1.Background = new SolidColorBrush(Colors.LightCoral);
                            lvSource.Items.Add(newLbi1);

                            var newLbi2 = new ListBoxItem();
                            newLbi2.Background = new SolidColorBrush(Colors.LightGray);
                            newLbi2.Content = lineNr.ToString("00000") + "|";
                            lvDestination.Items.Add(newLbi2);

                            lineNr++;
                        }

                        break;

                    case DiffResultSpanStatus.NoChange:
                        for (var i = 0; i < drs.Length; i++)
                        {
                            var newLbi1 = new ListBoxItem();
                            newLbi1.Content = lineNr.ToString("00000") + "| " + ((TextLine)source.GetByIndex(drs.SourceIndex + i)).Line;
                            lvSource.Items.Add(newLbi1);

                            var newLbi2 = new ListBoxItem();
                            newLbi2.Content = lineNr.ToString("00000") + "| " + ((TextLine)destination.GetByIndex(drs.DestIndex + i)).Line;
                            lvDestination.Items.Add(newLbi2);

                            lineNr++;
                        }

                        break;

                    case DiffResultSpanStatus.AddDestination:
                        for (var i = 0; i < drs.Length; i++)
                        {
                            var newLbi1 = new ListBoxItem();
                            newLbi1.Content = lineNr.ToString("00000") + "|";
                            newLbi1.Background = new SolidColorBrush(Colors.LightGray);
                            lvSource.Items.Add(newLbi1);

                            var newLbi2 = new ListBoxItem();
                            newLbi2.Background = new SolidColorBrush(Colors.LightCoral);
                            newLbi2.Content = lineNr.ToString("00000") + "| " + ((TextLine)destination.GetByIndex(drs.DestIndex + i)).Line;
                            lvDestination.Items.Add(newLbi2);

                            lineNr++;
                        }

                        break;

                    // Source and destination are read at the same offset i, so a replaced line is
                    // shown blue on the left and green on the right in the same row.
                    case DiffResultSpanStatus.Replace:
                        for (var i = 0; i < drs.Length; i++)
                        {
                            var newLbi1 = new ListBoxItem();
                            newLbi1.Content = lineNr.ToString("00000") + "| " + ((TextLine)source.GetByIndex(drs.SourceIndex + i)).Line;
                            newLbi1.Background = new SolidColorBrush(Colors.LightSkyBlue);
                            lvSource.Items.Add(newLbi1);

                            var newLbi2 = new ListBoxItem();
                            newLbi2.Content = lineNr.ToString("00000") + "| " + ((TextLine)destination.GetByIndex(drs.DestIndex + i)).Line;
                            newLbi2.Background = new SolidColorBrush(Colors.LightGreen);
                            lvDestination.Items.Add(newLbi2);

                            lineNr++;
                        }

                        break;
                }
        }

        public void TextDiff(StreamReader sFile, StreamReader dFile)
        {
            // Clearing first keeps a repeated call from appending to the previous comparison.
            lvSource.Items.Clear();
            lvDestination.Items.Clear();

            DiffList_TextFile source = null, destination = null;
            try
            {
                source = new DiffList_TextFile(sFile);
                destination = new DiffList_TextFile(dFile);
            }
            catch (Exception ex)
            {
                // A stream that cannot be loaded stops the method here, before any diff runs or
                // any window opens.
                MessageBox.Show(ex.Message, "File Error");
                return;
            }

            try
            {
                _level = DiffEngineLevel.FastImperfect;
                double Time = 0f;
                var diff = new DiffEngine();
                // ProcessDiff returns the time that is passed on to Results; the report is read
                // only after processing.
                Time = diff.ProcessDiff(source, destination, _level);
                var rep = diff.DiffReport();
                Results(source, destination, rep, Time);
                var depotCommands = new DepotCommands();
                depotCommands.ShowWindow("File Comparison", this, 600, 630, 200, 200);
            }
            catch (Exception ex)
            {
                // {1} is the newline used twice, so the message and the stack trace are separated
                // by a blank line and a ***STACK*** header.
                MessageBox.Show(string.Format("{0}{1}{1}***STACK***{1}{2}", ex.Message, Environment.NewLine, ex.StackTrace), "Compare Error");
            }
        }

        /// <summary>
        /// Copies the source list's offsets onto the destination list so aligned rows stay side by
        /// side; lbx_ScrollChanged2 does the reverse.
        /// </summary>
        private void lbx_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            var sv1 = GetDescendantByType(lvSource, typeof(ScrollViewer)) as ScrollViewer;
            var sv2 = GetDescendantByType(lvDestination, typeof(ScrollViewer)) as ScrollViewer;

            sv2.ScrollToVerticalOffset(sv1.VerticalOffset);
            sv2.ScrollToHorizontalOffset(sv1.HorizontalOffset);
        }

        private void lbx_ScrollChanged2(object sender, ScrollChangedEventArgs e)
        {
            var sv1 = GetDescendantByType(lvSource, typeof(ScrollViewer)) as ScrollViewer;
            var sv2 = GetDescendantByType(lvDestination, typeof(ScrollViewer)) as ScrollViewer;

            sv1.ScrollToVerticalOffset(sv2.VerticalOffset);
            sv1.ScrollToHorizontalOffset(sv2.HorizontalOffset);
        }

        /// <summary>
        /// The row counts match on both sides, so the same index selects the same line number in
        /// the other list.
        /// </summary>
        private void lvDestination_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            lvSource.SelectedIndex = lvDestination.SelectedIndex;
        }

        private void lvSource_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            lvDestination.SelectedIndex = lvSource.SelectedIndex;
        }

        /// <summary>
        /// Returns true only for a non-empty name of a file that exists when the call is made.
        /// </summary>
        private bool ValidFile(string fname)
        {
            if (fname != string.Empty && File.Exists(fname))
                return true;
            return false;
        }
    }
}
