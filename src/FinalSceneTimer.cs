using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts down from time seconds and shows the remaining time beside the objective. It needs a
/// Shutdown component on the same object.
/// </summary>
[RequireComponent(typeof(Text))]
public class FinalSceneTimer : MonoBehaviour
{
    // Odpocet
    public float time = 160;
    // Stav
    private Text textComp;
    private float t = 0;
    // Start is called before the first frame update
    private void Start()
    {
        textComp = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        t += Time.deltaTime;
        // The clamp keeps the value at or above 0 so the display never goes negative. The upper
        // bound of 1000 caps the shown time.
        float odpocet = Mathf.Clamp(time - t,0,1000);
        
        // Exact comparison works because the clamp returns exactly 0 once t passes time. From then
        // on this is called on every frame.
        if( odpocet == 0f)
        {
            GetComponent<Shutdown>().ExecuteShutdown();
        }

        // Truncates to whole seconds first. For example, 125.7 becomes 125, shown as 2 min 5 sec.
        float min = (int)odpocet / 60;
        float sec = (int)odpocet % 60;
        // Zobrazit na text
        textComp.text = "Current objective: deliver potatoes" + System.Environment.NewLine + "Time remaining: " + min + " min  " + sec + " sec";
    }
}
