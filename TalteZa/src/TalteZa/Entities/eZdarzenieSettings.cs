/*
 * Keys for event kind settings in two ranges: members below 512 (ZS_IS, ZS_HAS, ZS_UPR, ZS_CAN,
 * ZS_DO) and ZS_VALUE members from 512 to 559. Values are explicit and not contiguous, so a number
 * cast to this enum may match no member, and Enum.IsDefined returns false for such numbers.
 */
namespace TalteZa.Entities
{
    public enum eZdarzenieSettings
    {
        // Stanowisko 
        ZS_IS_UserType = 0,

        // Stanowisko wyswietlanie
        ZS_IS_NaKalendarzu = 1,

        /// <summary>
        /// No member has value 2, 3 or 4; ZS_IS_DomyslnieWykonane follows ZS_IS_NaKalendarzu (1)
        /// directly at 5.
        /// </summary>
        ZS_IS_DomyslnieWykonane = 5,
        ZS_HAS_PrzypominaczAutomatyczny = 6,
        ZS_HAS_PrzypomnienieWykonania = 7,
        ZS_HAS_Zalaczniki = 8,

        /// <summary>
        /// No member has value 9.
        /// </summary>
        ZS_HAS_RozsylanieKomunikatowPrzyDodaniu = 10,
        ZS_HAS_ZakladkaPrace = 11,
        ZS_HAS_ZakladkaDokumenty = 12,
        ZS_HAS_ZakladkaZdarzeniaPowiazane = 13,
        ZS_HAS_ZakladkaWartosciDowolneSprawy = 14,
        ZS_HAS_ZakladkaPracownicy = 15,
        ZS_HAS_ZakladkaKlienci = 16,
        ZS_HAS_ZakladkaZasoby = 17,
        ZS_UPR_PrzepinanieZlecenNaZamknietychZd = 18,
        ZS_UPR_EdycjaTylkoWlascicielIWpisujacy = 19,
        ZS_UPR_WykonanieTylkoPrzezWlasciciela = 20,
        ZS_UPR_OgraniczenieZmianWTerminieITermacie = 21,
        ZS_DO_ParsujPlikZakacznika = 22,
        ZS_HAS_SeparatePage = 23,
        ZS_IS_NaLiscieZdarzenia = 24,
        ZS_IS_NaLiscieMojeZadania = 25,
        ZS_CAN_Cykliczne = 26,

        //Dostępne kody prefixy
        ZS_HAS_CodePrefix = 27,
        ZS_IS_DEPRECATED = 28, // Usunięty typ zdającia 
        ZS_UPR_EdycjaZasobowTylkoPrzezWlasciciela = 29,
        ZS_UST_UczestnicyZnaczenieInsert = 30,
        ZS_UST_ZalozSprawePrzyTworzeniuZdarzenia = 31,
        ZS_HAS_WartosciDowolneNaKarcieZdarzenia = 32,
        ZS_HAS_WartosciDowolneSprawyNaKarcieZd = 33,
        ZS_IS_SetDocumentsAsMainAttachments = 34, //Stanowisko wyswietlanie zalacznikow
        ZS_IS_MultivaluesInOneColumn = 35,
        ZS_HAS_ZakladkaPlatnosci = 36,
        ZS_HAS_WspolneZakladkiSprawy = 37,
        ZS_IS_VisibleOnCRM = 38,
        /// <summary>
        /// The ZS_IS_VisibleOnZlecenie_ members take 39 to 48 in one unbroken run.
        /// </summary>
        ZS_IS_VisibleOnZlecenie_AKC = 39,
        ZS_IS_VisibleOnZlecenie_PROC = 40,
        ZS_IS_VisibleOnZlecenie_PROJEKT = 41,
        ZS_IS_VisibleOnZlecenie_WYN = 42,
        ZS_IS_VisibleOnZlecenie_ZBJ = 43,
        ZS_IS_VisibleOnZlecenie_ZLK = 44,
        ZS_IS_VisibleOnZlecenie_ZLP = 45,
        ZS_IS_VisibleOnZlecenie_SERV = 46,

        ZS_IS_VisibleOnZlecenie_TUR = 47,
        ZS_IS_VisibleOnZlecenie_KSPROC = 48,

        // Tworzenie dynamicznych zdarzenia
        ZS_CAN_Dynamic = 49,
        ZS_IS_DefaultDynamic = 50,
        ZS_DO_MailTemplateAsk = 51,
        ZS_HAS_Telemarketing = 52,
        /// <summary>
        /// ZS_IS_SprawaRequired, at 53, is the highest value below 512.
        /// </summary>
        ZS_IS_SprawaRequired = 53,


        //Wartości
        ZS_VALUE_NazwaMianownik = 512,
        ZS_VALUE_NazwaDopelniacz = 513,
        ZS_VALUE_NazwaCelownik = 514,
        ZS_VALUE_NazwaBiernik = 515,
        ZS_VALUE_NazwaNadrzednik = 516,
        ZS_VALUE_NazwaMiejscownik = 517,
        ZS_VALUE_NazwaMnoga = 518,
        ZS_VALUE_NazwaZakladki = 519,
        ZS_VALUE_PathName = 520,
        ZS_VALUE_TytulKartyZdarzeniaMakro = 521,
        ZS_VALUE_TematZdarzeniaMakro = 522,
        /// <summary>
        /// NazwaDatyRozpoczecia and NazwaDatyZakonczenia (523, 524) share name stems with
        /// ZKP_DATAROZPOCZECIA and ZKP_DATAZAKONCZENIA (0, 1).
        /// </summary>
        ZS_VALUE_NazwaDatyRozpoczecia = 523,
        ZS_VALUE_NazwaDatyZakonczenia = 524,
        ZS_VALUE_DomyslnyTyp = 525,
        ZS_VALUE_Icon = 526,

        /// <summary>
        /// No member has value 527, which lies between ZS_VALUE_Icon (526) and this one.
        /// </summary>
        ZS_VALUE_CodePrefix = 528,
        ZS_VALUE_ZakladkaPlikiIWartosciDowolne = 529,
        /// <summary>
        /// The ZS_VALUE_NazwaPole members share name stems with eZdarzeniaKartaPole fields but not
        /// a fixed offset. NazwaPoleTemat is 530 against ZKP_TEMAT 2 (528 apart), while
        /// NazwaPoleEtapZlecenia is 537 against ZKP_ETAPZLECENIA 7 (530 apart), so one value cannot
        /// be computed from the other by adding a constant.
        /// </summary>
        ZS_VALUE_NazwaPoleTemat = 530,
        ZS_VALUE_NazwaPoleOpis = 531,
        ZS_VALUE_NazwaPoleMiejsce = 532,
        ZS_VALUE_NazwaPoleKontrahent = 533,
        ZS_VALUE_NazwaPolePracownik = 534,
        ZS_VALUE_DomyslnaProceduraSprawy = 535,
        ZS_VALUE_PrzekazSpraweDomyslnyTypZdarzenia = 536,
        ZS_VALUE_NazwaPoleEtapZlecenia = 537,
        ZS_VALUE_TypPolaOpis = 538,
        ZS_VALUE_StatusPolNaKarcie = 539,
        ZS_VALUE_NazwaPoleNumer = 540,
        ZS_VALUE_NazwaPoleStatus = 541,
        ZS_VALUE_NazwaPoleOsobaKontrahenta = 542,
        ZS_VALUE_NazwaPoleZlecenie = 543,
        ZS_VALUE_NazwaPoleObiekt = 544,
        ZS_VALUE_NazwaPoleTypZdarzenia = 545,
        ZS_VALUE_NazwaPoleInformacjaZwrotna = 546,
        ZS_VALUE_NazwaPoleKontrolowany = 547,
        ZS_VALUE_NazwaPoleAktuanieU = 548,
        ZS_VALUE_NazwaPoleTermin = 549,
        ZS_VALUE_NazwaPoleKoszt = 550,
        ZS_VALUE_NazwaPoleProcentWykonania = 551,
        ZS_VALUE_MailSign = 552,
        ZS_VALUE_CzasTrwania_Minimalny = 553,
        ZS_VALUE_CzasTrwania_Domyslny = 554,
        ZS_VALUE_NazwaPolePriorytet = 555,
        ZS_VALUE_DomyslnyTermin = 556,
        ZS_VALUE_DomyslnyRodzajSprawy = 557,

        /// <summary>
        /// The last two keys, 558 and 559, close the ZS_VALUE range.
        /// </summary>
        ZS_VALUE_SMSTemplateExternal = 558,
        ZS_VALUE_SMSTemplateInternal = 559,
    }
}
