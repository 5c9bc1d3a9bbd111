/*
 * Returns the UI display name of a named property of a type, and falls back to the given name when
 * the property is not found or has no display name.
 */
using System;
using System.Linq;
using System.Reflection;
using FenraNix.UI.ComponentModel;

namespace TalteZa.Data.Helpers
{
    public class DisplayHelper
    {
        public static string DisplayNameOf(Type t, string nameof)
        {
            var prop = t.GetRuntimeProperties().FirstOrDefault(x => x.Name == nameof);
            if (prop == null)
                return nameof;
            else
                return UIMemberDisplayDescriptorProvider.GetDescriptor(prop).DisplayName ?? nameof;
        }
    }
}
