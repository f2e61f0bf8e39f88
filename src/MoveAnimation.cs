/*
 * Holds a clip and its movement velocity; Init flattens the velocity to the ground plane and
 * derives speed and heading from it.
 */
using UnityEngine;

[System.Serializable]
public class MoveAnimation
{
    public AnimationClip clip;
    public Vector3 velocity;
    float weight;
    bool currentBest;
    [HideInInspector]
    public float speed;
    [HideInInspector]
    public float angle;
    public void Init()
    {
        velocity.y = 0;
        speed = velocity.magnitude;
        // Heading is in degrees from +Z toward +X, so a velocity of (1, 0, 1) gives 45.
        angle = Mathf.Atan2(velocity.x, velocity.z) * Mathf.Rad2Deg;
    }
}
