/*
 * Repeats the sprite downward by creating child copies spaced one unscaled sprite height apart,
 * then hides the original renderer.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class TileSprite : MonoBehaviour {

	private SpriteRenderer sprite;
	
	void Awake () {
		sprite = GetComponent<SpriteRenderer>();
		
		// Dividing the bounds by the local scale gives the unscaled step; for example, a bounds
		// height of 4 at scale 2 gives a step of 2.
		Vector2 spriteSize = new Vector2(sprite.bounds.size.x / transform.localScale.x, sprite.bounds.size.y / transform.localScale.y);
		
		GameObject blueprint = new GameObject();
		SpriteRenderer bpSprite = blueprint.AddComponent<SpriteRenderer>();
		blueprint.transform.position = transform.position;
		bpSprite.sprite = sprite.sprite;
		
		// Uses the scaled height, rounded: a height of 4 makes copies for i = 1 to 3, and the
		// blueprint sits at the original position.
		for (int i = 1; i < (int)Mathf.Round(sprite.bounds.size.y); i++) {
			GameObject currTile = Instantiate(blueprint);
			currTile.transform.position = transform.position - new Vector3(0, spriteSize.y, 0) * i;
            currTile.transform.parent = this.transform;
		}
        
        blueprint.transform.parent = this.transform;
		sprite.enabled = false;
	}
}
