/*
 * Plays a three-stage memory game on the children of a button panel. Core holds the sequences and
 * judges each click, while the MonoBehaviour replays each stage by blinking buttons, blocks input
 * during playback, updates the lamp panel and reports a win to the quest. A wrong click waits for
 * blinks to end and for the quest timer's penalty routine, then starts a fresh Core at stage 0.
 * Clicks reach OnClick through ButtonSender components added at start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SimonGame : MonoBehaviour
{
    /// <summary>
    /// Core raises its events synchronously from StartGame and TryPlayerMove, so listeners run
    /// inside those calls.
    /// </summary>
    private class Core : Object
    {
        public class NextStageEvent : UnityEvent<Transform[]> { }
        public class NextItemEvent : UnityEvent<Transform> { }

        public UnityEvent onWinGame = new UnityEvent();
        public UnityEvent onGameOver = new UnityEvent();
        public NextStageEvent onNextStage = new NextStageEvent();
        public NextItemEvent onNextItem = new NextItemEvent();

        public int Stage
        {
            get
            {
                return _stage;
            }
        }

        /// <summary>
        /// One stack per stage, each holding its buttons with the next expected one on top.
        /// </summary>
        private Stack<Stack<Transform>> _sequenceStack = new Stack<Stack<Transform>>();
        private Stack<Transform> _sequenceCurrent;
        private Transform lastTransform;

        private int _stage;

        public void StartGame(Transform panelButtons)
        {
            // Random.Range with ints excludes the upper bound, so indices run 1 to childCount-1
            // and child 0 is never picked; the index2 loop only ends if the panel has at least
            // three children.
            int index1 = Random.Range(1, panelButtons.childCount);

            int index2 = 0;
            do
            {
                index2 = Random.Range(1, panelButtons.childCount);
            }
            while (index1 == index2);

            int index3 = 0;
            do
            {
                index3 = Random.Range(1, panelButtons.childCount);
            }
            while (index3 == index2);

            Transform[] transforms = { panelButtons.GetChild(index1), panelButtons.GetChild(index2), panelButtons.GetChild(index3) };


            Stack<Transform> stackTransforms = new Stack<Transform>();
            // Pushed in reverse so Peek yields transforms[0] first; stages are pushed longest
            // first, so they pop as [a], then [a,b], then [a,b,c].
            stackTransforms.Push(transforms[2]);
            stackTransforms.Push(transforms[1]);
            stackTransforms.Push(transforms[0]);

            _sequenceStack.Push(stackTransforms);

            stackTransforms = new Stack<Transform>();
            stackTransforms.Push(transforms[1]);
            stackTransforms.Push(transforms[0]);

            _sequenceStack.Push(stackTransforms);

            stackTransforms = new Stack<Transform>();
            stackTransforms.Push(transforms[0]);
            _sequenceStack.Push(stackTransforms);

            _sequenceCurrent = _sequenceStack.Pop();
            // Stack.ToArray lists items in pop order, so the array is the playback order.
            onNextStage.Invoke(_sequenceCurrent.ToArray());
        }

        public void TryPlayerMove(Transform clickTransform)
        {
            if (_sequenceCurrent.Peek() == clickTransform)
            {
                _sequenceCurrent.Pop();

                if (_sequenceCurrent.Count > 0)
                {
                    onNextItem.Invoke(_sequenceCurrent.Peek());
                }
                else
                {
                    // Stage counts cleared stages: 0 during the first, and 3 when onWinGame fires.
                    _stage++;

                    if (_sequenceStack.Count > 0)
                    {
                        _sequenceCurrent = _sequenceStack.Pop();
                        onNextStage.Invoke(_sequenceCurrent.ToArray());
                    }
                    else
                    {
                        onWinGame.Invoke();
                    }
                }
            }
            else
            {
                // A wrong click only raises the event; Core keeps its state and the MonoBehaviour
                // replaces it.
                onGameOver.Invoke();
            }
        }
    }

    [SerializeField]
    private RectTransform _panelButtons;

    [SerializeField]
    private PanelLamps _panelLamps;

    [SerializeField]
    private GameObject _panelHint;

    [SerializeField]
    private GameObject _panelLock;

    [SerializeField]
    private float _timeForfeit = 15f;
    [SerializeField]
    private float _deleayStart = 1f;

    private List<UnityAction> _listActionOnCClick = new List<UnityAction>();

    TimerCloseQuest _timerCloseQuest;

    Core _game;

    private bool _workingCoroutine;

    private Transform[] _lastButtons;

    private void Start()
    {
        _timerCloseQuest = FindObjectOfType<TimerCloseQuest>();

        MakeActionsClick(_panelButtons);

        Invoke("StartGame", _deleayStart);
    }

    public void StartGame()
    {
        _game = new Core();

        _game.onWinGame.AddListener(OnWinGame);
        _game.onGameOver.AddListener(OnGameOver);
        _game.onNextStage.AddListener(OnNextStage);
        _game.onNextItem.AddListener(OnNextItem);

        _game.StartGame(_panelButtons);
    }

    private void OnWinGame()
    {
        _workingCoroutine = true;

        // 3 lights all lamps; _workingCoroutine is never cleared on this path, so clicks stay
        // ignored after a win.
        StartCoroutine(ProgressUIUpdate(3, true));       
    }

    private void OnGameOver()
    {
        _workingCoroutine = true;

        StartCoroutine(ProcessGameOver());
    }

    private void OnNextStage(Transform[] buttons)
    {
        // Kept so ProcessGameOver can wait for the current stage's blinks.
        _lastButtons = buttons;

        _workingCoroutine = true;

        StartCoroutine(ProgressUIUpdate(_game.Stage, buttons));
    }

    private void OnNextItem(Transform button)
    {
    }

    private void OnClick(Transform self)
    {
        // Clicks are dropped during playback or penalty, and while
        // _timerCloseQuest.StatusDoneCorutineTimer is false.
        if (_workingCoroutine || !_timerCloseQuest.StatusDoneCorutineTimer)
        {
            return;
        }

        SelectImage selectImage = self.GetComponent<SelectImage>();

        // Disabling first makes the enable below call OnEnable again, restarting the blink from
        // the default colour.
        if (selectImage.enabled == true)
        {
            selectImage.enabled = false;
        }

        selectImage.enabled = true;

        _game.TryPlayerMove(self);
    }

    private void MakeActionsClick(Transform panelButtons)
    {
        for (int i = 0, count = panelButtons.childCount; i < count; i++)
        {
            Button button = panelButtons.GetChild(i).GetComponent<Button>();

            ButtonSender buttonSender = button.gameObject.AddComponent<ButtonSender>();
            buttonSender.onCLick.AddListener(OnClick);

            // Each child needs a Button and a SelectImage; blinking starts off.
            button.gameObject.GetComponent<SelectImage>().enabled = false;
        }
    }

    private void DisableAllBlink()
    {
        for (int i = 0, count = _panelButtons.childCount; i < count; i++)
        {
               _panelButtons.GetChild(i).GetComponent<SelectImage>().enabled = false;
        }
    }

    private void QuestComplete(bool state)
    {
        BaseQuest baseQuest = FindObjectOfType<BaseQuest>();

        if (baseQuest)
        {
            baseQuest.Completed(state);
        }
    }

    private IEnumerator ProcessGameOver()
    {
        bool someActiveButton = true;

        do
        {
            someActiveButton = false;

            foreach (Transform button in _lastButtons)
            {
                if (button.GetComponent<SelectImage>().enabled)
                {
                    someActiveButton = true;
                    break;
                }
            }

            yield return new WaitForEndOfFrame();
        }
        while (someActiveButton);

        // Yielding an IEnumerator runs it as a nested coroutine, so the restart waits until the
        // timer routine finishes.
        yield return _timerCloseQuest.DecreaseTime(_timeForfeit);

        Destroy(_game);

        // StartGame fires onNextStage at once, which starts its own ProgressUIUpdate for stage 0
        // alongside the lamp reset below.
        StartGame();

        yield return ProgressUIUpdate(0, false);
    }

    private IEnumerator ProgressUIUpdate(int stage, Transform[] buttons)
    {
        // Stage 1 means the first stage was just cleared, so the hint is hidden from then on.
        if (_game.Stage == 1)
        {
            if (_panelHint.activeSelf == true)
            {
                _panelHint.gameObject.SetActive(false);
            }
        }

        if(stage > 0)
        {
            // The pause lets the player's last click finish blinking before playback; it is
            // skipped for the opening stage.
            yield return new WaitForSeconds(1.5f);
        }

        _panelLock.SetActive(true);

        bool someActiveButton = true;

        do
        {
            someActiveButton = false;

            foreach (Transform button in buttons)
            {
                if (button.GetComponent<SelectImage>().enabled)
                {
                    someActiveButton = true;
                    break;
                }
            }

            yield return new WaitForEndOfFrame();
        }
        while (someActiveButton);

        // Stops any still-running blinks on every button before the replay.
        DisableAllBlink();

        _panelLamps.Progress = stage;

        yield return new WaitForSeconds(1f);
        int indexBlinked = 0;

        // Buttons blink one at a time; each SelectImage disabling itself marks the end of its
        // blink.
        while (indexBlinked <= (buttons.Length - 1))
        {
            SelectImage blinkImage = buttons[indexBlinked].GetComponent<SelectImage>();

            blinkImage.enabled = true;
            while (blinkImage.enabled)
            {
                yield return new WaitForEndOfFrame();
            }

            indexBlinked++;
        }

        // Clicks are accepted again here, half a second before the lock panel is hidden.
        _workingCoroutine = false;
        yield return new WaitForSeconds(0.5f);

        _panelLock.SetActive(false);

        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Sets the lamps and, for a win, reports success to the quest after half a second.
    /// </summary>
    private IEnumerator ProgressUIUpdate(int newValue, bool isWinner)
    {
        _panelLamps.Progress = newValue;

        yield return new WaitForSeconds(0.5f);

        if (isWinner)
        {
            QuestComplete(true);
        }
    }
}
