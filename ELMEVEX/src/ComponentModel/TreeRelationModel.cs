namespace ELMEVEX.ComponentModel
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// A <see cref="TreeRelationObject"/> that tells the changes of its properties (<see cref="INotifyPropertyChanged"/>):
    /// the base of view models. A value set that is a <see cref="TreeRelationObject"/> becomes a child of the model.
    /// </summary>
    public class TreeRelationModel : TreeRelationObject, INotifyPropertyChanged
    {
        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Property changes

        /// <summary>
        /// Raises <see cref="PropertyChanged"/> for <paramref name="propertyName"/> (null or empty: all properties).
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, e);
        }

        /// <inheritdoc cref="OnPropertyChanged(string)"/>
        public void CallPropertyChanged(string propertyName = null)
        {
            OnPropertyChanged(propertyName);
        }

        #endregion

        #region SetValue

        /// <summary>
        /// Sets <paramref name="field"/> to <paramref name="value"/> and raises <see cref="PropertyChanged"/> for
        /// <paramref name="propertyName"/>; true when the value changed (nothing happens when it is equal).
        /// </summary>
        protected bool SetValue<T>(string propertyName, ref T field, T value)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;

            field = value;
            SetChild(value as TreeRelationObject, true);
            OnPropertyChanged(propertyName);
            return true;
        }

        /// <inheritdoc cref="SetValue{T}(string, ref T, T)"/>
        protected bool SetValue<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            return SetValue(propertyName, ref field, value);
        }

        /// <summary>
        /// Sets the value kept behind <paramref name="getter"/>/<paramref name="setter"/> (a model's property) and raises
        /// <see cref="PropertyChanged"/> for <paramref name="propertyName"/>; true when the value changed.
        /// </summary>
        protected bool SetValue<T>(string propertyName, Func<T> getter, Action<T> setter, T value)
        {
            if (EqualityComparer<T>.Default.Equals(getter(), value))
                return false;

            setter(value);
            SetChild(value as TreeRelationObject, true);
            OnPropertyChanged(propertyName);
            return true;
        }

        /// <inheritdoc cref="SetValue{T}(string, Func{T}, Action{T}, T)"/>
        protected bool SetValue<T>(Func<T> getter, Action<T> setter, T value, [CallerMemberName] string propertyName = null)
        {
            return SetValue(propertyName, getter, setter, value);
        }

        #endregion
    }
}
