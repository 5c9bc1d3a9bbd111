/*
 * Lists 24 element kinds numbered implicitly from CheckBox at 0 to Wielowierszowe at 23. Inserting
 * a member shifts every later value, which matters wherever these numbers are stored or sent.
 */
namespace Allaren.API.DTO.Interfejsy
{
    using System;
    using System.Collections.Generic;

    public enum WidokElementTyp
    {
        CheckBox,
        Data,
        DataCzas,
        Edycja,
        EdycjaGodziny,
        EdycjaKalendarza,
        EdycjaZlozonej,
        EdycjaZlozonejRozwijana,
        Etykieta,
        HTML,
        Haslo,
        Lista,
        Logiczne,
        Numeryczne,
        Obraz,
        Polecenie,
        Przelacznik,
        Przycisk,
        Rozwijane,
        SkrotKlawiszowy,
        Slownik,
        Tekst,
        Wartosc,
        Wielowierszowe
    }
}
