namespace Vendo.API.DTO.Interfejsy
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Nazwa koloru motywu, którą serwer podaje w stylach widoków i raportów (czcionka, tło).
    /// </summary>
    public enum VendoColorName
    {
        None,
        Primary,
        Secondary,
        Success,
        Danger,
        Warning,
        Info
    }
}
