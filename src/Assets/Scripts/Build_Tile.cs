/*
 * Marks a build tile as blocked while a defense overlaps it, exposes the result through CanBuild,
 * and keeps the tile's draw order tied to its height.
 */
using UnityEngine;

public class Build_Tile : MonoBehaviour
{
    private bool canBuild; //Check if player can build
    public bool CanBuild { get { return canBuild; } }

    private bool leftNode = false; 
    private bool onNode = false; 

    private SpriteRenderer spriteRenderer;
    private int collisionCount;

    void Start() {
        canBuild = true;
        collisionCount = 0;
    }

    // Update is called once per frame
    void Update()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        // The +1 offset pushes the tile behind things at the same height: y = 0 gives order -100.
        int sortingOrder = (int)((transform.position.y + 1) * 100);
        spriteRenderer.sortingOrder = (-sortingOrder);
    }

    private void OnTriggerEnter2D(Collider2D other) {
        //If there is a defense, do not build
        if(other.name == "Defense_Batcave(Clone)") {
            collisionCount += 1;
        } else if (other.name == "Defense_Tombstone(Clone)") {
            collisionCount += 1;
        } else if (other.name == "Defense_Wall(Clone)") {
            collisionCount += 1;
        }
        // Any trigger blocks building, but only the three named defenses are counted, so only they
        // keep it blocked after an exit.
        canBuild = false;
    }

    private void OnTriggerExit2D(Collider2D other) {
        //Calculate if there is something still there
        if(other.name == "Defense_Batcave(Clone)") {
            collisionCount -= 1;
        } else if (other.name == "Defense_Tombstone(Clone)") {
            collisionCount -= 1;
        } else if (other.name == "Defense_Wall(Clone)") {
            collisionCount -= 1;
        }
        // Two overlapping walls give a count of 2; one leaving drops it to 1, so building stays
        // off until both are gone.
        if(collisionCount == 0) {
            canBuild = true;
        }
    }
}
