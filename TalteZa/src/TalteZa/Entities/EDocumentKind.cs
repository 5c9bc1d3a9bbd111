using FenraNix.UI.Annotations;

namespace TalteZa.Entities
{
    [UIDisplay(typeof(Resources.Names))]
    public enum EDocumentKind
    {
        Draft = -1,
        Unknown = -2,
        //SALES

        //Sprzedaż/Faktura
        Invoice = 1,
        //Oferta
        Offer = 34,
        //Zamówienie od kontrahenta
        Order = 30,

        //DOcuments wydania zewnętrzne:
        //Paragon
        ExternalIssue = 2,


        //DOcuments wydania wewnętrzne:
        InternalIssue = 4,
        //Zamówienie własne
        OwnOrder = 31,
        //Proforma:
        ProformaInvoice = 3,
        //Awizo przyjęcia
        NotificationOfReception = 250,
        //Awizo wydaania
        NotificationOfIssue = 251,

        //WAREHOUSE

        //Dokumenty wydania:

        //FZ
        ExternalReception = 0,
        //RW
        InternalReception = 5,

        InterWarehouseShift = 6,
	    //ZWW
        InternalOrderMinus = 33,

        Receipt = 7,
	    //KKZ
        Cost = 45,
    }
}
