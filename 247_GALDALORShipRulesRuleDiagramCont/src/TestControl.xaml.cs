/*
 * Hosts a test script editor and a results list. SetTestScript loads the script with
 * autocompletion built from the root view's model. Any exception there is only written to the
 * console, along with one level of inner message. Dispose passes through to the script editor.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using GALDALOR.ShipRules.RuleDiagram.Model;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    /// <summary>
    /// Interaction logic for TestControl.xaml
    /// </summary>
    public partial class TestControl : UserControl, IDisposable
    {
        
        public TestControl()
        {
            InitializeComponent();           
        }

        public void SetTestScript(String script, ModelView rootModelView)
        {
            try
            {
                scriptControl.InitEditor(script, new AutoCompletionUtil(rootModelView.Model));
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.Message);
                if (e.InnerException != null)
                {
                    System.Console.WriteLine(e.InnerException.Message);
                }
            }
        }

        public string GetTestScript()
        {
            return scriptControl.GetText();
        }

        /// <summary>
        /// Binds the list directly to the TestResults of the session's callbacks; ResetResult
        /// unbinds it by setting ItemsSource to null.
        /// </summary>
        public void UpdateResult(Session session)
        {
            listResults.ItemsSource = session.RuleServiceClientCallbacks.TestResults;
        }

        public void ResetResult()
        {
            listResults.ItemsSource = null;
        }

        public void Dispose()
        {
            scriptControl.Dispose();
        }
    }
}
