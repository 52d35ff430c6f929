/*
 * Lays out the child BarrelElement cells in a vertical column centred on this object, and Play
 * starts them all scrolling for one shared random time.
 */
using UnityEngine;

public class Barrel : MonoBehaviour {

    public float cellSize;
    public float offset;
    public float BarrelSize;
    BarrelElement[] barrelElements;

	// Use this for initialization
	void Start () {
        barrelElements = GetComponentsInChildren<BarrelElement>();
        BarrelSize = (cellSize * barrelElements.Length) + offset *(barrelElements.Length-1 );
        for (int i=0;i<barrelElements.Length;i++)
        {
            barrelElements[i].GetComponent<RectTransform>().sizeDelta = new Vector2(cellSize, cellSize);
            int slot = i - barrelElements.Length / 2;
            // Slots are centred on the middle index: with 5 cells of 100 and offset 10, i=0 sits
            // at -220, i=4 at 220, and BarrelSize is 540.
            float slotY = slot * (cellSize+ ((i == 0 && i == barrelElements.Length - 1) ? 0f : offset));

            barrelElements[i].GetComponent<RectTransform>().localPosition = new Vector2(0, slotY);
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public float Play() {
        float time = Random.Range(0.5f, 7);
        foreach (BarrelElement item in barrelElements)
        {
            item.Play(time);
        }
        return time;
      }
}
