/*
 * Keeps the car's health out of 100 and shows it as a fraction on a fill-image bar. At zero it
 * plays particles and shows the lose screen.
 */
using UnityEngine;
using UnityEngine.UI;
public class CarScript : MonoBehaviour
{
    public Image HealthBar;
    public GameObject youLose;
    float health = 100f;
    float cur_health;
    float passingHealth;
    ParticleSystem par;
    // Use this for initialization
    void Start()
    {
        cur_health = health;
        par = GetComponent<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void CarDamage(float amount, Vector3 hitpoint)
    {
        cur_health -= amount;
        // The bar takes a 0..1 fraction, so 25 damage from full health gives 75 / 100 = 0.75.
        float myHealth = cur_health / health;
        Debug.Log(myHealth);
        if (myHealth <= 0)
        {
            par.Play();
            youLose.SetActive(true);
        }

        HealthBarControl(myHealth);

    }
    public void HealthBarControl(float myHealth)
    {
        HealthBar.fillAmount = myHealth;
    }

}
