using System.Collections;
using UnityEngine;

/// <summary>
/// The puzzle's time limit, counted down in scaled time from Start; when nothing is left the
/// quest fails.
/// </summary>
public class TimerCloseQuest : MonoBehaviour
{
    [SerializeField]
    private float _timeLimit = 120f;

    private float _timeLeft;

    public bool StatusDoneCorutineTimer { get; private set; }

    private IEnumerator Start()
    {
        _timeLeft = _timeLimit;
        StatusDoneCorutineTimer = true;

        while (_timeLeft > 0f)
        {
            yield return null;
            _timeLeft -= Time.deltaTime;
        }

        BaseQuest baseQuest = FindObjectOfType<BaseQuest>();

        if (baseQuest)
        {
            baseQuest.Completed(false);
        }
    }

    public IEnumerator DecreaseTime(float seconds)
    {
        _timeLeft -= seconds;
        yield break;
    }
}
