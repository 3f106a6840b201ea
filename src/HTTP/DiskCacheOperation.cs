namespace HTTP
{

	/// <summary>
	/// Read fromCache and request only once isDone is true; request is expected non-null only when
	/// fromCache is true.
	/// </summary>
	public class DiskCacheOperation
	{
		/// <summary>
		/// Gets a value indicating whether this instance is loading cache is done.
		/// </summary>
		/// <value><c>true</c> if this instance is done; otherwise, <c>false</c>.</value>
		public bool isDone = false;
		/// <summary>
		/// Gets a value indicating whether the request was loaded from cache
		/// Cache will be readed after IsDone variable is true, otherwise it is undefined
		/// </summary>
		/// <value><c>true</c> if is loaded from cache; otherwise, <c>false</c>.</value>
		public bool fromCache = false;
		
		/// <summary>
		/// Gets the request instance. None null if IsLoadedFromCache == true
		/// </summary>
		/// <value>The cached response.</value>
		public Request request;

	}
}
