// Stand-in for the Frazer-Nash WPF utilities (FrazerNash.Utilities.Wpf), which can't be had here:
// the view-model base that raises PropertyChanged, named by a property or by a lambda naming it.
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace FrazerNash.Utilities.Wpf.MvvM
{
    public abstract class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void OnPropertyChanged<T>(Expression<Func<T>> property)
        {
            var member = property.Body as MemberExpression
                ?? (property.Body as UnaryExpression)?.Operand as MemberExpression;
            OnPropertyChanged(member.Member.Name);
        }
    }
}
