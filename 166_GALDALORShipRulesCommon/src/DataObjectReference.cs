/*
 * Tree node for a named variable, holding a string value, a type name, an optional live object,
 * children and a back link to its parent, plus display state for expansion and text colour.
 * UpdateParents and CopyFrom walk the tree recursively. FindVariable finds nodes by name
 * depth-first, either by a single name or by replaying the chain of typed ancestors of a node
 * taken from another tree. The value getters parse Value directly or fall back to a named
 * descendant, and the Items helpers treat the children of a node named Items as an indexed
 * collection.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;

namespace GALDALOR.ShipRules.Common
{
    [Serializable]
    public class DataObjectReference
    {
        private string _name = "";
        private string _value = "";
        /// <summary>
        /// NonSerialized keeps the live object out of binary serialization, so a deserialized node
        /// has VarObject null.
        /// </summary>
        [NonSerialized]
        private object _varObject = null;
        private string _type = "";
        private bool _isExpanded = false;

        /// <summary>
        /// Starts as an empty list, so the recursive walks need no null check unless a caller
        /// assigns null through the setter.
        /// </summary>
        private IList<DataObjectReference> _children = new List<DataObjectReference>();

        private string _textColor = "Black";

        /// <summary>
        /// Setting Children does not update this link in the new children; UpdateParents sets it
        /// again for the whole subtree.
        /// </summary>
        private DataObjectReference _parent = null;

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }
        
        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
            }
        }
        
        public object VarObject
        {
            get
            {
                return _varObject;
            }
            set
            {
                _varObject = value;
            }
        }
        
        public string Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }
        
        public bool IsItemExpanded
        {
            get { return  _isExpanded; }
            set { _isExpanded = value; }
        }
        
        public IList<DataObjectReference> Children
        {
            get
            {
                return _children;
            }
            set
            {
                _children = value;
            }
        }
        public DataObjectReference Parent
        {
            get
            {
                return _parent;
            }
            set
            {
                _parent = value;
            }
        }

        public string TextColor
        {
            get
            {
                return _textColor;
            }
            set
            {
                _textColor = value;
            }
        }

        /// <summary>
        /// Recurses through every descendant, so one call on the root leaves each node below
        /// pointing at its direct parent.
        /// </summary>
        public void UpdateParents()
        {
            foreach (DataObjectReference doChild in Children)
            {
                doChild.Parent = this;
                doChild.UpdateParents();
            }
        }

        /// <summary>
        /// Try to convert the string "value" to objType
        /// </summary>
        /// <param name="value"></param>
        /// <param name="objType"></param>
        /// <returns></returns>
        public static object ConvertToObjectType(object value, Type objType)
        {
            try
            {
                // Only strings are converted, and only to double or int; any other input or target
                // type, or a failed parse, returns the input unchanged. Example: "3.5" to double
                // gives 3.5, while "3.5" to int fails because an int cannot hold the fraction, so
                // the string "3.5" comes back.
                if (value is string)
                {
                    double dblVal;
                    if (objType == typeof(double) && Double.TryParse(value as string, NumberStyles.Float, CultureInfo.InvariantCulture, out dblVal))
                        return dblVal;

                    int intVal;
                    if (objType == typeof(int) && Int32.TryParse(value as string, NumberStyles.Float, CultureInfo.InvariantCulture, out intVal))
                        return intVal;
                }
            }
            catch(Exception ex)
            {
                Console.WriteLine("Invalid cast in CastToObjectType: " + ex.Message);
            }
            
            return value;
        }

        public static DataObjectReference Copy(DataObjectReference objectToCopy)
        {
            DataObjectReference copiedObj = new DataObjectReference();
            copiedObj.CopyFrom(objectToCopy);
            return copiedObj;
        }
        
        /// <summary>
        /// Copies name, value, type and the children deeply, but shares the parent link with the
        /// source and does not copy VarObject, TextColor or the expanded state. Each copied child
        /// keeps its source node as parent until UpdateParents runs on the copy.
        /// </summary>
        private void CopyFrom(DataObjectReference objectToCopy)
        {
            this.Name = objectToCopy.Name;
            this.Value = objectToCopy.Value;
            this.Type = objectToCopy.Type;
            this.Parent = objectToCopy.Parent;
            foreach (DataObjectReference doChild in objectToCopy.Children)
            {
                DataObjectReference newChild = new DataObjectReference();
                newChild.CopyFrom(doChild);
                this.Children.Add(newChild);
            }
        }

        public static bool IsSimpleType(string strTypeParam)
        {
            // Strips a trailing & (the by-reference marker in type names) before resolving;
            // Type.GetType returns null for a name it cannot resolve, which the overload below
            // reports as not simple.
            return IsSimpleType(System.Type.GetType(strTypeParam.TrimEnd('&')));
        }
        
        public static bool IsSimpleType(Type type)
        {
            if (type == typeof(double)) return true;
            if (type == typeof(int)) return true;
            if (type == typeof(string)) return true;

            return false;
        }
        
        /// <summary>
        /// Pre-order, depth-first search that includes this node; when names repeat, the first
        /// match in child order wins.
        /// </summary>
        public DataObjectReference FindVariable(string name)
        {
            if (this.Name == name)
                return this;

            foreach (DataObjectReference doChild in Children)
            {
                DataObjectReference doFound = doChild.FindVariable(name);
                if (doFound != null)
                    return doFound;
            }

            return null;
        }

        /// <summary>
        /// Same search without testing this node, so a parent with the same name is skipped;
        /// matches can still lie at any depth, not only among direct children.
        /// </summary>
        public DataObjectReference FindChild(string name)
        {
            foreach (DataObjectReference doChild in Children)
            {
                DataObjectReference doFound = doChild.FindVariable(name);
                if (doFound != null)
                    return doFound;
            }
            return null;
        }
        
        /// <summary>
        /// Matches by names. Ancestors are pushed until one has an empty or simple type, so the
        /// first pop gives the outermost named ancestor. Each later name is looked up under the
        /// node matched for the name before it.
        /// </summary>
        public DataObjectReference FindVariable(DataObjectReference variableToFind)
        {
            // A node whose parent is missing or of simple type is matched by name against this
            // node alone, with no search of descendants.
            DataObjectReference parent = variableToFind.Parent;
            if (parent == null || IsSimpleType(parent.Type))  // Hull Entitlement and other Export rule may not have parents
            {
                 return (Name == variableToFind.Name) ? this : null;
            }

            Stack<DataObjectReference> stackOfTypesToIterate = new Stack<DataObjectReference>();
            stackOfTypesToIterate.Push(variableToFind);

            while (parent != null)
            {
                // Stops climbing at the first ancestor with a missing, empty or simple type; that
                // ancestor and those above it are left out of the path.
                if (parent.Type == null || parent.Type.Length <= 0 || IsSimpleType(parent.Type))
                    break;

                stackOfTypesToIterate.Push(parent);
                parent = parent.Parent;
            }

            // Example: for a variable C whose parents are B and then A, all of complex type, the
            // pops give A, B, C; A is searched anywhere under this node, B under the A found, then
            // C under that B.
            DataObjectReference typeToIterate = stackOfTypesToIterate.Pop();
            DataObjectReference variableFound = this.FindVariable(typeToIterate.Name);
            while(typeToIterate != null && stackOfTypesToIterate.Count > 0)
            {
                if (variableFound == null)
                    return null;
                typeToIterate = stackOfTypesToIterate.Pop();
                variableFound = variableFound.FindChild(typeToIterate.Name);
            }

            if (variableFound != null && typeToIterate.Name == variableFound.Name)
                return variableFound;

            return null;
        }
        
        /// <summary>
        /// This node's own Value wins when it parses; otherwise the named descendant's Value is
        /// parsed, and the result is 0.0 when neither parses or no node is found. Parsing uses the
        /// current culture, unlike the invariant parsing in ConvertToObjectType.
        /// </summary>
        public double GetValueDouble(string variable)
        {
            double retVal = 0.0;
            if(double.TryParse(Value, out retVal))
            {
                return retVal;
            }
            DataObjectReference doVariable =  FindVariable(variable);
            if(doVariable != null)
            {
                double.TryParse(doVariable.Value, out retVal);
            }
            return retVal;
        }

        /// <summary>
        /// Same order as GetValueDouble with int parsing, so a Value such as "2.5" fails here and
        /// the lookup falls through to the named descendant.
        /// </summary>
        public int GetValueInt(string variable)
        {
            int retVal = 0;
            if(int.TryParse(Value, out retVal))
            {
                return retVal;
            }
            DataObjectReference doVariable = FindVariable(variable);
            if(doVariable != null)
            {
                int.TryParse(doVariable.Value, out retVal);
            }
            return retVal;
        }

        /// <summary>
        /// -1 means no node named Items exists at or below this one, which is distinct from 0 for
        /// an Items node with no children.
        /// </summary>
        public int GetItemsCount()
        {
            DataObjectReference container = FindVariable("Items");
            if (container != null)
            {
                return container.Children.Count;
            }
            return -1;
        }

        /// <summary>
        /// Returns null when no Items node exists or the index is at or past its child count.
        /// </summary>
        public DataObjectReference GetItem(int iChild)
        {
            DataObjectReference container = FindVariable("Items");
            if (container != null && iChild < container.Children.Count)
            {
                return container.Children[iChild];
            }
            return null;
        }
    }

}
