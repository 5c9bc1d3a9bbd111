/*
 * Holds the designer so that the component list view can reach its components. The designer shows
 * this list when it does not have exactly one component.
 */
namespace FenraNix.UI.ViewModels
{
    internal class DataSourceViewDesignerComponentListViewModel
	{
		public DataSourceViewDesignerViewModel DataSourceViewDesigner { get; }

        public DataSourceViewDesignerComponentListViewModel(DataSourceViewDesignerViewModel dataSourceViewDesigner)
		{
			DataSourceViewDesigner = dataSourceViewDesigner;
        }
    }
}
