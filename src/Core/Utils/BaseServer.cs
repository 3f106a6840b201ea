namespace Core.Utils
{
    /// <summary>
    /// Base of the request senders. Each sender has its own request group, so its requests can be
    /// told apart in the server queue.
    /// </summary>
    public class BaseServer
    {
        private static int s_requestGroupCount;

        private string m_requestGroupId;

        public BaseServer(RequestBaseBehaviour myDelegateCreate = null)
        {
            s_requestGroupCount++;
            m_requestGroupId = GetType().Name + "_" + s_requestGroupCount;
        }

        protected string GetRequestGroup()
        {
            return m_requestGroupId;
        }
    }
}
