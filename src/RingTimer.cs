/*
 * Shared game clock that rings read for their rotation. It advances by frame time times a slow-mo
 * factor; starting a smash freezes it, and ending a smash or continuing resumes it at normal
 * speed.
 */
using UnityEngine;
using Core.Utils;

public class RingTimer : MonoSingleton<RingTimer> {

	float m_time = 0f;
	float m_slowMo = 1f;

	protected override void Init() {
		GameEvents.SmashStarted += HandleSmashStarted;
		GameEvents.SmashEnded += HandleSmashEnded;
		GameEvents.ContinueOneLastChance += HandleContinueOneLastChance;
	}

	public float GetTime() {
		return m_time;
	}

	public void SetSlowMo(float delta) {
		m_slowMo = delta;
	}

	public void SetTime(float time) {
		m_time = 0f;
	}

	void HandleSmashStarted ()
	{
		m_slowMo = 0f;
	}

	void HandleSmashEnded ()
	{
		m_slowMo = 1f;
	}

    void HandleContinueOneLastChance()
    {
        m_slowMo = 1f;
    }

protected override void Update() {
		base.Update ();
		// Because the clock is scaled rather than paused, a slow-mo of 0.5 makes rings turn at
		// half speed.
		m_time += Time.deltaTime * m_slowMo;
	}
}
