// ReSharper disable UnusedMember.Global

namespace TalteZa.Data.DB
{
    /// <summary>
    /// Klasa implementuje funkcję Agregującą.
    /// </summary>
    /// <remarks>
    /// Służy do określenia indeksu wiersza dla określonego klucza lub wiersza.
    /// </remarks>
    public static class GetRowIndexFunction
    {
        public static void Step(object[] args, int stepNumber, ref object contextData)
        {
            if (contextData != null)
            {
                return;
            }

            var searchingRowData = args[0];
            var rowData = args[1];
            if (Equals(searchingRowData, rowData))
            {
                contextData = stepNumber - 1;
            }
        }

        public static object Final(object contextData)
        {
            return contextData;
        }
    }
}
