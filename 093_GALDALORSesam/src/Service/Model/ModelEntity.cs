/*
 * Base for entities whose extra data lives in named properties that C# dynamic can reach. Reading
 * or writing a member on a dynamic reference is rewritten into GetPropertyValue or
 * SetPropertyValue calls on the inherited property store. Invoking a member calls the delegate
 * stored as the property of that name. Each entity gets a fresh Guid as its id and, unless
 * changed, that id's text as its name.
 */
namespace GALDALOR.Sesam.Service.Model
{
    using System;
    using System.ComponentModel;
    using System.Dynamic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Runtime.Serialization;

    [DataContract]
    public abstract class ModelEntity : PropertyContainer, IDynamicMetaObjectProvider, INotifyPropertyChanged
    {
        /// <summary>
        /// Builds the expression trees that the dynamic runtime caches; the restrictions on each
        /// decide when a cached rule may be reused for another target.
        /// </summary>
        private class ModelEntityMetaObject : DynamicMetaObject
        {
            private ModelEntity thisEntity;

            internal ModelEntityMetaObject(Expression parameter, ModelEntity value)
                : base(parameter, BindingRestrictions.Empty, value)
            {
                this.thisEntity = value;
            }

            public override DynamicMetaObject BindSetMember(SetMemberBinder binder, DynamicMetaObject value)
            {
                string methodName = "SetPropertyValue";
                BindingRestrictions restrictions = BindingRestrictions.GetTypeRestriction(this.Expression, this.LimitType);

                // Example: entity.Color = "red" becomes SetPropertyValue("Color", (object)"red");
                // the value is boxed to object to fit the method, and the method returns it
                // because a dynamic assignment must yield a value.
                Expression[] parameters =
                    new Expression[]
                        {
                            Expression.Constant(binder.Name), Expression.Convert(value.Expression, typeof(object))
                        };

                Expression self = Expression.Convert(this.Expression, this.LimitType);
                Expression methodCall =
                    Expression.Call(self, typeof(ModelEntity).GetMethod(methodName), parameters);
                DynamicMetaObject result = new DynamicMetaObject(methodCall, restrictions);
                return result;
            }

            public override DynamicMetaObject BindGetMember(GetMemberBinder binder)
            {
                string methodName = "GetPropertyValue";

                Expression[] parameters =
                    new Expression[]
                        {
                            Expression.Constant(binder.Name)
                        };

                // Reading a name that has no property ends in the exception thrown by GetProperty,
                // not in a binder error.
                DynamicMetaObject result = new DynamicMetaObject(
                    Expression.Call(Expression.Convert(this.Expression, this.LimitType), typeof(ModelEntity).GetMethod(methodName), parameters),
                    BindingRestrictions.GetTypeRestriction(this.Expression, this.LimitType));

                return result;
            }

            public override DynamicMetaObject BindInvokeMember(InvokeMemberBinder binder, DynamicMetaObject[] args)
            {
                // The stored value is read at bind time: a missing name throws from
                // GetPropertyValue, and a value that is not a delegate reaches the
                // InvalidOperationException below.
                var setMethod = this.thisEntity.GetPropertyValue(binder.Name) as Delegate;

                if (setMethod == null)
                {
                    throw new InvalidOperationException(string.Format("Dynamic method {0} not found", binder.Name));
                }

                // Each argument is converted to the type of the delegate parameter at the same
                // position.
                Expression[] parameters = args.Select((item, i) => Expression.Convert(item.Expression, setMethod.Method.GetParameters()[i].ParameterType)).Cast<Expression>().ToArray();

                Type tt = setMethod.Method.DeclaringType;
                object hmm = setMethod.Target;

                Expression currentDelegate = Expression.Call(
                    Expression.Convert(this.Expression, this.LimitType),
                    typeof(ModelEntity).GetMethod("GetPropertyValue"),
                    Expression.Constant(binder.Name));
                // Besides the type check, the rule is reused only while the property still holds
                // the same delegate instance, compared by reference, and the arguments meet their
                // own restrictions; storing a new delegate forces a fresh bind.
                BindingRestrictions restrictions = BindingRestrictions.GetTypeRestriction(this.Expression, this.LimitType)
                    .Merge(BindingRestrictions.GetExpressionRestriction(
                        Expression.Equal(currentDelegate, Expression.Constant(setMethod, typeof(object)))))
                    .Merge(BindingRestrictions.Combine(args));

                // The call goes straight to the delegate's method on its captured target rather
                // than through Invoke.
                DynamicMetaObject result = new DynamicMetaObject(
                    Expression.Call(Expression.Convert(Expression.Constant(hmm), tt), setMethod.Method, parameters),
                    restrictions);

                return result;
            }
        }

        protected ModelEntity(string entityType = null)
        {
            this.Behaviours = new ExpandoObject();
            this.EntityId = Guid.NewGuid();
            this.EntityType = entityType;
            // The default Name is the text of EntityId, so every new entity starts with a unique,
            // non-empty name.
            this.Name = this.EntityId.ToString();
        }

        [DataMember]
        public Guid EntityId { get; protected set; }

        [DataMember]
        public string EntityType { get; set; }

        [DataMember]
        public string Name { get; set; }

        public object SetPropertyValue(string propertyName, object value)
        {
            this.SetProperty(propertyName, value);
            return value;
        }

        public object GetPropertyValue(string propertyName)
        {
            return this.GetProperty<object>(propertyName);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local first keeps a handler removed on another thread,
            // between the check and the call, from causing a null invocation.
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public DynamicMetaObject GetMetaObject(Expression parameter)
        {
            return new ModelEntityMetaObject(parameter, this);
        }

        /// <summary>
        /// Not a data member, so it does not survive DataContract serialization.
        /// </summary>
        public IDynamicMetaObjectProvider Behaviours { get; private set; }
    }
}
