/*
 * Collects its child rings once in Awake and stacks them 0.3 units apart downwards, in the order
 * GetComponentsInChildren returns them, beneath the group's origin.
 */
using UnityEngine;
using Core.Utils;

public class RingGroup : BaseBehaviour {

	/// <summary>
	/// Set in the inspector and only handed back by GetDifficulty.
	/// </summary>
	[SerializeField] private RingSpawner.Difficulty m_difficulty;

	private Ring[] m_rings;

	protected override void Awake() {
		base.Awake ();
		m_rings = GetComponentsInChildren<Ring> ();
		for (int r = 0; r < m_rings.Length; r++) {
			Vector3 pos = m_rings [r].transform.localPosition;
			pos.y = r * -0.3f;
			m_rings [r].transform.localPosition = pos;
		}
	}

	public RingSpawner.Difficulty GetDifficulty() {
		return m_difficulty;
	}

	public Ring[] GetRings() {
		return m_rings;
	}
}
