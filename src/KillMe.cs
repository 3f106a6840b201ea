/*
 * Waits one second, fades m_splat's alpha from 1 to 0 over about one second, then destroys the
 * GameObject; without a splat it only waits.
 */
using Core.Debugging;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class KillMe : MonoBehaviour
{
	[SerializeField] private SpriteRenderer	m_splat = null;
	
	private IEnumerator Start()
	{
		yield return new WaitForSeconds(1f);

		float timer = 0;
		Color imageColour = Color.white;

		if (m_splat != null)
		{
			imageColour = m_splat.color;
		}
		
		while (timer < 1)
		{
			timer += Time.deltaTime;
			imageColour.a = 1 - (timer/1f);
			
			if (m_splat != null)
			{
				m_splat.color = imageColour;
			}
			
			yield return null;
		}
		
		Destroy(gameObject);
	}
}
