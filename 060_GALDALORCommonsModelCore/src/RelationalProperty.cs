namespace GALDALOR.Commons.ModelCore
{
    using System;
    using System.Linq.Expressions;

    /// <summary>
    /// Represents a relational property of a <see cref="IRelationalObject"/> type.
    /// </summary>
    /// <remarks>
    /// A relational container is capable of providing both forward and backward lookup of the target ownership.
    /// </remarks>
    /// <typeparam name="T">A <see cref="IRelationalObject"/> type.</typeparam>
    public class RelationalProperty<T> : IRelationalContainer where T : class, IRelationalObject
    {
        private readonly IRelationalObject parent;

        private readonly string propertyName;

        private T value;

        /// <summary>
        /// Initialize an instance of the <see cref="RelationalProperty{T}"/> class.
        /// </summary>
        /// <param name="parent">The parent of the relation.</param>
        /// <param name="propertyName">The name of the property.</param>
        /// <param name="factory">The value factory.</param>
        public RelationalProperty(IRelationalObject parent, string propertyName, Func<T> factory = null)
        {
            this.parent = parent;
            this.propertyName = propertyName;
            this.InitializeValue(factory);
        }

        /// <summary>
        /// Initialize an instance of the <see cref="RelationalProperty{T}"/> class.
        /// </summary>
        /// <param name="parent">The parent of the relation.</param>
        /// <param name="memberAccessExpression">The expression for representing a member access expression.</param>
        /// <param name="factory">The value factory.</param>
        public RelationalProperty(IRelationalObject parent, Expression<Func<T>> memberAccessExpression, Func<T> factory = null)
        {
            this.parent = parent;
            this.propertyName = memberAccessExpression.GetName();
            this.InitializeValue(factory);
        }

        /// <summary>
        /// Gets or sets the value of the property.
        /// </summary>
        public T Value
        {
            get
            {
                return this.value;
            }

            set
            {
                var oldValue = this.value;
                // The field is updated before the old value is detached and the new one attached,
                // so the parent relations already see the new value.
                this.value = value;

                if (oldValue != null)
                {
                    oldValue.SetParentRelation(null);
                }

                if (this.value != null)
                {
                    // A new relation object is created on every assignment, and its equality is
                    // based only on the parent.
                    this.value.SetParentRelation(new PropertyRelation(this));
                }

                var scriptableParent = parent as IScriptableObject;
                if (scriptableParent != null)
                {
                    var builder = scriptableParent.GetScriptBuilder();
                    var journalManager = scriptableParent.GetJournalService();
                    // A journal entry is written only when the parent is scriptable and provides
                    // both a builder and a journal service. Assigning the same value again still
                    // journals it.
                    if (builder != null && journalManager != null)
                    {
                        var statement = builder.ChangeProperty(scriptableParent, this.propertyName, this.value);
                        journalManager.Append(statement);
                    }
                }
            }
        }

        public static implicit operator T(RelationalProperty<T> property)
        {
            // Converting a null property throws a NullReferenceException.
            return property.Value;
        }

        /// <summary>
        /// Gets the parent of the relation.
        /// </summary>
        public IRelationalObject GetParent()
        {
            return this.parent;
        }

        public string GetPropertyName()
        {
            return this.propertyName;
        }

        private void InitializeValue(Func<T> factory)
        {
            IJournalService journalService = null;
            var head = parent as IScriptableObject;
            if (head != null)
            {
                journalService = head.GetJournalService();
            }

            // The initial value is assigned with journaling suspended, so the setter's
            // ChangeProperty statement is not recorded when the object is built. A null journal
            // service is passed to the scope unchanged.
            using (new JournalSuspensionScope(journalService))
            {
                try
                {
                    if (factory != null)
                    {
                        this.Value = factory();
                    }
                }
                catch
                {
                    this.Value = default(T);
                }
            }
        }
    }
}
