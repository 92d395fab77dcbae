/*
 * Runs the system shutdown command with the power-off flag and zero delay.
 */
using UnityEngine;
using System.Diagnostics;

public class Shutdown : MonoBehaviour
{
    public void ExecuteShutdown()
    {
        Process.Start("shutdown", "/s /t 0");
    }

}
