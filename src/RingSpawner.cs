/*
 * Builds and tracks the vertical column of rings for a level and spawns the player ball.
 * CreateLevel spawns the ball, then places either the server level's listed chunks or randomly
 * rolled chunks, and always ends with a finish ring one step below the last ring. The tutorial
 * builds from a prefab group instead. m_ringsInPlay holds the rings top to bottom with the finish
 * last; smash events remove entries, and the ring count and progress are read from it. Each frame
 * only rings near the camera are kept active.
 */
using System.Collections.Generic;
using UnityEngine;
using Core.Utils;

public class RingSpawner : MonoSingleton<RingSpawner> {

	[System.Serializable]
	public class Level {
		public Difficulty[] difficulties;
	}

	public enum Difficulty {
		EASY = 0,
		MEDIUM,
		HARD,
		NUM_OF
	}

	/// <summary>
	/// Ring k, counting from 0, sits at local height (k + 1) * RING_SPACING, so the first ring is
	/// at -0.3, and the finish goes one step past the last counted ring.
	/// </summary>
	public const float RING_SPACING = -0.3f;

	[SerializeField] private Ring[] m_prefabRings;
	[SerializeField] private RingFinish m_finishRing;
	[SerializeField] private Ring m_fullSmashRing;
	[SerializeField] private Transform m_playerSpawnPoint;
	[SerializeField] private RingGroup m_tutorialRings;
	[SerializeField] private float m_continueYDistanceAboveTopRing;
	[SerializeField] private PlayerBall m_defaultBall;

	private RingFinish m_finish;

	/// <summary>
	/// Index 0 is the top ring still standing, which GetTopRing and the continue placement rely on.
	/// </summary>
	private List<Ring> m_ringsInPlay = new List<Ring>();

	private PlayerBall m_playerBall;

	private Vector3 m_playerStartPos;

	/// <summary>
	/// Number of rings placed for the level, excluding the finish; it is the denominator of
	/// GetPercentComplete.
	/// </summary>
	private int m_totalRings = 0;

	protected override void Init() {
		// Before the tutorial is done the game starts on the tutorial's rings.
		if (!FTUE.GetDone()) {
			CreateFTUE();
		}
	}

	protected override void Awake() {
		base.Awake ();
		GameEvents.RingSmashed += HandleRingSmashed;
		UIEvents.ItemEquipped += HandleItemEquipped;
		// The start position is captured once here, so every later respawn puts the ball back at
		// the same point.
		m_playerStartPos = m_playerSpawnPoint.position;
	}

	void HandleItemEquipped (InventoryItemAccessor itemInfo)
	{
        SpawnPlayerBall((BallThemeAccessor)itemInfo);
	}

    protected override void OnDestroy() {
		base.OnDestroy ();
		UIEvents.ItemEquipped -= HandleItemEquipped;
		GameEvents.RingSmashed -= HandleRingSmashed;
	}

	public Ring GetTopRing() {
		return m_ringsInPlay [0];
	}

	void HandleRingSmashed (Ring ring, bool awardPoints)
	{
		// Dropping the smashed ring moves the next one into index 0 and lowers the rings-left
		// count.
		m_ringsInPlay.Remove (ring);
		SoundManager.Instance.PlayClip (AudioClipName.ringSmashClip);
	}

	public int GetRingsLeft() {
		// The finish ring is left out of the count.
		return Mathf.Max(m_ringsInPlay.Count - 1, 0);
	}

	public float GetPercentComplete() {
		// Count - 1 leaves out the finish ring: with 10 rings placed and 3 rings plus the finish
		// left, the result is 1 - 3/10 = 0.7.
		return 1f - ((float)(m_ringsInPlay.Count - 1) / (float)m_totalRings);	
	}

	/// <summary>
	/// Destroys every ring and the finish ring, then resets the list and the count so a new level
	/// starts from empty.
	/// </summary>
	public void DestroyRings() {
		for (int r = 0; r < m_ringsInPlay.Count; r++) {
			Destroy (m_ringsInPlay [r].gameObject);
		}
		m_ringsInPlay.Clear ();
		if (m_finish != null) {
			Destroy (m_finish.gameObject);
			m_finish = null;
		}
		m_totalRings = 0;
	}

    public void CreateFTUE() {
        RingGroup rg = Instantiate(m_tutorialRings, transform, false);
        Ring[] rings = rg.GetRings();
        // The tutorial count is added to the existing total rather than replacing it, and the
        // finish ring is placed one step below that total.
        m_totalRings += rings.Length;
        for(int f = 0; f < rings.Length; f ++) {
            m_ringsInPlay.Add(rings[f]);
        }
        m_finish = Instantiate (m_finishRing, transform, false);
        m_finish.transform.localPosition = Vector3.up * RING_SPACING * (float) (m_totalRings + 1);
        m_ringsInPlay.Add (m_finish);
    }

	HoopSmashServerObject.LevelChunk GetRandomChunkFromLevel(HoopSmashServerObject.Level level) {
		// Chance weights need not sum to 1, because the roll covers the range from 0 to their sum.
		float totalChance = level.easySegmentChance + level.mediumSegmentChance + level.hardSegmentChance;
		float randChance = Random.Range (0f, totalChance);

		// The chances add up: with easy 0.5 and medium 0.3, rolls below 0.5 are easy, below 0.8
		// medium and the rest hard.
		if (randChance < level.easySegmentChance) {
			return LevelManager.Instance.GetRandomEasyChunk (level.patternChance);
		} else if (randChance < level.easySegmentChance + level.mediumSegmentChance) {
			return LevelManager.Instance.GetRandomMediumChunk (level.patternChance);
		} else {
			return LevelManager.Instance.GetRandomHardChunk (level.patternChance);
		}
	}

    public void ContinueFromOneLastChance() {
        
        // The ball is recreated at the spawn point with the old ball's material, then raised to a
        // fixed height above the top remaining ring.
        SpawnPlayerBall(null, true);
        Ring topRing = GetTopRing();
        Vector3 pos = m_playerBall.transform.position;
        pos.y = topRing.transform.position.y + m_continueYDistanceAboveTopRing;
        m_playerBall.transform.position = pos;
    }

    void SpawnPlayerBall(BallThemeAccessor item = null, bool isContinue = false)
    {
        Debug.Log("Ball theme : " + item);
        // The old ball's material is kept before that ball is destroyed, so a continue can carry
        // its look over to the new one.
        Material tempMat = null;
        if (m_playerBall)
        {
            MeshRenderer mr = m_playerBall.GetComponentInChildren<MeshRenderer>();
            tempMat = mr.material;
            Destroy(m_playerBall.gameObject);
            m_playerBall = null;
        }

        BallThemeAccessor ball = item;

        if (ball == null)
        {
            ball = HoopSmashThemeUtils.Instance.GetCurrentlyEquippedBall();
        }


        // If no ball is passed and none is equipped, the default ball is spawned.
        PlayerBall playerBallPrefab = ball != null ? ball.m_ball : m_defaultBall;
        m_playerBall = Instantiate(playerBallPrefab, m_playerSpawnPoint);
        m_playerBall.transform.position = m_playerStartPos;
        // The saved material is reapplied only on continue; on a normal spawn the prefab's own
        // material stays.
        if (isContinue)
        {
            MeshRenderer mr = m_playerBall.GetComponentInChildren<MeshRenderer>();

            mr.material = tempMat;
        }
    }

    public void CreateLevel(int levelNum) {
		HoopSmashServerObject.Level currentLevel = LevelManager.Instance.GetLevelDataForCurrentLevel ();

		

        SpawnPlayerBall();

        // A level with a non-empty chunk list is built exactly as listed; a missing level or one
        // without chunks is rolled at random.
        try
        {
            if (currentLevel != null && currentLevel.chunks != null && currentLevel.chunks.Length > 0)
            {
                CreateOverrideLevel(currentLevel, levelNum);
            }
            else
            {
                CreateRandomisedLevel(currentLevel, levelNum);
            }
        }
        catch (System.Exception err)
        {
            Debug.LogError(err);
        }
        finally
        {
            // Runs even if building throws, so the level always ends with a fresh finish ring
            // placed after however many rings were made.
            if (m_finish != null)
            {
                Destroy(m_finish.gameObject);
            }
            m_finish = Instantiate(m_finishRing, transform, false);
            m_finish.transform.localPosition = Vector3.up * RING_SPACING * (float)(m_totalRings + 1);
            m_ringsInPlay.Add(m_finish);
        }

		

	}

	private void CreateRandomisedLevel(HoopSmashServerObject.Level levelObj, int levelNum) {
		HoopSmashServerObject.HoopSmashGameSettings gameSettings = HoopSmashGameSettingsManager.Instance.GetGameSettings ();
		int numHoops;
		if (levelObj == null) {
			numHoops = gameSettings.levelSettings.excessLevelsNumHoops;
			// With no level data the seed comes from the clock, so these extra levels differ on
			// each play.
			Random.InitState ((int)Date.GetEpochTimeSeconds());

		} else {
			int seed = levelObj.seed; 
			// The seed is offset per level number, so seed 7 on level 3 gives 307, and the same
			// level always rolls the same layout.
			seed += levelNum * 100;
			Random.InitState (seed);
			numHoops = levelObj.numHoops;
		}

		m_totalRings = 0;

        if (FTUE.GetDone() && gameSettings.gameplaySettings.ringSettings.firstRingFullySmashable)
        {
            // The hoop target is raised by one so that the extra fully smashable first ring does
            // not use up one of the level's hoops.
            ++numHoops;

            Ring fullSmashRing = Instantiate(m_fullSmashRing, transform, false);
            fullSmashRing.transform.localPosition = Vector3.up * RING_SPACING * (float)(m_totalRings + 1);
            m_totalRings += 1;
            fullSmashRing.SetSpinTime(gameSettings.gameplaySettings.ringSettings.firstRingRotateDuration);
            m_ringsInPlay.Add(fullSmashRing);
        }

		// Whole chunks are added until the target count is reached; the last chunk may be cut
		// short by the break below.
		while (m_totalRings < numHoops) {

			HoopSmashServerObject.LevelChunk randChunk = null;
			if (levelObj != null) {
				randChunk = GetRandomChunkFromLevel (levelObj);
			}

			// The fallback is a hard chunk with pattern chance 0.5, used when there is no level
			// data or the roll gives no chunk.
			if (randChunk == null) {
				randChunk = LevelManager.Instance.GetRandomHardChunk (0.5f);
			}

			foreach (HoopSmashServerObject.LevelChunk.Hoop hoop in randChunk.hoops) {
				// A hoop size of 1 selects the first prefab, so sizes run from 1 up to the number
				// of prefabs.
				Ring ring = Instantiate (m_prefabRings [hoop.size - 1], transform, false);
				// Anticlockwise hoops get a negative spin time, which makes Ring turn the other
				// way.
				float timeMod = (!hoop.clockwise) ? -1f : 1f;
				ring.SetSpinTime (hoop.rotateTime * timeMod);
				ring.transform.localPosition = Vector3.up * RING_SPACING * (float)(m_totalRings + 1);
				m_ringsInPlay.Add (ring);
				++m_totalRings;
				if (m_totalRings >= numHoops) {
					break;
				}
			}

		}


	}

	private void CreateOverrideLevel(HoopSmashServerObject.Level levelObj, int levelNum) {
		HoopSmashServerObject.HoopSmashGameSettings gameSettings = HoopSmashGameSettingsManager.Instance.GetGameSettings ();

		m_totalRings = 0;
		int seed = levelObj.seed;
		seed += levelNum * 100;
		Random.InitState (seed);

        if (FTUE.GetDone() && gameSettings.gameplaySettings.ringSettings.firstRingFullySmashable)
        {
            Ring fullSmashRing = Instantiate(m_fullSmashRing, transform, false);
            fullSmashRing.transform.localPosition = Vector3.up * RING_SPACING * (float)(m_totalRings + 1);
            m_totalRings += 1;
            fullSmashRing.SetSpinTime(gameSettings.gameplaySettings.ringSettings.firstRingRotateDuration);
            m_ringsInPlay.Add(fullSmashRing);
        }


		// Every hoop of every listed chunk is placed, so the ring count comes from the chunks and
		// not from a hoop target.
		foreach (string chunkID in levelObj.chunks) {

			HoopSmashServerObject.LevelChunk chunk = LevelManager.Instance.GetChunkFromID (chunkID);

			foreach (HoopSmashServerObject.LevelChunk.Hoop hoop in chunk.hoops) {
				Ring ring = Instantiate (m_prefabRings [hoop.size - 1], transform, false);
				float timeMod = (!hoop.clockwise) ? -1f : 1f;
				ring.SetSpinTime (hoop.rotateTime * timeMod);
				ring.transform.localPosition = Vector3.up * RING_SPACING * (float)(m_totalRings + 1);
				m_ringsInPlay.Add (ring);
				++m_totalRings;
			}
		}
	}

	protected override void Update() {
		base.Update ();
		for (int i = 0; i < m_ringsInPlay.Count; i++) {
			float camY = Camera.main.transform.position.y;
			float ringY = m_ringsInPlay [i].transform.position.y;
			// A ring is active only while it is within 5 units vertically of the main camera, so
			// rings far above or below are hidden.
			if (Mathf.Abs (camY - ringY) < 5f) {
				m_ringsInPlay [i].gameObject.SetActive (true);
			} else {
				m_ringsInPlay [i].gameObject.SetActive (false);
			}
		}

	}
}
