/*
 * Creates the getter and setter of a design view model property. It finds the provider for the
 * property's source, lets it write accessors into the builder context, and can wrap the getter
 * with a one-time default value fallback. It also resolves dotted member expressions, against
 * either the builder's properties or a source's model type, to decide whether the last member can
 * be written. Failures add an error state to the context's state builder and return false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FenraNix.UI.Components;
using FenraNix.UI.ComponentModel;
using FenraNix.Utils;

namespace FenraNix.UI.Design.Sources
{
    internal static class DesignPropertyAccessorBuilder
    {
        public static bool ResolveSourceMethods(DesignViewModelPropertySourceBuilderContext context)
        {
            var propertyBuilder = context.CurrentPropertyBuilder;
            var property = context.CurrentProperty;
            var source = propertyBuilder.Source;

            var propertySource = DesignPropertySourceProvider.Find(source);
            if (propertySource == null)
            {
                context.StateBuilder.Add(DataStateType.Error, "Unknown source for '" + property.Name + "' property.");
                return false;
            }

            // A false result from the provider ends resolution here without this method adding
            // another error.
            if (!propertySource.CreateAccessors(context))
                return false;

            // The provider is expected to have set the current property's getter through the
            // context; its absence is reported as an error.
            if (property.Getter == null)
            {
                context.StateBuilder.Add(DataStateType.Error, "Failed to create getter for '" + property.Name + "' property.");
                return false;
            }

            var defaultValueSource = propertyBuilder.DefaultValueSource;
            var defaultValueExpression = propertyBuilder.GetDefaultValueExpressionInternal();

            // The fallback applies only when the default source is something other than None and
            // the default expression is not blank.
            if (!DesignViewModelPropertySource.IsNone(defaultValueSource) && !string.IsNullOrWhiteSpace(defaultValueExpression))
            {
                var prName = property.Name;
                // Per-property cache key, for example "Amount-ValueChecked", marking that the
                // default has already been applied once.
                var checkValuePrName = prName + "-ValueChecked";
                // Captured now because the default source's CreateAccessors below overwrites
                // property.Getter.
                var innerGetter = property.Getter;
                var innerSetter = property.Setter;

                // Tells providers they are building the default-value accessor; the finally block
                // resets it even on the early returns.
                context.IsForDefaultValue = true;
                try
                {

                    var dvSource = DesignPropertySourceProvider.Find(defaultValueSource);
                    if (dvSource == null)
                    {
                        context.StateBuilder.Add(DataStateType.Error, "Unknown default value source '" + defaultValueSource + "' for '" + property.Name + "' property.");
                        return false;
                    }

                    if (!dvSource.CreateAccessors(context))
                        return false;

                    var defaultValueGetter = property.Getter;
                    // An unchanged getter means the default source produced no getter of its own.
                    if (defaultValueGetter == null || defaultValueGetter == innerGetter)
                    {
                        context.StateBuilder.Add(DataStateType.Error, "Failed to create default getter for '" + property.Name + "' property.");
                        return false;
                    }

                    ((IDesignPropertyAccessorBuilderContext)context).Getter = c =>
                    {
                        var value = innerGetter(c);
                        // Example: the first read returns null, the default getter yields 5, 5 is
                        // written back and the flag is cached. If the value is later cleared to
                        // null, reads return null without recomputing the default.
                        if (value == null && !Equals(c.GetCacheValue(checkValuePrName, null), DataHelper.True))
                        {
                            value = defaultValueGetter(c);
                            innerSetter(c, value);

                            c.SetCacheValue(checkValuePrName, DataHelper.True);
                        }
                        return value;
                    };
                }
                finally
                {
                    context.IsForDefaultValue = false;
                }
            }

            return true;
        }

        /// <summary>
        /// An expression that cannot be resolved counts as read-only. "Customer" alone is read-only
        /// only if that builder is; for "Customer.Name" the result also depends on whether Name has
        /// a setter.
        /// </summary>
        public static bool IsReadOnlyMember(DesignViewModelBuilder builder, string expression)
        {
            var (pb, pds) = ResolveMember(builder, expression);
            if (pb == null)
                return true;

            if (pb.IsReadOnly)
                return true;

            return pds.Count > 0 && pds[pds.Count - 1].Setter == null;
        }
        public static bool IsReadOnlyModelMember(DesignViewModelSource source, string expression)
        {
            var pds = ResolveModelMember(source, expression);
            // An unresolved expression leaves pds null, so the comparison with null is true and
            // the member is treated as read-only.
            return pds?[pds.Count - 1].Setter == null;
        }

        private static (DesignViewModelPropertyBuilder PropertyBuilder, IList<IPropertyDescriptor> Descriptors) ResolveMember(DesignViewModelBuilder builder, string expression)
        {
            // Only the first segment is matched against builder properties; the rest is walked by
            // reflection on that property's type.
            var splitIndex = expression.IndexOf('.');
            var firstName = splitIndex >= 0 ? expression.Substring(0, splitIndex) : expression;

            var pb = builder.Properties.FirstOrDefault(x => x.Name == firstName);
            if (pb == null)
                return default;

            if (splitIndex < 0)
                return (pb, Array.Empty<IPropertyDescriptor>());

            var pds = new List<IPropertyDescriptor>(3);
            if (!ResolveMember(pb.TypeInfo.Type, expression.Substring(splitIndex + 1), pds))
                return default;

            return (pb, pds);
        }
        private static IList<IPropertyDescriptor> ResolveModelMember(DesignViewModelSource source, string expression)
        {
            if (source.ModelType == null)
                return null;

            var splitIndex = expression.IndexOf('.');
            var firstName = splitIndex >= 0 ? expression.Substring(0, splitIndex) : expression;

            IPropertyDescriptor pd = null;
            // Uses the model's type descriptor when one exists, otherwise plain reflection on the
            // model's runtime type.
            var typeDescriptor = source.ModelTypeDescriptor;
            if (typeDescriptor != null)
                pd = typeDescriptor.Properties.FirstOrDefault(x => x.Name == firstName);
            else
            {
                var pr = TypeUtils.GetProperty(source.ModelType, firstName, false, false);
                if (pr != null)
                    pd = ReflectionMemberDescriptor.CreateProperty(pr);
            }
            if (pd == null)
                return null;

            var pds = new List<IPropertyDescriptor>(splitIndex > 0 ? 3 : 1) { pd };
            if (splitIndex > 0 && !ResolveMember(pd.Type, expression.Substring(splitIndex + 1), pds))
                return null;

            return pds;
        }
        /// <summary>
        /// Each segment's property type becomes the lookup type for the next segment. A missing
        /// property returns false and leaves partial entries in the list, which the callers then
        /// discard.
        /// </summary>
        private static bool ResolveMember(Type type, string expression, ICollection<IPropertyDescriptor> descriptors)
        {
            foreach (var exp in expression.Split('.'))
            {
                IPropertyDescriptor pd = null;
                var pr = TypeUtils.GetProperty(type, exp, false, false);

                if (pr != null)
                    pd = ReflectionMemberDescriptor.CreateProperty(pr);

                if (pd == null)
                    return false;

                descriptors.Add(pd);
                type = pd.Type;
            }

            return true;
        }
    }
}
