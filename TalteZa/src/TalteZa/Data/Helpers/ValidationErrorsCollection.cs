using System;
using System.Collections.Generic;
using System.Linq;
using ELMEVEX.Data;

namespace TalteZa.Data.Helpers
{
    /// <summary>
    /// Klasa reprezentuje kolekcję błędów, które są zgłaszane w walidacji formularza.
    /// </summary>
    public class ValidationErrorsCollection
    {
        private IDictionary<string, string> m_errors;

        public ValidationErrorsCollection()
        {
            m_errors = new Dictionary<string, string>();
        }

        /// <summary>
        /// Błędy z walidacji formularza.
        /// </summary>
        public IList<Tuple<string, string>> Errors
        {
            get
            {
                return m_errors.Select(x => new Tuple<string, string>(x.Key, x.Value)).ToList();
            }
        }

        /// <summary>
        /// Dodaje nowy błąd do kolekcji.
        /// </summary>
        /// <param name="key">Klucz błędu.</param>
        /// <param name="message">Wiadomość z komunikatem błędu.</param>
        public void AddError(string key, string message)
        {
            m_errors[key] = message;
        }

        /// <summary>
        /// Dodaje errory do obiektu modelState
        /// </summary>
        public void ToModelState(IModelStateBuilder modelState)
        {
            foreach (var item in Errors)
            {
                modelState.AddError(item.Item1, item.Item2);
            }
        }
    }
}
