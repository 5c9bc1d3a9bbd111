/*
 * Exposes one slice of a shared dictionary: each name is stored under "Prefix/name", so Prefix "p"
 * and name "x" use the key "p/x".
 */
using System;
using System.Collections.Generic;
using FenraNix.UI.ComponentModel;
using FenraNix.Utils;

namespace FenraNix.UI.Runtime
{
    internal class DynamicViewDataCache
    {
        public Dictionary<String, Object> Data { get; set; }
        public String Prefix { get; set; }

        public Object this[String name]
        {
            // With Data null, reads return null and writes are dropped.
            get => Data?.TryGetValueDefault(Prefix + "/" + name);
            set { if (Data != null) Data[Prefix + "/" + name] = value; }
        }

        public IPropertyDescriptor CreateCacheProperty<T>(string name)
        {
            // The getter yields default(T) whenever the stored value is not a T.
            return new DelegatePropertyDescriptor(typeof(Object), typeof(T), "_CacheProperty", x => this[name] is T v ? v : default(T), (x, v) => this[name] = v);
        }
    }
}
