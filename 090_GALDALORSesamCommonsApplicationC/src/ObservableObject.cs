namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    using System;
    using System.Linq.Expressions;
    using GALDALOR.Commons.ModelCore;

    /// <summary>
    /// Base of the Sesam view models: an <see cref="Observable"/> whose setters may name the
    /// changed property by a lambda such as () =&gt; Content.
    /// </summary>
    public abstract class ObservableObject : Observable
    {
        protected bool SetValue<T>(ref T field, T value, Expression<Func<T>> propertyExpression)
        {
            return SetValue(ref field, value, propertyExpression.GetName());
        }
    }
}
