/*
 * Handles an obstacle that holds an extra ball. When a bullet hits it while it is alive, it plays
 * a sound and shows a particle burst that is destroyed after five seconds. It then hides
 * _insideBall, marks itself dead and gives the stage one more normal bullet. Faster contacts with
 * blocks or targets play a knock sound.
 */
using UnityEngine;

public class ObstacleBullet : Obstacle
{
    public GameObject _insideBall;
    private GameObject _bulletParticlePrefab;

    #region MonoBehaviour
    protected override void Start()
    {
        base.Start ();
        // The prefab is loaded once here so that each bullet hit only has to instantiate it.
        _bulletParticlePrefab = Resources.Load("Prefabs/ParticleEffect/Bullet") as GameObject;
    }

    protected override void OnCollisionEnter(Collision collision)
    {
        base.OnCollisionEnter (collision);

        // Unlike the bomb, a dead obstacle here returns before the knock sound as well.
        if (!_alive) 
        {
            return;
        }

        string tag = collision.gameObject.tag;
        if (tag.Equals (ConstantRes.TAG_OBSTACLE_NORMAL) || tag.Equals(ConstantRes.TAG_TARGET)) 
        {
            if (collision.relativeVelocity.magnitude > 1)
            {
                AudioManager.Instance.PlaySfx (ConstantRes.SOUND_SFX_BLOCK_X_BLOCK);
            }
        }

        if (tag != ConstantRes.TAG_BULLET) 
        {
            return;
        }

        AudioManager.Instance.PlaySfx (ConstantRes.SOUND_SFX_EXTRABALL);

        GameObject bulletParticle = Instantiate (_bulletParticlePrefab,
                                                           transform.position,
                                                           Quaternion.identity) as GameObject;
        Destroy (bulletParticle, 5.0f);
        _insideBall.SetActive (false);


        // Dead obstacles return early above, so each one grants at most one bullet.
        SetAlive (false, false);

        StageManager.Instance.AddBullet (ConstantRes.BULLET_NORMAL);
    }
    #endregion
}
