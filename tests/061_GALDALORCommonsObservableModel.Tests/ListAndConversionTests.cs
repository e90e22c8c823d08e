/*
 * Tests the observable model library. The tests cover relation indices kept in order by list
 * inserts and removals, undo of a list sort, and value-change handlers kept per component on one
 * shared property descriptor. They also cover TypeDescriptor falling back to reflection, XML
 * string conversion of several value types, and escaping of control characters. Shelf is a minimal
 * RelationalObject with a single list-valued observable property, used for the undo test.
 */
using System;
using System.ComponentModel;
using System.IO;
using GALDALOR.Commons.ObservableModel;
using GALDALOR.Commons.ObservableModel.Serialization;
using GALDALOR.Commons.ObservableModel.UndoRedo;
using GALDALOR.Commons.ObservableModel.Utilities;
using Xunit;

namespace GALDALORCommonsObservableModel.Tests
{
    public class Shelf : RelationalObject
    {
        /// <summary>
        /// The factory creates an empty list for each owner, so every Shelf starts with its own
        /// list and the property needs no setter.
        /// </summary>
        public static readonly ObservableProperty<ObservableList<int>> NumbersProperty =
            ObservableProperty.Register<Shelf, ObservableList<int>>(x => x.Numbers, owner => new ObservableList<int>(),
                PropertyMetadataOptions.DefaultProperty, null, null);

        public ObservableList<int> Numbers
        {
            get { return GetValue(NumbersProperty); }
        }
    }

    public class ListAndConversionTests
    {
        [Fact]
        public void InsertAndRemove_RenumberTheFollowingItems()
        {
            var hull = new Hull { Name = "H1", Length = 120 };
            var main = new Deck { Name = "Main" };
            var upper = new Deck { Name = "Upper" };
            hull.Decks.Add(main);
            hull.Decks.Add(upper);

            hull.Decks.Insert(0, new Deck { Name = "Tank top" });
            // Inserting at index 0 moves the two existing decks from indices 0 and 1 to 1 and 2.
            // Removing the inserted deck moves them back.
            Assert.Equal(new[] { 1, 2 }, new[] { main.Relation.Index, upper.Relation.Index });

            hull.Decks.RemoveAt(0);
            Assert.Equal(new[] { 0, 1 }, new[] { main.Relation.Index, upper.Relation.Index });
        }

        [Fact]
        public void UndoOfSort_RestoresTheOldOrder()
        {
            var shelf = new Shelf();
            shelf.Numbers.Add(3);
            shelf.Numbers.Add(1);
            shelf.Numbers.Add(2);
            // The service is attached and the shelf activated after the three adds, so the undo
            // history starts from 3, 1, 2. A single Undo then reverses the sort.
            var service = new UndoRedoService(null, null);
            shelf.UndoRedoService = service;
            shelf.Activate();

            shelf.Numbers.Sort();
            service.Undo();

            Assert.Equal(new[] { 3, 1, 2 }, shelf.Numbers);
        }

        [Fact]
        public void ValueChanged_ReachesEachComponentOfTheSharedDescriptor()
        {
            var descriptor = TypeDescriptor.GetProperties(typeof(Hull))["Name"];
            var first = new Hull { Name = "H1" };
            var second = new Hull { Name = "H2" };
            int firstCount = 0, secondCount = 0;
            EventHandler onFirst = (s, e) => firstCount++;
            EventHandler onFirstAgain = (s, e) => { };
            descriptor.AddValueChanged(first, onFirst);
            descriptor.AddValueChanged(second, (s, e) => secondCount++);
            // Handlers are kept per component. Removing onFirstAgain from first leaves onFirst
            // attached, and renaming second calls only second's handler, so each counter ends at
            // 1.
            descriptor.AddValueChanged(first, onFirstAgain);
            descriptor.RemoveValueChanged(first, onFirstAgain);

            second.Name = "H3";
            first.Name = "H4";

            Assert.Equal(1, secondCount);
            Assert.Equal(1, firstCount);
        }

        [Fact]
        public void TypeDescriptor_FallsBackToReflectionForWhatTheDescriptorDoesNotGive()
        {
            var hull = new Hull { Name = "H1" };

            // Hull's descriptor does not supply events, attributes or filtered properties itself,
            // yet TypeDescriptor still finds them.
            Assert.NotNull(TypeDescriptor.GetEvents(hull)["PropertyChanged"]);
            Assert.NotEqual(0, TypeDescriptor.GetAttributes(hull).Count);
            Assert.NotNull(TypeDescriptor.GetProperties(hull, new Attribute[] { BrowsableAttribute.Yes })["Name"]);
        }

        [Flags]
        public enum Openings { None = 0, Hatch = 1, Door = 2 }

        [Fact]
        public void XmlConverter_RoundTripsFlagsUnsignedAndDecimalValues()
        {
            Assert.True(XmlConverter.IsTypeSupported(typeof(short)));
            // The values cover a combined flags value (Hatch | Door = 3), a uint, a ulong and a
            // decimal. Each string must convert back to an equal value of the same type.
            foreach (var value in new object[] { Openings.Hatch | Openings.Door, 7u, 9UL, 1.25m })
            {
                var text = XmlConverter.ConvertToString(value);
                Assert.Equal(value, XmlConverter.ConvertFromString(text, value.GetType()));
            }
        }

        [Fact]
        public void Escape_WritesControlCharactersSoUnescapeRestoresThem()
        {
            var text = "a\tb\r\nc";

            // Tab, CR and LF are written as \t, \r and \n, and Unescape turns that text back into
            // the original string exactly.
            Assert.Equal("a\\tb\\r\\nc", text.Escape());
            Assert.Equal(text, text.Escape().Unescape());
        }
    }
}
