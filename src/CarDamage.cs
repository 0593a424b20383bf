/*
 * Tracks the car's health as enemy feet and bullets hit it, mirrors it on a fill-image bar, and
 * ends the round when it runs out. OnTriggerEnter routes both kinds of hit into TakeDamage.
 * Reaching zero plays sound and particles and hides the controls. Three seconds later, StopTime
 * shows a Chartboost interstitial, freezes time and shows the lose screen.
 */
using UnityEngine;
using UnityEngine.UI;
using ChartboostSDK;
public class CarDamage : MonoBehaviour
{
    public AudioSource audi;
    public GameObject Youlose;
    public GameObject Controls;
    public Image HealthBar;
    Vector3 hitpoint;
    float startingHealth = 1;
    float attackDamage = 0.1f;
    float currentHealth;
    Rigidbody rigi;
    public Transform target;
    EnemyScript enemy;
    public float forward = 100000.00f;
    public float up = 200000f;
    public float TechnicalThrowTime = 2f;
    public Megatron2AnimationStates robo;
    public EnemyAnimationScript enem;
    Animator roboAnim;
    bool damaged;
    ParticleSystem par;
    void Awake()
    {
        currentHealth = startingHealth;
    }
    // Use this for initialization
    void Start()
    {
        rigi = GetComponent<Rigidbody>();
        par = GetComponent<ParticleSystem>();
        audi = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnTriggerEnter(Collider col)
    {
        // Only an enemy foot also knocks the car up and along target's facing; a bullet just costs
        // health.
        if (col.gameObject.tag == "EFoot")
        {
            rigi.AddForce(Vector3.up * up);
            rigi.AddForce(target.forward * forward);
            TakeDamage(0.02f, hitpoint);

        }
        if (col.gameObject.tag == "Bullet")
        {
            TakeDamage(0.02f, hitpoint);

        }
    }
    public void TakeDamage(float amount, Vector3 hitpoint)
    {
        damaged = true;
        // Health starts at 1 and each hit removes 0.02, so about 50 hits empty both the value and
        // the bar.
        currentHealth -= amount;
        HealthBar.fillAmount -= amount;
        // Every call that leaves health at or below zero replays these effects and schedules
        // another StopTime.
        if (currentHealth <= 0)
        {

            audi.Play();
            par.Play();
            Controls.SetActive(false);
            Invoke("StopTime", 3);
        }
    }
    void StopTime()
    {
        Chartboost.showInterstitial(CBLocation.Default);
        Time.timeScale = 0;
        Youlose.SetActive(true);
    }
}
