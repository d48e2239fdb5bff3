/*
 * Gives view models INotifyPropertyChanged support, with extensions that take the property name
 * from a lambda such as () => Name instead of a string. SetProperty stores a new value and raises
 * PropertyChanged only when the value differs. That path passes handlers the object the lambda
 * captured as sender, while RaisePropertyChanged(string) passes this.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace EvteTo.Agent.ViewModels
{
   public class ObservableObject : INotifyPropertyChanged
   {
      public event PropertyChangedEventHandler PropertyChanged;

      public void RaisePropertyChanged(string propertyName)
      {
         // The handler is copied into a local so that an unsubscribe on another thread between the
         // null check and the call cannot leave it null.
         PropertyChangedEventHandler handler = this.PropertyChanged;

         if (handler != null) {
            handler.Invoke(this, new PropertyChangedEventArgs(propertyName));
         }
      }

      protected virtual void RaisePropertyChanged<T>(System.Linq.Expressions.Expression<Func<T>> selector)
      {
         this.RaisePropertyChanged(selector.ExtractPropertyName());
      }

      protected bool SetProperty<T>(ref T field, T value, System.Linq.Expressions.Expression<Func<T>> selector)
      {
         return selector.SetPropertyValue(ref field, value, this.PropertyChanged);
      }

      /// <summary>
      /// Fills the field lazily on first read. For value types, field == null is never true, so
      /// initFunc is not called.
      /// </summary>
      protected T GetPropertyWithInit<T>(ref T field, Func<T> initFunc)
      {
         if (field == null) {
            field = initFunc();
         }
         return field;
      }
   }

   public static class NotifyPropertyChangedExtension
   {
      public static string ExtractPropertyName<T>(this System.Linq.Expressions.Expression<Func<T>> selector)
      {
         object instance;
         return ExtractPropertyName(selector, out instance);
      }

      /// <summary>
      /// Only an access to a non-static property is accepted; anything else throws. When the
      /// property is read on a captured constant, as with () =&gt; Name inside an instance member,
      /// that object is returned as instance; otherwise instance stays null.
      /// </summary>
      public static string ExtractPropertyName<T>(this System.Linq.Expressions.Expression<Func<T>> selector, out object instance)
      {
         instance = null;
         if (selector == null) {
            throw new ArgumentNullException("selector");
         }
         System.Linq.Expressions.MemberExpression memberExpression = selector.Body as System.Linq.Expressions.MemberExpression;
         if (memberExpression == null) {
            throw new ArgumentException("The expression is not a member access expression.", "selector");
         }
         System.Reflection.PropertyInfo property = memberExpression.Member as System.Reflection.PropertyInfo;
         if (property == null) {
            throw new ArgumentException("The member access expression does not access a property.", "selector");
         }
         if (property.GetGetMethod(true).IsStatic) {
            throw new ArgumentException("The referenced property is a static property.", "selector");
         }
         System.Linq.Expressions.ConstantExpression ce = memberExpression.Expression as System.Linq.Expressions.ConstantExpression;
         if (ce != null) {
            instance = ce.Value;
         }
         return memberExpression.Member.Name;
      }

      public static bool SetPropertyValue<T>
          (this System.Linq.Expressions.Expression<Func<T>> selector, ref T field, T value, PropertyChangedEventHandler notify)
      {
         // Under the default comparer, an equal value leaves the field untouched, raises nothing
         // and returns false.
         if (EqualityComparer<T>.Default.Equals(field, value)) {
            return false;
         }
         field = value;
         notify.Raise(selector);
         return true;
      }

      public static bool Raise<T>(this PropertyChangedEventHandler notify, System.Linq.Expressions.Expression<Func<T>> selector)
      {
         // With no subscribers nothing is raised, yet true is still returned.
         if (notify != null) {
            object instance;
            var propertyName = selector.ExtractPropertyName(out instance);
            notify(instance, new PropertyChangedEventArgs(propertyName));
         }
         return true;
      }
   }
}
