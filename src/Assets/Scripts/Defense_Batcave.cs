using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Watches a line for enemies and launches bats on a timer while firing, until enemy hits drop its
/// health to zero. Raycasting sets or clears _firing each frame, and Update then spawns a bat once
/// the spawn time has passed.
/// </summary>
public class Defense_Batcave : MonoBehaviour
{
    [SerializeField]
    private float _batSpeed = 0.75f;
    [SerializeField]
    private float _spawnRate = 3.5f;
    [SerializeField]
    private int _health = 100;

    /// <summary>
    /// Game time when the next bat may launch; 0 lets the first launch happen as soon as firing
    /// starts.
    /// </summary>
    private float nextSpawn = 0;
    public GameObject bat;
    private GameObject batClone;

    public Transform sightStart, sightEnd; //Create ray to sense enemies to fire 
    [SerializeField]
    private bool _firing;

    private SpriteRenderer spriteRenderer;

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        int sortingOrder = (int)((transform.position.y + 0.4f) * 100);
        spriteRenderer.sortingOrder = (-sortingOrder);
    }

    void Update()
    {
        Raycasting();
        if(_firing == true && Time.time > nextSpawn) {
            nextSpawn = Time.time + _spawnRate;
            SpawnBat();
        }

        if(_health <= 0) {
            Destroy(gameObject);
        }
    }

    private void Raycasting() {
        Debug.DrawLine(sightStart.position, sightEnd.position, Color.cyan);
        Collider2D enemyInSight = Physics2D.Linecast(sightStart.position, sightEnd.position, 1 << LayerMask.NameToLayer("Enemy")); //Check for enemy interaction

        if(enemyInSight) {
            // Runs on every frame an enemy is seen, queuing a new two-second delay each time; a
            // delay started earlier can still set _firing after the enemy leaves.
            StartCoroutine(Fire());
        } else {
            _firing = false;
        }
    }

    IEnumerator Fire() {
        yield return new WaitForSeconds(2f);
        _firing = true;
    }

    void SpawnBat() {
        batClone = Instantiate(bat, transform.position + new Vector3(0.35f, 0.5f, 0), Quaternion.identity);
        // Moves right and rises at half that rate, e.g. (0.75, 0.375) with the default speed.
        batClone.GetComponent<Rigidbody2D>().velocity = new Vector3(_batSpeed, _batSpeed / 2, 0); 
    }

    public void TakeDamage(int damage) {
        _health -= damage;
    }
}
