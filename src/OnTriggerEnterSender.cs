/*
 * Relays trigger contacts from objects whose root is tagged Player as UnityEvents, with all three
 * callbacks sharing one cooldown timer, _lastTime.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnTriggerEnterSender : MonoBehaviour
{   
    [SerializeField]
    private float _countSender;

    private float _tempCountSender;

    private const string tagPlayer = "Player";

    [SerializeField]
    private bool _isPlayer = true;

    private float _lastTime;

    [SerializeField]
    private float _timeNextEnter = 5f;

    [System.Serializable]
    public class EventOnEnter : UnityEvent<Transform> { }

    [System.Serializable]
    public class EventOnExit : UnityEvent<Transform> { }

    [System.Serializable]
    public class EventOnStay : UnityEvent<Transform> { }

    public EventOnEnter onEnter = new EventOnEnter();
    public EventOnExit onExit = new EventOnExit();
    public EventOnStay onStay = new EventOnStay();


    private void OnTriggerEnter(Collider other)
    {
        // A count of zero turns enter events off entirely.
        if (_countSender == 0f)
        {
            return;
        }

        // A _lastTime of 0 means no event yet; it is stamped before the tag check, and the counter
        // below grows on every enter past the zero check, so non-player colliders also use up the
        // cooldown and the count.
        if (_tempCountSender < _countSender && (_lastTime == 0f || (Time.time - _lastTime) >= _timeNextEnter))
        {
            _lastTime = Time.time;

            if (_isPlayer && other.transform.root.CompareTag(tagPlayer))
            {
                onEnter.Invoke(other.transform);
            }
        }

        _tempCountSender++;
    }

    private void OnTriggerExit(Collider other)
    {
        if (_lastTime != 0f && (Time.time - _lastTime) < _timeNextEnter)
        {
            return;
        }

        _lastTime = Time.time;

        if (_isPlayer && other.transform.root.CompareTag(tagPlayer))
        {
            onExit.Invoke(other.transform);
        }
    }

    private void OnTriggerStay(Collider other)
    {
        // Stay refreshes the shared timer: with _timeNextEnter 5 and an enter at 10, a stay at 15
        // fires and blocks enters until 20.
        if (_lastTime != 0f && (Time.time - _lastTime) < _timeNextEnter)
        {
            return;
        }

        _lastTime = Time.time;

        if (_isPlayer && other.transform.root.CompareTag(tagPlayer))
        {
            onStay.Invoke(other.transform);
        }
    }
}
