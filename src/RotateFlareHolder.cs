using UnityEngine;
using UnityEngine.UI;
using Core.Utils;
/// <summary>
/// Spins the object every frame about three axes at 60, 30 and 12 degrees per second, independent
/// of frame rate.
/// </summary>
public class RotateFlareHolder : MonoBehaviour {

	
	// Update is called once per frame
	void Update () {
        transform.Rotate(Vector3.down * Time.deltaTime * 60f);
        transform.Rotate(Vector3.left * Time.deltaTime * 30f);
        transform.Rotate(Vector3.back * Time.deltaTime * 12f);
    }
}
