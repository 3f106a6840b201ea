/*
 * Describes one backend call: the method name that Server puts in the body, the endpoint path,
 * whether the answer is cached to disk, cache lookups and the arguments.
 */
using System.Collections;

namespace Evrario
{
    public class Request
    {
        public class RequestData
        {
            public Hashtable args = new Hashtable();
        }

        public string method;
        public string endpoint;
        public bool cacheToDisk;
        public CacheSearchCriteria hitCacheSearch;
        public CacheSearchCriteria[] helperCacheSearch;
        public RequestData requestData = new RequestData();
    }
}
