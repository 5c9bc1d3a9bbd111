/*
 * Bit flags for individual price calculation. Brak is 0, and Klient1Lub2 holds both client bits,
 * so HasFlag(Klient1Lub2) is true only when both bits are set.
 */
using System;

namespace TalteZa.Entities
{
    [Flags]
    public enum DocumentKindIndividualPriceCalculationMode
    {
        Brak = 0,
        Data1 = 1,
        Data2 = 2,
        DataAktualna = 4,
        Klient1 = 8,
        Klient2 = 16,
        Klient1Lub2 = 24,//8 | 16,
        KlientSprzedazNaRzecz = 32,
        KlientAgentSprzedawcy = 64,
        WskazanaGrupaCen = 128,
    }
}
