using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Allaren.API.DTO;
using Allaren.UI;

namespace Allaren.Collections.ObjectModel
{
    /// <summary>
    /// Gathers the keys a remote column reads for one data type, looks up their display names in one go at the end of the read
    /// (ListLookupManager) and gives the display name of a key to the column.
    /// </summary>
    public class RemoteColumnDescriptorsCacheHelper
    {
        private readonly TypDanychRekordu m_dataType;
        private readonly HashSet<object> m_keys = new HashSet<object>();
        private readonly Dictionary<object, string> m_displays = new Dictionary<object, string>();

        public RemoteColumnDescriptorsCacheHelper(TypDanychRekordu dataType, IReportSource source)
        {
            m_dataType = dataType;
        }

        public void Include(object value)
        {
            value = NormalizeKey(value);
            if (value != null && !m_displays.ContainsKey(value))
                m_keys.Add(value);
        }

        public async Task ReadEndAsync()
        {
            if (m_keys.Count == 0)
                return;

            var records = await ListLookupManager.Lookup(m_dataType, m_keys.ToList());
            foreach (var record in records)
                m_displays[record.Key] = record.DisplayName;
            m_keys.Clear();
        }

        public object GetNestedColumnComponent(object value)
        {
            value = NormalizeKey(value);
            return value != null && m_displays.TryGetValue(value, out var display) ? display : null;
        }

        // ListLookupManager keys records by int
        private static object NormalizeKey(object value) => value is long l ? (int)l : value;
    }
}
