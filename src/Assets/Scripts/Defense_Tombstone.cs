using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Watches a line for enemies and launches ghosts on a timer while firing, until enemy hits drop
/// its health to zero; Raycasting sets or clears _firing each frame and Update spawns once
/// nextSpawn has passed.
/// </summary>
public class Defense_Tombstone : MonoBehaviour
{
    [SerializeField]
    private float _ghostSpeed = 0.75f;
    [SerializeField]
    private float _spawnRate = 5f;
    [SerializeField]
    private int _health = 100;

    private float nextSpawn = 0;
    public GameObject ghost;
    private GameObject ghostClone;

    public Transform sightStart, sightEnd; //Create ray to sense enemies to fire 
    [SerializeField]
    private bool _firing;

    [SerializeField]
    private Sprite[] spriteArray;
    private SpriteRenderer spriteRenderer;

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        // The int overload excludes 3, so indices 0 to 2 are picked and spriteArray needs at least
        // three sprites.
        spriteRenderer.sprite = spriteArray[Random.Range(0,3)];
        int sortingOrder = (int)((transform.position.y + 0.2f) * 100);
        spriteRenderer.sortingOrder = (-sortingOrder);
    }

    void Update()
    {
        Raycasting();
        if(_firing == true && Time.time > nextSpawn) {
            // With the default 5 s rate, a ghost launched at t = 10 blocks the next one until
            // after t = 15.
            nextSpawn = Time.time + _spawnRate;
            SpawnGhost();
        }

        if(_health <= 0) {
            Destroy(gameObject);
        }
    }

    private void Raycasting() {
        Debug.DrawLine(sightStart.position, sightEnd.position, Color.cyan);
        Collider2D enemyInSight = Physics2D.Linecast(sightStart.position, sightEnd.position, 1 << LayerMask.NameToLayer("Enemy")); //Check for enemy interaction

        if(enemyInSight) {
            // Started on every frame an enemy is seen; any pending delay can still set _firing two
            // seconds later, even after the enemy has gone.
            StartCoroutine(Fire());
        } else {
            _firing = false;
        }
    }

    IEnumerator Fire() {
        yield return new WaitForSeconds(2f);
        _firing = true;
    }

    void SpawnGhost() {
        ghostClone = Instantiate(ghost, transform.position + new Vector3(0.35f, 0.5f, 0), Quaternion.identity);
        ghostClone.GetComponent<Rigidbody2D>().velocity = new Vector3(_ghostSpeed, _ghostSpeed / 2, 0); 
    }

    public void TakeDamage(int damage) {
        _health -= damage;
    }
}
