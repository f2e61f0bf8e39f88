using UnityEngine;

/// <summary>
/// Leg animation of the player's model. Movement calls Proceed every physics step; the clip of the
/// move whose velocity is nearest to the player's own is crossfaded, or the idle clip when he
/// stands.
/// </summary>
public class PlayerAnimation : MonoBehaviour
{
    public MoveAnimation[] moveAnimations;
    public AnimationClip idle;
    public float minWalkSpeed = 0.5f;

    Transform player;
    Vector3 lastPosition;

    void Start()
    {
        player = transform.root;
        lastPosition = player.position;
        foreach (MoveAnimation move in moveAnimations)
            move.Init();
    }

    public void Proceed()
    {
        // Ground velocity since the last call, in the player's own frame.
        Vector3 velocity = (player.position - lastPosition) / Time.deltaTime;
        lastPosition = player.position;
        velocity.y = 0;
        velocity = player.InverseTransformDirection(velocity);

        if (velocity.magnitude < minWalkSpeed)
        {
            animation.CrossFade(idle.name);
            return;
        }

        MoveAnimation best = moveAnimations[0];
        foreach (MoveAnimation move in moveAnimations)
        {
            if ((move.velocity - velocity).magnitude < (best.velocity - velocity).magnitude)
                best = move;
        }
        animation.CrossFade(best.clip.name);
    }
}
