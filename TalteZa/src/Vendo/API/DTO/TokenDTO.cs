namespace Vendo.API.DTO
{
    /// <summary>
    /// Odpowiedź RefreshToken: token pracownika dla poziomu użytkownika.
    /// </summary>
    public class TokenDTO
    {
        public string Token { get; set; }
    }
}
