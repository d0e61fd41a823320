/*
 * Base class that raises PropertyChanged for bindings. Its three notify methods all go through
 * NotifyPorpertyChanged, and SetProperty assigns a value and notifies in one step.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace LYPUtils.Common
{
    /// <summary>
    /// 绑定基类，属性修改时通知界面
    /// </summary>
    public abstract class BindBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 通知属性已修改
        /// </summary>
        public void NotifyPorpertyChanged(string propertyName)
        {
            // With no subscribers the event is null and nothing is raised.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// 通知属性已修改，默认为调用者自己
        /// </summary>
        public void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            NotifyPorpertyChanged(propertyName);
        }

        /// <summary>
        /// 通知属性已修改，默认为调用者自己
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            NotifyPorpertyChanged(propertyName);
        }

        /// <summary>
        /// 值不同时赋值并通知
        /// </summary>
        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            // The default comparer uses Equals, so reference types without an Equals override are
            // compared by reference. An equal value returns false and raises no event.
            if (EqualityComparer<T>.Default.Equals(storage, value))
            {
                return false;
            }
            storage = value;
            // The event is raised only after the field holds the new value, so handlers that read
            // the property see the update.
            NotifyPorpertyChanged(propertyName);
            return true;
        }
    }
}
