/*
 * NUnit tests for RuleObjectsContainer, which wraps an existing list: they check that it reports
 * the list's element type, that AddInstances and Clear act on the wrapped list itself, and that
 * enumerating the container yields the list's items in the same order. Each behaviour is tested
 * twice, once with a plain List<T> and once with ListOfSomeClass, a non-generic class deriving
 * from List<SomeClass>.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.ShipRules.Common;
using NUnit.Framework;

namespace MT_RuleServiceLibrary_NEO.Model
{
    [TestFixture]
    public class RuleObjectsContainerTests
    {
        [Test]
        public void ReturnsListItemType()
        {
            var container = new RuleObjectsContainer(new List<SomeClass>());
            Assert.AreEqual(typeof(SomeClass), container.ItemType);
        }

        [Test]
        public void ReturnsDerivedListItemType()
        {
            // ListOfSomeClass has no generic argument of its own, so SomeClass can only be found
            // through its List<SomeClass> base.
            var container = new RuleObjectsContainer(new ListOfSomeClass());
            Assert.AreEqual(typeof(SomeClass), container.ItemType);
        }

        [Test]
        public void InstancesAreAddedToList()
        {
            var list = new List<SomeClass>();
            var container = new RuleObjectsContainer(list);

            container.AddInstances(new[] { new SomeClass() });
            // The count is read from the original list, so the test passes only if the container
            // writes through to that list and not to a copy.
            Assert.AreEqual(1, list.Count);
        }

        [Test]
        public void InstancesAreAddedToDerivedList()
        {
            var list = new ListOfSomeClass();
            var container = new RuleObjectsContainer(list);

            container.AddInstances(new[] { new SomeClass() });
            Assert.AreEqual(1, list.Count);
        }

        [Test]
        public void ListIsCleared()
        {
            var list = new List<SomeClass>
                           {
                               new SomeClass()
                           };
            var container = new RuleObjectsContainer(list);

            container.Clear();
            // The list started with one item, so a count of 0 shows Clear emptied the wrapped
            // list.
            Assert.AreEqual(0, list.Count);
        }

        [Test]
        public void DerivedListIsCleared()
        {
            var list = new ListOfSomeClass
                           {
                               new SomeClass()
                           };
            var container = new RuleObjectsContainer(list);

            container.Clear();
            Assert.AreEqual(0, list.Count);
        }

        [Test]
        public void ListAndContainerEnumerateTheSameItems()
        {
            // Ints are used here, and the cast to int below shows the container hands each item
            // out as object.
            var list = new List<int>() {1, 2, 3};
            var container = new RuleObjectsContainer(list);

            Assert.AreEqual(list.Count, container.Count());
            // Zip pairs items by position, so order must match; the Count check above is needed
            // because Zip stops at the shorter sequence.
            Assert.IsTrue(list.Zip(container, (l, c) => l == (int)c).All(c => c));
        }

        [Test]
        public void DerivedListAndContainerEnumerateTheSameItems()
        {
            var list = new ListOfSomeClass()
            {
                new SomeClass()
            };
            var container = new RuleObjectsContainer(list);

            Assert.AreEqual(list.Count, container.Count());
            // The comparison is by reference, so the container must yield the very instances held
            // in the list.
            Assert.IsTrue(list.Zip(container, (l, c) => l == c).All(c => c));
        }

        /// <summary>
        /// SomeClass is the element type for all cases except the int list; ListOfSomeClass is the
        /// derived-list variant.
        /// </summary>
        [Serializable]
        internal class SomeClass { }
        internal class ListOfSomeClass : List<SomeClass> { }
    }
}
