using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using VideoSegmentPlayer.Annotations;
using VideoSegmentPlayer.PropertyTypes.Assets;

namespace VideoSegmentPlayer.PropertyTypes
{
    /// <summary>
    /// One setting in the settings list, shown by its Name and Type.
    /// </summary>
    public abstract class ItemBase : INotifyPropertyChanged
    {
        protected ItemBase(string name, SettingsType type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; }
        public SettingsType Type { get; }

        /// <summary>
        /// Announces Value again after the setting behind it changed elsewhere.
        /// </summary>
        internal void RefreshValue()
        {
            OnPropertyChanged("Value");
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// Value reads the getter and writes through the setter. A value the item refuses leaves the
    /// setting as it was, and Value is still announced so a view shows the value kept.
    /// </summary>
    public abstract class ItemBase<T> : ItemBase
    {
        readonly Func<T> _getter;
        readonly Action<T> _setter;

        protected ItemBase(string name, SettingsType type, Func<T> getter, Action<T> setter) : base(name, type)
        {
            _getter = getter;
            _setter = setter;
        }

        public T Value
        {
            get => _getter();
            set
            {
                if (IsValid(value)) _setter(value);
                OnPropertyChanged();
            }
        }

        protected virtual bool IsValid(T value)
        {
            return true;
        }
    }
}
