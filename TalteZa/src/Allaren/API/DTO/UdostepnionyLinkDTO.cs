/*
 * Wraps a single string property, Link, which is null until it is set.
 */
namespace Allaren.API.DTO
{
    using System;
    using System.Collections.Generic;

    public class UdostepnionyLinkDTO
    {
        public string Link { get; set; }
    }
}
