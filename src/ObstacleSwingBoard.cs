/*
 * Plays the ball-swing sound on every collision, whatever hit it and however fast, after the base
 * Obstacle handling.
 */
using UnityEngine;

public class ObstacleSwingBoard : Obstacle {
	
	protected override void OnCollisionEnter(Collision collision)
	{
		base.OnCollisionEnter (collision);
		
		AudioManager.Instance.PlaySfx (ConstantRes.SOUND_SFX_BALL_X_SWING, 0f);

	}
	
}
