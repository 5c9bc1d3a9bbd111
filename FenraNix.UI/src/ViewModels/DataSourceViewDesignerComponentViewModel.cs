/*
 * Base for designer components. Each one requires a non-null designer and reports no navigation
 * parent. Validate accepts by default; an override that returns false makes the designer's
 * OnClosing ask before discarding invalid entries.
 */
using System;

namespace FenraNix.UI.ViewModels
{
    internal abstract class DataSourceViewDesignerComponentViewModel : INavigationViewItem
	{
		public DataSourceViewDesignerViewModel DataSourceViewDesigner { get; }
		public string Caption { get; set; }
		INavigationViewItem INavigationViewItem.Parent => null;

        protected DataSourceViewDesignerComponentViewModel(DataSourceViewDesignerViewModel dataSourceViewDesigner)
		{
			DataSourceViewDesigner = dataSourceViewDesigner ?? throw new ArgumentNullException(nameof(dataSourceViewDesigner));
        }

        public virtual bool Validate(out string errorMessage)
        {
            errorMessage = null;
            return true;
        }

        public override string ToString() => Caption ?? base.ToString();
    }
}
