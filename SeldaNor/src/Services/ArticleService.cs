using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace SeldaNor.Services
{
    /// <summary>
    /// Client of the site's JSON API. Every call is GET base?task=urlData, where urlData names the
    /// task and carries its own "&amp;name=value" pairs, e.g. "getArticeByID&amp;id=42".
    /// </summary>
    public class ArticleService
    {
        /// <summary>
        /// The site's API address, used unless the setting SELDANOR_SERVER names another.
        /// </summary>
        const string SiteApi = "https://seldanor.com/api/";

        static readonly HttpClient client = new HttpClient();

        readonly string baseUrl;

        public ArticleService()
        {
            baseUrl = Environment.GetEnvironmentVariable("SELDANOR_SERVER") ?? SiteApi;
        }

        /// <summary>
        /// The reply comes back whatever its status; callers read its body.
        /// </summary>
        public Task<HttpResponseMessage> GetReponseFromServer(string urlData)
        {
            return client.GetAsync(baseUrl + "?task=" + urlData);
        }
    }
}
