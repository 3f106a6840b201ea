/*
 * Requests postcards and forwards the outcome to its delegate, routing both the cached and the
 * live success reply to the same GetPostcardsSuccess handler.
 */
using System.Collections;
using Core.Utils;
using EvrarioRequests;
using LanneVik;

public class PostcardServer : BaseServer
{
  public interface IDelegate
  {
    void GetPostcardsSuccess( Evrario.ResponseObjectHandler objHandler );
    void GetPostcardsFail( Hashtable error );
  }

  IDelegate m_delegate;

  /// <summary>
  /// The delegate goes to the base class through an as-cast, so a delegate that is not a
  /// RequestBaseBehaviour reaches it as null.
  /// </summary>
  public PostcardServer( IDelegate myDelegate ) : base( myDelegate as RequestBaseBehaviour ) 
  {
     m_delegate = myDelegate;
  }

  public void GetPostcards()
  {
    var baseOptions = new BaseOptions
    {
      cacheTimeOut = 5000,
      requestGroupId = GetRequestGroup()
    };

    // Asks for cached PostcardData with includeInServerResponse set to false.
    var cacheOptions = new Evrario.CacheSearchCriteria
    {
      type = typeof(PostcardData),
               includeInServerResponse = false,
    };

    PostcardsRequest.GetPostcards(baseOptions
        , cacheOptions
      , GetPostcardsFailedCallback
        , GetPostcardsSuccessCallback
        , CacheCallBack );

  }

  public void GetPostcardsSuccessCallback( Evrario.ResponseObjectHandler objHandler )
  {
    m_delegate.GetPostcardsSuccess( objHandler );
  }

  public void GetPostcardsFailedCallback( Hashtable error )
  {
    m_delegate.GetPostcardsFail( error );
  }

  /// <summary>
  /// Cached results reach the delegate exactly like server results.
  /// </summary>
  public void CacheCallBack( Evrario.ResponseObjectHandler objHandler )
  {
    m_delegate.GetPostcardsSuccess( objHandler );
  }
}
