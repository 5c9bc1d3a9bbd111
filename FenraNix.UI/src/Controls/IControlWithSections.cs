/*
 * Contract exposing a control's sections as a list of accessors.
 */
using System.Collections.Generic;

namespace FenraNix.UI.Controls
{
    public interface IControlWithSections
    {
        IList<ControlSectionAccessor> Sections { get; }
    }
}
