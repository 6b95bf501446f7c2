/*
 * Sends one HTTP request with HttpWebRequest and returns the whole response body as a string,
 * along with its status code. Every request is labelled as JSON, the caller's headers are copied
 * in one by one, and a body is written only for methods other than GET.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using WelleRix.Plugins.LabTech.Contracts.Data;

namespace WelleRix.Plugins.LabTech.Helpers
{
    public static class HttpClientHelper
    {
        /// <summary>
        /// Sends the request; a failed call reaches the caller as the <see cref="WebException" /> that HttpWebRequest throws.
        /// </summary>
        public static HttpResponse InvokeHttpCall(HttpMethodType method, string url, string body, Dictionary<string, string> headers)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            // The enum name, upper-cased, becomes the HTTP verb, so a member named Post is sent as
            // POST.
            request.Method = method.ToString().ToUpperInvariant();
            request.ContentType = "application/json";

            if (headers != null)
            {
                foreach (var header in headers)
                {
                    request.Headers[header.Key] = header.Value;
                }
            }

            // A null body is sent as an empty one; ContentLength must be set before the request
            // stream is opened.
            if (method != HttpMethodType.Get)
            {
                var bytes = Encoding.UTF8.GetBytes(body ?? string.Empty);
                request.ContentLength = bytes.Length;
                using (var requestStream = request.GetRequestStream())
                {
                    requestStream.Write(bytes, 0, bytes.Length);
                }
            }

            // GetResponse throws for 4xx and 5xx statuses, so any StatusCode returned here is not
            // one of those.
            using (var response = (HttpWebResponse)request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                return new HttpResponse { Data = reader.ReadToEnd(), StatusCode = response.StatusCode };
            }
        }
    }
}
