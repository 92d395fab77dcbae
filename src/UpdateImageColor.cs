/*
 * Keeps this Image's colour equal to a shared ColorVariable. It applies the colour on enable, at
 * Start and on each change while enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using ScriptableObjectArchitecture;

[RequireComponent(typeof(Image))]
public class UpdateImageColor : MonoBehaviour
{

    public ColorVariable targetVariable;

    // Start is called before the first frame update
    
    void Start()
    {
        OnChange();
    }
    

    void OnEnable()
    {
        targetVariable.AddListener(OnChange);
        OnChange();
    }

    void OnDisable()
    {
        targetVariable.RemoveListener(OnChange);
    }

    private void OnChange()
    {
        GetComponent<Image>().color = targetVariable.Value;
    }
}
