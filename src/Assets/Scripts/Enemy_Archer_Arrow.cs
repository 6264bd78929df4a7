/*
 * An archer's arrow that draws by height, disappears below y = -4, and is removed on touching a
 * bat or wall. It logs every trigger name.
 */
using UnityEngine;

public class Enemy_Archer_Arrow : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;
    // Update is called once per frame
    void Update()
    {
        if(transform.position.y < -4f) {
            Destroy(gameObject);
        }

        spriteRenderer = GetComponent<SpriteRenderer>();
        int sortingOrder = (int)((transform.position.y - 0.3f) * 100);
        spriteRenderer.sortingOrder = (-sortingOrder);
    }

    private void OnTriggerEnter2D(Collider2D other) {
        Debug.Log(other.name);
        // The bat removes itself on the same contact, so both disappear.
        if(other.name == "Defense_Bat(Clone)") {
            Destroy(gameObject);
        } else if(other.name == "Defense_Wall(Clone)") { 
            Destroy(gameObject);
        }
    }
}
