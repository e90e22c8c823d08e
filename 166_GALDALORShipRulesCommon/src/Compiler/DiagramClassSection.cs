/*
 * Base node of a tree of code-generating sections; the Add helpers create a child with its indent,
 * link it back through ParentSection and keep it in order. Three recursive passes walk the tree in
 * child order: UpdateMethodParameters, CreateMethods for method definitions and CreateMainMethod
 * for the main body's statements. Variable lookup and GetScope climb through ParentSection, which
 * is null at the root.
 */
using System;
using System.Collections.Generic;

namespace GALDALOR.ShipRules.Common.Compiler
{
    public class DiagramClassSection
    {
        private List<DiagramClassSection> _children = new List<DiagramClassSection>();
        public DiagramClassSection(){this.ParentSection = null;}
        public DiagramClassSection ParentSection { get; set; }

        public int Indent { get; set; }

        public List<DiagramClassSection> Children
        {
            get => this._children;
            set => this._children = value;
        }

        /// <summary>
        /// Plain sections hold no variables, so lookup defers to the parent; a null result means no
        /// ancestor scope declares the name.
        /// </summary>
        public virtual DiagramClassVariable FindVariable(String nameOfVariable)
        {
            if(ParentSection is not null)
            {
                return ParentSection.FindVariable(nameOfVariable);
            }
            return null;
        }

        /// <summary>
        /// Setting ParentSection here is what connects a child to lookups through its ancestors;
        /// sections placed straight into Children get no parent link.
        /// </summary>
        private void AddChild(DiagramClassSection child)
        {
            child.ParentSection = this;
            _children.Add(child);
        }

        public DiagramClassText AddText(int indent)
        {
            DiagramClassText text = new DiagramClassText
            {
                Indent = indent
            };

            AddChild(text);
            return text;
        }

        public DiagramClassScope AddScope(int indent)
        {
            DiagramClassScope scope = new DiagramClassScope
            {
                Indent = indent
            };

            AddChild(scope);
            return scope;
        }

        /// <summary>
        /// Climbs until a DiagramClassScope returns itself, so a section needs a scope among its
        /// ancestors for this to finish.
        /// </summary>
        public virtual DiagramClassScope GetScope()
        {
            return ParentSection.GetScope();
        }

        public DiagramClassMethod AddMethod(string methodName)
        {
            DiagramClassMethod method = new DiagramClassMethod
            {
                MethodName = methodName
            };

            AddChild(method);
            return method;
        }

        public DiagramClassAssignment AddAssignment(int indent)
        {
            DiagramClassAssignment assignment = new DiagramClassAssignment
            {
                Indent = indent
            };

            AddChild(assignment);
            return assignment;
        }

        public DiagramClassCollectionCount AddCollectionCount(int indent)
        {
            DiagramClassCollectionCount collectionCount = new DiagramClassCollectionCount
            {
                Indent = indent
            };

            AddChild(collectionCount);
            return collectionCount;
        }

        /// <summary>
        /// The same dictionary is passed down and changed along the walk, so a scope can add
        /// entries that exist only while its own children are visited.
        /// </summary>
        public virtual void UpdateMethodParameters(Dictionary<string, DiagramClassParameter> dictionaryParameters)
        {
            foreach (DiagramClassSection classSection in _children)
            {
                classSection.UpdateMethodParameters(dictionaryParameters);
            }
        }

        public virtual void CreateMethods(DcStringBuilder classString)
        {
            foreach (DiagramClassSection classSection in _children)
            {
                classSection.CreateMethods(classString);
            }
        }

        public virtual void CreateMainMethod(DcStringBuilder classString, List<DiagramClassParameter> parameterList)
        {
            foreach (DiagramClassSection classSection in _children)
            {
                classSection.CreateMainMethod(classString, parameterList);
            }
        }
    }
}
