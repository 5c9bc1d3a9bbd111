using System;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Modules.CashRegisters.Controllers;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.App.Jobs
{
    // The offline numbering the jobs rest on (example profile: DocumentsOfflineNumeration and CashRegisterOfflineNumeration
    // with the infix MOB): invoices and receipts numbered per series/kind, other kinds left for the server; cash deposits
    // and withdrawals numbered per day and type; deleting the last offline record gives its number back.
    [Collection(nameof(XamFormsTestHost))]
    public class OfflineNumberingTests : IDisposable
    {
        private readonly ExampleProfile m_profile = new ExampleProfile();

        public void Dispose() => m_profile.Dispose();

        private static Document NewDocument(EDocumentKind kind)
        {
            var document = DocumentHelper.CreateDocument(kind, 1);
            UnitOfWork.Instance.DocumentRepository.Upsert(document);
            return document;
        }

        private static CashRegister NewCash(eCashRegisterType type)
        {
            var cash = new CashRegister { RegistryId = 1, EType = type, Amount = 10, CurrencyID = 1, PaymentFormId = 1, EntryDate = DateTime.Now, CreatorId = 21 };
            UnitOfWork.Instance.CashRegisterRepository.Upsert(cash);
            return cash;
        }

        [Fact]
        public void Invoices_AreNumberedInTheirSeries_OrdersAreNot_AndADeletedLastNumberIsReused()
        {
            var first = NewDocument(EDocumentKind.Invoice);
            var second = NewDocument(EDocumentKind.Invoice);
            var order = NewDocument(EDocumentKind.Order);
            UnitOfWork.Instance.DocumentRepository.Delete(second);
            var third = NewDocument(EDocumentKind.Invoice);

            var pattern = $"MOB/MOB/{DateTime.Now.Year % 100}/FV"; // series/infix/year/kind
            Assert.Equal($"1/{pattern}", first.FullNumber);
            Assert.Equal($"2/{pattern}", second.FullNumber);
            Assert.Null(order.FullNumber);
            Assert.Equal($"2/{pattern}", third.FullNumber);
            Assert.True(first.Id < 0 && third.Id < 0);
        }

        [Fact]
        public void CashDepositsAndWithdrawals_AreNumberedPerType_AndADeletedLastNumberIsReused()
        {
            var kp1 = NewCash(eCashRegisterType.Contribution);
            var kw1 = NewCash(eCashRegisterType.Draw);
            var kp2 = NewCash(eCashRegisterType.Contribution);
            UnitOfWork.Instance.CashRegisterRepository.Delete(kp2);
            var kp2Again = NewCash(eCashRegisterType.Contribution);

            var day = DateTime.Now.ToString("MMdd");
            Assert.Equal($"MOB/{day}/KP/1", kp1.Number);
            Assert.Equal($"MOB/{day}/KW/1", kw1.Number);
            Assert.Equal($"MOB/{day}/KP/2", kp2.Number);
            Assert.Equal($"MOB/{day}/KP/2", kp2Again.Number);
        }

        [Fact]
        public void DeletingYesterdaysCashDeposit_KeepsTodaysNumbering()
        {
            NewCash(eCashRegisterType.Contribution);
            var kp2 = NewCash(eCashRegisterType.Contribution);
            var yesterday = new CashRegister { Id = -100, RegistryId = 1, EType = eCashRegisterType.Contribution, Amount = 10, CurrencyID = 1, PaymentFormId = 1,
                EntryDate = DateTime.Now.AddDays(-1), CreatorId = 21, Infix = "MOB", ShortNumber = 2, Number = $"MOB/{DateTime.Now.AddDays(-1):MMdd}/KP/2" };
            UnitOfWork.Instance.CashRegisterRepository.Upsert(yesterday);
            UnitOfWork.Instance.CashRegisterRepository.Delete(yesterday);

            var day = DateTime.Now.ToString("MMdd");
            Assert.Equal($"MOB/{day}/KP/2", kp2.Number);
            Assert.Equal($"MOB/{day}/KP/3", NewCash(eCashRegisterType.Contribution).Number);
        }
    }
}
