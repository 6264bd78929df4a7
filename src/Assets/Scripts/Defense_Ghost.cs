using UnityEngine;

public class Defense_Ghost : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        // The -0.2 shifts the sort point up, so y = 1 gives order -80.
        int sortingOrder = (int)((transform.position.y - 0.2f) * 100);
        spriteRenderer.sortingOrder = (-sortingOrder);

        // Ghosts that drift above y = 4 are removed.
        if(transform.position.y > 4f) {
            Destroy(gameObject);
        }
    }
}
