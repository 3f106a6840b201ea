/*
 * Singleton component whose Init only caps the target frame rate at 60; its other methods have
 * empty bodies.
 */
using UnityEngine;
using Core.Utils;
using EvrarioRequests;
using UnityEngine.Advertisements;

public class Analytics : MonoSingleton<Analytics>
{
	//MonoBehaviour callbacks-----------

	protected override void Init ()
	{
		Application.targetFrameRate = 60;
	}
	//----------------------------------

	//Analytics-----------
	void FBInitCallback ()
	{
	}
	//----------------------------------


	public void OnApplicationPause (bool paused)
	{
	}
}
