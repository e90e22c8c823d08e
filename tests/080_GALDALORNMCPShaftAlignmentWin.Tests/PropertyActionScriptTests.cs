/*
 * Checks the script text that the property-change undo actions write, by creating the internal
 * action classes through reflection and calling Script(). Create looks each type up by name in the
 * assembly that holds ResultChangedEventArgs and calls its constructor with the given arguments.
 * The tests then compare the exact text for prefixes, string escaping, booleans, enums,
 * multi-object loops and decimal separators.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using GALDALOR.NMCP.Common.Core.Interface;
using GALDALOR.NMCP.Common.Core.UndoRedo;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.ShaftAlignment.Model;
using GALDALOR.NMCP.ShaftAlignment.Win;
using Xunit;

namespace GALDALORNMCPShaftAlignmentWin.Tests
{
    public class PropertyActionScriptTests
    {
        /// <summary>
        /// A minimal scriptable object, since its name is the only thing the scripts use.
        /// </summary>
        private class Named : IScriptableObject
        {
            public Named(string name) { ScriptableName = name; }
            public string ScriptableName { get; }
        }

        /// <summary>
        /// Its type name, without a namespace, prefixes enum values in the script, as in
        /// Mode.Skewed.
        /// </summary>
        private enum Mode { Fixed, Skewed }

        // The action classes are internal to the part; they are reached the way the part's own
        // controller reaches them, through their constructors.
        private static BaseUndoRedoAction Create(string typeName, params object[] args)
        {
            // Passing true makes GetType throw when the name is wrong, so a renamed action fails
            // here instead of as a null reference later.
            Type type = typeof(ResultChangedEventArgs).Assembly
                .GetType("GALDALOR.NMCP.ShaftAlignment.Win.Controller.UndoRedo." + typeName, true);
            // NonPublic allows internal constructors to be called, and the constructor is chosen
            // by the runtime types of args.
            return (BaseUndoRedoAction)Activator.CreateInstance(type,
                BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, args, null);
        }

        [Fact]
        public void ChangeProperty_WritesAssignmentWithPrefix()
        {
            // The last argument is a path segment that is placed between the object name and the
            // property.
            var action = Create("ChangePropertyAction", new Named("shaft1"), "Length", 25, "Geometry");
            Assert.Equal("shaft1.Geometry.Length = 25;", action.Script());
        }

        [Fact]
        public void ChangeProperty_QuotesStringsLowercasesBoolsAndQualifiesEnums()
        {
            // A backslash and a double quote are each escaped with a backslash, and a null prefix
            // adds nothing.
            Assert.Equal("b.Name = \"a\\\\b \\\"c\\\"\";",
                Create("ChangePropertyAction", new Named("b"), "Name", "a\\b \"c\"", null).Script());
            // An empty prefix is left out just as null is, and true is written in lower case.
            Assert.Equal("b.Active = true;",
                Create("ChangePropertyAction", new Named("b"), "Active", true, "").Script());
            Assert.Equal("p.SkewType = Mode.Skewed;",
                Create("ChangePropertyAction", new Named("p"), "SkewType", Mode.Skewed, null).Script());
        }

        [Fact]
        public void MultipleChangeProperty_LoopsOverAllObjects()
        {
            var objs = new List<IScriptableObject> { new Named("b1"), new Named("b2") };
            var action = Create("MultipleChangePropertyAction", objs, "Offset", 3, "Support");
            // One loop covers all the named objects, with CRLF line ends and a four-space indent,
            // so the test breaks if either of those changes.
            Assert.Equal("for ( var obj in [ b1, b2 ])\r\n{\r\n    obj.Support.Offset = 3;\r\n}", action.Script());
        }

        [Fact]
        public void Scripts_WriteDecimalsWithAPeriodUnderACommaCulture()
        {
            UnitSettingMgr.Load();
            var culture = CultureInfo.CurrentCulture;
            // The German culture writes 2.5 as 2,5, so this shows that the scripts format numbers
            // independently of the current culture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal("s.Length = 2.5;", Create("ChangePropertyAction", new Named("s"), "Length", 2.5, null).Script());
                var objs = new List<IScriptableObject> { new Named("s") };
                Assert.Contains("obj.Length = 2.5;", Create("MultipleChangePropertyAction", objs, "Length", 2.5, null).Script());
                var shaft = new Shaft(3.5, 0.5, 0.0) { ScriptableName = "shaft1" };
                var script = Create("NewShaftAction", new DataModel(), shaft, 1.5).Script();
                // The shaft's 3.5 m length must not appear with a comma anywhere in the generated
                // script.
                Assert.DoesNotContain("3,5", script);
                Assert.EndsWith("model.AddShaft(shaft1, 1.5);", script);
            }
            finally
            {
                // Restored in finally so that a failing assertion does not leave the comma culture
                // set for later tests on this thread.
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
