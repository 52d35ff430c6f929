using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host playing the puzzle as a user would: watches the buttons blink, then clicks them.
/// </summary>
public static class User
{
    public static Transform Buttons { get { return Object.FindObjectOfType<SimonGame>().transform.GetChild(0); } }
    public static PanelLamps Lamps { get { return Object.FindObjectOfType<PanelLamps>(); } }
    public static GameObject Lock { get { return Object.FindObjectOfType<SimonGame>().transform.GetChild(3).gameObject; } }

    /// <summary>
    /// Runs frames until the puzzle has shown its sequence and waits for input; returns the buttons
    /// in the order they blinked.
    /// </summary>
    public static List<Transform> WatchSequence()
    {
        List<Transform> sequence = new List<Transform>();
        HashSet<Transform> lit = new HashSet<Transform>();
        GameObject panelLock = Lock;
        Transform buttons = Buttons;
        bool locked = false;
        for (int frame = 0; frame < 5000 && (!locked || panelLock.activeSelf); frame++)
        {
            Host.Frame();
            locked |= panelLock.activeSelf;
            foreach (Transform button in Children(buttons))
            {
                bool on = button.GetComponent<SelectImage>().enabled;
                if (on && panelLock.activeSelf && !lit.Contains(button)) sequence.Add(button);
                if (on) lit.Add(button); else lit.Remove(button);
            }
        }
        return sequence;
    }

    public static void Click(Transform button)
    {
        button.GetComponent<Button>().onClick.Invoke();
        Host.Frame();
    }

    public static IEnumerable<Transform> Children(Transform parent)
    {
        for (int i = 0; i < parent.childCount; i++) yield return parent.GetChild(i);
    }
}
