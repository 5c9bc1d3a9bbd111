/*
 * Lazily builds one section of a record page: the provider runs on the first read of View, and the
 * result is reported to the owning page once and then cached. Caption falls back to the view's
 * text, which also forces creation.
 */
using System;
using Allaren.Data.Entities.Core;

namespace Allaren.UI.ViewModels
{
    public class RecordPageSectionInfoVM<T> where T : class, ILogicEntity, new()
    {
        private readonly string _caption;
        private readonly Func<object> _viewProvider;

        private object _view;

        public RecordPageVM<T> Owner { get; set; }

        public string Caption => _caption ?? View.ToString();
        public object View
        {
            get
            {
                // Owner must be set before the first read. A null result is not cached, so the
                // provider runs again on the next read.
                if (_view == null)
                {
                    _view = _viewProvider();
                    Owner.OnSectionCreatedInternal(_view);
                }

                return _view;
            }
        }


        public RecordPageSectionInfoVM(string caption, Func<object> viewProvider)
        {
            _caption = caption;
            _viewProvider = viewProvider;
        }


        public override string ToString()
        {
            return this.Caption;
        }
    }
}
