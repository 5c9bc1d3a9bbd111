using System;
using System.Collections.Generic;
using System.Linq;
using FenraNix.UI.Components;

namespace FenraNix.UI.Design
{
    /// <summary>
    /// A unit of designed view models (the JSON model): the root model first, then the models its properties use,
    /// and the saved layout state of the root view.
    /// </summary>
    public class DesignViewModelUnitBuilder
    {
        public IList<DesignViewModelBuilder> Models { get; } = new List<DesignViewModelBuilder>();
        public IDictionary<string, object> State { get; set; }

        internal DesignViewModelUnitBuilder ToOptimized(bool forJson)
        {
            var clone = new DesignViewModelUnitBuilder { State = State };
            clone.Models.AddRange(Models.Select(x => x.ToOptimized(forJson)));
            return clone;
        }

        /// <summary>
        /// Builds the unit's models; null when one of them is invalid (the reasons are in <paramref name="stateBuilder"/>).
        /// </summary>
        public DesignViewModelUnitDefinition TryCreate(DesignViewModelSource source, DataStateBuilder stateBuilder)
        {
            if (Models.Count == 0)
            {
                stateBuilder.Add(DataStateType.Error, "No model is defined.");
                return null;
            }

            var models = new List<DesignViewModelDefinition>();
            using (stateBuilder.BeginMemberSection(nameof(Models)))
            {
                foreach (var model in Models)
                {
                    using (stateBuilder.BeginItemSection(model))
                    {
                        var definition = model.TryCreate(this, source, stateBuilder);
                        if (definition == null)
                            return null;
                        models.Add(definition);
                    }
                }
            }

            return new DesignViewModelUnitDefinition(models);
        }
    }
}
