/*
 * Re-raises the Button's click as an event carrying this Transform, so a shared listener knows
 * which button fired.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ButtonSender : MonoBehaviour
{
    [System.Serializable]
    public class EventSender : UnityEvent<Transform> { }

    public EventSender onCLick = new EventSender();

    // Use this for initialization
    void Start ()
    {
        Button button = GetComponent<Button>();

        button.onClick.AddListener(delegate{ onCLick.Invoke(transform);});
    }

    private void OnDestroy()
    {
        Button button = GetComponent<Button>();

        // Removes every onClick listener, not only the one added in Start.
        button.onClick.RemoveAllListeners();
    }
}
