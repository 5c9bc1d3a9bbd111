/*
 * Plain data record holding only PolaUzytkownika, as one string.
 */
namespace Vendo.API.DB.Common
{
    using System;
    using System.Collections.Generic;

    public class Klient
    {
        public string PolaUzytkownika { get; set; }
    }
}
