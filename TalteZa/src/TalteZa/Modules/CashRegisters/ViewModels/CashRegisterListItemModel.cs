/*
 * Holds one cash register list row as flat display values. Model loads the full CashRegister
 * entity through the shared UnitOfWork only when a caller first needs it.
 */
using System;
using Allaren.API.DTO.Platnosci;
using Allaren.Data;
using Allaren.Entities;
using TalteZa.Data;
using TalteZa.Entities;

namespace TalteZa.Modules.CashRegisters.ViewModels
{
    public class CashRegisterListItemModel : IEntityContainer<CashRegister>
    {
        private CashRegister _model;

        public int DecimalPlaces => 2;

        /// <summary>
        /// The entity is fetched by Id on first read and then cached. A null result is not cached,
        /// so the lookup runs again on the next read.
        /// </summary>
        public CashRegister Model => _model ?? (_model = UnitOfWork.Instance.CashRegisterRepository.Get(Id));

        public int Id { get; set; }

        public string Number { get; set; }

        public DateTime Date { get; set; }

        public string Contractor { get; set; }

        public string Description { get; set; }

        public string PaymentForm { get; set; }

        public decimal Amount { get; set; }

        public string Currency { get; set; }

        public StanPlatnosci State { get; set; }

        public PlatnosciTyp Type { get; set; }

        public int? DocumentId { get; set; }

        public SettlementListItemModel Settlement { get; set; }

        public int? SettlementID { get; set; }
    }
}
