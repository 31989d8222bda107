/*
 * Obstacle that also plays the board-on-board sound when it hits another board-tagged object
 * faster than 1 unit per second.
 */
using UnityEngine;

public class ObstacleBoard : Obstacle {
	

	protected override void OnCollisionEnter(Collision collision) {
		// The base handler runs first, so the constraint release for non-ground hits still
		// happens.
		base.OnCollisionEnter (collision);
		
		string tag = collision.gameObject.tag;
		if(tag.Equals(ConstantRes.TAG_OBSTACLE_BOARD)) {
			if(collision.relativeVelocity.magnitude > 1) {
				AudioManager.Instance.PlaySfx(ConstantRes.SOUND_SFX_BOARD_X_BOARD, 0);
			}
		}
	}
}
