/*
 * A plain obstacle that adds only a knock sound to the base collision handling, played when it
 * meets a block or target at a relative speed above 1.
 */
using UnityEngine;

public class ObstacleNormal : Obstacle
{
    #region MonoBehaviour
    protected override void OnCollisionEnter(Collision collision)
    {
        base.OnCollisionEnter (collision);

        string tag = collision.gameObject.tag;
        if (tag.Equals (ConstantRes.TAG_OBSTACLE_NORMAL) || tag.Equals(ConstantRes.TAG_TARGET)) 
        {
            if (collision.relativeVelocity.magnitude > 1)
            {
                AudioManager.Instance.PlaySfx (ConstantRes.SOUND_SFX_BLOCK_X_BLOCK);
            }
        }
    }
    #endregion
}
