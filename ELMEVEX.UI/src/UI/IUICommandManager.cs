namespace ELMEVEX.UI
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The commands a controller offers for a model beside the ones its methods declare (registered in code).
    /// </summary>
    public interface IUICommandManager
    {
        object Controller { get; }
        Type ModelType { get; }
        IList<IUICommand> Commands { get; }

        void RegisterCommand(IUICommand command);
    }
}
