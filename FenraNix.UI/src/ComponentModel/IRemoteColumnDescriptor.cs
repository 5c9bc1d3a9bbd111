using System.Threading.Tasks;
using FenraNix.UI.Components;

namespace FenraNix.UI.ComponentModel
{
    public interface IRemoteColumnDescriptor
    {
        void PrepareContext(DataSourceContext context);

        // Ustaw strategie pobrane, nie potrzeba wiecej danych.
        void ReadBegin(DataSourceContext context);

        void ReadInclude(DataSourceContext context, object value);

        // Faktyczne wczytanie danych do cache z db
        Task ReadEndAsync(DataSourceContext context);

        object GetNestedColumnComponent(DataSourceContext context, object value);
    }
}
