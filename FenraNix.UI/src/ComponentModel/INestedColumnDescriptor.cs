namespace FenraNix.UI.ComponentModel
{
    internal interface INestedColumnDescriptor : IColumnDescriptor
    {
        public IColumnDescriptor Parent { get; }
        /// <summary>
        /// Sub column of <see cref="Parent"/>
        /// </summary>
        public IColumnDescriptor Current { get; }
    }
}
