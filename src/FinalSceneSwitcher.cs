using UnityEngine;

/// <summary>
/// Swaps the interior view for the van view after switchTime seconds and enables the fade-in
/// animator after fadeinTime seconds.
/// </summary>
public class FinalSceneSwitcher : MonoBehaviour
{
    public float switchTime = 15;
    public GameObject interior;
    public GameObject van;

    public AudioSource carSound;

    public float carSoundVolumeOutside = 0.5f;

    public Animator licenseAnim;
    public float fadeinTime;
    public Animator fadeInAnim;

    private float t;

    // Start is called before the first frame update
    void Start()
    {
        // Fixes the starting view regardless of how the objects were left in the scene.
        van.SetActive(false);
        interior.SetActive(true);

    }

    // Update is called once per frame
    void Update()
    {
        t += Time.deltaTime;

        Debug.Log(t);

        // Keeps running on every frame after switchTime has passed, not just once.
        if (t > switchTime)
        {
            van.SetActive(true);
            interior.SetActive(false);
            // Lowers the car sound to the level meant for the outside view.
            carSound.volume = carSoundVolumeOutside;
            Invoke("StartAnim", 2);
        }

        // This is independent of switchTime, so the fade can begin before or after the view swap.
        if(t > fadeinTime)
        {
            fadeInAnim.enabled = true;
        }

    }


    // Start Animation on license board
    void StartAnim()
    {
        // Runs two seconds after the swap through Invoke, which finds this method by its name
        // string.
        licenseAnim.enabled = true;
    }
}
