/*
 * Writes an ObservableObject graph as a script that rebuilds it when run. SerializeCore walks the
 * graph depth first. Each non-root scriptable object gets a construction statement and, when it
 * sits in a relational list, an Add call on that list; plain values become property setters, and
 * owned child lists follow the object's own properties. Properties that point at other objects are
 * only recorded during the walk and are written in a second pass, so every variable they name
 * already exists. The root and the recorded list are instance state reset around each Serialize
 * call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GALDALOR.Commons.ObservableModel.Scripting;
namespace GALDALOR.Commons.ObservableModel.Serialization
{
    /// <summary>
    /// SerializationService responsible for serialize all supported type of ObservableObject
    /// </summary>
    public class JavaScriptSerializer : IObjectSerializer
    {
        #region Constants
        //Current variable name with in script environment, it stands for current instance
        private const string CurrentVariableName = "this";
        #endregion

        #region Private Fields
        
        //Root instance to be serialized
        private ObservableObject root;
        #endregion

        #region Private Classes
        /// <summary>
        /// A deferred record of a property whose value refers to another object or to a list of
        /// them; WriteReferentialProperties replays it after all objects have been written.
        /// </summary>
        private class ReferentialPropertyEntry
        {
            #region Private Fields
            private readonly ObservableObject target;
            private readonly ObservableObject root;
            private readonly ObservableProperty property;
            private readonly object propertyValue;
            private readonly JavaScriptSerializer serializer;
            #endregion


            public ReferentialPropertyEntry(ObservableObject root, ObservableObject target, ObservableProperty property, object propertyValue, JavaScriptSerializer serializer)
            {
                this.root = root;
                this.target = target;
                this.property = property;
                this.propertyValue = propertyValue;
                this.serializer = serializer;
            }

            public void WriteProperty(IScriptBuilder scriptBuilder, TextWriter writer)
            {
                // Referential lists become one collection Add statement per child instead of a
                // single setter.
                if (property.DefaultMetadata.IsReferentialListProperty)
                {
                    serializer.WriteCollection(writer, (IList)propertyValue, true);
                }
                else
                {
                    var targetScriptableObject = target as IScriptableObject;
                    var propertyValueScriptableObject = propertyValue as IScriptableObject;
                    if (targetScriptableObject != null && propertyValueScriptableObject != null)
                    {
                        // The root is always addressed as "this" and any other object by its
                        // ScriptableName. For example, a root target whose property refers to an
                        // object named pump1 produces a setter assigning pump1 to that property of
                        // this. A blank name on either side throws, because the script could not
                        // address that object.
                        var targetVariableName = ReferenceEquals(root, target) ? CurrentVariableName : targetScriptableObject.ScriptableName;
                        if (string.IsNullOrWhiteSpace(targetVariableName))
                        {
                            throw new InvalidOperationException("Target doesn't have variable name");
                        }

                        var propertyValueVarableName = ReferenceEquals(root, propertyValue) ? CurrentVariableName : propertyValueScriptableObject.ScriptableName;
                        if (string.IsNullOrWhiteSpace(propertyValueVarableName))
                        {
                            throw new InvalidOperationException("Referenced object doesn't have variable name");
                        }
                        var question = scriptBuilder.BuildPropertySetterStatement(targetVariableName, property.Name, propertyValueVarableName);
                        var customScriptExporter = target as ISupportsCustomScriptSerialization;
                        if (customScriptExporter != null)
                        {
                            // A target implementing ISupportsCustomScriptSerialization may rewrite
                            // the generated statement before it is written.
                            question = customScriptExporter.CustomPropertySetterScript(property, question);

                        }

                        // Null or empty statements are dropped by AppendCommandLine.
                        AppendCommandLine(question, writer);

                    }
                }
            }
        }
        #endregion

        #region Private Fields
        #region List of referential properties
        //We store referential properties here
        //and assign them to other properties later.
        private readonly List<ReferentialPropertyEntry> referentialPropertyMap = new List<ReferentialPropertyEntry>();
        #endregion
        #endregion


        #region Constructor & Destructor
        /// <summary>
        /// Constructor for creating SerializationService instance.
        /// </summary>
        /// <param name="scriptingService"></param>
        /// <param name="scriptBuilder"></param>
        public JavaScriptSerializer(IScriptingService scriptingService, IScriptBuilder scriptBuilder)
        {
            // ScriptingService is used only by Deserialize; ScriptBuilder produces every statement
            // that is written.
            ScriptingService = scriptingService;
            ScriptBuilder = scriptBuilder;
        }
        #endregion

        #region Properties
        protected IScriptBuilder ScriptBuilder { get; private set; }
        protected IScriptingService ScriptingService { get; private set; }

        #endregion

        #region IObjectSerializer Member

        public void Serialize(ObservableObject graph, Stream stream)
        {
            // The writer is flushed but not disposed, so the caller's stream stays open.
            var streamWriter = new StreamWriter(stream);
            // The list is cleared before the run as well as after it, so entries left by an
            // earlier run that threw are not replayed. Root is set before the walk because every
            // Write method compares against it.
            referentialPropertyMap.Clear();
            root = graph;
            SerializeCore(graph, streamWriter);
            referentialPropertyMap.Clear();
            root = null;
            streamWriter.Flush();
        }

        public ObservableObject Deserialize(Stream stream)
        {
            using (var streamReader = new StreamReader(stream))
            {
                // The whole stream is read and run as one script, so any variables it defines land
                // in the scripting service's context; disposing the reader also closes the stream.
                ScriptingService.Execute(streamReader.ReadToEnd());
            }
            // Not supported yet, because we don't have a xml reader for script engine.
            return null; 
        }

        #endregion



        #region Private Methods
        /// <summary>
        /// Referential properties must come last, so that every object they name has been
        /// constructed by the statements written before them.
        /// </summary>
        protected void SerializeCore(ObservableObject graph, TextWriter writer)
        {

            //Write preamble, the preamble typically includes information 
            //on what application created the scripts, when, and by whom.
            WritePreamble(graph, writer);

            //Write object and all its properties recursively.
            WriteObject(graph, writer);

            //Write the trailer of the file.
            WritePostScript(graph, writer);

            //Write referential properties.
            WriteReferentialProperties(writer);
        }

        protected virtual void WritePreamble(ObservableObject graph, TextWriter writer)
        {
            // Not supported yet.
        }



        /// <summary>
        /// Ends the script with a blank line; derived serializers may replace this.
        /// </summary>
        protected virtual void WritePostScript(ObservableObject graph, TextWriter writer)
        {
            writer.WriteLine();
        }

        private static void WriteCustomScript(ObservableObject graph, TextWriter writer)
        {
            // Objects implementing ICustomScriptExporter append their own script after their
            // property setters.
            var customScriptExporter = graph as ICustomScriptExporter;
            if (customScriptExporter != null)
            {
                customScriptExporter.ExportScript(writer);
            }
        }

        private static void AppendCommandLine(string script, TextWriter writer)
        {
            // Each statement is written on its own line and terminated with a semicolon; null or
            // empty statements produce no output.
            if (!string.IsNullOrEmpty(script))
            {
                writer.WriteLine(string.Format("{0};", script));
            }
        }

        private void WriteObject(ObservableObject graph, TextWriter writer, IRelationalList parentCollection = null)
        {
            // Each object block starts with an empty script comment line.
            writer.WriteLine("//");
            //Right now, this is only non-root and non-Scriptable object can have options.
            if (!ReferenceEquals(graph, root))
            {

                // The root is never constructed in the script and is referred to as "this"; a
                // non-root object that is not scriptable gets no construction statement, only its
                // setters.
                var iScriptableObject = graph as IScriptableObject;
                //We cant tell whether the root object is IScriptable or not,
                //Because mabey only its properties is IScriptable not itself,
                //But anyway we don't want to construct its object in script.
                if (iScriptableObject != null)
                {

                    string statement = ScriptBuilder.BuildObjectConstructionStatement(iScriptableObject.GetType(), iScriptableObject.ScriptableName);
                    AppendCommandLine(statement, writer);
                }

                //The object should be child of root, and root is specialObject
                if (parentCollection != null)
                {
                    // A child of a relational list is added through a statement that addresses the
                    // list relative to the root.
                    var collectionName = ScriptBuilder.BuildRelationalStatement((IRelationalObject)parentCollection, root as IRelationalObject);
                    var question = ScriptBuilder.BuildMethodCallStatement(collectionName, "Add", graph);
                    AppendCommandLine(question, writer);
                }
            }

            // Properties are written after construction and after the Add, so the setters target a
            // variable that already exists.
            WriteProperties(graph, writer);
            WriteCustomScript(graph, writer);
        }

        private void WriteRelationalObject(RelationalObject graph, TextWriter writer)
        {
            // A non-scriptable relational object is built by an expression relative to the root
            // instead of a named variable, and its properties follow.
            string constructors = ScriptBuilder.BuildRelationalObjectConstructionStatement(graph, root as RelationalObject);
            AppendCommandLine(constructors, writer);
            WriteProperties(graph, writer);
            WriteCustomScript(graph, writer);
        }

        private void WriteProperties(ObservableObject graph, TextWriter writer)
        {
            var customScriptExporter = graph as ISupportsCustomScriptSerialization;

            //We could have nothing to serialize
            if (graph.PropertyValueMap.Count > 0 && ScriptBuilder != null)
            {
                //For stable sequence on property list
                var propertyValues = graph.PropertyValueMap.ToList();

                //Sort
                if (customScriptExporter != null && customScriptExporter.GetPropertyComparer() != null)
                {
                    // Sorting uses the object's comparer when it supplies one; otherwise the order
                    // of the map's entries is kept.
                    propertyValues.Sort((x, y) => customScriptExporter.GetPropertyComparer().Compare(x.Key, y.Key));
                }

                //We need to make the function call be delegated at the end
                var resursiveList = new List<KeyValuePair<ObservableProperty, ObservablePropertyValue>>();

                foreach (var observablePropertyPair in propertyValues)
                {
                    var property = observablePropertyPair.Key;
                    // The effective value is read through GetValue rather than taken from the map
                    // entry.
                    var propertyValue = graph.GetValue(property);

                    // Properties whose metadata is not scriptable are never emitted.
                    if (!property.DefaultMetadata.IsScriptable)
                    {
                        continue;
                    }

                    // A property is written when its value is null, when it differs from the
                    // default for this object, or when it is flagged always-serialized. For
                    // example, an int property at its default 0 is skipped unless
                    // IsAlwaysSerialized is set, while a null value is written even if null is the
                    // default.
                    if (propertyValue == null || !propertyValue.Equals(property.DefaultMetadata.GetDefaultValue(graph)) || property.DefaultMetadata.IsAlwaysSerialized)
                    {
                        if (property.DefaultMetadata.IsReferentialProperty)
                        {
                            //We store object into referenial map to do
                            //Second pass serialization in WriteReferentialProperties.

                            var observableObject = propertyValue as ObservableObject;
                            // A referential value that is not an ObservableObject is neither
                            // recorded nor written.
                            if (observableObject != null)
                            {
                                referentialPropertyMap.Add(new ReferentialPropertyEntry(root, graph, property, observableObject, this));
                            }
                        }
                        else if (property.DefaultMetadata.IsListProperty && property.DefaultMetadata.IsListOfObservableObject)
                        {
                            if (property.DefaultMetadata.IsReferentialListProperty)
                            {
                                var list = (IList)propertyValue;
                                // Null or empty referential lists are not recorded, so they
                                // produce no statements.
                                if (list != null && list.Count > 0)
                                {
                                    //We store object into referenial map to do
                                    //Second pass serialization in WriteReferentialProperties.
                                    referentialPropertyMap.Add(new ReferentialPropertyEntry(root, graph, property, propertyValue, this));
                                }
                            }
                            else
                            {
                                // Owned child lists are deferred until after the loop, so all of
                                // this object's own setters come before its children's blocks.
                                resursiveList.Add(observablePropertyPair);
                            }

                        }
                        else
                        {
                            var re = propertyValue as RelationalObject;
                            // A non-scriptable relational value is written inline as its own
                            // construction block instead of as a setter.
                            if (re != null && !(re is IScriptableObject))
                            {
                                //write those non-script-able relational object
                                WriteRelationalObject(re, writer);
                            }
                            else
                            {
                                re = graph as RelationalObject;
                                string value;
                                // A relational owner is addressed by a path from the root, the
                                // root by "this", and any other object by handing the object
                                // itself to the builder.
                                if (re != null)
                                {
                                    var question = ScriptBuilder.BuildRelationalStatement(re, root as IRelationalObject);
                                    value = ScriptBuilder.BuildPropertySetterStatement(question, property.Name, propertyValue);
                                }
                                else
                                {
                                    value = ReferenceEquals(graph, root) ? ScriptBuilder.BuildPropertySetterStatement(CurrentVariableName, property.Name, propertyValue) : ScriptBuilder.BuildPropertySetterStatement(graph, property.Name, propertyValue);
                                }
                                if (customScriptExporter != null)
                                {
                                    value = customScriptExporter.CustomPropertySetterScript(property, value);
                                }

                                AppendCommandLine(value, writer);
                            }
                        }
                    }
                }

                //Then do function call
                foreach (var resursivePropertyEntry in resursiveList)
                {
                    var property = resursivePropertyEntry.Key;
                    var propertyValue = graph.GetValue(property);

                    // Each deferred list is written child by child through WriteCollection.
                    var relationalCollection = (IList)propertyValue;
                    WriteCollection(writer, relationalCollection);
                }
            }
        }

        private void WriteCollection(TextWriter writer, IList collection, bool isRefrentialList = false)
        {

            // A referential list emits one Add statement per child, and only when both the list
            // and the root are relational; nothing else is written for it.
            if (isRefrentialList)
            {
                var refrentialCollection = collection as IRelationalObject;
                var _root = root as RelationalObject;
                if (refrentialCollection != null && _root != null)
                {
                    foreach (var child in collection)
                    {
                        var iscript = child as IScriptableObject;
                        if (child != null)
                        {
                            AppendCommandLine(ScriptBuilder.BuildCollectionAddStatement(_root, refrentialCollection, iscript), writer);
                        }
                    }
                }

                return;
            }

            // Owned lists recurse. Non-scriptable relational children get a construction block,
            // and other observable children get a full object block, with an Add into this list
            // when the list is relational. Elements of any other type are skipped.
            foreach (var child in collection)
            {
                var relationalObject = child as RelationalObject;
                if (relationalObject != null && !(relationalObject is IScriptableObject))
                {
                    //write those non-script-able relational object
                    WriteRelationalObject(relationalObject, writer);
                }
                else
                {
                    var observableObject = child as ObservableObject;
                    if (observableObject != null)
                    {
                        WriteObject(observableObject, writer, collection as IRelationalList);
                    }
                }
            }
        }
        private void WriteReferentialProperties(TextWriter writer)
        {
            // Entries are replayed in the order they were recorded during the walk.
            foreach (var referentialPropertyEntry in referentialPropertyMap)
            {
                referentialPropertyEntry.WriteProperty(ScriptBuilder, writer);
            }
        }

        #endregion

    }
}
