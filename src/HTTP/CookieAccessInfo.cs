/*
 * Holds the domain, path, secure flag and script-access flag that describe a cookie's access
 * context, set through overloaded constructors or copied from an existing Cookie.
 */
namespace HTTP
{
	/// <summary>
	/// Class to wrap cookie context
	/// </summary>
	public class CookieAccessInfo
	{
		
		public string domain;
		public string path;
		public bool secure;
		/// <summary>
		/// Defaults to true, so the two- and three-argument constructors leave the context
		/// script-accessible while secure stays false unless given.
		/// </summary>
		public bool scriptAccessible = true;
		
		public CookieAccessInfo (string domain, string path)
		{
			this.domain = domain;
			this.path = path;
		}	
		
		public CookieAccessInfo (string domain, string path, bool secure)
		{
			this.domain = domain;
			this.path = path;
			this.secure = secure;
		}	
		
		public CookieAccessInfo (string domain, string path, bool secure, bool scriptAccessible)
		{
			this.domain = domain;
			this.path = path;
			this.secure = secure;
			this.scriptAccessible = scriptAccessible;
		}
		
		
		public CookieAccessInfo(Cookie cookie) {
			this.domain = cookie.domain;
			this.path = cookie.path;
			this.secure = cookie.secure;
			this.scriptAccessible = cookie.scriptAccessible;
		}
	}
}
