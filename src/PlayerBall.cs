using Core.Debugging;
using Core.Utils;
using UnityEngine;

/// <summary>
/// The ball the player smashes down through the rings. While the screen is held (on the game
/// screen) the ball goes down ring by ring; at each ring the segment under the ball decides: a
/// smashable one breaks and scores, a solid one ends the run unless a shield takes the hit, and the
/// finish ring ends the level.
/// </summary>
public class PlayerBall : BaseBehaviour
{
    private const string TAG_SMASHABLE = "Smashable";

    [SerializeField] private float m_smashSpeed = 3f;
    [SerializeField] private float m_cameraHeight = 1f;
    [SerializeField] private GameObject m_prefabShards;
    [SerializeField] private GameObject m_prefabSplat;
    [SerializeField] private HoopPoint m_prefabHoopPoint;

    private bool m_smashing;
    private bool m_stopped;
    private bool m_waitForRelease;
    private int m_combo;

    protected override void Awake()
    {
        base.Awake();
        GameEvents.AddToScore += HandleAddToScore;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        GameEvents.AddToScore -= HandleAddToScore;
    }

    protected override void Update()
    {
        base.Update();

        Transform cameraTransform = Camera.main.transform;
        Vector3 cameraPos = cameraTransform.position;
        cameraPos.y = transform.position.y + m_cameraHeight;
        cameraTransform.position = cameraPos;

        bool held = Input.GetMouseButton(0);
        if (held == false)
        {
            m_waitForRelease = false;
        }

        // Played only on the game screen, until the ball dies or finishes.
        bool smash = held && m_waitForRelease == false && m_stopped == false && FindObjectOfType<GameScreen>() != null;
        if (smash != m_smashing)
        {
            SetSmashing(smash);
        }

        if (m_smashing)
        {
            Vector3 pos = transform.position;
            pos.y -= m_smashSpeed * Time.deltaTime;
            transform.position = pos;

            Ring ring = RingSpawner.Instance.GetTopRing();
            if (pos.y <= ring.transform.position.y)
            {
                HitRing(ring);
            }
        }
    }

    private void SetSmashing(bool smashing)
    {
        m_smashing = smashing;
        if (smashing)
        {
            GameEvents.SendSmashStartedEvent();
        }
        else
        {
            m_combo = 0;
            GameEvents.SendSmashEndedEvent();
        }
    }

    private void HitRing(Ring ring)
    {
        if (ring is RingFinish)
        {
            Stop();
            GameEvents.SendHitFinishEvent();
        }
        else if (GetSegmentUnderBall(ring).CompareTag(TAG_SMASHABLE))
        {
            // The tutorial's rings score nothing.
            Smash(ring, FTUE.GetDone());
        }
        else if (LevelManager.Instance.DoesPlayerHaveShield())
        {
            LevelManager.Instance.SpendShield();
            if (HoopSmashGameSettingsManager.Instance.GetGameSettings().gameplaySettings.shieldSettings.shieldBreaksRing)
            {
                Smash(ring, false);
            }
            else
            {
                // The ball bounces back onto the ring and waits for the next press.
                transform.position = new Vector3(transform.position.x, ring.transform.position.y + 0.01f, transform.position.z);
                m_waitForRelease = true;
                SetSmashing(false);
            }
        }
        else
        {
            Debugger.Log("PlayerBall: hit a solid segment");
            Stop();
            SoundManager.Instance.PlayClip(AudioClipName.ballSmashClip);
            Instantiate(m_prefabSplat, transform.parent).transform.position = transform.position;
            GameEvents.SendPlayerSmashedEvent();
            GameEvents.SendGameOverEvent();
        }
    }

    private void Smash(Ring ring, bool awardPoints)
    {
        GameEvents.SendRingSmashedEvent(ring, awardPoints);
        Instantiate(m_prefabShards, ring.transform.parent).transform.position = ring.transform.position;
        Destroy(ring.gameObject);

        if (awardPoints)
        {
            m_combo++;
            ScoreManager.Instance.AddToScore(m_combo);
        }
    }

    private void Stop()
    {
        m_stopped = true;
        if (m_smashing)
        {
            SetSmashing(false);
        }
    }

    /// <summary>
    /// The segment whose angle, after the ring's current rotation, is nearest the ball's angle
    /// around the pole.
    /// </summary>
    private Transform GetSegmentUnderBall(Ring ring)
    {
        Vector3 offset = transform.position - ring.transform.position;
        float ballAngle = Mathf.Atan2(offset.x, offset.z) * Mathf.Rad2Deg;

        Transform under = null;
        float nearest = 0f;
        foreach (Transform segment in ring.transform)
        {
            float distance = Mathf.Abs(Mathf.DeltaAngle(segment.eulerAngles.y, ballAngle));
            if (under == null || distance < nearest)
            {
                under = segment;
                nearest = distance;
            }
        }
        return under;
    }

    private void HandleAddToScore(int amount)
    {
        Instantiate(m_prefabHoopPoint, MonoSingleton<UI.ScreenManager>.Instance.GetCanvas().transform).Config(amount);
    }
}
