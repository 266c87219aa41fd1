using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;

namespace DORDEBEX_Core.Helper
{
    public static class ObjectExtension
    {
        public static string FirstLetterToUpper(this string value) => string.IsNullOrEmpty(value) ? value : char.ToUpper(value[0]) + value.Substring(1);

        public static string FirstLetterToLower(this string value) => string.IsNullOrEmpty(value) ? value : char.ToLower(value[0]) + value.Substring(1);

        /// <summary>
        /// Fills a new entity from field names and values; names match the properties in any case.
        /// </summary>
        public static T DicToModel<T>(this Dictionary<string, object> dic) => JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(dic));

        public static string Serialize(this object obj) => JsonConvert.SerializeObject(obj);
    }

    public static class HttpHelper
    {
        private static readonly HttpClient Client = new HttpClient();

        /// <summary>
        /// Posts the body as JSON to the url and reads the answer as T; what names the call in errors.
        /// </summary>
        public static T Post<T>(string url, string body, string what)
        {
            HttpResponseMessage response = Client.PostAsync(url, new StringContent(body, Encoding.UTF8, "application/json")).Result;
            string answer = response.Content.ReadAsStringAsync().Result;
            if (!response.IsSuccessStatusCode)
                throw new HttpRequestException($"{what}: {(int)response.StatusCode} {answer}");
            return JsonConvert.DeserializeObject<T>(answer);
        }
    }
}
