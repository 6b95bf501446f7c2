/*
 * Pairs a response body string with its HTTP status code.
 */
using System.Net;

namespace WelleRix.Plugins.LabTech.Contracts.Data
{
    public class HttpResponse
    {
        public string Data { get; set; }

        public HttpStatusCode StatusCode { get; set; }
    }
}
