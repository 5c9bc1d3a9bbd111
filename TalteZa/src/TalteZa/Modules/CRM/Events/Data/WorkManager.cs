using System;
using Allaren.API.DTO;
using TalteZa.Data;

namespace TalteZa.Modules.CRM.Events.Data
{
    /// <summary>
    /// Obsługa trybu Praca dla zdarzeń (działania prowadzone)
    /// </summary>
    public static class WorkManager
    {
        /// <summary>
        /// Wystąpi po zmianie zdarzenia prowadzonego
        /// Wystąpi OnWorkChanged
        /// </summary>
        public static event EventHandler WorkChanged;

        /// <summary>
        /// Zdarzenie, nad którym trwa praca
        /// </summary>
        public static TIDDTO Current { get; private set; }

        /// <summary>
        /// Czy obecnie pracujemy na zdarzeniu
        /// </summary>
        public static bool IsWorkingNow => Current != null;

        /// <summary>
        /// Czy wskazane zdarzenie jest tym, na którym trwa praca
        /// </summary>
        public static bool IsCurrentWork(TypDanychRekordu dataType, int? id)
        {
            return Current != null && Current.ID == id && Current.DataType == dataType;
        }

        /// <summary>
        /// Rozpoczyna pracę nad podanym zdarzeniem
        /// </summary>
        public static void StartWork(TypDanychRekordu dataType, int id)
        {
            UnitOfWork.Instance.WorkRepository.StartWork(dataType, id);
            Current = new TIDDTO()
            {
                ID = id,
                DataType = dataType,
            };
            OnWorkChanged(new EventArgs());
        }

        /// <summary>
        /// Zaniecha pracy nad bieżącym zdarzeniem
        /// Wystąpi OnWorkChanged
        /// </summary>
        public static void StopWork()
        {
            UnitOfWork.Instance.WorkRepository.StopWork();
            Current = null;
            OnWorkChanged(new EventArgs());
        }

        /// <summary>
        /// Wystąpi OnWorkChanged
        /// </summary>
        public static void SetCurrentWork((TypDanychRekordu Type, int Id)? work)
        {
            Current = work.HasValue
                ? new TIDDTO
                {
                    ID = work.Value.Id,
                    DataType = work.Value.Type
                }
                : null;
            OnWorkChanged(new EventArgs());
        }

        /// <summary>
        /// Wyzwala zdarzenie WorkChanged
        /// </summary>
        private static void OnWorkChanged(EventArgs e)
        {
            try
            {
                WorkChanged?.Invoke(null, e);
            }
            catch
            {
            }
        }
    }
}
