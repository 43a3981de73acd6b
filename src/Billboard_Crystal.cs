using UnityEngine;

public class Billboard_Crystal : MonoBehaviour
{
    /// <summary>
    /// Update this instance.
    /// </summary>
    private void LateUpdate()
    {
        if (SceneManager.GetCurrentScene() != Game.Scene.BATTLE)
        {
            return;
        }


        // Look the camera.
        this.transform.LookAt(Camera.main.transform);

        // Revise the axis X and Z of the rotation coordinates.
        Vector3 aAngles = this.transform.rotation.eulerAngles;
        // Only yaw is kept, so the crystal turns toward the camera but stays upright.
        aAngles.x = 0;
        aAngles.z = 0;

        // Apply revised axis X and Z of rotation.
        this.transform.rotation = Quaternion.Euler(aAngles);
    }
}
