/*
 * A graverobber enemy that fades in while walking down-left toward the graveyard and, on reaching
 * it, turns around and walks back. Bones, bats and ghosts damage it, tint it and add score on the
 * killing hit, with ghosts also slowing it. While touching a defense it stops and hits it at most
 * once per attackRate; if it reaches the grass border while returning, the game ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy_Graverobber : MonoBehaviour
{
    /// <summary>
    /// 1 means not haunted; a ghost hit sets it to 0.75 once, and Damaged uses the same test to
    /// pick the restore color.
    /// </summary>
    public float _speedModifier = 1f;

    [SerializeField]
    private float _speed = 0.2f;
    [SerializeField]
    private int _health = 100;

    [SerializeField]
    private int _boneDamage = 35;
    [SerializeField]
    private int _batDamage = 20;
    [SerializeField]
    private int _ghostDamage = 20;

    [SerializeField]
    private float attackRate = 0.5f;
    [SerializeField]
    private int _attackDamage = 20;

    [SerializeField]
    private int _pointsOnDeath = 20;

    private bool canMove = true;

    [SerializeField]
    private Color colorWhenHaunted = Color.white;
    [SerializeField]
    private Color colorWhenDamaged = Color.white;

    [SerializeField]
    private bool isAttacking;
    private float nextAttack;

    private Animator animator;
    private GameManager _gameManager;
    private Rigidbody2D robberRigidbody;
    private UI_Manager _UI_Manager;
    /// <summary>
    /// Set by a Border-tagged trigger or the graveyard border collision; it flips Update to walk
    /// back up-right and arms the game-over check.
    /// </summary>
    private bool isReturning = false;

    private Renderer thisRenderer;
    
    void Awake()
    {
        animator = GetComponent<Animator>();
    }
    void Start()
    {
        robberRigidbody = GetComponent<Rigidbody2D>();
        _gameManager = GameObject.Find("Game_Manager").GetComponent<GameManager>();
        _UI_Manager = GameObject.Find("UI_Manager").GetComponent<UI_Manager>();

        thisRenderer = GetComponent<Renderer>();
        thisRenderer.material.color = new Color(1f, 1f, 1f, 0f);      

        StartCoroutine(PhaseIn());  
    }

    // Update is called once per frame
    void Update()
    {
        //Change sorting order
        int sortingOrder = (int)(transform.position.y * 100);
        thisRenderer.sortingOrder = (-sortingOrder);

        if(canMove == true && isReturning == false) { //Move, animates in place of
            transform.Translate(new Vector3(-1f, -0.5f, 0f) * _speed * _speedModifier * Time.deltaTime);
        } 
        // The return path reverses the approach at the same speed, including any haunting
        // slowdown.
        if (canMove == true && isReturning == true) {
            transform.Translate(new Vector3(1f, 0.5f, 0f) * _speed * _speedModifier * Time.deltaTime);
        }
        if(_health <= 0) {
            Destroy(gameObject);
        }
    }
    
    /// <summary>
    /// The fade only changes alpha, about 2.5 s from 0 to 1; hits and movement are not held back
    /// during it.
    /// </summary>
    IEnumerator PhaseIn() {
        float opacity = 0f;
        while(opacity < 1f) {
            yield return new WaitForSeconds(0.25f);
            opacity += 0.1f;
            thisRenderer.material.color = new Color(1f, 1f, 1f, opacity);
        }
    }

    private void TakeDamage(int damageTaken, Collider2D other) {
        StartCoroutine(Damaged());

        // Scoring is decided before subtracting: with 100 health, three bones leave -5 and the
        // third awards 20 points; a killing bat or ghost gives 20/4 = 5.
        if(_health - damageTaken <= 0) {
            if(other.name == "Bone_Thrown(Clone)") {
                _UI_Manager.AddScore(_pointsOnDeath);
            } else {
                _UI_Manager.AddScore(_pointsOnDeath/4);
            }
        }
        _health -= damageTaken;
    }

    /// <summary>
    /// Shows the damage color for 0.25 s, then white, or the haunted color once slowed.
    /// </summary>
    IEnumerator Damaged() {
        thisRenderer.material.color = colorWhenDamaged;
        yield return new WaitForSeconds(0.25f);
        if(_speedModifier == 1f)
        {
            thisRenderer.material.color = Color.white;
        } else {
            thisRenderer.material.color = colorWhenHaunted;
        }
    }

//--------------------------------TRIGGERS OH MY GOD--------------------------

    private void OnTriggerEnter2D(Collider2D other) {
        if(other.name == "Bone_Thrown(Clone)") {
            Destroy(other.gameObject);
            TakeDamage(_boneDamage, other);
        } else if(other.name == "Defense_Bat(Clone)") {
            Destroy(other.gameObject);
            TakeDamage(_batDamage, other);
        } else if(other.name == "Defense_Ghost(Clone)") {
            Destroy(other.gameObject);
            TakeDamage(_ghostDamage, other);
            if(_speedModifier == 1f) {
                thisRenderer.material.color = colorWhenHaunted;
                // Guarded by the check above, so the slowdown applies once and never stacks.
                _speedModifier *= 0.75f; //Reduce speed by 25%
            }
        } else if(other.tag == "Player") {
            Destroy(gameObject);
        } else if(other.tag == "Border") {
            // A trigger tagged Border turns it around without the animation change that the
            // collision path plays.
            isReturning = true;
        }
    }

    private void OnTriggerStay2D(Collider2D other) {
        if(other.name == "Defense_Batcave(Clone)") {
            isAttacking = true;
            // Halts both the approach and the return path while in contact.
            canMove = false;
            
            // nextAttack is shared across all defenses, so hits come at most every attackRate, 0.5
            // s by default, however many defenses it touches.
            if(Time.time > nextAttack) {
                other.GetComponent<Defense_Batcave>().TakeDamage(_attackDamage);
                nextAttack = Time.time + attackRate;
            }
        } else if(other.name == "Defense_Tombstone(Clone)") {
            isAttacking = true;
            canMove = false;
            
            if(Time.time > nextAttack) {
                other.GetComponent<Defense_Tombstone>().TakeDamage(_attackDamage);
                nextAttack = Time.time + attackRate;
            }
        } else if(other.name == "Defense_Wall(Clone)") {
            isAttacking = true;
            canMove = false;
            
            if(Time.time > nextAttack) {
                other.GetComponent<Defense_Wall>().TakeDamage(_attackDamage);
                nextAttack = Time.time + attackRate;
            }
        }
    }
//Reset variables when not attacking
    private void OnTriggerExit2D(Collider2D other) {
        if(other.name == "Defense_Batcave(Clone)") {
            // Leaving a defense lets the robber walk again; isAttacking stays true.
            canMove = true;
        } else if(other.name == "Defense_Tombstone(Clone)") { 
            canMove = true;
        } else if(other.name == "Defense_Wall(Clone)") { 
            canMove = true;
        }
    }

    private void OnCollisionEnter2D(Collision2D other) {
        //Start leaving the map when reaching the side
        if(other.collider.name == "Tilemap - Graveyard Border") {
            isReturning = true;
            animator.Play("Robber_returning");
            
        //Detect for game over after colliding with border again
        } else if(other.collider.name == "Tilemap - Grass Border" && isReturning) {
            // Zeroing velocity and canMove halts the robber before GameManager ends the game.
            robberRigidbody.velocity = Vector3.zero;
            canMove = false;
            _gameManager.GameOver();
        }
    }
}
