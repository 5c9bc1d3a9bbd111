/*
 * Supplies the Xamarin.Forms implementation of ControlFactory. Each override answers one abstract
 * control request with a new instance of a control from this assembly, so callers work only
 * against the interfaces. No state is kept between calls, and the order of calls does not matter.
 * Several requests share one concrete type. Form, dialog and popup windows are all PageWindow,
 * both tabbed requests yield TabbedPageControl, and label and text requests yield LabelControl.
 * The date-time range editor is the one composite case: it is built from a core control and a
 * binding wrapper.
 */
using System;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.BindingWrappers;
using FenraNix.UI.Controls.Common;
using FenraNix.UI.Controls.Editors;
using FenraNix.UI.Controls.Layouts;
using FenraNix.UI.Controls.Lists;
using FenraNix.UI.Controls.Menus;
using FenraNix.UI.Controls.Navigations;
using FenraNix.UI.Controls.Panels;
using FenraNix.UI.Controls.Views;
using FenraNix.UI.Controls.Widgets;
using FenraNix.UI.Screens;
using FenraNix.UI.Styles;
using FenraNix.UI.Windows;
using FenraNix.UI.XamForms.Controls.Common;
using FenraNix.UI.XamForms.Controls.Editors;
using FenraNix.UI.XamForms.Controls.Grids;
using FenraNix.UI.XamForms.Controls.Layouts;
using FenraNix.UI.XamForms.Controls.Menus;
using FenraNix.UI.XamForms.Controls.Navigators;
using FenraNix.UI.XamForms.Controls.Pages;
using FenraNix.UI.XamForms.Controls.Panels;
using FenraNix.UI.XamForms.Controls.Popups;
using FenraNix.UI.XamForms.Controls.Views;
using FenraNix.UI.XamForms.Controls.Widgets;
using FenraNix.UI.XamForms.Windows;

namespace FenraNix.UI.XamForms.Controls
{
    public class XamFormsControlFactory : ControlFactory
    {
        /// <summary>
        /// All three window kinds get the same PageWindow type, so any difference in how they
        /// appear cannot come from the window object made here.
        /// </summary>
        public override IWindow CreateFormWindow() => new PageWindow();
        public override IWindow CreateDialogWindow() => new PageWindow();
        public override IWindow CreatePopupScreen() => new PageWindow();
        public override IToolboxMenuControl CreateToolboxMenuControl() => new ToolboxMenuControl();
        public override INavBarControl CreateNavBarControl() => new XamFormsNavBarControl();
        /// <summary>
        /// Navigation tabs and plain tabs (CreateTabbedControl below) use the same
        /// TabbedPageControl type.
        /// </summary>
        public override ITabbedControl CreateNavTabbedControl() => new TabbedPageControl();

        public override IGridControl CreateGridControl() => null;
        public override ITreeListControl CreateTreeListControl() => new TreeListControl();
        /// <summary>
        /// The dock-pages control is a DockManagerControl built around its own fresh
        /// MasterDetailPageControl, separate from the one CreateMasterDetailControl returns.
        /// </summary>
        public override IDockPagesControl CreateDockPagesControl() => new DockManagerControl(new MasterDetailPageControl());
        public override IMasterDetailControl CreateMasterDetailControl() => new MasterDetailPageControl();
        public override ITabbedControl CreateTabbedControl() => new TabbedPageControl();
        public override IGroupPanelControl CreateGroupPanelControl() => new GroupPanelControl();
        /// <summary>
        /// The borderless variant is the same GroupPanelControl as the bordered one; nothing here
        /// removes a border.
        /// </summary>
        public override IGroupPanelControl CreateGroupPanelControlWithoutBorder() => new GroupPanelControl();
        public override IFrameControl CreateFrameControl() => null;

        public override IContentControl CreateContentControl() => new ContentViewControl();

        public override IStackLayoutControl CreateStackLayoutControl() => new StackLayoutControl();
        public override IWrapLayoutControl CreateWrapLayoutControl() => null;
        public override IGridLayoutControl CreateGridLayoutControl() => new GridLayoutControl();
        public override IAbsoluteLayoutControl CreateAbsoluteLayoutControl() => null;
        
        public override IProgressBarControl CreateProgressBarControl() => new ProgressBarControl();
        public override IMarqueeProgressBarControl CreateMarqueeProgressBarControl() => new MarqueeProgressBarControl();        
        public override IExecutionPlanProgressScreen CreateExecutionPlanProgressScreen() => new LoadingScreen();
        public override ITrackBarEditControl CreateTrackBarControl() => new TrackBarEditControl();

        public override IPlaceholderControl CreatePlaceholderControl() => new PlaceholderControl();
        public override ILabelControl CreateLabelControl() => new LabelControl();
        /// <summary>
        /// Text requests also yield a LabelControl, so text and label controls share one type.
        /// </summary>
        public override ITextControl CreateTextControl() => new LabelControl();
        public override IImageViewControl CreateImageViewControl() => new ImageViewControl();
        public override IStaticControl CreateStaticControl() => new StaticControl();
        public override IButtonControl CreateButtonControl() => new ButtonControl();
        public override ISearchBarControl CreateSearchBarControl() => new SearchBarControl();
        public override ISeparatorControl CreateSeparatorControl() => new SeparatorControl();

        public override ITextEditControl CreateTextEditControl() => new TextEditControl();
        public override ITextAreaEditControl CreateTextAreaEditControl() => new TextAreaEditControl();        
        public override ICheckEditControl CreateCheckEditControl() => new CheckEditControl();
        public override ISwitchEditControl CreateSwitchEditControl() => new SwitchEditControl();
        /// <summary>
        /// Builds the editor in two layers. The core holds the visible parts, and the wrapper
        /// receives the core together with its start-date, end-date and range-picker parts. Callers
        /// get the wrapper, not the core.
        /// </summary>
        public override IDateTimeRangeEditControl CreateDateTimeRangeEditControl()
        {
            // The core must exist first, because the wrapper's constructor arguments are read from
            // it.
            var core = new DateRangeEditControlCore();
            var control = new BindingDateTimeRangeEditControl(core, core.StartDateControl, core.EndDateControl, core.RangePickerButton);

            return control;
        }
        public override IDateTimeEditControl CreateDateTimeEditControl() => new DateTimeEditControl();
        public override IDateEditControl CreateDateEditControl() => new DateEditControl();
        public override ITimeSpanEditControl CreateTimeSpanEditControl() => new TimeSpanEditControl();
        public override INumericEditControl CreateNumericControl() => new NumericEditControl();
        public override IComboBoxEditControl CreateComboBoxEditControl() => new ComboBoxEditControl();
        public override ILookupEditCoreControl CreateLookupEditCoreControl() => new LookupEditCoreControl();
        public override IFileEditControl CreateFileEditControl() => new FileEditControl();

        public override IDynamicViewControl CreateDynamicViewControl() => new DynamicViewControl();
        public override IScrollViewControl CreateScrollViewControl() => new ScrollViewControl();
        public override IWebViewControl CreateWebView() => new WebViewControl();
        public override IMapViewControl CreateMapView() => new MapViewControl();
        public override ISchedulerViewControl CreateSchedulerControl() => new SchedulerViewControl();
        
        public override object CreateControl(Type propertyType, object dataSource, string propertyName)
        {
            return null;
        }
    }
}
