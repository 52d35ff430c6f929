using UnityEngine.Events;

/// <summary>
/// Tells the game's scripts that a quest has ended: true when it was won, false when it failed.
/// </summary>
public static class GTAQuestSystem
{
    public static event UnityAction<bool> OnQuestCompleted;

    public static void CompleteQuest(bool state)
    {
        if (OnQuestCompleted != null)
        {
            OnQuestCompleted(state);
        }
    }
}
