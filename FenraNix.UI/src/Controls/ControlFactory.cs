/*
 * Defines the abstract factory that platform code uses to build UI controls. It also holds a
 * layout alignment value type and a helper that finds a control's parent layout. Most creation
 * methods are virtual and return null, so a platform subclass overrides only what it supports,
 * while the abstract V2 methods and the typed CreateControl overload must be supplied. Some
 * defaults build on others: button groups fall back to wrap layouts, lookup editors wrap the core
 * lookup control, and CreateEditorControl and CreateErrorControl use the abstract text, check,
 * date-time and label creators. ControlLayoutAlignment packs an alignment and an expand flag into
 * one option value.
 */
using System;
using FenraNix.UI.Controls.Charts;
using FenraNix.UI.Controls.Common;
using FenraNix.UI.Controls.Editors;
using FenraNix.UI.Controls.Features;
using FenraNix.UI.Controls.Layouts;
using FenraNix.UI.Controls.Lists;
using FenraNix.UI.Controls.Menus;
using FenraNix.UI.Controls.Navigations;
using FenraNix.UI.Controls.Panels;
using FenraNix.UI.Controls.Ribbons;
using FenraNix.UI.Controls.Views;
using FenraNix.UI.Controls.Widgets;
using FenraNix.UI.Screens;
using FenraNix.UI.Windows;
using FenraNix.UI.Controls.BindingWrappers;
using FenraNix.Utils;
using BindingLookupControl = FenraNix.UI.Controls.BindingWrappers.BindingLookupControl;

namespace FenraNix.UI.Controls
{
    /// <summary>
    /// A null result from one of the virtual creators means the running platform subclass has not
    /// overridden it, so callers must be ready for null.
    /// </summary>
    public abstract class ControlFactory
    {
        #region Actions

        public virtual IWindow CreateFormWindow() => null;
        public virtual IWindow CreateDialogWindow() => null;
        public virtual IWindow CreatePopupScreen() => null;

        public virtual IRibbonControl CreateRibbonControl() => null;
        public virtual IBackstageViewControl CreateBackstageViewControl() => null;
        public virtual IRecentViewControl CreateRecentViewControl() => null;
        public virtual IToolboxMenuControl CreateToolboxMenuControl() => null;

        public virtual ICrumbBarControl CreateCrumbBarControl() => null;
        public virtual IContextMenu CreateContextMenu() => null;
        public virtual IContextMenuButton CreateContextMenuButton() => null;
        public virtual INavBarControl CreateNavBarControl() => null;
        public virtual ITabbedControl CreateNavTabbedControl() => null;

        public virtual IGridControl CreateGridControl() => null;
        public virtual IGridControl CreateMultilineGridControl() => null;
        public virtual ITreeListControl CreateTreeListControl() => null;
        public virtual IPivotControl CreatePivotControl() => null;

        public virtual IDockPagesControl CreateDockPagesControl() => null;
        public virtual IMasterDetailControl CreateMasterDetailControl() => null;
        public virtual ISplitContainerControl CreateSplitContainerControl() => null;
        public virtual ITabbedControl CreateTabbedControl() => null;
        public virtual IGroupPanelControl CreateGroupPanelControlWithoutBorder() => null;
        public virtual IFrameControl CreateFrameControl() => null;
        public virtual IContentControl CreateContentControl() => null;
        public virtual ISwitchContentControl CreateSwitchContentControl() => null;

        /// <summary>
        /// Without an override, a button group is just a wrap layout, so a platform with wrap
        /// layouts gets button groups too; if neither method is overridden this returns null.
        /// </summary>
        public virtual IContainerControl CreateButtonGroupControl() => CreateWrapLayoutControl();
        public virtual IContentControl CreateContentControlWithMenu() => null;
        public virtual IStackLayoutControl CreateStackLayoutControl() => null;
        public virtual IWrapLayoutControl CreateWrapLayoutControl() => null;
        public virtual IWrapGridLayoutControl CreateWrapGridLayoutControl() => null;
        public virtual IAbsoluteLayoutControl CreateAbsoluteLayoutControl() => null;
        public virtual IFromGroupLayoutControl CreateFromGroupLayoutControl() => null;
        public virtual ISplitLayoutControl CreateSplitLayoutControl() => null;

        public virtual IProgressBarControl CreateProgressBarControl() => null;
        public virtual IMarqueeProgressBarControl CreateMarqueeProgressBarControl() => null;
        public virtual ISpinnerControl CreateSpinnerControl() => null;

        public virtual IChartControl CreateChartControl() => null;

        public virtual IWaitScreen CreateWaitScreen() => null;
        public virtual IExecutionPlanProgressScreen CreateExecutionPlanProgressScreen() => null;

        public virtual ITrackBarEditControl CreateTrackBarControl() => null;
        public virtual IBadgeControl CreateBadgeControl() => null;
        public virtual ISeparatorControl CreateSeparatorControl() => null;
        public virtual ICheckButtonControl CreateCheckButtonControl() => null;

        public virtual ICodeAreaEditControl CreateCodeAreaEditControl() => null;
        public virtual ISwitchEditControl CreateSwitchEditControl() => null;
        public virtual IDateTimeRangeEditControl CreateDateTimeRangeEditControl() => null;
        public virtual IDateEditControl CreateDateEditControl() => null;
        public virtual ITimeSpanEditControl CreateTimeSpanEditControl() => null;
        public virtual INumericEditControl CreateNumericControl() => null;
        /// <summary>
        /// Builds the bindable lookup editor by wrapping whatever core lookup control the platform
        /// returns in BindingLookupControl. When CreateLookupEditCoreControl yields null there is
        /// nothing to wrap and null is returned, so overriding the core method is enough to enable
        /// this editor.
        /// </summary>
        public virtual ILookupEditControl CreateLookupEditControl() => CreateLookupEditCoreControl() is { } c ? new BindingLookupControl(c) : null;
        public virtual ILookupEditCoreControl CreateLookupEditCoreControl() => null;
        public virtual ITokenEditControl CreateTokenEditControl() => null;
        public virtual IColorEditControl CreateColorEditControl() => null;
        public virtual IFileEditControl CreateFileEditControl() => null;
        public virtual IDirectoryEditControl CreateDirectoryEditControl() => null;
        /// <summary>
        /// Chooses an editor for a data type in this order: nullable bool, then primitive type
        /// codes, then a few known object types. Any other type, or one whose type code is Empty,
        /// throws ArgumentException.
        /// </summary>
        public virtual IEditControl CreateEditorControl(Type dataType)
        {
            // Checked before the type code lookup so that a nullable bool gets a three-state check
            // box, which can show null, instead of the two-state one used for Boolean.
            if (dataType == typeof(bool?))
            {
                var result = CreateCheckEditControl();
                result.ThreeState = true;
                return result;
            }

            var typeCode = DataHelper.GetTypeCode(dataType);
            // An Empty type code is rejected outright so that it cannot fall into the numeric
            // branch below.
            if (typeCode == TypeCode.Empty)
                throw new ArgumentException();

            if (typeCode != TypeCode.Object)
            {
                switch (typeCode)
                {
                    case TypeCode.Boolean:
                        return CreateCheckEditControl();
                    case TypeCode.Char:
                        {
                            // A char is edited as text that is limited to a single character.
                            var result = CreateTextEditControl();
                            result.MaximumLength = 1;
                            return result;
                        }
                    case TypeCode.DateTime:
                        return CreateDateTimeEditControl();
                    case TypeCode.String:
                        return CreateTextEditControl();
                    default:
                        {
                            // Every primitive code not handled above reaches this point, so this
                            // branch covers all numeric types. Minimum starts at 0 so that
                            // unsigned types keep a zero floor, and the signed cases overwrite it.
                            var result = CreateNumericControl();
                            result.Minimum = 0;

                            switch (typeCode)
                            {
                                case TypeCode.SByte: result.Maximum = sbyte.MaxValue; result.Minimum = sbyte.MinValue; break;
                                // For example, Byte ends up with a range of 0 to 255, while SByte
                                // gets -128 to 127.
                                case TypeCode.Byte: result.Maximum = byte.MaxValue; break;
                                case TypeCode.Int16: result.Maximum = short.MaxValue; result.Minimum = short.MinValue; break;
                                case TypeCode.UInt16: result.Maximum = ushort.MaxValue; break;
                                case TypeCode.Int32: result.Maximum = int.MaxValue; result.Minimum = int.MinValue; break;
                                case TypeCode.UInt32: result.Maximum = uint.MaxValue; break;
                                case TypeCode.Int64: result.Maximum = long.MaxValue; result.Minimum = long.MinValue; break;
                                // Integer bounds are stored in decimal properties, which can hold
                                // values as large as ulong.MaxValue exactly.
                                case TypeCode.UInt64: result.Maximum = ulong.MaxValue; break;
                                // Decimal, Single and Double get the platform-wide default decimal
                                // places, while integer types keep whatever the numeric control
                                // starts with.
                                case TypeCode.Decimal: result.Maximum = decimal.MaxValue; result.Minimum = decimal.MinValue; result.DecimalPlaces = UIPlatformSettings.Current.DefaultDecimalPlaces; break;
                                // Math.Min caps the bound at the constant before the decimal
                                // conversion, because converting float.MaxValue to decimal would
                                // throw OverflowException. Minimum is then the negated Maximum,
                                // which gives a symmetric range.
                                case TypeCode.Single: result.Maximum = (decimal)Math.Min(7.9228163E+28f, float.MaxValue); result.Minimum = -result.Maximum; result.DecimalPlaces = UIPlatformSettings.Current.DefaultDecimalPlaces; break;
                                // Double uses the same capping before the conversion, so its range
                                // is again symmetric around zero.
                                case TypeCode.Double: result.Maximum = (decimal)Math.Min(7.9228162514264338E+28, double.MaxValue); result.Minimum = -result.Maximum; result.DecimalPlaces = UIPlatformSettings.Current.DefaultDecimalPlaces; break;
                            }

                            return result;
                        }
                }
            }
            else if (dataType == typeof(DateTimeRange))
                return CreateDateTimeRangeEditControl();
            else if (dataType == typeof(TimeSpan))
                return CreateTimeSpanEditControl();

            else if (dataType == typeof(UIFileSource))
                return CreateFileEditControl();

            // Reached only by object types other than DateTimeRange, TimeSpan and UIFileSource,
            // because every primitive case above returns.
            throw new ArgumentException();
        }

        public virtual IObjectBrowserControl CreateObjectBrowserControl() => null;
        public virtual IScrollViewControl CreateScrollViewControl() => null;
        public virtual IWebViewControl CreateWebView() => null;
        public virtual IMapViewControl CreateMapView() => null;
        public virtual ISchedulerViewControl CreateSchedulerControl() => null;

        public virtual IToolTipManager CreateToolTipManager() => null;

        #endregion
        #region Controls

        /// <summary>
        /// Both arguments are guarded against null first. The method then finds the property's
        /// declared type by reflection on the runtime type of dataSource and hands it to the
        /// abstract overload.
        /// </summary>
        public virtual object CreateControl(object dataSource, string propertyName)
        {
            Guard.ArgumentNotNull(dataSource, nameof(dataSource));
            Guard.ArgumentNotNull(propertyName, nameof(propertyName));

            return CreateControl(TypeUtils.GetProperty(dataSource.GetType(), propertyName, true).PropertyType, dataSource, propertyName);
        }
        /// <summary>
        /// Platforms implement this overload. Because it takes the type explicitly, a caller that
        /// already has the type can call it directly and skip the lookup.
        /// </summary>
        public abstract object CreateControl(Type propertyType, object dataSource, string propertyName);

        public virtual object CreateErrorControl(string errorMessage, Exception exception = null)
        {
            // Shows errorMessage as a centered label in the danger color, built on the abstract
            // CreateLabelControl.
            var control = CreateLabelControl();
            control.Color = UIColors.Danger;
            control.Text = errorMessage;
            control.HorizontalTextAlignment = UIAlignment.Center;
            control.VerticalTextAlignment = UIAlignment.Center;
            // The label becomes a link only when an exception is given. Clicking it passes that
            // captured exception to UIManager.ShowExceptionAsync.
            if (exception != null)
            {
                control.IsLink = true;
                control.LinkClicked += (s, e) => UIManager.ShowExceptionAsync(null, exception);
            }
            return control;
        }

        #endregion
        #region V2

        public abstract IGroupPanelControl CreateGroupPanelControl();

        public abstract IGridLayoutControl CreateGridLayoutControl();

        public abstract IPlaceholderControl CreatePlaceholderControl();
        public abstract ILabelControl CreateLabelControl();
        public abstract ITextControl CreateTextControl();
        public abstract IImageViewControl CreateImageViewControl();
        public abstract IStaticControl CreateStaticControl();
        public abstract IButtonControl CreateButtonControl();
        public abstract ISearchBarControl CreateSearchBarControl();

        public abstract ITextEditControl CreateTextEditControl();
        public abstract ITextAreaEditControl CreateTextAreaEditControl();
        public abstract ICheckEditControl CreateCheckEditControl();
        public abstract IDateTimeEditControl CreateDateTimeEditControl();
        public abstract IComboBoxEditControl CreateComboBoxEditControl();

        public abstract IDynamicViewControl CreateDynamicViewControl();

        /// <summary>
        /// Throws ArgumentException naming both types when value cannot be assigned to
        /// controlInterface, for example a control type that does not implement the requested
        /// interface. A null value is rejected by Guard first.
        /// </summary>
        protected static void CheckControlType(Type value, Type controlInterface)
        {
            Guard.ArgumentNotNull(value, nameof(value));

            if (!controlInterface.IsAssignableFrom(value))
                throw new ArgumentException($"Type {value.Name} not implementing {controlInterface.Name}.", nameof(value));
        }

        #endregion
    }

    /// <summary>
    /// Stores the horizontal and vertical alignment separately from whether each axis expands, and
    /// the Options properties encode both as a single value.
    /// </summary>
    public struct ControlLayoutAlignment
    {
        /// <summary>
        /// An option's integer value is its alignment plus 4 when that axis expands, so decoding
        /// only works for alignment values below 4.
        /// </summary>
        private const int ExpandFlag = 4;

        /// <summary>
        /// The default value has alignment value 0 on both axes and neither axis expanding.
        /// </summary>
        public static ControlLayoutAlignment None => default;
        /// <summary>
        /// Each dock preset fills along the edge it docks to and expands on that axis only, while
        /// Fill expands both axes.
        /// </summary>
        public static ControlLayoutAlignment DockTop => new ControlLayoutAlignment { HorizontalAlignment = UILayoutAlignment.Fill, VerticalAlignment = UILayoutAlignment.Start, HorizontalExpands = true };
        public static ControlLayoutAlignment DockLeft => new ControlLayoutAlignment { HorizontalAlignment = UILayoutAlignment.Start, VerticalAlignment = UILayoutAlignment.Fill, VerticalExpands = true };
        public static ControlLayoutAlignment DockRight => new ControlLayoutAlignment { HorizontalAlignment = UILayoutAlignment.End, VerticalAlignment = UILayoutAlignment.Fill, VerticalExpands = true };
        public static ControlLayoutAlignment DockBottom => new ControlLayoutAlignment { HorizontalAlignment = UILayoutAlignment.Fill, VerticalAlignment = UILayoutAlignment.End, HorizontalExpands = true };
        public static ControlLayoutAlignment Fill => new ControlLayoutAlignment { HorizontalAlignment = UILayoutAlignment.Fill, VerticalAlignment = UILayoutAlignment.Fill, HorizontalExpands = true, VerticalExpands = true };

        public UILayoutAlignment HorizontalAlignment { get; set; }
        public bool HorizontalExpands { get; set; }
        public UILayoutAlignmentOption HorizontalOptions
        {
            // For example, an alignment with value 2 that expands encodes as 6, and the same
            // alignment without expanding encodes as 2.
            get => (UILayoutAlignmentOption)((int)HorizontalAlignment + (HorizontalExpands ? ExpandFlag : 0));
            set
            {
                // The expand flag must be set before the alignment, because the subtraction reads
                // it. Decoding 6 gives expands true and alignment 2, while decoding 3 gives false
                // and 3.
                HorizontalExpands = (int)value >= ExpandFlag;
                HorizontalAlignment = (UILayoutAlignment)((int)value - (HorizontalExpands ? ExpandFlag : 0));
            }
        }
        public UILayoutAlignment VerticalAlignment { get; set; }
        public bool VerticalExpands { get; set; }
        public UILayoutAlignmentOption VerticalOptions
        {
            get => (UILayoutAlignmentOption)((int)VerticalAlignment + (VerticalExpands ? ExpandFlag : 0));
            set
            {
                VerticalExpands = (int)value >= ExpandFlag;
                VerticalAlignment = (UILayoutAlignment)((int)value - (VerticalExpands ? ExpandFlag : 0));
            }
        }

        public ControlLayoutAlignment(UILayoutAlignment horizontalAlignment, UILayoutAlignment verticalAlignment)
        {
            HorizontalAlignment = horizontalAlignment;
            // When the value is built from plain alignments, neither axis expands.
            HorizontalExpands = false;
            VerticalAlignment = verticalAlignment;
            VerticalExpands = false;
        }
        public ControlLayoutAlignment(UILayoutAlignmentOption horizontalOptions, UILayoutAlignmentOption verticalOptions)
        {
            // Decodes each option with the same rule as the Options setters.
            HorizontalExpands = (int)horizontalOptions >= ExpandFlag;
            HorizontalAlignment = (UILayoutAlignment)((int)horizontalOptions - (HorizontalExpands ? ExpandFlag : 0));
            VerticalExpands = (int)verticalOptions >= ExpandFlag;
            VerticalAlignment = (UILayoutAlignment)((int)verticalOptions - (VerticalExpands ? ExpandFlag : 0));
        }

        public bool Equals(ControlLayoutAlignment other)
        {
            // Compares all four stored properties; the Options values are derived from them, so
            // they need no separate comparison.
            return HorizontalAlignment == other.HorizontalAlignment && HorizontalExpands == other.HorizontalExpands && VerticalAlignment == other.VerticalAlignment && VerticalExpands == other.VerticalExpands;
        }
        public override bool Equals(object obj)
        {
            return obj is ControlLayoutAlignment other && Equals(other);
        }
        public override int GetHashCode()
        {
            // unchecked lets the multiplications by 397 wrap on overflow instead of throwing in a
            // checked build.
            unchecked
            {
                var hashCode = (int)HorizontalAlignment;
                hashCode = (hashCode * 397) ^ HorizontalExpands.GetHashCode();
                hashCode = (hashCode * 397) ^ (int)VerticalAlignment;
                hashCode = (hashCode * 397) ^ VerticalExpands.GetHashCode();
                return hashCode;
            }
        }
        public static bool operator ==(ControlLayoutAlignment left, ControlLayoutAlignment right) => left.Equals(right);
        public static bool operator !=(ControlLayoutAlignment left, ControlLayoutAlignment right) => !left.Equals(right);
    }

    static class ControlLayoutExtensions
    {
        public static IControlVisualController GetParentLayout(this IControlVisualController visualController)
        {
            // Returns null for a control that has no parent. Otherwise it asks the platform's
            // control manager for the parent's visual controller.
            var parent = visualController.Parent;
            return parent == null ? null : visualController.Platform.ControlManager.GetControlInfo(parent);
        }
    }
}
