/*
 * Drives a player character with joystick movement, a space-bar jump, a transform key and health.
 * FixedUpdate reads the ETCInput axes each physics step, sets the Animator speed parameters and
 * pushes the Rigidbody. Kick and punch here only play their animations: no collider is toggled and
 * currentState is left alone. Enemy punches and bullets call TakeDamage, which lowers health and
 * its single bar together. At zero, it plays the death animation and later shows the lose screen.
 */
using UnityEngine;
using UnityEngine.UI;
public class CharacterScript1 : MonoBehaviour
{
    public Collider Child;
    public Collision child2;
    public AudioSource WalkkingSOund;
    public GameObject Controls;
    public GameObject YouLose;
    Vector3 hitpoint;
    public Image HealthBar;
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

    // Use this for initialization
    void Start()
    {
        rigi = GetComponent<Rigidbody>();
        anim = GetComponent<Animator>();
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

    }
    public void PunchAttack()
    {
        anim.Play("Punch");

    }
    void move(float h, float v)
    {
        Movement.Set(h, 0, v);
        // With a 0.02 s physics step, speed 3 and full forward input, the force is (0, 0, 0.06)
        // per step.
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
        currentHealth -= amount;
        // Health runs from 1 to 0 like the bar, so both empty after 10 hits of 0.1.
        HealthBar.fillAmount -= amount;
        // A single bar means health and fill stay in step, both starting at 1 and dropping by the
        // same amount.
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
        // Bullets arrive as solid collisions rather than triggers, so only a bullet with a
        // non-trigger collider takes this path.
        if (col.gameObject.tag == "Bullet")
        {
            TakeDamage(attackDamage, hitpoint);
        }
    }
}
