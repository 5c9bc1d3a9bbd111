/*
 * Entity holding Worth, Remained, SettlementWith, two dates, a currency and a DocumentId; it
 * reports its record type as TypDanychRekordu.Rozliczenie.
 */
using System;
using Vendo.API.DTO;

namespace TalteZa.Entities
{
    public class Settlement : LogicEntity, ILogicEntity
    {
        public int? Id { get; set; }
        public decimal Worth { get; set; }
        public decimal Remained { get; set; }
        public string SettlementWith { get; set; }
        public DateTime PaymentDate { get; set; }
        public DateTime IssueDate { get; set; }
        public string Currency { get; set; }
        public int DocumentId { get; set; }
        
        public override TypDanychRekordu GetDataType()
        {
            return TypDanychRekordu.Rozliczenie;
        }

        /// <summary>
        /// As an explicit ILogicEntity implementation these are visible only through the interface;
        /// each forwards to the LogicEntity base method of the same name.
        /// </summary>
        int? ILogicEntity.GetOldId()
        {
            return base.GetOldId();
        }

        void ILogicEntity.SetOldId(int? id)
        {
            base.SetOldId(id);
        }

        bool ILogicEntity.GetUserChanged()
        {
            return base.GetUserChanged();
        }

        void ILogicEntity.SetUserChanged(bool changed)
        {
            base.SetUserChanged(changed);
        }
    }
}
