/*
 * Disposable tooltip contract: Register takes a control, a DataStateType and fixed text,
 * RegisterDynamic takes only the control, and DynamicResolver is a Func from object to string.
 */
using System;
using FenraNix.UI.Components;

namespace FenraNix.UI.Controls.Features
{
    public interface IToolTipManager : IDisposable
    {
        Func<object, string> DynamicResolver { get; set; }

        void RegisterDynamic(object control);
        void Register(object control, DataStateType stateType, string text);
        void Unregister(object control);
        void UnregisterAll();
    }
}
