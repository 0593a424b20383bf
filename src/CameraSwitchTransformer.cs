/*
 * Swaps between two camera objects on each OnClick, so that one of them is active at a time.
 */
using UnityEngine;

public class CameraSwitchTransformer : MonoBehaviour
{
    public GameObject MainCamera;
    public GameObject CarCamera;
    bool toggle = false;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnClick()
    {
        // toggle starts false, so the first click shows MainCamera and hides CarCamera, and the
        // next click reverses it.
        if (!toggle)
        {
            MainCamera.SetActive(true);
            CarCamera.SetActive(false);
            toggle = true;
        }
        else
        {
            MainCamera.SetActive(false);
            CarCamera.SetActive(true);
            toggle = false;
        }
    }
}
