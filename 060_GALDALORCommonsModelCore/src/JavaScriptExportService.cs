
/*
 * Turns a tree of scriptable model objects into one JavaScript text by walking it depth-first and
 * asking the IScriptBuilder for each statement. ExportCore brackets WriteObject with the preamble
 * and postscript hooks. WriteObject writes an object's creation or add statement, then its
 * properties in dependency order, then its relational children. Container properties call back
 * into WriteObject for their elements. The exportedObjects list is shared across the whole walk so
 * that each object is written once. ExportCore clears that list at the end, so each export starts
 * empty.
 */
namespace GALDALOR.Commons.ModelCore
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;

    /// <summary>
    /// Provides the default script export functionality.
    /// </summary>
    public class JavaScriptExportService : IJavaScriptExportService
    {
        /// <summary>
        /// Compared by reference. Objects are added only after their properties are written, and
        /// the list is cleared at the end of each ExportCore run.
        /// </summary>
        private readonly List<IScriptableObject> exportedObjects = new List<IScriptableObject>();

        public JavaScriptExportService(IScriptBuilder scriptBuilder)
        {
            ScriptBuilder = scriptBuilder;
        }

        /// <summary>
        /// Gets the script builder used to build the output JavaScript code.
        /// </summary>
        public IScriptBuilder ScriptBuilder { get; private set; }

        /// <summary>
        /// Exports the given instance of a <see cref="IScriptableObject"/> type.
        /// </summary>
        /// <param name="instance">The object to be exported.</param>
        public void Export(IScriptableObject instance, Stream stream)
        {
            // The last argument leaves the caller's stream open after the writer is disposed. The
            // whole script is built in memory first and then written in one call.
            using (var writer = new StreamWriter(stream, Encoding.UTF8, 512, true))
            {
                var writerBuilder = new StringBuilder();
                this.ExportCore(instance, writerBuilder);
                writer.Write(writerBuilder.ToString());
                writer.Flush();
            }
        }

        public void WriteObject(IScriptableObject instance, StringBuilder writer)
        {
            if (instance == null)
            {
                throw new ArgumentNullException("instance");
            }

            // Check to see if the object has been exported already.
            if (this.exportedObjects.Any(exportedObject => exportedObject == instance))
            {
                return;
            }

            // An instance that is relational but not a ScriptableObject writes nothing of its own,
            // but its children are still walked below.
            var scriptableInstance = instance as ScriptableObject;
            var relationalInstance = instance as IRelationalObject;

            if (scriptableInstance != null)
            {
                // For an item relation, the object is skipped, together with its whole subtree and
                // without being marked exported, unless its parent is scriptable and the parent's
                // owning property is exportable.
                var relation = relationalInstance.GetParentRelation() as ItemRelation;
                if (relation != null)
                {
                    var parentScriptableObject = relationalInstance.GetParent() as IScriptableObject;
                    if (parentScriptableObject == null
                        || !parentScriptableObject.IsPropertyExportableToScript(relation.PropertyName))
                    {
                        return;
                    }
                }

                // Root objects, which have no parent, get only this separator and their property
                // statements, with no creation statement.
                writer.AppendLine("//");

                if (scriptableInstance.GetParent() != null)
                {
                    var parent = (IScriptableObject)scriptableInstance.GetParent();
                    var variableName = instance.GetVariableName();
                    // With a variable name, the parent reference and a create-instance statement
                    // bound to that name are written. Without one, the object is added to its
                    // parent's container instead.
                    if (!string.IsNullOrWhiteSpace(variableName))
                    {
                        var referenceStatement = ScriptBuilder.BuildReferenceStatement(parent);
                        writer.AppendLine(referenceStatement);

                        referenceStatement = ScriptBuilder.BuildCreateInstanceStatement(instance, parent, variableName);
                        writer.AppendLine(referenceStatement);
                    }
                    else
                    {
                        var addStatement = this.BuildAddObjectToContainerStatement(instance, parent);
                        writer.AppendLine(addStatement);
                    }
                }

                this.WriteProperties(instance, writer);

                // Marking the object here makes the later WriteChildrenObjects pass skip children
                // that were already written through a container property.
                exportedObjects.Add(instance);
            }

            if (relationalInstance != null)
            {
                this.WriteChildrenObjects(relationalInstance, writer);
            }
        }

        protected virtual void ExportCore(IScriptableObject instance, StringBuilder writer)
        {
            this.WritePreamble(instance, writer);

            this.WriteObject(instance, writer);

            this.WritePostScript(instance, writer);

            this.exportedObjects.Clear();
        }

        protected virtual void WritePostScript(IScriptableObject instance, StringBuilder writer)
        {
        }

        protected virtual void WritePreamble(IScriptableObject instance, StringBuilder writer)
        {
        }

        /// <summary>
        /// For example, a non-empty list of rows whose first row holds an int gives typeof(int). An
        /// empty list gives null. When the inner type has no element type, it is returned
        /// unchanged.
        /// </summary>
        private static Type GetElementType(IList list)
        {
            var elementType = list.GetType().GetInnerMostGenericType();

            if (elementType.HasElementType)
            {
                if (list.Count > 0)
                {
                    var firstElement = list[0] as IList;
                    if (firstElement != null && firstElement.Count > 0)
                    {
                        elementType = firstElement[0].GetType();
                    }
                }
                else
                {
                    elementType = null;
                }
            }

            return elementType;
        }

        /// <summary>
        /// The property must be readable and must pass the instance's own exportability rules. The
        /// sequence is lazy, so the checks run when it is enumerated.
        /// </summary>
        private static IEnumerable<PropertyInfo> GetScriptExportableProperties(IScriptableObject instance)
        {
            var properties =
                instance.GetType().GetRuntimeProperties()
                        .Where(x => x.CanRead &&
                                    instance.IsPropertyExportableToScript(x.Name));

            return properties;
        }

        /// <summary>
        /// Properties without dependencies sort before those with dependencies, and a property that
        /// depends on another sorts after it. For example, if A depends on B, Compare(A, B) returns
        /// 1, so B is written first. Because List.Sort is unstable, properties that compare equal
        /// keep no set order.
        /// </summary>
        private static int CompareProperty(PropertyInfo p1, PropertyInfo p2)
        {
            if (!p1.HasDependencies() && !p2.HasDependencies())
            {
                return 0;
            }

            if (p1.IsDependOn(p2))
            {
                return 1;
            }

            if (p1.HasDependencies() && !p2.HasDependencies())
            {
                return 1;
            }

            if (p2.IsDependOn(p1))
            {
                return -1;
            }

            if (p2.HasDependencies() && !p1.HasDependencies())
            {
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// Returns an empty string when the instance is not relational, its relation is not an item
        /// relation, or the owning property's value is not a relational container. In that case,
        /// WriteObject appends an empty line.
        /// </summary>
        private string BuildAddObjectToContainerStatement(IScriptableObject instance, IScriptableObject parent)
        {
            var relationalInstance = instance as IRelationalObject;
            if (relationalInstance == null)
            {
                return string.Empty;
            }

            var builder = new StringBuilder();
            var relation = relationalInstance.GetParentRelation() as ItemRelation;
            if (relation != null)
            {
                var property = this.GetPropertyInfoByName(parent, relation.PropertyName);
                var collectionObject = property.GetValue(parent);
                if (collectionObject is IRelationalContainer)
                {
                    builder.Append(ScriptBuilder.BuildCollectionAddStatement(collectionObject as IRelationalContainer, instance));
                }
            }

            return builder.ToString();
        }

        private PropertyInfo GetPropertyInfoByName(object instance, string propertyName)
        {
            // First throws InvalidOperationException when no property has that name.
            var property =
                instance.GetType().GetRuntimeProperties().First(x => (x.Name).Equals(propertyName));
            return property;
        }

        private void WriteChildrenObjects(IRelationalObject instance, StringBuilder writer)
        {
            // Only scriptable children are written. Any child already written through a container
            // property is skipped by the exported check in WriteObject.
            var children = instance.GetChildren().Where(x => x is IScriptableObject);
            foreach (var child in children)
            {
                WriteObject((IScriptableObject)child, writer);
            }
        }

        private void WriteProperties(IScriptableObject instance, StringBuilder writer)
        {
            var properties = GetScriptExportableProperties(instance).ToList<PropertyInfo>();
            properties.Sort(CompareProperty);

            foreach (var property in properties)
            {
                var value = property.GetValue(instance);
                // Reference-typed properties are emitted as deferred setters, so the target can be
                // resolved after all objects exist. Container properties are expanded element by
                // element, and every other property becomes a plain change-property statement.
                if (property.PropertyType.Is(typeof(IReference)))
                {
                    var reference = value as IReference;
                    var statement = ScriptBuilder.BuildDeferredReferencePropertySetterStatement(instance, property.Name, reference);
                    writer.AppendLine(statement);
                }
                else if (property.PropertyType.Is(typeof(IRelationalContainer)))
                {
                    WriteRelationalContainer(instance, writer, property);
                }
                else
                {
                    var statement = ScriptBuilder.ChangeProperty(instance, property.Name, property.GetValue(instance));
                    writer.AppendLine(statement);
                }
            }
        }

        private void WriteRelationalContainer(IScriptableObject instance, StringBuilder writer, PropertyInfo property)
        {
            var obj = instance as IRelationalObject;
            if (obj == null)
            {
                return;
            }

            var propertyType = property.PropertyType;
            // Tables are checked before the IList path and are written cell by cell.
            if (propertyType.Is(typeof(ObservableTable<>)))
            {
                WriteObservableTable(instance, writer, property);
                return;
            }

            var collection = property.GetValue(instance) as IList;
            if (collection == null)
            {
                // Continue with the next property.
                return;
            }

            // Scriptable element collections write each element as a full object. Reference
            // elements become deferred list-add statements, and elements of other types are
            // dropped.
            if (collection.GetType().IsCollectionOfType<IScriptableObject>())
            {
                // The Clear call is emitted only for non-empty collections whose property carries
                // the attribute. It comes before any elements are re-added.
                if (collection.Count > 0 && property.GetCustomAttribute<AddClearCollectionScriptAttribute>() != null)
                {
                    BuildClearCollectionScript(instance, property, writer);
                }

                foreach (var element in collection)
                {
                    var scriptableElement = element as IScriptableObject;
                    if (scriptableElement != null)
                    {
                        WriteObject(scriptableElement, writer);
                        continue;
                    }

                    var reference = element as IReference;
                    if (reference != null)
                    {
                        var statement = ScriptBuilder.BuildDeferredReferentialListPropertyAddStatement(instance, property.Name, reference);
                        writer.AppendLine(statement);
                    }
                }
            }
            else
            {
                WriteNonIScriptableObjectCollection(instance, writer, property);
            }
        }

        private void BuildClearCollectionScript(IScriptableObject instance, PropertyInfo property, StringBuilder writer)
        {
            writer.AppendLine(ScriptBuilder.InvokeMethod(null, instance, property, "Clear"));
        }

        private void WriteObservableTable(IScriptableObject instance, StringBuilder writer, PropertyInfo property)
        {
            var collection = property.GetValue(instance) as IList;
            var elementType = GetElementType(collection);
            // One replace-element statement is written per cell, with the row index i and column
            // index j. For example, a 2×3 table yields six statements.
            for (var i = 0; i < collection.Count; i++)
            {
                var row = collection[i] as IList;
                for (var j = 0; j < row.Count; j++)
                {
                    var scriptBuilder = ScriptBuilder.ChangeObservableTableElement(
                        elementType, collection, new NotifyTableChangedEventArgs(property.Name, NotifyTableChangedAction.ReplaceElement, new List<object> { row[j] }, Enumerable.Empty<object>(), i, j, PropertyChangedFlags.None));
                    writer.AppendLine(scriptBuilder);
                }
            }
        }

        private void WriteNonIScriptableObjectCollection(IScriptableObject instance, StringBuilder writer, PropertyInfo property)
        {
            var container = property.GetValue(instance);
            var relationalCollection = container as IRelationalContainer;
            var collection = container as IList;

            // The value must be both a relational container and an IList. Otherwise, nothing is
            // written for this property.
            if (relationalCollection == null || collection == null)
            {
                // Continue with the next property.
                return;
            }

            // The separator is written only when at least one add statement follows.
            if (collection.Count > 0)
            {
                writer.AppendLine("//");
            }

            foreach (var item in collection)
            {
                var scriptBuilder = ScriptBuilder.ChangeCollection(
                    relationalCollection, NotifyCollectionChangedAction.Add, new List<object> { item }, null, collection.Count - 1, 0);
                writer.AppendLine(scriptBuilder);
            }
        }
    }
}
