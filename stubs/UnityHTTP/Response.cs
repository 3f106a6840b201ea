// Stand-in for UnityHTTP (HTTP): the status, headers and body of an answered request.
using System;
using System.Collections.Generic;
using System.Text;

namespace HTTP
{
    public class Response
    {
        public int status;

        private readonly byte[] m_bytes;
        private readonly Dictionary<string, string> m_headers;

        public Response(int status, byte[] bytes, Dictionary<string, string> headers)
        {
            this.status = status;
            m_bytes = bytes;
            m_headers = new Dictionary<string, string>(headers, StringComparer.OrdinalIgnoreCase);
        }

        public byte[] Bytes
        {
            get { return m_bytes; }
        }

        public string Text
        {
            get { return Encoding.UTF8.GetString(m_bytes); }
        }

        public string GetHeader(string name)
        {
            string value;
            return m_headers.TryGetValue(name, out value) ? value : string.Empty;
        }
    }
}
