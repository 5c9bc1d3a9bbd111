/*
 * Carries one settlement list row as flat values. The full Settlement entity is loaded by Id only
 * when Model is first read, and any non-null result is cached for later reads.
 */
using System;
using Allaren.Data;
using Allaren.Entities;
using TalteZa.Data;
using TalteZa.Entities;

namespace TalteZa.Modules.CashRegisters.ViewModels
{
    public class SettlementListItemModel : IEntityContainer<Settlement>
    {
        private Settlement _model;

        public Settlement Model => _model ?? (_model = UnitOfWork.Instance.SettlementRepository.Get(Id));

        public int Id { get; set; }

        public string SettlementWith { get; set; }

        public DateTime Date { get; set; }

        public decimal Amount { get; set; }

        public string Currency { get; set; }
    }
}
