using UnityEngine;

/// <summary>
/// Blocks enemies with 200 health, switching to more damaged sprites as hits land and destroying
/// itself at zero.
/// </summary>
public class Defense_Wall : MonoBehaviour
{
    [SerializeField]
    private float _health = 200f;
    /// <summary>
    /// Fixed reference for the damage thresholds; it does not follow a different _health set in the
    /// Inspector.
    /// </summary>
    private float maxhealth = 200f;

    [SerializeField]
    private Sprite[] spriteArray;
    private SpriteRenderer spriteRenderer;

    // Start is called before the first frame update
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        int sortingOrder = (int)((transform.position.y + 0.3f) * 100);
        spriteRenderer.sortingOrder = (-sortingOrder);
    }

    // Update is called once per frame
    void Update()
    {
        if(_health <= 0f) {
            Destroy(gameObject);
        }
    }

    public void TakeDamage(int damage) {
        _health -= damage;
        // Thresholds are 60 and 120: at 20 per hit, the fourth hit (120) shows spriteArray[1] and
        // the seventh (60) shows spriteArray[2].
        if(_health <= maxhealth * 0.3) {
            spriteRenderer.sprite = spriteArray[2];
        } else if(_health <= maxhealth * 0.6) {
            spriteRenderer.sprite = spriteArray[1];
        } else {
            return;
        }
    }
}
