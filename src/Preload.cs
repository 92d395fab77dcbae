/*
 * Survives scene loads, so the variable assets it lists stay referenced.
 */
using UnityEngine;
using ScriptableObjectArchitecture;

public class Preload : MonoBehaviour
{
    public BaseVariable[] variables;

    void Start()
    {
        DontDestroyOnLoad(gameObject);  
    }
}
