using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Simple Graphic class that does not draw/fill a mesh.
/// Use this when you want the graphics raycast functionality without the actual graphics.
/// </summary>
public class NonDrawingGraphic : Graphic
{
    /// <summary>
    /// No-ops so no material or mesh rebuild is ever scheduled; raycasts still hit the rect.
    /// </summary>
    public override void SetMaterialDirty() {
        return;
    }

    public override void SetVerticesDirty() {
        return;
    }

    /// Probably not necessary since the chain of calls `Rebuild()`->`UpdateGeometry()`->`DoMeshGeneration()`->`OnPopulateMesh()` won't happen; so here really just as a fail-safe.
    protected override void OnPopulateMesh(VertexHelper vh) {
        // Clearing leaves an empty mesh if this ever runs.
        vh.Clear();
        return;
    }
}
