// Stand-in for UnityHTTP (HTTP): a request sent with System.Net.Http, its callback run on the main thread.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace HTTP
{
    public class Request
    {
        private static readonly HttpClient s_client = new HttpClient();

        public string method;
        public Uri uri;
        public byte[] bytes;
        public Response response;
        public Exception exception;
        public RequestState state = RequestState.Waiting;

        private readonly Dictionary<string, List<string>> m_headers = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);

        public Request(string method, string uri)
        {
            this.method = method;
            this.uri = new Uri(uri);
        }

        public Request(string method, string uri, byte[] bytes) : this(method, uri)
        {
            this.bytes = bytes;
        }

        public Request(string method, string uri, string text) : this(method, uri, Encoding.UTF8.GetBytes(text))
        {
        }

        public bool isDone
        {
            get { return state == RequestState.Done; }
        }

        public void AddHeader(string name, string value)
        {
            if (!m_headers.ContainsKey(name))
            {
                m_headers[name] = new List<string>();
            }
            m_headers[name].Add(value);
        }

        public void SetHeader(string name, string value)
        {
            m_headers[name] = new List<string> { value };
        }

        /// <summary>
        /// Call on the main thread; the callback runs there in a later frame.
        /// </summary>
        public void Send(Action<Request> callback)
        {
            UnityMainThreadDispatcher dispatcher = UnityMainThreadDispatcher.Instance();
            state = RequestState.Reading;
            Task.Run(async () =>
            {
                try
                {
                    response = await SendAsync();
                }
                catch (Exception e)
                {
                    exception = e;
                }
                state = RequestState.Done;
                if (callback != null)
                {
                    dispatcher.Enqueue(() => callback(this));
                }
            });
        }

        private async Task<Response> SendAsync()
        {
            using (HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(method), uri))
            {
                if (bytes != null)
                {
                    message.Content = new ByteArrayContent(bytes);
                }
                foreach (KeyValuePair<string, List<string>> header in m_headers)
                {
                    if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value) && message.Content != null)
                    {
                        message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                }
                using (HttpResponseMessage answer = await s_client.SendAsync(message))
                {
                    Dictionary<string, string> headers = new Dictionary<string, string>();
                    foreach (KeyValuePair<string, IEnumerable<string>> header in answer.Headers)
                    {
                        headers[header.Key] = string.Join(", ", header.Value);
                    }
                    foreach (KeyValuePair<string, IEnumerable<string>> header in answer.Content.Headers)
                    {
                        headers[header.Key] = string.Join(", ", header.Value);
                    }
                    byte[] body = await answer.Content.ReadAsByteArrayAsync();
                    return new Response((int)answer.StatusCode, body, headers);
                }
            }
        }
    }
}
