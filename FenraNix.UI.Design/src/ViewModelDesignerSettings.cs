/*
 * Process-wide designer settings: an optional context initializer callback and a shared set of
 * expression types.
 */
using System;
using System.Collections.Generic;

namespace FenraNix.UI.Design
{
    public static class ViewModelDesignerSettings
    {
        public static System.Action<ViewModelDesignerContext> DesignerContextInitializer { get; set; }
        public static ICollection<Type> IncludedExpressionTypes { get; } = new HashSet<Type>();
    }
}
