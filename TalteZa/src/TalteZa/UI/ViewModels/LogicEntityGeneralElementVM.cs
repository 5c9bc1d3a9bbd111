/*
 * Shows the sync note of the record behind a card, read through the parent chain's MobileRecord.
 * The note counts as readable only when the record is blocked and its text is not empty.
 */
using System;
using ELMEVEX.UI.Attributes;
using TalteZa.Data;
using TalteZa.Data.Repositories;
using TalteZa.Entities;
using TalteZa.UI.Attributes;
using Allaren.UI.Attributes;

namespace TalteZa.UI.ViewModels
{
    public class LogicEntityGeneralElementVM<T> : LogicEntityElementVM<T> where T : class, ILogicEntity
    {
        [UILayout(0)]
        [UILabel(Show = false)]
        [UIStatic(Type = UIStaticType.Text)]
        [UIString(UIStringType.Path)]
        public string SynchronizationInformation
        {
            get { return MobileRecord?.Information; }
        }

        public bool SynchronizationInformationCanRead
        {
            get { return IsRecordBlocked ? !string.IsNullOrEmpty(MobileRecord?.Information) : false; }
        }
    }
}
