/*
 * Builds the descriptor for a UI model context. It holds the model's type descriptor, descriptors
 * for its controllers, the feature controller types to add, and command managers. Unless the
 * context limits itself to the controllers it was given, controller types from the model's
 * attributes and the overridable custom lists are added. Some of these are added as live instances
 * that are recorded on the context. Command managers are then collected from the model, the given
 * controllers and those instances.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using FenraNix.UI.ComponentModel;

namespace FenraNix.UI.Design.Descriptors
{
    public class UIModelDescriptorResolver : IUIModelDescriptorResolver
    {
        public UIContextDescriptor Create(UIModelContext context)
        {
            if (context == null)
                throw new ArgumentNullException(nameof(context));

            // Clearing first keeps instances from an earlier Create call off this context. The
            // list is refilled below and read again when command managers are collected.
            context.CustomTypeDescriptorControllerInstances.Clear();

            var typeDescriptorProvider = TypeDescriptorProvider.Default;
            var typeDescriptorFilter = context.Model as ITypeDescriptorFilter;
            var contextTypeDescriptorFilter = context.TypeDescriptorFilter;

            var modelDescriptor = typeDescriptorProvider.CreateFromObject(context.Model);
            var modelType = context.Model.GetType();

            if (typeDescriptorFilter != null)
                modelDescriptor = typeDescriptorFilter.Filter(modelDescriptor);
            // The context filter is skipped when it is the same delegate as the model's own
            // Filter, so one filter is not applied twice to the model descriptor.
            if (contextTypeDescriptorFilter != null && (typeDescriptorFilter == null || typeDescriptorFilter.Filter != contextTypeDescriptorFilter))
                modelDescriptor = contextTypeDescriptorFilter(modelDescriptor);

            // Controller objects supplied by the context get descriptors built from their
            // instances, and no filter is applied to them here.
            var controllers = context.Controllers.Select(typeDescriptorProvider.CreateFromObject).ToList();

            #region Default Controller

            if (!context.OnlySpecifiedControllers)
            {
                var defaultControllerAttribute = modelDescriptor.GetAttribute<UIControllerAttribute>();
                IEnumerable<Type> defaultControllersTypes = defaultControllerAttribute?.Controllers?.Concat(GetCustomControllersTypes(context)) ?? GetCustomControllersTypes(context);

                foreach (var defaultControllerType in defaultControllersTypes)
                {
                    // A type equal to the model's own type is skipped, and so is any type that
                    // already matches one of the given controllers.
                    if (modelType == defaultControllerType)
                        continue;

                    if (!context.Controllers.All(x => x.GetType() != defaultControllerType))
                        continue;

                    // Create type descriptor

                    ITypeDescriptor defaultControllerDescriptor = null;

                    // Types that provide custom type descriptors or command managers need a live
                    // instance built from the model, while other types are described from the type
                    // alone. If creating the instance fails, there is no descriptor and the type
                    // is dropped.
                    if (typeof(ICustomTypeDescriptorProvider).IsAssignableFrom(defaultControllerType) || typeof(ELMEVEX.UI.ICustomUICommandManagerProvider).IsAssignableFrom(defaultControllerType))
                    {
                        var typeDescriptorController = CreateControllerInstance(defaultControllerType, context.Model);
                        if (typeDescriptorController != null)
                        {
                            defaultControllerDescriptor = typeDescriptorProvider.CreateFromObject(typeDescriptorController);
                            context.CustomTypeDescriptorControllerInstances.Add(typeDescriptorController);
                        }
                    }
                    else defaultControllerDescriptor = typeDescriptorProvider.CreateFromType(defaultControllerType);

                    if (defaultControllerDescriptor != null)
                    {
                        // Both filters are applied to each added controller descriptor, the
                        // model's filter first.
                        if (typeDescriptorFilter != null)
                            defaultControllerDescriptor = typeDescriptorFilter.Filter(defaultControllerDescriptor);
                        if (contextTypeDescriptorFilter != null)
                            defaultControllerDescriptor = contextTypeDescriptorFilter(defaultControllerDescriptor);

                        controllers.Add(defaultControllerDescriptor);
                    }
                }
            }

            #endregion
            #region Default Feature Controller

            IEnumerable<Type> defaultFeatureControllersTypes = null;

            if (!context.OnlySpecifiedControllers)
            {
                var defaultFeatureControllerAttribute = modelDescriptor.GetAttribute<UIFeatureControllerAttribute>();
                // Feature controller types come from the attribute plus the custom list. Excluded
                // are the model type, types already among the controller descriptors, and types of
                // the given feature controllers. The query runs at ToList below, after the
                // controller list is complete.
                defaultFeatureControllersTypes = (defaultFeatureControllerAttribute?.Controllers?.Concat(GetCustomFeatureControllersTypes(context)) ?? GetCustomFeatureControllersTypes(context))
                    .Where(type => modelType != type && controllers.All(x => x.Type != type) && context.FeatureControllers.All(x => x.GetType() != type));
            }

            #endregion

            // When OnlySpecifiedControllers is set, the list of feature types passed here is null.
            var result = new UIContextDescriptor(modelDescriptor, controllers, defaultFeatureControllersTypes?.ToList()) { CustomViewProvider = context.Model as IUICustomModelViewProvider };
            // CommandManagers is keyed by provider type, so a later provider of the same type
            // overwrites an earlier entry.
            foreach (var provider in new[] { context.Model }.Concat(context.Controllers).Concat(context.CustomTypeDescriptorControllerInstances).OfType<ELMEVEX.UI.ICustomUICommandManagerProvider>())
                result.CommandManagers[provider.GetType()] = provider.GetUICommandManager(modelType);

            return result;
        }

        /// <summary>
        /// Hooks for subclasses to add controller and feature controller types; both return an
        /// empty list by default.
        /// </summary>
        protected virtual IList<Type> GetCustomControllersTypes(UIModelContext context) => Array.Empty<Type>();
        protected virtual IList<Type> GetCustomFeatureControllersTypes(UIModelContext context) => Array.Empty<Type>();

        #region Static

        /// <summary>
        /// Uses a public constructor with one parameter that accepts the context data's type when
        /// one exists, and the parameterless constructor otherwise. Any exception is written to
        /// debug output, and null is returned. Example: a constructor taking object matches every
        /// model.
        /// </summary>
        internal static object CreateControllerInstance(Type controllerType, object contextData)
        {
            var contextDataType = contextData.GetType();

            try
            {
                return controllerType.GetConstructors().Any(x =>
                {
                    if (!x.IsPublic)
                        return false;

                    var parameters = x.GetParameters();
                    return parameters.Length == 1 && parameters[0].ParameterType.IsAssignableFrom(contextDataType);
                })
                    ? Activator.CreateInstance(controllerType, contextData)
                    : Activator.CreateInstance(controllerType);
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex);
                return null;
            }
        }

        #endregion
    }
}
