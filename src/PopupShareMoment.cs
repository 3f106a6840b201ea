/*
 * Shows a popup with a horizontal carousel of share cards, filled from static images and names
 * that callers set before ShowPopup. ShowPopup instantiates the prefab under the screen canvas and
 * calls Initialize, which builds one ShareCell per prefab, pads the row so the end cells can be
 * centred, and hooks EndDrag to the scroll view. When a drag ends, the content eases to the
 * current or a neighbouring cell over several Update calls. Pressing a cell centres it, waits,
 * renders it to a texture, posts that through NativeShare with the share link, then plays the
 * outro and destroys the popup.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Core.Utils;
using UI;
using Evrario;
using Core.Audio;

public class PopupShareMoment : BaseBehaviour
{
  /// <summary>
  /// Resources path loaded by ShowPopup.
  /// </summary>
  public const string PREFAB_NAME = "Prefabs/PopUps/PopUpShareMoment";

  /// <summary>
  /// Seconds between pressing a cell and rendering it.
  /// </summary>
  public const float DELAY_BEFORE_SENDING_SHARE_MOMENT = 1f;
  const string ANIM_OUTRO = "Outro";
  const float SCROLL_MOVEMENT_DURATION = 0.2f;
  /// <summary>
  /// Content released within 80 units of the current cell's position springs back; further away it
  /// moves one cell.
  /// </summary>
  const float SCROLL_DRAG_THRESHOLD = 80f;

  const string MENU_CANCEL = "MENU_CANCEL";
  const string BUTTON_PRESSED_AUDIO = "BUTTON_POSITIVE";

  [SerializeField]
  ScrollRect m_scrollRect;
  [SerializeField]
  GameObject[] m_shareCellPrefabs;
  [SerializeField]
  Transform m_scrollViewContent;
  [SerializeField]
  HorizontalLayoutGroup m_scrollViewLayoutGroup;
  [SerializeField]
  RectTransform m_viewPort;

  [SerializeField]
  ShareMomentScrollView m_scrollViewMessageHandler;

  [SerializeField]
  GameObject m_renderTextureRig;

	Texture2D m_textureToPost;
	/// <summary>
	/// Only the most recently shown popup is tracked; HidePopup destroys that one.
	/// </summary>
	static GameObject s_popupGameObject;

  int m_score;
  string m_shareLink;

	/// <summary>
	/// Static so they can be set before the popup exists; they keep their values for later popups
	/// until set again.
	/// </summary>
	static Texture2D s_inGameScreenShot;
	static Texture2D s_characterImage;
  static Texture2D s_unlockedCharacterImage;
  static string s_characterName;
  static string s_unlockedCharacterName;

  ShareCell[] m_shareCells;
  int m_currentCell;

  float m_movementStartX;
  float m_movementDeltaX;
  float m_movementDuration;
  float m_movementTime;
  bool m_isMoving;

  /// <summary>
  /// Drives the eased movement each frame.
  /// </summary>
  protected override void Update()
  {
    MoveUpdate();
  }

  /// <summary>
  /// Needs at least one cell prefab, because the padding reads the first and last cells.
  /// </summary>
  void Initialize( int score, string shareLink )
  {
    m_shareLink = shareLink;
    m_score = score;

    int numShareCells = m_shareCellPrefabs.Length;
    m_shareCells = new ShareCell[numShareCells];

    for( int i = 0; i < numShareCells; ++i )
    {
      GameObject cellPrefab = m_shareCellPrefabs[i];

      // Make it parented to the scroll rect content.
      GameObject shareCellGameObject = Instantiate( cellPrefab, m_scrollViewContent );
      ShareCell shareCell = shareCellGameObject.GetComponentInChildren<ShareCell>();
      shareCell.Init( this, i, s_inGameScreenShot, s_characterImage, s_unlockedCharacterImage, s_characterName, s_unlockedCharacterName, m_score, m_shareLink );
      m_shareCells[i] = shareCell;
    }

    // Update the padding so we can see half of the first and last cells.
    m_scrollViewLayoutGroup.padding.left = ( int ) ( ( m_viewPort.rect.width - ( m_shareCells[0].transform as RectTransform ).rect.width ) / 2.0f );
    m_scrollViewLayoutGroup.padding.right = ( int ) ( ( m_viewPort.rect.width - ( m_shareCells[numShareCells - 1].transform as RectTransform ).rect.width ) / 2.0f );

    // Start off at cell 0.
    m_currentCell = 0;
    m_isMoving = false;

    m_scrollViewMessageHandler.Init( EndDrag );
  }

  /// <summary>
  /// Despite its name, returns how far cell n's left edge lies from cell 0's, the sum of earlier
  /// widths plus spacing: widths 600 and spacing 40 give 1280 for n = 2. Negated, it is the content
  /// x that centres cell n.
  /// </summary>
  float CentreOfShareCell( int n )
  {
    float spacing = m_scrollViewLayoutGroup.spacing;
    n = Mathf.Clamp( n, 0, m_shareCells.Length - 1 );
    float xPos = 0.0f;
    for( int i = 0; i < n; ++i )
    {
      xPos += ( m_shareCells[i].transform as RectTransform ).rect.width;
      xPos += spacing;
    }

    return xPos;
  }

  /// <summary>
  /// A smaller content x means the row was dragged left, toward the next cell: with target 0 and
  /// release at -150, the gap exceeds 80, so cell 1 is chosen. At either end nothing moves past the
  /// last or first cell.
  /// </summary>
  void EndDrag()
  {
    // Get which is nearest.
    float centre = -CentreOfShareCell( m_currentCell );

    float curX = m_scrollViewContent.localPosition.x;
    if( Mathf.Abs( curX - centre ) < SCROLL_DRAG_THRESHOLD )
    {
      MoveToCell( m_currentCell );
    }
    else if( curX < centre )
    {
      if( m_currentCell < m_shareCells.Length - 1 )
      {
        m_currentCell++;
        MoveToCell( m_currentCell );
      }
    }
    else if( curX > centre )
    {
      if( m_currentCell > 0 )
      {
        m_currentCell--;
        MoveToCell( m_currentCell );
      }
    }
  }

  /// <summary>
  /// Jumps straight to m_currentCell's position with no easing and stops scroll inertia.
  /// </summary>
  void SnapToCell( int cellNum )
  {
    float centre = -CentreOfShareCell( m_currentCell );
    Vector3 newScrollViewContentPos = m_scrollViewContent.localPosition;
    newScrollViewContentPos.x = centre;
    m_scrollViewContent.localPosition = newScrollViewContentPos;
    m_scrollRect.velocity = Vector2.zero;
  }

  /// <summary>
  /// Records start and distance for MoveUpdate; the target comes from m_currentCell, which callers
  /// set first. Zeroing the ScrollRect velocity stops inertia fighting the ease.
  /// </summary>
  void MoveToCell( int cellNum )
  {
    float centre = -CentreOfShareCell( m_currentCell );
    m_movementStartX = m_scrollViewContent.localPosition.x;
    m_movementDeltaX = centre - m_movementStartX;

    m_movementDuration = SCROLL_MOVEMENT_DURATION;
    m_movementTime = 0.0f;
    m_isMoving = true;

    m_scrollRect.velocity = Vector2.zero;
  }

  void MoveUpdate()
  {
    if( m_isMoving )
    {
      m_movementTime += Time.deltaTime;
      if( m_movementTime >= m_movementDuration )
      {
        // The last step lands exactly on the target, whatever the frame timing.
        PositionScrollX( m_movementStartX + m_movementDeltaX );
        m_isMoving = false;

        // Make sure the velocity is reset.
        m_scrollRect.velocity = Vector2.zero;
      }
      else
      {
        float t = m_movementTime;
        t /= m_movementDuration;

        // This gives quadratic easing.
        float curPosX = ( -m_movementDeltaX * t * ( t - 2 ) ) + m_movementStartX;
        PositionScrollX( curPosX );
      }
    }
  }

  void PositionScrollX( float x )
  {
    Vector3 newScrollViewContentPos = m_scrollViewContent.localPosition;
    newScrollViewContentPos.x = x;
    m_scrollViewContent.localPosition = newScrollViewContentPos;
  }

	public static void SetScreenShot( Texture2D texture ) //For in-game screenshot
	{
		s_inGameScreenShot = texture;
	}

  public static void SetCharacterImageAndName( Texture2D texture, string name )
  {
    s_characterImage = texture;
    s_characterName = name;
  }

  public static void SetUnlockedCharacterImageAndName( Texture2D texture, string name )
  {
    s_unlockedCharacterImage = texture;
    s_unlockedCharacterName = name;
  }

  void Share( )
  {
		string messageForOthers = m_shareLink;
    NativeShare.PostImage(messageForOthers, m_textureToPost);
  }

  /// <summary>
  /// The rig is created after one frame end and read only after another; it is destroyed once the
  /// texture is posted.
  /// </summary>
  IEnumerator RenderCellSnapShot( RectTransform cell )
  {
    yield return new WaitForEndOfFrame();

    GameObject rig = Instantiate( m_renderTextureRig );
    RenderTextureRig rtr = rig.GetComponent<RenderTextureRig>();
    rtr.Init( cell.gameObject, ( int ) cell.rect.width, ( int ) cell.rect.height );

    yield return new WaitForEndOfFrame();

		m_textureToPost = rtr.Render();
    Share();

    Destroy( rig );
  }

  public static PopupShareMoment ShowPopup( int score, string shareLink )
  {
    GameObject shareMomentPrefab = Resources.Load( PREFAB_NAME ) as GameObject;
    // SetAsLastSibling, called next, makes the popup draw over its sibling UI.
    GameObject uncastPopupGameObject = Instantiate( shareMomentPrefab, ScreenManager.Instance.GetCanvas().transform );
    uncastPopupGameObject.transform.SetAsLastSibling();
    s_popupGameObject = uncastPopupGameObject;
    PopupShareMoment shareMomentPopUp = uncastPopupGameObject.GetComponent<PopupShareMoment>();
    shareMomentPopUp.Initialize( score, shareLink );
    return shareMomentPopUp;
  }

  public static void HidePopup()
  {
    if( s_popupGameObject != null )
    {
      Destroy( s_popupGameObject );
      s_popupGameObject = null;
    }
  }

  public void OnPressedSendButton()
  {
    PressedCell( m_currentCell );
  }

  /// <summary>
  /// Disabling the ScrollRect stops drags and inertia while the cell is rendered. Content x is set
  /// so the cell sits at half the mask width: a cell at 1280 in a 1000-wide mask gives content x
  /// -780.
  /// </summary>
  public void PressedCell( int index )
  {
    MonoSingleton<AudioManager>.Instance.PlayOneShot( BUTTON_PRESSED_AUDIO );
    ShareCell shareCell = m_shareCells[index];
    RectTransform scrollContent = m_scrollRect.content;
    RectTransform mask = m_scrollRect.viewport;
    RectTransform cellRect = shareCell.transform as RectTransform;

    // Disable the scroll rect.
    m_scrollRect.enabled = false;

    // Offset the cell so it's centred.
    Vector3 contentPos = scrollContent.localPosition;
    contentPos.x = -( cellRect.localPosition.x - ( mask.rect.width / 2f ) );
    scrollContent.localPosition = contentPos;

    StartCoroutine( SendSharedImageAfterDelay( shareCell ) );
  }

  IEnumerator SendSharedImageAfterDelay( ShareCell shareCell )
  {
    yield return new WaitForSeconds( DELAY_BEFORE_SENDING_SHARE_MOMENT );

    // Yielding the nested IEnumerator makes Unity run the snapshot coroutine to its end before the
    // outro.
    yield return RenderCellSnapShot( shareCell.PartOfCellToBeRendered() );

    AnimateOut();
  }

  /// <summary>
  /// Destroys at once, with no outro animation.
  /// </summary>
  public void PressedOutSide()
  {
    Destroy( gameObject );
  }

  /// <summary>
  /// Plays the cancel sound on every destroy, including after a share.
  /// </summary>
  protected override void OnDestroy()
  {
    MonoSingleton<AudioManager>.Instance.PlayOneShot( MENU_CANCEL );
  }

  public void AnimateOut()
  {
    UIAnimator animator = GetComponent<UIAnimator>();
    if( animator != null )
    {
      // HidePopup runs when the outro ends; without a UIAnimator the popup stays open.
      animator.PlayAnimation( ANIM_OUTRO, HidePopup );
    }
  }
}
