using UnityEngine;
using Core.Utils;

public class Ring : BaseBehaviour {

	float m_spinTime;

	protected override void Start() {
		base.Start();
		// Each segment takes the level palette's colour of its kind.
		foreach (MeshRenderer segment in GetComponentsInChildren<MeshRenderer> ()) {
			segment.material.color = ColorManager.Instance.GetColorFromlocation (segment.CompareTag ("Smashable") ? PaletteManager.ColourLocation.SMASHABLE_TOP : PaletteManager.ColourLocation.SOLID_TOP);
		}
	}

	protected override void Update() {
		base.Update();
		// Rotation is derived from the shared timer, not accumulated per frame, so every ring
		// stays in phase and freezes together when the timer's slow-mo is zero. A spin time of 2
		// gives one full turn every 2 timer seconds; a negative value spins the other way, and a
		// ring whose spin time was never set (0) stays still.
		float t = m_spinTime != 0f ? RingTimer.Instance.GetTime () / m_spinTime : 0f;
		transform.rotation = Quaternion.AngleAxis (360f * t, Vector3.up);
	}

	public void SetSpinTime(float spinTime) {
		m_spinTime = spinTime;
	}
}
