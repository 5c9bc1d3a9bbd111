namespace Allaren.Data
{
    /// <summary>
    /// The named record filters of the dictionaries' lists (document kinds a list shows or adds, active document series, price
    /// groups for clients or documents, statuses of documents or orders, event kinds, articles to add). The dictionaries the app
    /// keeps (<see cref="TalteZa.Data.DbDictionaries"/>) hold just the records the profile may use, and their items carry no
    /// further marks to narrow by but a status's data type, so each other filter passes the dictionary's records as the
    /// TalteZa half's lists show them.
    /// </summary>
    public static class PredefinedFilters
    {
        public static class Documents
        {
            public static DataFilter ListSelect => new DataFilter();
            public static DataFilter ListAdd => new DataFilter();
        }

        public static class DocumentSeries
        {
            public static DataFilter Active => new DataFilter();
        }

        public static class PriceGroups
        {
            public static DataFilter ForClients => new DataFilter();
            public static DataFilter ForDocuments => new DataFilter();
        }

        public static class Statuses
        {
            public static DataFilter ForDocuments => new DataFilter { Filters = { ["DataType"] = (int)API.DTO.TypDanychRekordu.Dokument } };
            public static DataFilter ForOrders => new DataFilter { Filters = { ["DataType"] = (int)API.DTO.TypDanychRekordu.Zlecenie } };
        }

        public static class Events
        {
            public static DataFilter Active => new DataFilter();
            public static DataFilter SchedulerSelect => new DataFilter();
        }

        public static class Articles
        {
            public static DataFilter ListAdd => new DataFilter();
        }
    }
}
