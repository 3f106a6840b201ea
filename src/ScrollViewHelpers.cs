/*
 * Moves a Unity ScrollRect's vertical normalized position to the cell at index over total cells,
 * either animated by Update or set at once. ScrollToSiblingIndex records the start and target
 * positions and starts a lerp that Update advances each frame, running the configured callback
 * when it completes.
 */
using System;
using UnityEngine;

public class ScrollViewHelpers : MonoBehaviour
{
	[SerializeField]
	private float m_scrollToSpeedFactor = 1f;

	[SerializeField]
	private UnityEngine.UI.ScrollRect m_scrollView;

	private float m_borderSize;

	private float m_scrollToStartPos;

	private float m_scrollToEndPos;

	private float m_scrollToLerpTime;

	private bool m_scrollingToPos;

	private Action m_scrollViewScrolledCallback;

	protected void Update()
	{
		if (m_scrollingToPos)
		{
			// Lerp time runs from 0 to 1, so a speed factor of 1 takes one second and a factor of
			// 2 takes half a second.
			m_scrollToLerpTime += Time.deltaTime * m_scrollToSpeedFactor;
			if (m_scrollToLerpTime >= 1f)
			{
				m_scrollToLerpTime = 1f;
				m_scrollingToPos = false;
			}
			float num = Mathf.Lerp(m_scrollToStartPos, m_scrollToEndPos, m_scrollToLerpTime);
			m_scrollView.verticalNormalizedPosition = Mathf.Clamp01(num);
			// Runs only on the frame the animation reaches its end, not when StopScrolling cancels
			// it.
			if (m_scrollViewScrolledCallback != null && !m_scrollingToPos)
			{
				m_scrollViewScrolledCallback();
			}
		}
	}

	public void ScrollToSiblingIndex(int index, int totalCells, float scrollCenterOffset = 0f)
	{
		// For example, index 3 of 10 with offset 0.05 gives 0.35, which is then clamped into 0..1.
		float num = (float)index / (float)totalCells;
		num += scrollCenterOffset;
		m_scrollToStartPos = m_scrollView.verticalNormalizedPosition;
		m_scrollToEndPos = Mathf.Clamp01(num);
		m_scrollingToPos = true;
		m_scrollToLerpTime = 0f;
		// Zeroing the velocity stops ScrollRect inertia from pulling against the animation.
		m_scrollView.velocity = Vector2.zero;
	}

	public void StopScrolling()
	{
		m_scrollingToPos = false;
	}

	public void Config(Action scrollingCallback, float borderSize = 0f)
	{
		m_borderSize = borderSize;
		// A null callback is allowed, because Update checks it before calling.
		m_scrollViewScrolledCallback = scrollingCallback;
	}

	public void SnapToSiblingIndex(int index, int totalCells, float scrollCenterOffset = 0f)
	{
		float num = (float)index / (float)totalCells;
		num += scrollCenterOffset;
		m_scrollToEndPos = Mathf.Clamp01(num);
		StopScrolling();
		m_scrollView.verticalNormalizedPosition = m_scrollToEndPos;
	}
}
