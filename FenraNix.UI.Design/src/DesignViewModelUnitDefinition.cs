using System;
using System.Collections.Generic;

namespace FenraNix.UI.Design
{
    /// <summary>
    /// A built unit of designed view models; the first is the root model.
    /// </summary>
    public sealed class DesignViewModelUnitDefinition
    {
        public IList<DesignViewModelDefinition> Models { get; }

        internal DesignViewModelUnitDefinition(IList<DesignViewModelDefinition> models)
        {
            Models = models ?? throw new ArgumentNullException(nameof(models));
        }
    }
}
