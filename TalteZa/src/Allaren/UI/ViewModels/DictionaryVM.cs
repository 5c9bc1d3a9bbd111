/*
 * Provides a searchable pick list over an in-memory collection of display items. The non-generic
 * class only fixes the item type to DisplayVM. The generic class keeps the items and a clear flag
 * and feeds the list through a report source. That source's loader matches each item's Display
 * text against the current search text, and the search box gets focus on construction. Clear
 * removes the focused item and is offered only on mobile when allowed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Allaren.Collections.ObjectModel;
using Allaren.Core;
using Allaren.UI.ViewModels;
using Allaren.Utils;

namespace Allaren.UI.ViewModels
{
    public class DictionaryVM : DictionaryVM<DisplayVM>
    {
        #region Constructor

        public DictionaryVM(IList<DisplayVM> items, bool canClear) : base(items, canClear)
        {

        }

        #endregion
    }

    [UIController]
    public class DictionaryVM<TDisplayVM> : ListVM where TDisplayVM : DisplayVM
    {
        #region Variables Declaration

        protected bool m_canClear;
        /// <summary>
        /// The list is held by reference, and the loader queries it on each load, so later changes
        /// to the caller's list appear on the next reload.
        /// </summary>
        protected IList<TDisplayVM> m_items;

        #endregion


        #region Constructor

        public DictionaryVM(IList<TDisplayVM> items, bool canClear = false) : base(true)
        {
            AllarenGuard.ArgumentNotNull(items, nameof(items));

            m_canClear = canClear;
            m_items = items;

            Items = new ReportSource<TDisplayVM, TDisplayVM>(async x =>
            {
                var filter = FilterBuildHelper.CreateFilter(SearchFilter ?? String.Empty, true);
                // A null Display is tested as an empty string; filtering runs synchronously, and
                // Task.FromResult only wraps the finished result.
                return (await Task.FromResult(m_items.Where(it => filter(it.Display ?? String.Empty)))).ToList();
            }, x => x);

            FocusSearch();
        }
        #endregion


        #region Commands

        public void Enter()
        {
        }

        [UIIcon(typeof(AppIcons), nameof(AppIcons.Clear))]
        public void Clear()
        {
            FocusedItem = null;
        }

        public IUICommandStatus CanClear()
        {
            // Clear is offered only when the constructor flag is set and the platform is mobile.
            return UICommandStatus.CreateAbsolute(m_canClear && AllarenAppPlatform.Current.IsMobile);
        }

        [UIIcon(AwesomeIcons.CheckSquare)]
        [DisplayName("Wybierz")]
        public void Select()
        {
        }

        public IUICommandStatus CanSelect(ListVM vm)
        {
            // Off WinForms and Web the command is available but hidden; there it needs select mode
            // and non-null SelectedRows, so select mode with SelectedRows null gives false.
            if (!AllarenAppPlatform.Current.PlatformType.In(AllarenAppPlatformTypes.WinForms, AllarenAppPlatformTypes.Web))
            {
                return UICommandStatus.AvailableHidden;
            }

            return UICommandStatus.Create(vm.SelectedRows != null && vm.IsSelectMode);
        }
        #endregion


        public override string ToString()
        {
            return "Wybierz".T();
        }
    }
}
