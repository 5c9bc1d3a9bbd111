/*
 * Shows an editor for the data source of the designer's active property, or a placeholder text
 * when no editor can be produced. The Designer getter uses the property's source, or its default
 * source when the property has none. It asks the matching source provider for a design view model
 * and keeps that model until the property, the source name or the type info changes.
 * NoSourceCanRead is the inverse of DesignerCanRead.
 */
using FenraNix.UI.Annotations;
using FenraNix.UI.Design.Sources;


namespace FenraNix.UI.Design
{
    [UIExperimentalFlag("NoMargins")]
    internal class SourceEditorWindow : ViewModelUnitDesignerWindow
    {
        #region Fields

        private object _designer;
        private ViewModelDesignerProperty _designerForProperty;
        private string _designerForSource;
        private DesignViewModelTypeInfo _designerForType;

        #endregion

        public ViewModelDesignerProperty Property => UnitDesigner.ActiveProperty;


        [UILayout(16, RowSizeMode = SizeMode.Fill), UIText(Alignment = UIAlignment.Center, VerticalAlignment = UIAlignment.Center)]
        public string NoSource => "Select property with sql, expression source or model.";
        public bool NoSourceCanRead => !DesignerCanRead;

        [UILayout(21, RowSizeMode = SizeMode.Fill)]
        public object Designer
        {
            get
            {
                var property = Property;
                // Runtime-generated properties and properties without type info get no editor.
                // Clearing the stored property here forces a rebuild once a usable property is
                // active again.
                if (property is null || property.IsRuntimeGeneratedProperty || property.Builder.TypeInfo is null)
                {
                    _designer = null;
                    _designerForProperty = null;
                    return null;
                }

                var source = property.Source;
                var context = property.SourceBuilderContext;

                if (DesignViewModelPropertySource.IsNone(property.Source))
                {
                    source = property.DefaultSource;
                    context = property.DefaultSourceBuilderContext;
                }


                if (_designerForProperty != property ||
                    _designerForSource != source ||
                    !Equals(_designerForType, property.Builder.TypeInfo)
                   )
                {
                    // An unknown source name gives null, and that null is also kept until one of
                    // the three compared values changes.
                    _designer = !DesignViewModelPropertySource.IsNone(source)
                        ? DesignPropertySourceProvider.Find(source)?.CreateDesignViewModel(context, true)
                        : null;
                    _designerForProperty = property;
                    _designerForSource = source;
                    _designerForType = property.Builder.TypeInfo;
                }

                return _designer;
            }
        }
        /// <summary>
        /// Reading this evaluates Designer, so it can build the editor.
        /// </summary>
        public bool DesignerCanRead => Designer != null;


        public SourceEditorWindow(ViewModelUnitDesigner unitDesigner)
            : base(unitDesigner)
        {
        }
    }
}
