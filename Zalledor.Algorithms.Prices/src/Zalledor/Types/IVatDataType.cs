/*
 * Read-only VAT data: a rate percent and id, a separate pair for the VAT registry, and the
 * settlement mode.
 */
using Zalledor.Internal.Enums;
namespace Zalledor.Types
{
    public interface IVatDataType
    {
        // Properties
        decimal VatPercent { get; }
        decimal VatPercentForVatRegistry { get; }
        int VatRateId { get; }
        int VatRateForVatRegistryId { get; }
        VatOOMode VatOOMode { get; }
    }

}
