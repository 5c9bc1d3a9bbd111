/*
 * Turns a control model plus its settings into a view control. Callers use the untyped Build. The
 * generic base fixes SettingsType to TSettings, casts the incoming settings, and forwards to the
 * typed Build that subclasses implement.
 */
using System;
using FenraNix.UI.Design.Models;
using FenraNix.UI.Design.ViewModels;
using FenraNix.UI.Design.Views;

namespace FenraNix.UI.Design
{
    public abstract class ControlBuilder
    {
        public abstract Type SettingsType { get; }
        public abstract UIViewControl Build(UIViewResolver resolver, UIDataControlModel model, UIControlSettings settings);
    }
    public abstract class ControlBuilder<TSettings> : ControlBuilder where TSettings : UIControlSettings
    {
        public sealed override Type SettingsType => typeof(TSettings);

        protected abstract UIViewControl Build(UIViewResolver resolver, UIDataControlModel model, TSettings settings);
        /// <summary>
        /// A settings object of any other UIControlSettings type makes this cast throw
        /// InvalidCastException, so the settings must match SettingsType.
        /// </summary>
        public sealed override UIViewControl Build(UIViewResolver resolver, UIDataControlModel model, UIControlSettings settings) => 
            this.Build(resolver, model, (TSettings)settings);
    }
}
