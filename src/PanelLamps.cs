/*
 * Shows progress as a row of lamps: the child SelectImage components below Progress are lit and
 * held, and the rest are released to fade out.
 */
using UnityEngine;

public class PanelLamps : MonoBehaviour
{
    [SerializeField]
    private int _progress;

    public int Progress
    {
        get
        {
            return _progress;
        }
        set
        {
            _progress = value;

            print("progress : " + name + ", " + _progress);

            for (int i = 0, count = transform.childCount; i < count; i++)
            {
                SelectImage selectImage = transform.GetChild(i).GetComponent<SelectImage>();

                // Each child needs a SelectImage; with Progress 2, children 0 and 1 stay lit and
                // later ones finish their blink.
                if (i < _progress)
                {
                    selectImage.enabled = true;
                    selectImage.AccessTimeHide = true;
                }
                else
                {
                    selectImage.AccessTimeHide = false;
                }
            }
        }
    }
}
