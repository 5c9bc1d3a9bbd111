/*
 * Describes a controller behind a view, given either as a type alone or as an existing instance
 * whose runtime type is recorded. It also holds the controller's commands, events, property
 * injections and an internal command context.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FenraNix.UI.Design.Models;

namespace FenraNix.UI.Design.Views
{
    public class UIViewLogicController
    {
        // Properties

        internal object Instance { get; set; }

        internal bool OwnInstance { get; set; }

        public Type InstanceType { get; }

        public IList<UIViewLogicCommand> Items { get; } = new List<UIViewLogicCommand>();

        public UIModelEvents Events { get; set; }
        public IList<UIPropertyInject> Injections { get; set; }

        internal UIControllerCommandContext Context { get; set; }

        // Ctor

        public UIViewLogicController(Type instanceType)
        {
            // Leaves Instance null; neither constructor sets OwnInstance.
            InstanceType = instanceType ?? throw new ArgumentNullException(nameof(instanceType));
        }
        public UIViewLogicController(object instance)
        {
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
            // Uses the runtime type, so a derived instance reports the derived type.
            InstanceType = instance.GetType();
        }
    }
}
