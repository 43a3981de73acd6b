using UnityEngine;

/// <summary>
/// One material per enemy, shared by scripts that query it.
/// </summary>
public class EnemyMaterial : MonoBehaviour {
    // Begin Fields
    public Material SharedMaterial;

    // End Fields
    // Begin Methods
    public Material GetSharedMaterial() {
        // Returns the field itself, so edits affect every user.
        return SharedMaterial;
    }

    // End Methods
} // EnemyMaterial
