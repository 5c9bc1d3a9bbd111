/*
 * Binds a property to another member of the view model data. The member is either a path starting
 * at a named property of the same data or, for model members, a path on the data's Model object.
 * CreateAccessors rejects an empty expression and resolves the expression into a root and a list
 * of property descriptors. It then compiles expression trees that run the descriptor getters in
 * order and, when the property is writable, the last descriptor's setter. Each failure is recorded
 * as an error in the context's StateBuilder and returns false. The designer view edits the member
 * path as text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using FenraNix.UI.Annotations;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Components;
using FenraNix.UI.Design.Sources.Properties;

namespace FenraNix.UI.Design.Sources
{
    internal class MemberSource : DesignPropertySource
    {
        /// <summary>
        /// Selects the mode: true resolves members of the data's Model object, false resolves a
        /// path starting at another property of the same data.
        /// </summary>
        private readonly bool _modelMember;

        public override bool IsReadOnly
            => false;

        public MemberSource(bool modelMember)
            => _modelMember = modelMember;

        public override bool CreateAccessors(IDesignPropertyAccessorBuilderContext context)
        {
            if (string.IsNullOrEmpty(context.Expression))
            {
                context.StateBuilder.Add(DataStateType.Error, "Expression can not be empty for '" + context.PropertyName + "' property.");
                return false;
            }

            return _modelMember ? ResolveAccessorsForModelMember(context) : ResolveAccessorsForMember(context);
        }

        private static bool ResolveAccessorsForMember(IDesignPropertyAccessorBuilderContext context)
        {
            var propertyName = context.PropertyName;

            // ResolveMember splits the expression into the root property definition and the
            // descriptors of any further members; when it yields nothing, the member is reported
            // as unknown.
            if (ResolveMember(context.Model, context.Expression) is (var rootDefinition, var descriptors))
            {
                var rootName = rootDefinition.Name;
                // A property whose path starts at itself would make its getter call itself, so it
                // is rejected.
                if (rootName == propertyName)
                {
                    context.StateBuilder.Add(DataStateType.Error, "Property '" + propertyName + "' has recursive call.");
                    return false;
                }

                // A bare name such as 'Total' reads and writes the root by name; a setter is added
                // only when both this property and the root are writable.
                if (descriptors.Count == 0)
                {
                    context.Getter = c => c.GetValue(rootName);
                    if (!context.IsReadOnly && !rootDefinition.CalculateIsReadOnly()) context.Setter = (c, v) => c.SetValue(rootName, v);
                }
                else
                {
                    Expression Root(Expression dataArg)
                    {
                        var method = typeof(DesignViewModelData).GetMethod("GetValue")!;
                        return Expression.Call(dataArg, method, Expression.Constant(rootName));
                    }

                    context.Getter = CreateMemberGetter(Root, descriptors);
                    // Writing needs a setter only on the last member; the earlier members are only
                    // read to reach it.
                    if (!context.IsReadOnly && descriptors[descriptors.Count - 1].Setter != null)
                        context.Setter = CreateMemberSetter(Root, descriptors);
                }

                return true;
            }

            context.StateBuilder.Add(DataStateType.Error, "Property '" + propertyName + "' uses unknown member '" + context.Expression + "'.");
            return false;
        }
        private static bool ResolveAccessorsForModelMember(IDesignPropertyAccessorBuilderContext context)
        {
            var propertyName = context.PropertyName;

            // Model members can only be resolved when the source defines a model type.
            if (context.Source?.ModelType == null)
            {
                context.StateBuilder.Add(DataStateType.Error, "Property '" + propertyName + "' uses model, but it has not been defined.");
                return false;
            }

            if (ResolveModelMember(context.Source, context.Expression) is { } descriptors)
            {
                static Expression Root(Expression dataArg)
                    => Expression.Property(dataArg, nameof(DesignViewModelData.Model));

                context.Getter = CreateMemberGetter(Root, descriptors);
                if (!context.IsReadOnly && descriptors[descriptors.Count - 1].Setter != null)
                    context.Setter = CreateMemberSetter(Root, descriptors);
                return true;
            }

            context.StateBuilder.Add(DataStateType.Error, "Property '" + propertyName + "' uses unknown model's member '" + context.Expression + "'.");
            return false;
        }

        /// <summary>
        /// Chains the descriptor getters around the root, each receiving the previous result, e.g.
        /// root R with members A and B compiles to B.Getter(A.Getter(R)).
        /// </summary>
        private static Func<DesignViewModelData, object?> CreateMemberGetter(Func<Expression, Expression> root, IList<IPropertyDescriptor> descriptors)
        {
            var dataArg = Expression.Parameter(typeof(DesignViewModelData));
            var result = root(dataArg);
            result = descriptors.Aggregate(result, (current, t) => Expression.Invoke(Expression.Constant((Func<object?, object?>)t.Getter!), current));

            return Expression.Lambda<Func<DesignViewModelData, object?>>(result, dataArg).Compile();
        }
        /// <summary>
        /// Reads through all members but the last, then calls the last member's setter, e.g.
        /// members A and B compile to B.Setter(A.Getter(R), v).
        /// </summary>
        private static Action<DesignViewModelData, object?> CreateMemberSetter(Func<Expression, Expression> root, IList<IPropertyDescriptor> descriptors)
        {
            var dataArg = Expression.Parameter(typeof(DesignViewModelData));
            var valueArg = Expression.Parameter(typeof(object), "v");

            var result = root(dataArg);
            for (var i = 0; i < descriptors.Count - 1; i++)
                result = Expression.Invoke(Expression.Constant((Func<object?, object?>)descriptors[i].Getter!), result);

            result = Expression.Invoke(Expression.Constant((Action<object?, object?>)descriptors[descriptors.Count - 1].Setter!), result, valueArg);

            return Expression.Lambda<Action<DesignViewModelData, object?>>(result, dataArg, valueArg).Compile();
        }

        /// <summary>
        /// Outside editor mode a text editor for the member path is shown; editor mode shows none.
        /// </summary>
        public override object? CreateDesignViewModel(IDesignPropertySourceBuilderContext context, bool editorMode)
            => editorMode ? null : new SourceDesignerViewModel(context);

        private class SourceDesignerViewModel
        {
            private IDesignPropertySourceBuilderContext Context { get; }

            [UILayout(132)]
            [UILabel(false)]
            public string MemberExpression
            {
                get
                {
                    var expression = Context.Expression;
                    // The literal 'null' stored for an empty expression is shown as an empty box.
                    return string.Equals(expression, "null", StringComparison.Ordinal) ? "" : expression;
                }
                set
                {
                    // Input is trimmed, and blank input is stored as the literal 'null', so this
                    // editor never leaves the expression empty.
                    value = value?.Trim();
                    if (string.IsNullOrWhiteSpace(value))
                        value = "null";

                    Context.Expression = value;
                }
            }

            public SourceDesignerViewModel(IDesignPropertySourceBuilderContext context)
                => Context = context;
        }
    }
}
