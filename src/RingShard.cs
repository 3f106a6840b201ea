/*
 * On spawn, gives a shard rigidbody one push outward from its parent's origin along its local
 * position, plus an upward push and a random spin, so a ring breaks apart into flying pieces.
 */
using UnityEngine;
using Core.Utils;

public class RingShard : BaseBehaviour {

	private const float FORCE_POS_MIN = 1300f;
	private const float FORCE_POS_MAX = 1500f;
	private const float FORCE_MIN = 120f;
	private const float FORCE_MAX = 150f;
	private const float FORCE_MIN_TORQUE = -2000f;
	private const float FORCE_MAX_TORQUE = 3000f;

	private Rigidbody m_body;

	[SerializeField] private bool m_applyForce = true;
	private Vector3 m_direction = new Vector3(0f, 0.5f, 0f);

	protected override void Awake() {
		base.Awake ();
		m_body = GetComponent<Rigidbody> ();
		if (m_applyForce) {
			// The outward part scales with the shard's offset, so outer shards fly harder: at
			// local position (0.5, 0, 0) with a roll of 1400 that is 700 on x, plus about 67
			// upward.
			m_body.AddForce (transform.localPosition * Random.Range (FORCE_POS_MIN, FORCE_POS_MAX) + m_direction * Random.Range (FORCE_MIN, FORCE_MAX));
			m_body.AddTorque (transform.localPosition * Random.Range (FORCE_MIN_TORQUE, FORCE_MAX_TORQUE));
		} else {
			// With m_applyForce off, the outward push is several times stronger, the lift is
			// smaller and the torque range is narrower.
			m_body.AddForce (transform.localPosition * Random.Range (6000f, 8000f) + Vector3.up * Random.Range(50f, 75f));
			m_body.AddTorque (transform.localPosition * Random.Range (-500f, 500f));
		}
	}
}
