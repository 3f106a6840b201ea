// Stand-in for UnityHTTP (HTTP): a cookie's access settings, as src's CookieAccessInfo reads them.
namespace HTTP
{
    public class Cookie
    {
        public string domain;
        public string path;
        public bool secure;
        public bool scriptAccessible = true;
    }
}
