/*
 * Links a record page to its owner's RecordPageInfoVM. The page's View and Execute depend on this
 * link, and the interface form lets callers set it without knowing T.
 */
using FenraNix.UI;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using Allaren.Data;
using Allaren.Data.Entities;
using Allaren.Data.Entities.Core;
using Allaren.Framework;
using Allaren.UI.Forms;
using Allaren.UI.ViewModels;
using Allaren.Utils;

namespace Allaren.UI.ViewModels
{
    public partial class RecordPage<TOwnerEntity, T>
    {
        protected internal void SetRecordPageInfo(RecordPageInfoVM<TOwnerEntity> pageInfo)
        {
            // Rejects null, so once this call succeeds, View and Execute always have a page info
            // to pass through to.
            VendoGuard.ArgumentNotNull(pageInfo, nameof(pageInfo));

            _pageInfo = pageInfo;
        }

        void IRecordPageWithOwnerEntity<TOwnerEntity>.SetRecordPageInfo(RecordPageInfoVM<TOwnerEntity> pageInfo)
        {
            SetRecordPageInfo(pageInfo);
        }

    }
}
