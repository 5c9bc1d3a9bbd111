namespace ELMEVEX.UI.ComponentModel
{
    using System.Collections.Generic;
    using FenraNix.UI.ComponentModel;

    /// <summary>
    /// Describes a model for the UI: the component (its type) and the data members shown.
    /// </summary>
    public interface IUIModelDescriptor
    {
        IMemberDescriptor Component { get; }

        IList<IDataMemberDescriptor> Members { get; }
    }
}
