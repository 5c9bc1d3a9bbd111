namespace TalteZa.Entities
{
    public interface IStatus : IDictionaryItem
    {
        /// <summary>
        /// Kod obiektu, dla którego jest
        /// </summary>
        int DataType { get; }

        /// <summary>
        /// Zależne od modułu, typu formularza - tym ograniczamy dostępne statusy dla danego formularza możliwością wykonania wglądem kodu rodzaju typu obiektu<para/>
        /// Typ Sprawa:  1:NORMALNE  2:ZAKONCZONE<para/>
        /// Typ Zlecenie:  1:TECHNIKA  2:OGOLNY  3:UMOWY  4:WYNAJEM  5:TURYSTYKA  6:AKCEPTACJA  7:PRODUKCJA  8:PROJEKT  9:SERWIS<para/>
        /// Typ Klient:  1:NORMALNE  2:INFORMACYJNE <para/>
        /// Typ Kontakty:  1:NORMALNE  2:0  3:INFORMACYJNE<para/>
        /// Typ Zdarzenie:  1:NORMALNE <para/>
        /// Typ Asortymen:  1:NORMALNE  2:NOWY  3:WYCOFANY <para/>
        /// Typ Kontakt:  1:NORMALNE <para/>
        /// Typ Pracownik:  1:NORMALNE <para/>
        /// Typ Newsletter:  1:WYSLANY  2:NIEWYSLANY <para/>
        /// Typ Mail:  1:NOWY  2:PRZECZYTANY  3:WYSLANY <para/>
        /// Typ Mail:  1:PRZYPOMNIENIE <para/>
        /// /// </summary>
        int KindId { get; }
       /// <summary>
       /// Sortowanie statusów
       /// </summary>
        int Lp { get; } 
    }
}
