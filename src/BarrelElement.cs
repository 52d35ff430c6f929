/*
 * Jumps one reel cell down by a full cell plus offset each frame while Play's timer runs, and
 * wraps it back to the top of the parent Barrel's column.
 */
using UnityEngine;
using UnityEngine.UI;

public class BarrelElement : MonoBehaviour {
    bool play;
    float timeToMove;
    Barrel barrel;
    float barrelSize;

    void Awake () {
        barrel = GetComponentInParent<Barrel>();
    }

    void Start () {
        Sprite s = Resources.Load<Sprite>(name);
        GetComponent<Image>().sprite = s;
        // The object name must parse as an integer or int.Parse throws; names 1 to 9 use the
        // sprite with a leading zero, so 7 loads 07.
        if (int.Parse(name) >= 1 && int.Parse(name) <= 9)
        {
            GetComponent<Image>().sprite = Resources.Load<Sprite>("0" + name);
        }
    }

    void Update()
    {
        if (play)
        {
            transform.localPosition = transform.localPosition + new Vector3(0, -(barrel.cellSize + barrel.offset), 0);
            // Unscaled time keeps the countdown running while Time.timeScale is 0.
            timeToMove-= Time.unscaledDeltaTime;
            if (timeToMove <= 0)
                play = false;
        }

        if (transform.localPosition.y < -barrel.BarrelSize/2)
        {
            transform.localPosition = transform.localPosition + new Vector3(0, barrel.BarrelSize + barrel.offset, 0);
        }
    }

    public  void Play(float time) {
        play = true;
        timeToMove = time;
    }
}
