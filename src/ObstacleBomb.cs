/*
 * Handles collisions for a bomb obstacle. Every hit first runs the base Obstacle handling, and
 * contact with a block or target faster than 1 unit per second plays a knock sound. A bullet
 * hitting a live bomb makes it explode. The explosion plays a sound, spawns a particle effect that
 * is destroyed after five seconds, and pushes each rigidbody within _explodeRadius away from the
 * bomb. The bomb is then marked dead.
 */
using UnityEngine;

public class ObstacleBomb : Obstacle
{
    public float _explodeForce;
    public float _explodeRadius;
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

        // The knock sound above still plays for a dead bomb, but only a live bomb can go on to
        // explode.
        if (!_alive) 
        {
            return;
        }

        if (!tag.Equals (ConstantRes.TAG_BULLET)) 
        {
            return;
        }

        AudioManager.Instance.PlaySfx (ConstantRes.SOUND_SFX_EXPLODE);

        GameObject explosionParticlePrefab = Resources.Load("Prefabs/ParticleEffect/Explosion") as GameObject;
        GameObject explosionParticle =  Instantiate (explosionParticlePrefab,
                                                           transform.position,
                                                           Quaternion.identity) as GameObject;
        Destroy (explosionParticle, 5.0f);

        Collider[] hitColliders = Physics.OverlapSphere(transform.position, _explodeRadius);
        foreach (Collider hitCollider in hitColliders) 
        {
            // Colliders without a rigidbody cannot take force, and the bomb's own collider is
            // skipped.
            if(hitCollider.rigidbody == null || hitCollider == collider)
            {
                continue;
            }

            hitCollider.rigidbody.AddExplosionForce(_explodeForce, transform.position, _explodeRadius,
                                       1.0f, ForceMode.Impulse);
        }

        // Being marked dead makes later bullet hits return early, so a bomb explodes at most once.
        SetAlive (false, true);
    }
    #endregion
}
