using System.Net.Http;
using System.Threading.Tasks;

namespace Allaren.Utils
{
    /// <summary>
    /// Plain HTTP requests outside the API client.
    /// </summary>
    public static class WebHelper
    {
        private static readonly HttpClient s_client = new HttpClient();

        /// <summary>Downloads the text the address answers with; a failed request throws.</summary>
        public static async Task<string> GetTextAsync(string url)
        {
            using (var response = await s_client.GetAsync(url).ConfigureAwait(false))
            {
                response.EnsureSuccessStatusCode();
                return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            }
        }
    }
}
