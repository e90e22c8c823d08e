/*
 * Ten static methods each show a formatted dialog through RichMessageBox. The first passes plain
 * strings; the other nine build a list of WPF Inline objects and hand it to ShowWithInlines. The
 * lists mix Runs created directly with Runs, Spans and line breaks returned by RichMessageBox
 * helper methods, and ShowWithInlines receives them in list order. Only
 * Example9_WarningWithHighlights reads the dialog result; the others ignore it. The methods share
 * no state and can be called in any order.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using GALDALOR.NMCP.Common.MVVM.View;

namespace GALDALOR.NMCP.Common.MVVM.Examples {
    /// <summary>
    /// Examples demonstrating RichMessageBox formatting capabilities
    /// </summary>
    public static class RichMessageBoxExamples {

        /// <summary>
        /// Example 1: Simple message - backward compatible with WPF.MessageBox
        /// </summary>
        public static void Example1_SimpleMessage() {
            // This works exactly like WPF.MessageBox
            RichMessageBox.Show("This is a simple message.");
            // The arguments follow the same order as the standard MessageBox.Show overload: text,
            // caption, buttons, icon. The returned result is discarded.
            RichMessageBox.Show("Save changes?", "Confirm", 
                MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
        }

        /// <summary>
        /// Example 2: Simple message with colored text
        /// </summary>
        public static void Example2_ColoredText() {
            // Plain Run objects and helper-created runs can sit in one List<Inline> because each
            // is an Inline. Trailing spaces inside each string keep the words apart, since no
            // separators are added between list items.
            var inlines = new List<Inline> {
                new Run("Normal text. "),
                RichMessageBox.CreateColoredRun("Red text. ", Colors.Red),
                RichMessageBox.CreateColoredRun("Blue text. ", Colors.Blue),
                RichMessageBox.CreateColoredRun("Green text.", Colors.Green)
            };
            
            RichMessageBox.ShowWithInlines(inlines, "Colored Text Example",
                MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// Example 3: Bold and italic text
        /// </summary>
        public static void Example3_TextFormatting() {
            // Each helper is called with text only, so color, size and weight are left to the
            // helpers' own defaults.
            var inlines = new List<Inline> {
                new Run("Regular text. "),
                RichMessageBox.CreateBoldRun("Bold text. "),
                RichMessageBox.CreateItalicRun("Italic text. "),
                RichMessageBox.CreateUnderlineRun("Underlined text.")
            };
            
            // Buttons and icon are omitted, so this call depends on ShowWithInlines accepting only
            // the inlines and a caption.
            RichMessageBox.ShowWithInlines(inlines, "Text Formatting");
        }

        /// <summary>
        /// Example 4: Combining bold and color
        /// </summary>
        public static void Example4_CombinedFormatting() {
            // CreateBoldRun takes a color and a number positionally here, while later calls pass
            // fontSize by name. The two CreateLineBreak calls in a row separate the status line
            // from the details line.
            var inlines = new List<Inline> {
                new Run("Status: "),
                RichMessageBox.CreateBoldRun("SUCCESS", Colors.Green, 14),
                RichMessageBox.CreateLineBreak(),
                RichMessageBox.CreateLineBreak(),
                new Run("Details: "),
                RichMessageBox.CreateItalicRun("Operation completed successfully.", Colors.Gray)
            };
            
            RichMessageBox.ShowWithInlines(inlines, "Operation Result", 
                MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// Example 5: Different font sizes
        /// </summary>
        public static void Example5_FontSizes() {
            // CreateColoredRun accepts fontSize and fontWeight as named arguments, so a bold
            // header can be built without CreateBoldRun.
            var inlines = new List<Inline> {
                RichMessageBox.CreateColoredRun("Large Header", Colors.Black, fontSize: 16, fontWeight: FontWeights.Bold),
                RichMessageBox.CreateLineBreak(),
                RichMessageBox.CreateLineBreak(),
                new Run("Normal text (12pt). ") { FontSize = 12 },
                new Run("Small text (10pt).") { FontSize = 10, Foreground = Brushes.Gray }
            };
            
            RichMessageBox.ShowWithInlines(inlines, "Font Size Example");
        }

        /// <summary>
        /// Example 6: Error message with details
        /// </summary>
        public static void Example6_StructuredMessage() {
            // The list is built as label-then-value lines: a plain Run for each label and a bold
            // Run for each value, ending every line with CreateLineBreak. The final italic gray
            // hint is set apart by a double break.
            var inlines = new List<Inline> {
                RichMessageBox.CreateBoldRun("Error Details:", Colors.Red, 14),
                RichMessageBox.CreateLineBreak(),
                RichMessageBox.CreateLineBreak(),
                new Run("File: "),
                RichMessageBox.CreateBoldRun("calculation.xml"),
                RichMessageBox.CreateLineBreak(),
                new Run("Line: "),
                RichMessageBox.CreateBoldRun("42"),
                RichMessageBox.CreateLineBreak(),
                new Run("Error: "),
                RichMessageBox.CreateColoredRun("Null reference exception", Colors.Red),
                RichMessageBox.CreateLineBreak(),
                RichMessageBox.CreateLineBreak(),
                RichMessageBox.CreateItalicRun("Please check the file and try again.", Colors.Gray)
            };
            
            // MessageBoxImage.Error selects the error icon. Buttons are given explicitly as OK,
            // matching the single acknowledgement this message needs.
            RichMessageBox.ShowWithInlines(inlines, "Parse Error",
                MessageBoxButton.OK, MessageBoxImage.Error);
        }

        /// <summary>
        /// Example 7: Custom fonts
        /// </summary>
        public static void Example7_CustomFonts() {
            // WPF reads a comma-separated FontFamily string as a fallback list: Consolas is tried
            // first, then Courier New where Consolas is not available.
            var consolas = new FontFamily("Consolas, Courier New");
            
            var inlines = new List<Inline> {
                new Run("Code snippet:"),
                RichMessageBox.CreateLineBreak(),
                RichMessageBox.CreateLineBreak(),
                RichMessageBox.CreateSpan(consolas, 
                    new Run("if (x > 0) {") { Foreground = Brushes.Blue },
                    RichMessageBox.CreateLineBreak(),
                    new Run("    Console.WriteLine(\"Positive\");") { Foreground = Brushes.Green },
                    RichMessageBox.CreateLineBreak(),
                    new Run("}") { Foreground = Brushes.Blue }
                )
            };
            
            RichMessageBox.ShowWithInlines(inlines, "Code Example");
        }

        /// <summary>
        /// Example 8: File save instructions with colored path
        /// </summary>
        public static void Example8_FileSaveInstructions() {
            // The verbatim string keeps the backslashes in the path without escaping them. The
            // path is then used as the text of a coloured run further down.
            string filePath = @"C:\Temp\12345_calculation.pdf";

            // Each numbered step is a bold DarkBlue number run followed by a plain instruction
            // run. Indented sub-lines begin with space characters inside their own Run text.
            var inlines = new List<Inline> {
                RichMessageBox.CreateBoldRun("To save your changes to the database:", fontSize: 13),
                RichMessageBox.CreateLineBreak(),
                RichMessageBox.CreateLineBreak(),
                RichMessageBox.CreateBoldRun("1. ", Colors.DarkBlue, 12),
                new Run("Save your changes in the external application (Ctrl+S or File > Save)"),
                RichMessageBox.CreateLineBreak(),
                new Run("   File location: ") { Foreground = Brushes.Gray },
                RichMessageBox.CreateColoredRun(filePath, Colors.DarkGreen, fontSize: 11, fontWeight: FontWeights.Bold),
                RichMessageBox.CreateLineBreak(),
                RichMessageBox.CreateLineBreak(),
                new Run("   ") { FontSize = 11 },
                RichMessageBox.CreateItalicRun("If the save fails with 'file is locked' error:", Colors.DarkRed, 12),
                RichMessageBox.CreateLineBreak(),
                new Run("   • Use 'Save As' and OVERWRITE the same file path shown above") { FontSize = 11 },
                RichMessageBox.CreateLineBreak(),
                new Run("   • Or copy the file path above, close the error dialog, and try Save As again") { FontSize = 11 },
                RichMessageBox.CreateLineBreak(),
                RichMessageBox.CreateLineBreak(),
                RichMessageBox.CreateBoldRun("2. ", Colors.DarkBlue, 12),
                new Run("After saving successfully, close the external application"),
                RichMessageBox.CreateLineBreak(),
                RichMessageBox.CreateLineBreak(),
                RichMessageBox.CreateBoldRun("3. ", Colors.DarkBlue, 12),
                new Run("The application will detect your saved changes and store them to the database")
            };

            RichMessageBox.ShowWithInlines(inlines, "Save and Close External File",
                MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// Example 9: Warning with highlighted text
        /// </summary>
        public static void Example9_WarningWithHighlights() {
            var inlines = new List<Inline> {
                new Run("The file "),
                RichMessageBox.CreateBoldRun("\"report.xlsx\"", Colors.DarkBlue),
                new Run(" is opened in an external application."),
                RichMessageBox.CreateLineBreak(),
                RichMessageBox.CreateLineBreak(),
                RichMessageBox.CreateBoldRun("This file cannot be automatically saved or closed.", Colors.Red),
                RichMessageBox.CreateLineBreak(),
                RichMessageBox.CreateLineBreak(),
                new Run("How do you want to proceed?"),
                RichMessageBox.CreateLineBreak(),
                RichMessageBox.CreateLineBreak(),
                new Run("  • Click "),
                RichMessageBox.CreateBoldRun("'Yes'", Colors.Green),
                new Run(" to save changes to database"),
                RichMessageBox.CreateLineBreak(),
                new Run("        (you will need to save and close the file manually)"),
                RichMessageBox.CreateLineBreak(),
                RichMessageBox.CreateLineBreak(),
                new Run("  • Click "),
                RichMessageBox.CreateBoldRun("'No'", Colors.DarkOrange),
                new Run(" to discard changes and close immediately"),
                RichMessageBox.CreateLineBreak(),
                RichMessageBox.CreateLineBreak(),
                new Run("  • Click "),
                RichMessageBox.CreateBoldRun("'Cancel'", Colors.Gray),
                new Run(" to return and continue working")
            };
            
            // Unlike the other examples, this one keeps the result; ShowWithInlines returns a
            // MessageBoxResult here, which the switch below reads.
            var result = RichMessageBox.ShowWithInlines(inlines, "Close Nauticus Machinery",
                MessageBoxButton.YesNoCancel, MessageBoxImage.Warning);
            
            // The three cases match the three buttons of YesNoCancel. Any other result value
            // matches no case, so nothing runs.
            switch (result) {
                case MessageBoxResult.Yes:
                    // Save changes
                    break;
                case MessageBoxResult.No:
                    // Discard changes
                    break;
                case MessageBoxResult.Cancel:
                    // Cancel operation
                    break;
            }
        }

        /// <summary>
        /// Example 10: Complex formatting with multiple styles
        /// </summary>
        public static void Example10_ColorCodedStatus() {
            // Each status line is a plain label Run, a bold coloured status word, and a separate
            // Run holding a symbol character. The symbol therefore keeps default formatting rather
            // than the status word's colour and weight.
            var inlines = new List<Inline> {
                RichMessageBox.CreateBoldRun("Calculation Status Report", fontSize: 14),
                RichMessageBox.CreateLineBreak(),
                RichMessageBox.CreateLineBreak(),
                new Run("Engine Analysis: "),
                RichMessageBox.CreateBoldRun("PASSED", Colors.Green),
                new Run(" ✓"),
                RichMessageBox.CreateLineBreak(),
                new Run("Shaft Alignment: "),
                RichMessageBox.CreateBoldRun("WARNING", Colors.Orange),
                new Run(" ⚠"),
                RichMessageBox.CreateLineBreak(),
                new Run("Fatigue Analysis: "),
                RichMessageBox.CreateBoldRun("FAILED", Colors.Red),
                new Run(" ✗"),
                RichMessageBox.CreateLineBreak(),
                RichMessageBox.CreateLineBreak(),
                RichMessageBox.CreateItalicRun("Click OK to view detailed results.", Colors.Gray)
            };
            
            // OK with the Information icon is used even though one line reports FAILED; the icon
            // here does not change with the statuses listed.
            RichMessageBox.ShowWithInlines(inlines, "Analysis Complete",
                MessageBoxButton.OK, MessageBoxImage.Information);
        }
    }
}
