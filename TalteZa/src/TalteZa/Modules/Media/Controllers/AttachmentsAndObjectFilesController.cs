using System.Collections.Generic;
using ELMEVEX.App;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using TalteZa.Data;

namespace TalteZa.Modules.Media.Controllers
{
    /// <summary>
    /// Kontroler załączników i plików obiektu.
    /// </summary>
    public class AttachmentsAndObjectFilesController : TalteZa.UI.Controllers.ListController
    {
        /// <summary>
        /// Kasuje wskazany powiązany obiekt.
        /// </summary>
        /// <param name="vm">ViewModel załączników i plików obiektu.</param>
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Delete))]
        [UIStyle(BackgroundColor = "Red")]
        [UIAction(ContextMember = nameof(AttachmentsAndObjectFilesVM.Items), IsPrimary = true)]
        public void DeleteItem(AttachmentsAndObjectFilesVM vm)
        {
            if (vm.FocusedItem == null)
                return;

            DeleteItems(vm, new List<AttachmentsAndObjectFilesVM.AttachmentOrObjectFileItemVM> { vm.FocusedItem as AttachmentsAndObjectFilesVM.AttachmentOrObjectFileItemVM });
        }

        /// <summary>
        /// Usuwa wskazane obiekty na podstawie <paramref name="selectedRows"/>.
        /// </summary>
        /// <param name="context">ViewModel załączników i plików obiektu.</param>
        /// <param name="selectedRows">Wiersze do usunięcia.</param>
        public static void DeleteItems(AttachmentsAndObjectFilesVM context,
            List<AttachmentsAndObjectFilesVM.AttachmentOrObjectFileItemVM> selectedRows)
        {
           context.DeleteItems(selectedRows);
        }
    }
}
