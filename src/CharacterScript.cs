/*
 * Drives the player character: movement from the on-screen joystick, jumps, kick and punch
 * attacks, and health. FixedUpdate reads the ETCInput axes each physics step, feeds them to the
 * Animator and turns them into a force on the Rigidbody. KickAttack publishes Kick in
 * currentState, which AddForce polls to decide whether a foot hit launches its object, and a
 * coroutine later resets it to Idle. Enemy punches and bullets call TakeDamage. It lowers the bar
 * of whichever form is active and, at zero, leads to the lose screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class CharacterScript : MonoBehaviour
{
    public Collider Child;
    public Collision child2;
    public AudioSource WalkkingSOund;
    public GameObject Controls;
    public GameObject YouLose;
    Vector3 hitpoint;
    public Image HealthBar;
    public Image HealthBar1;
    public float h;
    public float v;
    Rigidbody rigi;
    Vector3 Movement;
    public Animator anim;
    public Megatron2AnimationStates currentState;
    public float speed = 3.0f;
    public float startingHealth = 1f;
    public float jumpForce = 1500f;
    Vector3 moveDirection = Vector3.zero;
    Vector3 forward = Vector3.zero;
    Vector3 right = Vector3.zero;
    float attackDamage = 0.1f;
    Vector3 lastPosition = Vector3.zero;
    public float currentHealth;
    Vector3 moveDirection1 = Vector3.zero;
    public Slider healthSlider;
    public Animator EnemyAnimator;
    public EnemyAnimationScript enemy;
    EnemyScript enemyScript;
    public GameObject en;
    bool damaged;
    bool isDead;
    AudioSource audi;
    public float var;
    public float har;
    public GameObject Water;
    public bool isGrounded;
    ParticleSystem par;
    public GameObject leg;
    public GameObject footcollider;
    public GameObject punchcollider;
    public AnimationClip punchclip;
    public AnimationClip footclip;
    public GameObject Robot;

    // Use this for initialization
    void Start()
    {
        rigi = GetComponent<Rigidbody>();
        anim = GetComponent<Animator>();
        // The enemy's Animator is read from en, and its EnemyScript is taken from that same
        // object.
        EnemyAnimator = en.GetComponent<Animator>();
        enemyScript = EnemyAnimator.gameObject.GetComponent<EnemyScript>();
        audi = GetComponent<AudioSource>();
        par = GetComponent<ParticleSystem>();
    }
    void Awake()
    {
        // Awake runs before any Start, so health is full before other scripts begin.
        currentHealth = startingHealth;
    }
    // Update is called once per frame
    void Update()
    {
        har = speed;
        // A key press lasts one frame, so it is read here and not in FixedUpdate.
        if (Input.GetKeyDown("space"))
        {
            anim.SetBool("Jump", true);
            rigi.AddForce(transform.up * jumpForce);
        }
    }
    void LateUpdate()
    {
    }
    void FixedUpdate()
    {
        h = ETCInput.GetAxis("Horizontal");
        v = ETCInput.GetAxis("Vertical");
        // Only the vertical axis drives both animator speed parameters; the horizontal axis only
        // moves the body.
        anim.SetFloat("Speed",v);
        anim.SetFloat("SpeedN",v);
        move(h,v);
        if (Input.GetKey("x"))
        {
            // GetKey is true for every frame the key is held, so Transform restarts each physics
            // step while x stays down.
            anim.Play("Transform");
        }
        if (Input.GetKey("c"))
        {
            Debug.Log("Jumping");
            JumpForce();
        }
    }
    public void JumpForce()
    {
        moveDirection1.y = jumpForce;
    }
    public void KickAttack()
    {
        anim.Play("Kick");
        // AddForce reads this state every frame, so its launch works only from here until the
        // coroutine resets it to Idle.
        currentState = Megatron2AnimationStates.Kick;
        StartCoroutine(footcollideroff());
        footcollider.SetActive(true);

    }
    IEnumerator footcollideroff()
    {
        // Waiting the clip's length keeps the foot collider live for one full kick animation.
        yield return new WaitForSeconds(footclip.length);
        footcollider.SetActive(false);
        currentState = Megatron2AnimationStates.Idle;
    }
    public void PunchAttack()
    {
        punchcollider.SetActive(true);
        StartCoroutine(punchcollideroff());
        anim.Play("Punch");

    }
    IEnumerator punchcollideroff()
    {
        yield return new WaitForSeconds(punchclip.length);
        punchcollider.SetActive(false);
    }
    void move(float h, float v)
    {
        Movement.Set(h, 0, v);
        // In FixedUpdate deltaTime is the physics step. With a 0.02 s step, speed 3 and full
        // forward input, the force is (0, 0, 0.06) per step.
        Movement = Movement * Time.deltaTime * speed;
        rigi.AddForce(Movement);
    }
    void Animating(float h, float v)
    {
        anim.SetFloat("Speed", v);
    }
    public void TakeDamage(float amount, Vector3 hitpoint)
    {
        damaged = true;
        // Health runs from 1 to 0 like the bar, so both empty after 10 hits of 0.1.
        currentHealth -= amount;
       // The robot form and the other form have separate bars, and the active one loses the same
       // amount as health.
       if(Robot.activeInHierarchy)
       {
        HealthBar.fillAmount -= amount;
        Debug.Log("RobotActive");
       }
       else
       {
        HealthBar1.fillAmount -= amount;
        Debug.Log("Pisermanactive");
        }
        if (currentHealth <= 0)
        {

            anim.Play("Death");
            Controls.SetActive(false);
            // Controls go off at once, and the death animation plays for three seconds before Wait
            // shows the lose screen.
            Invoke("Wait", 3f);
        }
    }
    void Wait()
    {
        YouLose.SetActive(true);
        // A timeScale of 0 stops physics and scaled time until something sets it back.
        Time.timeScale = 0;
    }
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "EPunch")
        {
            // An enemy punch plays the hit animation and sound, then costs attackDamage.
            anim.Play("HitReaction");
            audi.Play();
            TakeDamage(attackDamage, hitpoint);
        }
        if (col.gameObject.tag == "Water")
        {
            // Particles run from entering water until a Ground trigger stops them.
            par.Play();
        }
        if (col.gameObject.tag == "Ground")
        {
            par.Stop();
        }
    }
    void OnCollisionEnter(Collision col)
    {
        // Bullets arrive here as solid collisions rather than triggers, so only a bullet with a
        // non-trigger collider reaches this path.
        if (col.gameObject.tag == "Bullet")
        {
            TakeDamage(attackDamage, hitpoint);
        }
    }
}
