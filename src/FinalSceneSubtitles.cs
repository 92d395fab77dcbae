/*
 * Shows timed subtitles on a Text. When elapsed time passes times[index], it shows texts[index]
 * and advances. After the last entry it blanks the text and removes itself.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class FinalSceneSubtitles : MonoBehaviour
{

    public float[] times;
    public string[] texts;

    private int index = 0;
    private float t = 0;

    private Text textComp;

    // Start is called before the first frame update
    void Start()
    {
        textComp = GetComponent<Text>();
    }

    private void Update()
    {
        t += Time.deltaTime;
        if (index >= times.Length)
        {
            Debug.Log("end");
            textComp.text = " ";
            Destroy(this);
            return;
        }
        // Expects times in ascending order and texts at least as long as times; at most one entry
        // advances per frame.
        if (t > times[index]) {
            textComp.text = texts[index];
            index++;
        }
    }
}
