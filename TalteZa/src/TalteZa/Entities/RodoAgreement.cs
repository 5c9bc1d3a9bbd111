/*
 * Entity carrying user-field values that reports its record type as TypDanychRekordu.RodoZgoda.
 */
using System.Collections.Generic;
using Vendo.API.DTO;
using TalteZa.Entities.Core;

namespace TalteZa.Entities
{
    public class RodoAgreement : LogicEntity, ILogicEntity , ILogicEntityWithUserFields
    {
        public int? Id { get; set; }
        public IList<UserFieldValue> UserFields { get; set; }

        public override TypDanychRekordu GetDataType()
        {
            return TypDanychRekordu.RodoZgoda;
        }

        /// <summary>
        /// Explicit ILogicEntity members, reachable only through an interface reference, forward
        /// unchanged to the LogicEntity base methods for old id and user-changed state.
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
