/*
 * Lets the user pick a .dll, scans its exported types for task, activity or rule-visible classes,
 * and records the assembly and those namespaces on the diagram model. Setting Model binds the two
 * lists to the model's collections. Model and Session must both be assigned before the add button
 * is used, because the click handler updates the model and then resets the session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using System.CodeDom.Compiler;
using System.Reflection;
using System.IO;
using Weldetec.TaskExecution;
using Microsoft.Win32;
using GALDALOR.ShipRules.RuleDiagram.Model;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    /// <summary>
    /// Interaction logic for ReferenceControl.xaml
    /// </summary>
    public partial class ReferenceControl : UserControl
    {
        private Session _session;
        private TaskDiagramModel _model;

        public Session Session
        {
            get { return _session; }
            set { _session = value; }
        }

        /// <summary>
        /// The setter reads References and Namespaces at once, so assigning null throws a
        /// NullReferenceException.
        /// </summary>
        public TaskDiagramModel Model
        {
            get
            {
                return _model;
            }
            set
            {
                _model = value;
                listReferences.ItemsSource = _model.References;
                listNamespaces.ItemsSource = _model.Namespaces;
            }
        }

        public ReferenceControl()
        {
            InitializeComponent();
        }

        void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            var dlgOpenFile = new OpenFileDialog
            {
                AddExtension = true,
                DefaultExt = "dll",
                Filter = "Assembly files (*.dll)|*.dll",
                InitialDirectory = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)
            };

            if (dlgOpenFile.ShowDialog() == true)
            {
                // Only the file name is stored as the reference; the full path is used just for
                // scanning.
                string fileName = System.IO.Path.GetFileName(dlgOpenFile.FileName);
                List<string> foundNamespaces;
                try
                {
                    // The full path is needed here because the assembly must be loaded from disk
                    // to read its types.
                    foundNamespaces = FindNameSpaces(dlgOpenFile.FileName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    return;
                }

                _model.AddReference(fileName);

                listReferences.DataContext = _model.References;

                _model.AddNamespaces(foundNamespaces);

                listNamespaces.DataContext = _model.Namespaces;

                // Runs last, once the model already holds the new reference and namespaces.
                _session.ResetSession(false, -1);
            }
        }

        /// <summary>
        /// Loads the assembly from the path and collects the distinct, non-null namespaces of
        /// exported types that derive from AtomicTaskActivity or Task or carry
        /// RuleInterfaceVisible. For example, matching types in namespaces A, A and B give [A, B].
        /// Load errors propagate to the caller.
        /// </summary>
        private List<string> FindNameSpaces(string assemblyName)
        {
            List<string> namespaces = new List<string>();

            Assembly assembly = Assembly.LoadFrom(assemblyName);
            Type[] types = assembly.GetExportedTypes();

            foreach (Type type in types)
            {
                if (type.IsSubclassOf(typeof(AtomicTaskActivity))
                    || type.IsSubclassOf(typeof(Weldetec.TaskExecution.Task))
                    || IsRuleInterfaceVisible(type))
                {
                    if (type.Namespace != null)
                    {
                        if (!namespaces.Contains(type.Namespace))
                            namespaces.Add(type.Namespace);
                    }
                }
            }

            return namespaces;
        }

        /// <summary>
        /// With inherit set to false, only a RuleInterfaceVisible attribute declared on the type
        /// itself counts, not one inherited from a base class.
        /// </summary>
        private static bool IsRuleInterfaceVisible(Type type)
        {
            var classAttributes = type.GetCustomAttributes(false);
            var attributes = type.GetCustomAttributes(typeof(GALDALOR.ShipRules.Common.RuleInterfaceVisible), false);

            if (classAttributes.Length > 0 &&
                attributes.Length > 0 &&
                attributes[0] is GALDALOR.ShipRules.Common.RuleInterfaceVisible)
            {
                return true;
            }

            return false;
        }
    }
}
