namespace ELMEVEX.ComponentModel.Composition
{
    using System;

    /// <summary>
    /// An export of contract T: its definition and its instance (created on first use, one per manager).
    /// </summary>
    public class ExportComponent<T>
    {
        private readonly Func<object> m_instanceFactory;

        public ExportComponent(ExportComponentDefinition definition, Func<object> instanceFactory)
        {
            Definition = definition ?? throw new ArgumentNullException(nameof(definition));
            m_instanceFactory = instanceFactory ?? throw new ArgumentNullException(nameof(instanceFactory));
        }

        public ExportComponentDefinition Definition { get; }
        public Uri Location => Definition.Location;
        public Type Type => Definition.PartType;
        public T Instance => (T)m_instanceFactory();

        public override string ToString() => Definition.ToString();
    }
}
