/*
 * Drives code generation for the types of a rule interface and leaves each target language to a
 * subclass. BuildInterfaceTypes validates the context and asks the subclass for class, interface
 * and enum builders. It then generates every enum before any class and lets the subclass finish
 * the interface. CompletedTypes lives as long as the generator, so a later call skips types
 * already produced and retries only those that failed before. The protected predicates classify
 * type names without regard to case, and GetConstructionValue supplies default-value literals for
 * generated code.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Runtime;

namespace GALDALOR.BRIX.Rules.Design
{
    public abstract class InterfaceClassCodeGenerator
    {
        /// <summary>
        /// Source of the interfaces that IsKnownInterfaceType searches; it is set only in the
        /// constructor.
        /// </summary>
        private RuleInterfaceManager _interfaceManager;

        public abstract CodeGenContext CodeGenContext { get; set; }

        protected InterfaceClassCodeGenerator(RuleInterfaceManager interfaceManager)
        {
            _interfaceManager = interfaceManager;
            // Starts empty. Subclasses add a type once its code is produced, and
            // BuildInterfaceTypes checks this list so that no type is generated twice.
            CompletedTypes = new List<RuleInterfaceType>();
        }
        public List<RuleInterfaceType> CompletedTypes { get; internal set; }
        protected internal RuleInterfaceManager InterfaceManager
        {
            get { return _interfaceManager; }
        }
        protected abstract InterfaceTypeBuilder NewClassBuilder(RuleInterface ruleInterface);
        protected abstract InterfaceTypeBuilder NewInterfaceBuilder(RuleInterface ruleInterfaceClass);
        protected abstract InterfaceTypeBuilder NewEnumBuilder(RuleInterface interfaceEnum);

        public void BuildInterfaceTypes(RuleInterface ruleInterface)
        {
            // Read once so that every step below receives the same context object.
            CodeGenContext cgContext = CodeGenContext;

            // Reset before generation because the subclass's GenerateInterfaceClass counts the
            // classes it could not produce. After the call, the count holds the failures of this
            // run only.
            ruleInterface.NumberOfIncompleteClasses = 0;
            
            // Runs before any builder is created, so a subclass can reject an unsuitable context
            // before any work starts; the CLR subclass throws here.
            InitializeCodeGenContext(cgContext, ruleInterface);

            // One builder of each kind is created per call and shared by every type of that kind.
            // A subclass may return null for a kind it does not need, and its matching Generate
            // method must then ignore the builder.
            InterfaceTypeBuilder classBuilder = NewClassBuilder(ruleInterface);
            InterfaceTypeBuilder interfaceBuilder = NewInterfaceBuilder(ruleInterface);
            InterfaceTypeBuilder enumBuilder = NewEnumBuilder(ruleInterface);
            
            InitializeInterface(cgContext, ruleInterface);

            // Enums get their own pass ahead of classes, so every enum of this interface is
            // already generated when the class pass starts.
            foreach (RuleInterfaceType type in ruleInterface.Types.Values)
            {
                if (type is RuleInterfaceEnum)
                {
                    RuleInterfaceEnum ruleInterfaceEnum = type as RuleInterfaceEnum;
                    if(!(CompletedTypes.Contains(ruleInterfaceEnum)))
                        GenerateEnum(cgContext, ruleInterface, ruleInterfaceEnum, enumBuilder);
                }
            }


            foreach (RuleInterfaceType type in ruleInterface.Types.Values)
            {
                if (type is RuleInterfaceClass)
                {
                    RuleInterfaceClass ruleInterfaceClass = type as RuleInterfaceClass;
                    // A pending class is generated both as an implementation and as an interface.
                    // Whether it counts as completed is decided by the subclass.
                    if (!(CompletedTypes.Contains(ruleInterfaceClass)))
                    {
                        GenerateInterfaceClass(cgContext, ruleInterface, ruleInterfaceClass, classBuilder);
                        GenerateInterface(cgContext, ruleInterface, ruleInterfaceClass, interfaceBuilder);
                    }
                }
            }

            // Runs even when some classes stayed incomplete.
            CompleteInterface(cgContext, ruleInterface);
        }

        protected abstract void InitializeInterface(
            CodeGenContext cgContext,
            RuleInterface ruleInterface);
        
        protected abstract void CompleteInterface(CodeGenContext cgContext, RuleInterface ruleInterface);
        protected abstract void CompleteClass(
            CodeGenContext cgContext, 
            RuleInterfaceClass ruleInterfaceClass,
            XmlElement interfaceClassElement,
            InterfaceTypeBuilder classBuilder);
        protected abstract void CompleteProperty(SourceCodeGenContext cgContext, RuleInterfaceClass ruleInterfaceClass, Vardec prop, XmlElement propClassElement);
        protected abstract void CompleteInterfaceProperty(SourceCodeGenContext cgContext, Vardec prop, XmlElement propInterfaceElement);
        protected abstract void GenerateInterfaceClass(CodeGenContext cgContext, RuleInterface ruleInterface, RuleInterfaceClass ruleInterfaceClass, InterfaceTypeBuilder classBuilder);
        protected abstract void GenerateInterface(CodeGenContext cgContext, RuleInterface ruleInterface, RuleInterfaceClass ruleInterfaceClass, InterfaceTypeBuilder interfaceBuilder);
        protected abstract void GenerateEnum(CodeGenContext cgContext, RuleInterface ruleInterface, RuleInterfaceEnum ruleInterfaceEnum, InterfaceTypeBuilder enumBuilder);
        protected abstract void InitializeCodeGenContext(CodeGenContext cgContext, RuleInterface ruleInterface);


        /// <summary>
        /// The name is lower-cased first, so "Bool" and "BOOLEAN" both match. A null name throws
        /// because ToLower is called on it.
        /// </summary>
        protected bool IsBoolType(string sType)
        {
            sType = sType.ToLower();
            if (sType == "bool" || sType == "boolean")
            {
                return true;
            }
            return false;
        }
        protected bool IsStringType(string sType)
        {
            sType = sType.ToLower();
            // "string*" and "wstring" count as strings here but get no default value from
            // GetConstructionValue.
            if (sType == "string" || sType == "rulestring" || sType == "string*" || sType == "wstring")
            {
                return true;
            }
            return false;
        }
        protected bool IsIntegerType(string sType)
        {
            sType = sType.ToLower();
            if (sType == "int" || sType == "integer" ||
                sType == "unsigned int" || sType == "unsigned integer" || sType == "uint" ||
                sType == "short" || sType == "unsigned short" || sType == "ushort" ||
                sType == "long" || sType == "ulong" || sType == "unsigned long")
            {
                return true;
            }
            return false;
        }
        protected bool IsCharType(string sType)
        {
            sType = sType.ToLower();
            if (sType == "char" || sType == "unsigned char")
            {
                return true;
            }
            return false;
        }
        protected bool IsFloatType(string sType)
        {
            sType = sType.ToLower();
            if (sType == "double" || sType == "float")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True when any one of the five predicates matches, for example "unsigned short" through
        /// IsIntegerType or "Double" through IsFloatType.
        /// </summary>
        protected bool IsCommonDataType(string sType)
        {
            if (IsFloatType(sType) || IsIntegerType(sType) ||
                IsStringType(sType) || IsBoolType(sType) || IsCharType(sType))
            {
                return true;
            }
            return false;

        }

        /// <summary>
        /// A primitive-like name is never treated as an interface type, even if an interface
        /// declares a type with that name. Otherwise, every interface the manager holds is
        /// searched, and the first one containing the name returns true.
        /// </summary>
        protected bool IsKnownInterfaceType(string typeName)
        {
            if (IsCommonDataType(typeName))
                return false;

            foreach (RuleInterface ruleInterface in _interfaceManager.Interfaces)
            {
                if(ruleInterface.Types.ContainsKey(typeName))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Gives the literal text used to initialise a generated field: "Float" gives "0.0f",
        /// "Long" gives "0" and "BOOL" gives "false". Any name not listed here gives an empty
        /// string, which callers can test for. This includes "unsigned char", "wstring" and class
        /// or enum names.
        /// </summary>
        protected string GetConstructionValue(string sType)
        {
            sType = sType.ToLower();
            if (sType == "string" || sType == "rulestring")
            {
                return "\"\"";
            }
            if (sType == "double")
            {
                return "0.0";
            }
            if (sType == "float")
            {
                return "0.0f";
            }
            if (sType == "int" || sType == "integer" ||
                sType == "unsigned int" || sType == "unsigned integer" || sType == "uint" ||
                sType == "short" || sType == "unsigned short" || sType == "ushort" ||
                sType == "long" || sType == "ulong" || sType == "unsigned long")
            {
                return "0";
            }
            if (sType == "char")
            {
                return "(char)0";
            }
            if (sType == "bool" || sType == "boolean")
            {
                return "false";
            }
            return "";
        }
        
    }
}
