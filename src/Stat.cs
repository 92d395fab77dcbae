using UnityEngine;
using ScriptableObjectArchitecture;
using UnityEngine.Events;

/// <summary>
/// A stat whose points come from a pool shared by all stats, held in currentGlobal and capped at 20
/// in total.
/// </summary>
[CreateAssetMenu]
public class Stat : ScriptableObject, IHasDescription, IHasDisplayName
{
    //When you are adding a value, it must subtract it from global 
    //When you are changing, you are allowed to change from maximum -> other only if you have enough
    //Stat must've maximum limit of 20 for all

    public string displayName;
    [Multiline]
    public string description;

    public UnityEvent onChnaged;

    public IntVariable currentGlobal;

    [SerializeField] int value;

    /// <summary>
    /// This is the pool total shared by all stats, not a limit for each stat.
    /// </summary>
    readonly int statGlobalMax = 20;
    public int StatGlobalMax => statGlobalMax;
    public int Value
    {
        get
        {
            return value;
        }
        set
        {
            //Take whole points
            if (currentGlobal.Value - this.value + value > statGlobalMax)
            {
                // Grants only what is left in the pool. With 18 used, diff is 2, so the stat gains
                // 2 and the pool reaches exactly 20.
                int diff = statGlobalMax - currentGlobal;
                this.value += diff;
                currentGlobal.Value += diff;
                NotifyChnaged();
            }
            //Swap normally
            else
            {
                // Removes the old value from the pool and adds the new one, so the pool always
                // equals the sum of the stats.
                currentGlobal.Value -= this.value;
                this.value = value;
                currentGlobal.Value += this.value;
                NotifyChnaged();
            }
        }
    }

    public string Description => description;
    public string DisplayName => displayName;

    private void OnValidate()
    {
        // Raises the event after edits in the Inspector, so listeners pick up values changed
        // there.
        NotifyChnaged();
    }

    void NotifyChnaged()
    {
        onChnaged.Invoke();
    }
}
