/*
 * Each time the component is enabled, starts a coroutine that waits time seconds and then invokes
 * actions.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class WairForSeconds_Behavior : MonoBehaviour
{
    public float time;
    public UnityEvent actions;

    void OnEnable()
    {
        this.StartCoroutine(this.Run());
    }

    IEnumerator Run()
    {
        yield return new WaitForSeconds(this.time);
        this.actions.Invoke();
    }
}
