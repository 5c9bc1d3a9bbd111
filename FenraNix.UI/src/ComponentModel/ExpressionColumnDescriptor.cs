/*
 * Read-only computed column whose value comes from a delegate compiled from an expression. It
 * records the source text and the descriptors that expression reads. Writes are refused and
 * ignored, there are no attributes, and the cell's alignment depends only on the result type.
 */
using System;
using System.Collections.Generic;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using FenraNix.Utils;

namespace FenraNix.UI.ComponentModel
{
    internal class ExpressionColumnDescriptor : IColumnDescriptor
    {
        private readonly Delegate _getValueDelegate;

        public Type Type { get; }
        public string Name { get; }
        public string DisplayName { get; }
        public string Expression { get; }
        /// <summary>
        /// Descriptors referenced by the expression, as collected when it was built.
        /// </summary>
        public IList<IColumnDescriptor> Dependencies { get; }

        public UIColumnDisplayType DisplayType => UIColumnDisplayType.Default;
        public IList<Attribute> Attributes => Array.Empty<Attribute>();
        public IRemoteColumnDescriptor Remote => null;
        public ICustomItemTypeColumnsDescriptorProvider CustomColumnProvider => null;

        public ExpressionColumnDescriptor(Type type, string name, string displayName, string expression, Delegate getValueDelegate, IList<IColumnDescriptor> dependencies)
        {
            Guard.ArgumentNotNullOrWhiteSpace(name, nameof(name));
            Guard.ArgumentNotNullOrWhiteSpace(expression, nameof(expression));

            Type = type ?? throw new ArgumentNullException(nameof(type));
            Name = name;
            DisplayName = displayName;
            Expression = expression;
            Dependencies = dependencies ?? throw new ArgumentNullException(nameof(dependencies));
            _getValueDelegate = getValueDelegate ?? throw new ArgumentNullException(nameof(getValueDelegate));
        }

        public void PrepareContext(DataSourceContext context)
        {
        }
        public bool CanUse(DataSourceContext context) => true;
        public bool CanWrite(DataSourceContext context, object component) => false;

        /// <summary>
        /// Arguments follow the parser's parameter order of this, context and component. The this
        /// argument is always null, so column reads go through the component.
        /// </summary>
        public object GetValue(DataSourceContext context, object component) => _getValueDelegate.DynamicInvoke(null, context, component);
        public void SetValue(DataSourceContext context, object component, object value)
        {
        }
        /// <summary>
        /// Since the column has no attributes, GetDefaultAlignment decides by Type alone, e.g.
        /// right for a double result.
        /// </summary>
        public void FillCell(DataSourceContext context, UICell cell) => cell.Alignment = ColumnDescriptorHelper.GetDefaultAlignment(this);

        public override string ToString() => Expression;
    }
}
