/*
 * Launches this rigidbody when the character's foot trigger hits it during a kick. Start finds the
 * Animator on ch and the CharacterScript on the same object. Update copies that script's
 * currentState into robo every frame, and OnTriggerEnter checks robo before pushing.
 */
using UnityEngine;
public class AddForce : MonoBehaviour
{
    Rigidbody rigi;
    public Transform target;
    public GameObject Hand;
    public GameObject ch;
    CharacterScript character;
    public Megatron2AnimationStates robo;
    Animator roboAnim;
    public float forward = 1000.0f;
    public float up = 2000f;
    public float TechnicalThrowTime = 2f;
    // Use this for initialization
    void Start()
    {
        rigi = GetComponent<Rigidbody>();
        roboAnim = ch.GetComponent<Animator>();
        character = roboAnim.gameObject.GetComponent<CharacterScript>();
    }

    // Update is called once per frame
    void Update()
    {
        robo = character.currentState;
    }
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Foot" && robo == Megatron2AnimationStates.Kick)
        {
            //throw enemy in air
            rigi.AddForce(Vector3.up * up);
            // With the defaults (up 2000, forward 1000), the upward push is twice the push along
            // target's facing.
            rigi.AddForce(target.forward * forward);
        }
    }
}
