/*
 * Creates a new wipe from the prefab on every GameOver event and parents it under this object.
 */
using Core.Utils;
using UnityEngine;

public class GameOverWipeController : BaseBehaviour {

    [SerializeField]
    private GameObject m_prefabGameOverWipe;

    protected override void Awake() {
        base.Awake();
        GameEvents.GameOver += HandleGameOver;
    }

    protected override void OnDestroy() {
        base.OnDestroy();
        GameEvents.GameOver -= HandleGameOver;
    }

    private void HandleGameOver() {
        GameObject newGameOverWipe = Instantiate(m_prefabGameOverWipe);
        // Passing false keeps the prefab's local position, rotation and scale instead of
        // preserving its world placement.
        newGameOverWipe.transform.SetParent(transform, false);
    }
}
