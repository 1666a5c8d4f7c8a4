// Stands in for UnityEngine.Networking: real HTTP through HttpClient, done when the request is sent.
// result is Success whenever the server answered (callers then read responseCode), ConnectionError
// when it could not be reached.
using System;
using System.Net.Http;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError }

        static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false });
        readonly string url;
        readonly WWWForm form;

        public Result result { get; private set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        UnityWebRequest(string url, WWWForm form)
        {
            this.url = url;
            this.form = form;
        }

        public static UnityWebRequest Post(string uri, WWWForm form) => new UnityWebRequest(uri, form);

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, null);

        /// <summary>
        /// Unity instead returns at once and finishes later, and reports a 4xx or 5xx answer as
        /// ProtocolError.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            try
            {
                HttpResponseMessage response = form == null
                    ? client.GetAsync(url).GetAwaiter().GetResult()
                    : client.PostAsync(url, new FormUrlEncodedContent(form.fields)).GetAwaiter().GetResult();
                responseCode = (long)response.StatusCode;
                downloadHandler.text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                result = Result.Success;
            }
            catch (HttpRequestException e)
            {
                result = Result.ConnectionError;
                error = e.Message;
            }
            return new UnityWebRequestAsyncOperation();
        }

        /// <summary>
        /// Frees nothing; Unity releases the request's native resources here.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public class DownloadHandler
    {
        public string text { get; internal set; }
    }
}
