/*
 * Deletes a thrown bone once it rises above y = 4, and each frame sets its draw order from its
 * height.
 */
using UnityEngine;

public class Bone_Thrown : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;

    // Update is called once per frame
    void Update()
    {
        if(transform.position.y > 4f) {
            Destroy(gameObject);
        }

        spriteRenderer = GetComponent<SpriteRenderer>();
        // y = 1.5 gives -150 after negation, so lower objects draw on top.
        int sortingOrder = (int)(transform.position.y * 100);
        spriteRenderer.sortingOrder = (-sortingOrder);
    }
}
