/**
 * Repeat a single background image in a grid array of prefabs.
 */

using UnityEngine;

/**
 * Needs a sprite renderer to work.
 */
[RequireComponent(typeof(SpriteRenderer))]
public class RepeatSpriteBoundary : MonoBehaviour
{
    /** The number of times to repeat on the X axis. Leave at zero to keep the sprite's own width. Non-zero values will set the item's width so that that the total width of all items matches the parent's boundary width. */
    public float gridX = 0;

    /** The number of times to repeat on the Y axis. Leave at zero to keep the sprite's own height. Non-zero values will set the item's height so that that the total height of all items matches the parent's boundary height. */
    public float gridY = 0;

    /** The sprite renderer that we'll be using. Need it to get the width. */
    private SpriteRenderer sprite;

	// At the start of the game, create the background from the object's image.
	void Awake()
    {
        // We're going to repeat a single image to create a background, but let's start with the sprite.
        this.sprite = this.GetComponent<SpriteRenderer>();

        // Measure the item: How big is the sprite image we're using?
        var itemSize = new Vector2(this.sprite.bounds.size.x / transform.localScale.x, this.sprite.bounds.size.y / transform.localScale.y);
        var itemScale = new Vector3(1f, 1f, 1f);

        // Compute the grid size for the final sprite and adjust the scale for each item, if grid sizes were specified.
        if(this.gridX != 0)
        {
            // For example, a bounds width of 8 with gridX 4 gives items 2 wide. With an unscaled
            // width of 4, itemScale.x becomes 0.5.
            float itemWidth = this.sprite.bounds.size.x / this.gridX;
            itemScale.x = itemWidth / itemSize.x;
            itemSize.x = itemWidth;
        }

        if (this.gridY != 0)
        {
            float itemHeight = this.sprite.bounds.size.y / this.gridY;
            itemScale.y = itemHeight / itemSize.y;
            itemSize.y = itemHeight;
        }

        // Create an empty object to start from. Add the sprite back in to it.
        GameObject blanker = new GameObject();
        // The clones are copied from a fresh object holding only the sprite, so they never carry
        // this script and never tile again.
        SpriteRenderer blankSprite = blanker.AddComponent<SpriteRenderer>();
        blanker.transform.position = this.transform.position;
        blankSprite.sprite = this.sprite.sprite;

        // For every possible point in a X by Y grid, fill in a copy of the object.
        GameObject clone;
        // Tiles are added until their offsets reach the rounded bounds. With gridX 0 and
        // localScale.x 3, that gives 3 columns at the sprite's unscaled width.
        for (int y = 0; y * itemSize.y < Mathf.Round(this.sprite.bounds.size.y); y++)
        {
            for (int x = 0; x * itemSize.x < Mathf.Round(this.sprite.bounds.size.x); x++)
            {
                clone = Instantiate(blanker);
                // The offsets are subtracted, so tiles run left and down from this object's
                // position.
                clone.transform.position = this.transform.position - new Vector3(itemSize.x * x, itemSize.y * y, 0);
                clone.transform.localScale = itemScale;
                // Assigning parent keeps each clone's world position and scale.
                clone.transform.parent = this.transform;
            }
        }

        // Destroy the blank object and the image we're repeating.
        Destroy(blanker);
        // Only the original renderer is hidden. The object stays as the clones' parent.
        this.sprite.enabled = false;
    }
}
