/*
 * A flying bat that draws by height, disappears above y = 4, and is removed when an archer's arrow
 * touches it.
 */
using UnityEngine;

public class Defense_Bat : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;

    // Update is called once per frame
    void Update()
    {
        if(transform.position.y > 4f) {
            Destroy(gameObject);
        }

        spriteRenderer = GetComponent<SpriteRenderer>();
        int sortingOrder = (int)((transform.position.y - 0.3f) * 100);
        spriteRenderer.sortingOrder = (-sortingOrder);
    }

    private void OnTriggerEnter2D(Collider2D other) {
        // The arrow also destroys itself on this contact, so both vanish.
        if(other.name == "Enemy_Archer_Arrow(Clone)") {
            Destroy(gameObject);
        }
    }
}
