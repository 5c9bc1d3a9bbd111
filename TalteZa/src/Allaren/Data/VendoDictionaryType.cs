/*
 * Every member has an explicit value, so reordering the members changes nothing, while editing a
 * number changes which dictionary that member names. No two members share a value.
 */
namespace Allaren.Data
{
    /// <summary>
    /// The dictionaries the Allaren half reads (VendoDictionaries): those of TalteZa.Data.DbDictionaryType, with the same
    /// values, and the dictionaries only the Allaren half has.
    /// </summary>
    public enum VendoDictionaryType
    {
        Currency = 3,
        Unit = 22,
        PaymentForm = 161,
        Warehouse = 9,
        EventKind = 299,
        ClientGroup = 25,
        ArticleGroupI = 12,
        ArticleGroupII = 13,
        Employee = 11,
        StateOrProvince = 14,
        Country = 24,
        Branch = 66,
        /// <summary>
        /// From here on every value is negative, which keeps these dictionaries apart from the
        /// positive numbers above.
        /// </summary>
        DocumentKind = -100,
        ClientPriceGroup = -1000,
        DocumentPriceGroup = -1001,
        OrderKind = -1002,
        ArticleKind = -1003,
        EmployeeGroup = -1004,
        DocumentStatus = -1108,
        OrderStatus = -1132,
        CashRegistyBank = -1119,
        /// <summary>
        /// DocumentsSeries and DocumentSeries are separate members with different values, -2001 and
        /// -2002.
        /// </summary>
        DocumentsSeries = -2001,
        DocumentSeries = -2002,
        PriceGroup = -2003,
        TechnologyOperations = -2004,
        TechnologyGroups = -2005,
        TechnologySequence = -2006,
        Status = -2007,
        OrderType = -2008,
        EnabledOrderType = -2009,
        OrderSeries = -2010,
        DocumentExportability = -2011,
        UserDictionaries = -2012,
        ReportPages = -2013,
        EmailAccount = -2014,
        Departments = -2015,
        Service_Position_Kind = -2016,
        Pwu = -2017,
        MediumKind = -2018,
        MainManuGroup = -2019
    }
}
