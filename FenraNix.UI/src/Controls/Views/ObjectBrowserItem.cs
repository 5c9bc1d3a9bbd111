namespace FenraNix.UI.Controls.Views
{
    /// <summary>
    /// A row of the object browser: member name, value and its type.
    /// </summary>
    public class ObjectBrowserItem
    {
        public string Name { get; set; }
        public object Value { get; set; }
        public string TypeName { get; set; }
        public int Level { get; set; }

        public override string ToString() => Name + " = " + Value;
    }
}
