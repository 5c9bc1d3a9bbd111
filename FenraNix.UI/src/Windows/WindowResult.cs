/*
 * Obsolete alias for UIWindowResult that only forwards the applied and result values to its base
 * constructor.
 */
using System;
using System.ComponentModel;

namespace FenraNix.UI.Windows
{
    [Obsolete("Please use UIWindowResult instead."), EditorBrowsable(EditorBrowsableState.Never)]
    public class WindowResult : UIWindowResult
    {
        public WindowResult(bool applied, bool? result) : base(applied, result) { }
    }
}
