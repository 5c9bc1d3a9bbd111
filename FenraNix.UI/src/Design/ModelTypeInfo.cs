/*
 * Builds, by reflection over a model type, a prepare callback and a list of property injections.
 * The constructor looks for a prepare method named by UIPrepareAttribute, or else OnPrepare and
 * then OnPrepareAsync, and keeps it only if it returns void or Task and takes either no parameter
 * or a single IUIProgress. Each property carrying UIInjectAttribute becomes a UIPropertyInject
 * tied to that attribute's source.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using FenraNix.UI.Annotations;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Design.Models;
using FenraNix.Utils;

namespace FenraNix.UI.Design
{
    internal class ModelTypeInfo
    {
        /// <summary>
        /// Stays null when no fitting prepare method was found; callers pass the model instance and
        /// the progress object.
        /// </summary>
        public Func<object, IUIProgress, Task> PrepareFunc { get; }
        public IList<UIPropertyInject> Injections { get; } = new List<UIPropertyInject>();

        public ModelTypeInfo(Type type)
        {
            #region Prepare

            {
                var uiPrepareAt = type.GetCustomAttribute<UIPrepareAttribute>();

                var onPrepareMethod = GetEventMethod(type, uiPrepareAt?.OnPrepare, "OnPrepare");
                if (onPrepareMethod != null)
                {
                    PrepareFunc = (controller, args) =>
                    {
                        // A one-parameter method only passes the check as IUIProgress, so args is
                        // handed straight through.
                        var methodArgs = onPrepareMethod.Parameters.Count == 0 ? Array.Empty<object>() : new object[] { args };
                        var result = onPrepareMethod.Invoke(controller, methodArgs);
                        // A void method yields null here, so it is reported as an already
                        // completed task.
                        return result as Task ?? Task.CompletedTask;
                    };
                }
            }

            #endregion

            #region Properties

            foreach (var property in ReflectionMemberDescriptor.CreateProperties(type))
            {
                var uiInjectAt = property.GetAttribute<UIInjectAttribute>();
                if (uiInjectAt == null)
                    continue;

                var listener = new UIPropertyInject(uiInjectAt.Source, property);
                Injections.Add(listener);
            }

            #endregion
        }

        private static IMethodDescriptor GetEventMethod(Type type, string name, string defaultName)
        {
            var m = name != null
                ? ReflectionMemberDescriptor.CreateMethod(type, name, true)
                : ReflectionMemberDescriptor.CreateMethod(type, defaultName) ?? ReflectionMemberDescriptor.CreateMethod(type, defaultName + "Async");
            if (m == null)
                return null;

            if (!m.Type.In(typeof(void), typeof(Task)))
                return null;

            if (m.Parameters.Count > 1 || (m.Parameters.Count == 1 && m.Parameters[0].ParameterType != typeof(IUIProgress)))
                return null;

            return m;
        }
    }
}
