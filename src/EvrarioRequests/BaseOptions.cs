using System.Collections;

namespace EvrarioRequests
{
    /// <summary>
    /// Options shared by every request: its request group and how old (in milliseconds) a cached
    /// answer may be. Subclasses add their own arguments.
    /// </summary>
    public class BaseOptions
    {
        public string requestGroupId;
        public int cacheTimeOut;

        public virtual void UpdateArgs(Hashtable args)
        {
        }
    }
}
