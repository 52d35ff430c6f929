using UnityEngine;

/// <summary>
/// The quest in the scene; its end reaches every listener through GTAQuestSystem.
/// </summary>
public class BaseQuest : MonoBehaviour
{
    public void Completed(bool state)
    {
        GTAQuestSystem.CompleteQuest(state);
    }
}
