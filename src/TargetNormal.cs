/*
 * A target that plays the block-on-block sound when it hits another target or a normal obstacle at
 * a relative speed above 1, after Target's collision handling.
 */
using UnityEngine;

public class TargetNormal : Target {

	protected override void OnCollisionEnter(Collision collision)
	{
		base.OnCollisionEnter (collision);

		string tag = collision.gameObject.tag;
		if (tag.Equals (ConstantRes.TAG_TARGET) || tag.Equals (ConstantRes.TAG_OBSTACLE_NORMAL)) {
			if (collision.relativeVelocity.magnitude > 1.0f)
			{
				AudioManager.Instance.PlaySfx (ConstantRes.SOUND_SFX_BLOCK_X_BLOCK, 0f);
			}
				
		}
	}
	
}
