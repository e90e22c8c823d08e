using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace GALDALOR.BRIX.TaskExecution.ExecutionModel
{
    /// <summary>
    /// A hierarchical container for tasks.
    /// </summary>
    public class ExecutableTaskContainer : IXmlSerializable
    {
        /// <summary>
        /// A collection of tasks.
        /// </summary>
        public IList<IExecutableTask> Tasks { get; set; }

        /// <summary>
        /// Creates a new instance of an ExecutableTaskContainer.
        /// </summary>
        public ExecutableTaskContainer()
        {
            Tasks = new List<IExecutableTask>();
        }

        /// <summary>
        /// Executes the sub tasks in the task.
        /// </summary>
        public void Execute(IScope scope, IEnumerable context, bool runSequentially)
        {
            // Get data in the IList format.
            IList<object> contextList;
            // Contexts are turned into an indexable list so the task at position i receives
            // element i.
            if (context is IList<object>)
            {
                contextList = context as IList<object>;
            }
            else if (context is IEnumerable<object>)
            {
                contextList = ((IEnumerable<object>)context).ToList();
            }
            else
            {
                // Generalize.
                contextList = new List<object>();
                foreach (object dataObject in context)
                {
                    contextList.Add(dataObject);
                }
            }

            // Maps the task hierarchy so that we can... just in case something changes and we need to know
            // our place.
            var subtaskScopes = new List<IScope>();

            // The context must hold at least as many elements as there are Tasks, otherwise
            // indexing throws. Extra elements are ignored.
            var i = 0;
            // All nested scopes are created before any task runs, so the hierarchy is complete
            // while the tasks execute.
            foreach (var task in Tasks)
            {
                var data = contextList[i++];
                var subscope = scope.NestScope(task, data);
                subtaskScopes.Add(subscope);
            }

            // In sequential mode the tasks run in list order, and an exception stops the remaining
            // tasks.
            if (runSequentially)
            {
                i = 0;
                foreach (var task in Tasks)
                {
                    var currentScope = subtaskScopes[i];
                    var data = contextList[i];
                    i++;
                    task.Execute(currentScope, data);
                }
            }
            else // run in parallel
            {
                // The thread-pool helper runs every index and waits until all have finished before
                // returning.
                Parallel.For(0, Tasks.Count, index =>
                                                  {
                                                      var task = Tasks[index];
                                                      var data = contextList[index];
                                                      var currentScope = subtaskScopes[index];
                                                      task.Execute(currentScope, data);
                                                  });
            }
          
        }

        /// <summary>
        /// This method is reserved and should not be used.  When implementing the IXmlSerializable interface, you should return null (Nothing in Visual Basic) from this method, and instead, if specifying a custom schema is required, apply the System.Xml.Serialization.XmlSchemaProviderAttribute to the class.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Xml.Schema.XmlSchema"/> that describes the XML representation of the object that is produced by the <see cref="M:System.Xml.Serialization.IXmlSerializable.WriteXml(System.Xml.XmlWriter)"/> method and consumed by the <see cref="M:System.Xml.Serialization.IXmlSerializable.ReadXml(System.Xml.XmlReader)"/> method. 
        /// </returns>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Generates an object from its XML representation.
        /// </summary>
        /// <param name="reader">The <see cref="T:System.Xml.XmlReader"/> stream from which the object is deserialized. </param>
        public void ReadXml(XmlReader reader)
        {
            // This moves past the container's own start element to the first child.
            reader.Read();

            // When the first child is not "Tasks", nothing is added and only the end element is
            // consumed.
            if (reader.Name == "Tasks")
            {
                var emptyTasks = reader.IsEmptyElement;
                reader.Read();

                while (reader.NodeType != XmlNodeType.EndElement)
                {
                    if (reader.Name == "Task")
                    {
                        // The "Type" attribute carries the full type name written by WriteXml.
                        string typename = reader.GetAttribute("Type");

                        Type t = TypeLookup.GetType( typename );

                        // This steps inside the Task element, so the serializer starts at the
                        // task's own element.
                        reader.Read();

                        if (t != null)
                        {
                            var serializer = new XmlSerializer(t);
                            
                            // Deserialize...
                            var task = serializer.Deserialize(reader) as IExecutableTask;

                            // Content that does not deserialize to an IExecutableTask is dropped
                            // silently.
                            if (task != null)
                            {
                                Tasks.Add(task);
                            }
                        }
                        else
                        {
                            // An unresolved type has its content skipped, so the remaining tasks
                            // still load.
                            reader.Skip();
                        }

                        // This closes the Task wrapper, and MoveToContent skips whitespace before
                        // the next sibling is checked.
                        reader.ReadEndElement();
                        reader.MoveToContent();
                    }
                    else
                    {
                        // Nodes other than Task are passed over until the next Task element.
                        reader.ReadToFollowing("Task");
                    }
                }
                // Closes the Tasks element; an empty one has no closing tag.
                if (!emptyTasks) reader.ReadEndElement();
            }

            // This consumes the closing tag of the container, so a container inside a nested task
            // leaves the reader on the next member.
            reader.ReadEndElement();
        }

        /// <summary>
        /// Serializes this task into its XML representation.
        /// </summary>
        /// <param name="writer">The <see cref="T:System.Xml.XmlWriter"/> stream to which the object is serialized. </param>
        public void WriteXml(XmlWriter writer)
        {
            // The Tasks element is written even when Tasks is null, so the list reads back as
            // empty.
            writer.WriteStartElement("Tasks");
            // create manually because the concrete task types are only known at runtime
            if (Tasks != null)
            {
                foreach (var task in Tasks)
                {
                    writer.WriteStartElement("Task");

                    // The full type name is stored so ReadXml can build a serializer for the
                    // concrete type.
                    var taskfullname = task.GetType().FullName;
                    writer.WriteAttributeString("Type", taskfullname);

                    // Each task is serialized with its runtime type, so derived members are
                    // included.
                    var serializer = new XmlSerializer(task.GetType());
                    serializer.Serialize(writer, task);

                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();
        }
    }
}
