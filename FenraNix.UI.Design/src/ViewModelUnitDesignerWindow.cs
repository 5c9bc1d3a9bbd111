/*
 * Base class for designer tool windows. It holds the owning designer and uses the concrete class
 * name as the window id. The display name drops "Window" from the class name; for example,
 * SourceEditorWindow gives "SourceEditor", which is then passed to ToDisplayName.
 */
using FenraNix.Utils;

namespace FenraNix.UI.Design
{
    public abstract class ViewModelUnitDesignerWindow
    {
        public ViewModelUnitDesigner UnitDesigner { get; }

        public string WindowId => GetType().Name;
        public virtual string DisplayName => GetType().Name.Replace("Window", "").ToDisplayName();
        public virtual bool IsPanel => false;


        protected ViewModelUnitDesignerWindow(ViewModelUnitDesigner unitDesigner)
        {
            this.UnitDesigner = unitDesigner;
        }


        public override string ToString() => DisplayName;
    }
}
