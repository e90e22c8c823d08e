using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    /// <summary>
    /// The AutoCompletionData class.
    /// </summary>
    public class AutoCompletionData : ICompletionData, System.IComparable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AutoCompletionData"/> class.
        /// </summary>
        /// <param name="text">The text.</param>
        public AutoCompletionData(string text) : this(text, "", "") { }

        /// <summary>
        /// Initializes a new instance of the <see cref="AutoCompletionData"/> class.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="description">The description.</param>
        /// <param name="type">The type.</param>
        public AutoCompletionData(string text, string description, string type = "")
        {
            // Description must not be null, since it is searched for keywords below.
            this.Text = text;
            this.Description = description;
            this.Type = type;
            // Every entry gets the same priority.
            this.Priority = 1;

            // The first matching keyword wins, so the order of these checks matters. Matches are
            // substrings: "amespace" covers both "Namespace" and "namespace", and "ariable" covers
            // both cases of "Variable".
            if(description.Contains("Class:"))
                Image = new BitmapImage(new System.Uri(@"pack://application:,,,/GALDALOR.ShipRules.RuleDiagramControlLibrary;component/ResourceFolder/Images/typeClass.png"));
            else if(description.Contains("Property:"))
                Image = new BitmapImage(new System.Uri(@"pack://application:,,,/GALDALOR.ShipRules.RuleDiagramControlLibrary;component/ResourceFolder/Images/typeProperty.png"));
            else if(description.Contains("Method"))
                Image = new BitmapImage(new System.Uri(@"pack://application:,,,/GALDALOR.ShipRules.RuleDiagramControlLibrary;component/ResourceFolder/Images/typeMethodPublic.png"));
            else if(description.Contains("amespace"))
                Image = new BitmapImage(new System.Uri(@"pack://application:,,,/GALDALOR.ShipRules.RuleDiagramControlLibrary;component/ResourceFolder/Images/typeNamespace.png"));
            else if(description.Contains("ariable") || description.Contains("Field:"))
            {
                // Reads Type, so Type must be assigned above before this check. A variable or
                // field with a blank type shows the unknown icon.
                if(string.IsNullOrWhiteSpace(Type))
                    Image = new BitmapImage(new System.Uri(@"pack://application:,,,/GALDALOR.ShipRules.RuleDiagramControlLibrary;component/ResourceFolder/Images/typeUnknown.png"));
                else
                    Image = new BitmapImage(new System.Uri(@"pack://application:,,,/GALDALOR.ShipRules.RuleDiagramControlLibrary;component/ResourceFolder/Images/typeVariable.png"));
            }
            else if(description.Contains("Rule:"))
                Image = new BitmapImage(new System.Uri(@"pack://application:,,,/GALDALOR.ShipRules.RuleDiagramControlLibrary;component/ResourceFolder/Images/typeRule.png"));
            else if(description.Contains("Table:"))
                Image = new BitmapImage(new System.Uri(@"pack://application:,,,/GALDALOR.ShipRules.RuleDiagramControlLibrary;component/ResourceFolder/Images/typeTable.png"));
            else if(description.Contains("Enum:"))
                Image = new BitmapImage(new System.Uri(@"pack://application:,,,/GALDALOR.ShipRules.RuleDiagramControlLibrary;component/ResourceFolder/Images/typeEnum.png"));
            else if(description.Contains("Struct:"))
                Image = new BitmapImage(new System.Uri(@"pack://application:,,,/GALDALOR.ShipRules.RuleDiagramControlLibrary;component/ResourceFolder/Images/typeStruct.png"));
            else if(description.Contains("Interface"))
                Image = new BitmapImage(new System.Uri(@"pack://application:,,,/GALDALOR.ShipRules.RuleDiagramControlLibrary;component/ResourceFolder/Images/typeInterface.png"));
            else if(description.Contains("Enum val:"))
                Image = null;
            else
                Image = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AutoCompletionData"/> class.
        /// </summary>
        /// <param name="property">The property.</param>
        public AutoCompletionData(PropertyInfo property)
        {
            this.Text = property.Name;
            string readWrite = "";
            // Full read and write access adds no suffix. Otherwise the limitation is appended on a
            // new line.
            if (property.CanRead && property.CanWrite)
                readWrite = "";
            else if (property.CanRead)
                readWrite = "\nRead only";
            else if (property.CanWrite)
                readWrite = "\nWrite only";
            else
                readWrite = "\nNo read or write!";

            // For an Int32 property Bar on class Foo without a setter, this gives "Property: Int32
            // Foo.Bar" followed by "Read only" on a new line.
            this.Description = "Property: " + property.PropertyType.Name + " " + property.DeclaringType.Name + "." + property.Name + readWrite;
            this.Type = property.PropertyType.FullName;
            this.Priority = 1;
            var uri = new System.Uri(@"pack://application:,,,/GALDALOR.ShipRules.RuleDiagramControlLibrary;component/ResourceFolder/Images/typeProperty.png", System.UriKind.Absolute);
            Image = new BitmapImage(uri);
        }

        /// <summary>
        /// Gets or sets the image.
        /// </summary>
        /// <value>The image.</value>
        public System.Windows.Media.ImageSource Image { get; set; }

        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <value>The text.</value>
        public string Text { get; private set; }

        /// <summary>
        /// Gets the content.
        /// </summary>
        /// <value>The content.</value>
        public object Content
        {
            get { return this.Text; }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public object Description { get; set; }

        /// <summary>
        /// Gets the priority.
        /// </summary>
        /// <value>The priority.</value>
        public double Priority { get; internal set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        public string Type { get; set; }

        /// <summary>
        /// Perform the completion
        /// </summary>
        /// <param name="textArea">The text area.</param>
        /// <param name="completionSegment">The completion segment.</param>
        /// <param name="insertionRequestEventArgs">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        public void Complete(TextArea textArea, ISegment completionSegment, System.EventArgs insertionRequestEventArgs)
        {
            // Only Text is inserted, replacing whatever the user typed in the segment.
            textArea.Document.Replace(completionSegment, this.Text);
        }

        /// <summary>
        /// Returns the string representation of this object.
        /// </summary>
        /// <returns>A <see cref="string" /> containing a fully qualified type name.</returns>
        public override string ToString()
        {
            // For example "Bar : System.Int32".
            return Text + " : " + Type;
        }

        /// <summary>
        /// Compares the current instance with another object of the same type and returns an integer that indicates whether the current instance precedes, follows, or occurs in the same position in the sort order as the other object.
        /// </summary>
        /// <param name="obj">An object to compare with this instance.</param>
        /// <returns>A 32-bit signed integer that indicates the relative order of the objects being compared. The return value has these meanings: Value Meaning Less than zero This instance precedes obj in the sort order. Zero This instance occurs in the same position in the sort order as obj. Greater than zero This instance follows obj in the sort order.</returns>
        /// <exception cref="System.ArgumentException">obj is not the same type as this instance.</exception>
        public int CompareTo(object obj)
        {
            // Null sorts before any entry.
            if (obj == null)
                return 1;

            AutoCompletionData acd = obj as AutoCompletionData;
            if (acd != null)
            {
                // Order is by Text alone, using the current culture's comparison, so entries with
                // equal Text compare as equal.
                return Text.CompareTo(acd.Text);
            }
            // A list mixing other types throws when sorted.
            throw new System.ArgumentException("Object is not a AutoCompletionData");
        }
    }
}
