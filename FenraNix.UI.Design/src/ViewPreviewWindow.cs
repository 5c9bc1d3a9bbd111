/*
 * Renders a live preview of the designer's active model. When the active model's optimized builder
 * changes, the whole unit is built against the designer source. If the build fails, the recorded
 * error text is shown; otherwise the model with the same name is wrapped in a DesignViewModel. If
 * a property getter in the preview throws, the preview is replaced with an error panel and an
 * error message is posted to the UI.
 */
using System;
using System.Linq;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;

namespace FenraNix.UI.Design
{
    internal class ViewPreviewWindow : ViewModelUnitDesignerWindow
    {
        private object _previewModel;
        private DesignViewModelBuilder _previewModelFor;


        [UILayout(11, RowSizeMode = SizeMode.Fill)]
        public object Preview
        {
            get
            {
                var previewModelFor = UnitDesigner.ActiveModel?.OptimizedBuilder;
                // A model with no properties gives a null preview. Since a null preview is not
                // kept, this block runs again on every read until properties appear.
                if (_previewModel is null || _previewModelFor != previewModelFor)
                {
                    _previewModelFor = previewModelFor;
                    _previewModel = null;

                    if (_previewModelFor?.Properties.Count > 0)
                    {
                        var context = new DataStateBuilder();
                        // A null unit counts as failure, and the errors recorded in context are
                        // shown instead.
                        var unit = UnitDesigner.OptimizedBuilder.TryCreate(UnitDesigner.Source, context);

                        if (unit is null)
                        {
                            var message = DataState.GetDescription(context.Create(), DataStateType.Error);
                            _previewModel = new ErrorInfo(message);
                        }
                        else
                        {
                            // First throws if the built unit has no model with the active
                            // builder's name.
                            var model = unit.Models.First(x => x.Name == previewModelFor.Name);
                            _previewModel = new DesignViewModel(unit, model, UnitDesigner.Source)
                            {
                                Data =
                                {
                                    OnException = OnDataException
                                }
                            };
                        }
                    }
                }

                return _previewModel;
            }
        }


        public ViewPreviewWindow(ViewModelUnitDesigner unitDesigner)
            : base(unitDesigner)
        {
        }


        private void OnDataException(DesignViewModelPropertyDefinition property, Exception exception)
        {
            var message = "Runtime exception for property " + property.Name;
            // The error panel replaces the preview and stays until the active model's builder
            // changes, because the builder check above still matches.
            _previewModel = new ErrorInfo(message + ":" + Environment.NewLine + exception.Message);

            // The message box is shown later through UIManager.Post, not during the getter call
            // that raised the exception.
            UIManager.Post(this, () =>
            {
                UIManager.ShowMessageAsync(this, UIMessageType.Error, message, null);
            });
        }


        private class ErrorInfo
        {
            public ErrorInfo(string error)
                => Error = error;


            [UILayout(67, RowSizeMode = SizeMode.Fill), UIString]
            public string Error { get; }
        }
    }
}
