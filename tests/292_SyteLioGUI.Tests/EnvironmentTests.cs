using System;
using SyteLio.GUI.DataAccess;
using SyteLio.GUI.Utilities.Messaging;
using SyteLio.GUI.ViewModels.Environment;
using Xunit;

namespace SyteLioGUI.Tests
{
    [Collection("DataStore")]
    public class EnvironmentTests
    {
        /// <summary>
        /// The solver tab's conductivity box edits the model's environment and tells the solver tab, which waits for
        /// "Environment Changed" (the tab itself holds a WPF view, which Mono can't make).
        /// </summary>
        [Fact]
        public void EditedConductivityGoesToTheModelAndIsPublished()
        {
            var store = DataStore.Instance;
            store.Initialise();
            string published = null;
            double seen = 0;
            Action<MessageBusMsgArgs> handler = m => { published = m.messageName; seen = store.Environment.Conductivity; };
            MessageBus.Instance.Subscribe(handler);
            try
            {
                new EnvironmentVM(store.Environment).Conductivity = 0.04;

                Assert.Equal("Environment Changed", published);
                Assert.Equal(0.04, seen);
            }
            finally
            {
                MessageBus.Instance.Unsubscribe(handler);
            }
        }
    }
}
