using System;
using System.Collections.Generic;
using Allaren.Logic;
using Allaren.UI.ViewModels;

namespace Allaren.UI.Helpers
{
    /// <summary>
    /// The base of the layout managers: the view model whose state is kept, and the containers the state is saved in
    /// (one per layout variant: the user's, the department's, the company's, the default).
    /// </summary>
    public abstract class LayoutManagerBase
    {
        protected LayoutManagerBase(IViewModelWithSettings vm, Action<IDictionary<string, object>> resetStateContainerDelegate = null)
        {
            VM = vm ?? throw new ArgumentNullException(nameof(vm));
            ResetStateContainerDelegate = resetStateContainerDelegate ?? vm.ResetStateContainer;
        }

        public IViewModelWithSettings VM { get; }

        protected Action<IDictionary<string, object>> ResetStateContainerDelegate { get; }

        /// <summary>Puts a state read in the background into the view's container, on the view's thread.</summary>
        protected void ResetStateContainerOnView(IDictionary<string, object> state) => AllarenUIManager.Post(VM, () => ResetStateContainerDelegate(state));

        protected IDictionary<string, object> StateContainer => VM.StateContainer;

        protected string StateContainerId => VM.StateContainerId;

        protected long? VendoUserId => ProfileManager.Instance?.Profile?.AllarenUserID;

        protected long? VendoDepartmentId => ProfileManager.Instance?.Profile?.AllarenDepartmentId;

        protected long? VendoCompanyId => ProfileManager.Instance?.Profile?.AllarenCompanyId;

        /// <summary>
        /// The container of the view state for the layout: its identifier (the view's state id, the variant and its owner's id),
        /// the name of the variant, the owner's id and the variant.
        /// </summary>
        protected (string stateContainerId, string variantName, long? variantId, ListLayoutVariants variant) GetContainerId(LayoutInfo layout)
        {
            var variant = layout.Variant;
            var id = layout.VariantId;
            var containerId = variant == ListLayoutVariants.Default ? StateContainerId : $"{StateContainerId}_{variant}_{id}";
            return (containerId, variant.GetDisplayName(), id, variant);
        }

        protected (string stateContainerId, string variantName, long? variantId, ListLayoutVariants variant) GetContainerId(ListLayoutVariants variant)
        {
            switch (variant)
            {
                case ListLayoutVariants.User:
                    return GetContainerId(new LayoutInfo(variant, VendoUserId));
                case ListLayoutVariants.Department:
                    return GetContainerId(new LayoutInfo(variant, VendoDepartmentId));
                case ListLayoutVariants.Company:
                    return GetContainerId(new LayoutInfo(variant, VendoCompanyId));
                default:
                    return GetContainerId(new LayoutInfo(variant, null));
            }
        }
    }
}
