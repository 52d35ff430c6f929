/*
 * Blinks an Image once each time the component is enabled: it fades toward _color2, holds for
 * _timeClose seconds, fades back to _defaultColor and disables itself, so enabled doubles as a
 * blink-in-progress flag for callers.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectImage : MonoBehaviour
{
    [SerializeField]
    private float _speedBlink = 2f;

    [SerializeField]
    private Color _defaultColor = Color.white;
    [SerializeField]
    private Color _color2 = Color.white;

    [SerializeField]
    private float _timeClose = 2f;

    private StateOnceBlink _stateOnceBlink;
    private Image _mainImage;

    private bool stateColor;

    private float _lastTime;

    /// <summary>
    /// While true, the hold timer never advances, so the image stays at _color2 until released.
    /// </summary>
    public bool AccessTimeHide
    {
        get
        {
            return _accessTimeHide;
        }
        set
        {
            _accessTimeHide = value;
        }
    }

    private bool _accessTimeHide;

    private enum StateOnceBlink
    {
        Start,
        End
    }

    private void Start()
    {
        _mainImage = GetComponent<Image>();
    }

    private void OnDisable()
    {
        _mainImage.color = _defaultColor;
    }

    private void OnEnable()
    {
        // Fetched here too because OnEnable runs before Start; the colour reset restarts the blink
        // from the default.
        _mainImage = GetComponent<Image>();
        _mainImage.color = _defaultColor;

        _lastTime = 0f;
        _stateOnceBlink = StateOnceBlink.Start;
    }

    private void Update()
    {
        switch (_stateOnceBlink)
        {
            case StateOnceBlink.Start:
                // Lerp closes a fraction of the gap each frame: speed 2 at 0.02 s per frame closes
                // 4% of the remaining difference.
                _mainImage.color = Color.Lerp(_mainImage.color, _color2, Time.deltaTime * _speedBlink);

                if (CompareColor(_mainImage.color, _color2) && !_accessTimeHide)
                {
                    _lastTime += Time.deltaTime;

                    if (_lastTime >= _timeClose)
                    {
                        _lastTime = 0f;
                        _stateOnceBlink = StateOnceBlink.End;
                    }
                }

                break;

            case StateOnceBlink.End:
               _mainImage.color = Color.Lerp(_mainImage.color, _defaultColor, Time.deltaTime * _speedBlink);

                if(CompareColor(_mainImage.color, _defaultColor))
                {
                    _lastTime += Time.deltaTime;
                    enabled = false;
                }

                break;
        }
    }

    private bool CompareColor(Color color1, Color color2)
    {
      // A 0.02 tolerance per channel is needed because the Lerp approach never lands exactly on
      // the target.
      return  Mathf.Abs(color1.r - color2.r) <= 0.02f
            && Mathf.Abs(color1.g - color2.g) <= 0.02f
            && Mathf.Abs(color1.b - color2.b) <= 0.02f
            && Mathf.Abs(color1.a - color2.a) <= 0.02f;
    }

    /// <summary>
    /// Editor menu action that copies the Image's current colour into _defaultColor.
    /// </summary>
    [ContextMenu("FillDefaultColor")]
    public void FillDefaultColor()
    {
        _defaultColor = GetComponent<Image>().color;
    }
}
