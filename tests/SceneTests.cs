/*
 * Drives a built scene frame by frame to check the comic intro, a blinking image's default colour,
 * the reel's layout and spin, the trigger sender's count, shared cooldown and player filter, and
 * winning or failing the bomb minigame. Each test starts from Host.Reset, Scene.Build and one
 * Host.Frame, then moves time on with Host.Frame or Host.Run and acts through mouse presses,
 * SendMessage and User clicks. Private helpers at the end hold the repeated steps and checks.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a reset world and builds its scene with the example's builder.
public class SceneTests
{
    private readonly Scene _scene;

    /// <summary>
    /// xUnit makes a new instance per test, so every test starts here; after this one frame the
    /// comic is up and scaled time is 0.
    /// </summary>
    public SceneTests()
    {
        Host.Reset();
        _scene = Scene.Build();
        Host.Frame();
    }

    [Fact]
    public void ComicPausesShowsAPageAClickAndRestoresAllPastTheLast()
    {
        AudioSource music = _scene.Music.GetComponent<AudioSource>();
        Assert.Equal(0f, Time.timeScale);
        Assert.False(music.isPlaying);
        Assert.Equal("Midnight. Somebody has hidden a bomb under the old bridge.", _scene.ComixScript.comixText.text);
        // One press and frame per page; the third round passes the last page, and only then must
        // the comic close and time scale and music return.
        for (int page = 0; page < 3; page++)
        {
            Assert.Same(_scene.ComixSprites[page], _scene.ComixScript.comixImage.sprite);
            Assert.DoesNotContain("comix_page", _scene.ComixScript.comixText.text);
            Host.PressMouse(0);
            Host.Frame();
        }
        Assert.False(_scene.Comix);
        Assert.Equal(1, PlayerPrefs.GetInt("ComisShown", 0));
        Assert.Equal(1f, Time.timeScale);
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void ComicAlreadySeenEndsAtOnceAndShowComixShowsTheBackdrop()
    {
        // The constructor's scene is dropped because ComisShown must be stored before Build for
        // the comic to count as seen.
        Host.Reset();
        PlayerPrefs.SetInt("ComisShown", 1);
        Scene scene = Scene.Build();
        // Called before any frame: the backdrop must be active at once, and the first frame must
        // end the comic with no click.
        scene.ComixScript.ShowComix();
        Assert.True(scene.Back.activeSelf);
        Host.Frame();
        Assert.False(scene.Comix);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(scene.Music.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void FillDefaultColorMakesTheImageColourTheOneABlinkEndsOn()
    {
        GameObject lamp = new GameObject("Lamp");
        Image image = lamp.AddComponent<Image>();
        SelectImage selectImage = lamp.AddComponent<SelectImage>();
        image.color = new Color(0.3f, 0.3f, 0.3f);
        selectImage.FillDefaultColor();
        image.color = Color.white;
        // Disabling must restore the colour FillDefaultColor recorded, so red goes from 1 back to
        // 0.3.
        selectImage.enabled = false;
        Assert.Equal(0.3f, image.color.r);
    }

    [Fact]
    public void ReelLaysOutSpinsForTheReturnedTimeInUnscaledTimeAndWraps()
    {
        Transform[] elements = _scene.Barrel.GetComponentsInChildren<BarrelElement>().Select(e => e.transform).ToArray();
        for (int i = 1; i < 10; i++)
        {
            // Slots are 110 apart for items 100 high, centred on element 5: element 1 sits at -440
            // and element 9 at 440.
            Assert.Equal((i - 5) * 110f, elements[i].localPosition.y);
            Assert.Equal(100f, ((RectTransform)elements[i]).sizeDelta.y);
        }
        // Element 0 was laid out at -550, below the bottom at -1090 / 2, and wrapped to the top slot.
        Assert.Equal(550f, elements[0].localPosition.y);
        Assert.Equal("01", elements[1].GetComponent<Image>().sprite.name);

        // Time.timeScale is still 0 because the comic is up, so any movement shows the reel runs
        // on unscaled time.
        float time = _scene.Barrel.Play();
        Assert.InRange(time, 0.5f, 7f);
        int moving = 0;
        // At the 0.02 s per frame that the check below assumes, 400 frames make 8 s, past the 7 s
        // bound, so the spin ends inside the loop.
        for (int frame = 0; frame < 400; frame++)
        {
            float[] before = elements.Select(e => e.localPosition.y).ToArray();
            Host.Frame();
            if (elements.Select((e, i) => e.localPosition.y != before[i]).All(moved => moved)) moving++;
        }
        // The cast truncates: a returned time of 2.5 allows 124 to 126 frames in which every
        // element moved.
        Assert.InRange(moving, (int)(time / 0.02f) - 1, (int)(time / 0.02f) + 1);
    }

    [Fact]
    public void TriggerEntersAtMostCountTimesAndNeverWithZero()
    {
        EndComic();
        List<string> raised = new List<string>();
        OnTriggerEnterSender twice = Sender(2f, raised), never = Sender(0f, raised);
        // Each round waits 1.1 s, more than the 1 put into _timeNextEnter, so only the count
        // limits raising: two raises from twice, none from never.
        for (int i = 0; i < 3; i++)
        {
            Send(twice, "OnTriggerEnter", _scene.PlayerCollider);
            Send(never, "OnTriggerEnter", _scene.PlayerCollider);
            Host.Run(1.1f);
        }
        Assert.Equal(new[] { "enter Body", "enter Body" }, raised);
    }

    [Fact]
    public void TriggerEnterExitAndStayShareTheCooldown()
    {
        EndComic();
        List<string> raised = new List<string>();
        OnTriggerEnterSender sender = Sender(5f, raised);
        // A count of 5 never runs out here; in each round only the first message may be raised,
        // and the enter and stay sent at the same moment must be swallowed.
        foreach (string message in new[] { "OnTriggerEnter", "OnTriggerExit", "OnTriggerStay" })
        {
            Send(sender, message, _scene.PlayerCollider);
            Send(sender, "OnTriggerEnter", _scene.PlayerCollider);
            Send(sender, "OnTriggerStay", _scene.PlayerCollider);
            Host.Run(1.1f);
        }
        Assert.Equal(new[] { "enter Body", "exit", "stay" }, raised);
    }

    [Fact]
    public void TriggerIgnoresCollidersWhoseRootIsNotThePlayer()
    {
        EndComic();
        List<string> raised = new List<string>();
        OnTriggerEnterSender sender = Sender(5f, raised);
        GameObject rock = new GameObject("Rock");
        rock.AddComponent<Collider>();
        // Parented under the bomb, the rock's root is not the player, so no message may raise
        // anything.
        rock.transform.parent = _scene.Bomb.transform;
        foreach (string message in new[] { "OnTriggerEnter", "OnTriggerExit", "OnTriggerStay" })
        {
            Send(sender, message, rock);
            Host.Run(1.1f);
        }
        Assert.Empty(raised);
    }

    [Fact]
    public void BombWonKneelsSolvesThreeStagesAndStandsUpWithPoseAndControlBack()
    {
        EndComic();
        Transform model = _scene.Model.transform, player = _scene.Player.transform;
        Vector3 position = model.position;
        EnterTrigger();
        Assert.False(_scene.BombDemining.GetComponent<MeshRenderer>().enabled);
        AssertControl(false);
        Assert.Same(_scene.Kneeling, _scene.Model.GetComponent<Animator>().runtimeAnimatorController);
        Assert.Equal(90f, model.eulerAngles.y, 2);

        Host.Run(1f);
        Assert.Equal(0f, player.eulerAngles.y, 1);
        Assert.Equal(-1.3f, player.position.z, 2);
        Kneel();
        Assert.Null(_scene.Player.GetComponent<AroundToTarget>());

        // Clicks while a sequence plays change nothing: button 0 is never in one and would be wrong.
        for (int frame = 0; frame < 200 && !User.Lock.activeSelf; frame++) Host.Frame();
        User.Click(User.Buttons.GetChild(0));
        Assert.False(User.Buttons.GetChild(0).GetComponent<SelectImage>().enabled);
        // Stage n shows n buttons with n - 1 lamps lit; the third child of the buttons' parent
        // must be active only in stage one.
        for (int stage = 1; stage <= 3; stage++)
        {
            List<Transform> sequence = User.WatchSequence();
            Assert.Equal(stage, sequence.Count);
            Assert.Equal(stage - 1, User.Lamps.Progress);
            Assert.Equal(stage == 1, User.Buttons.parent.GetChild(2).gameObject.activeSelf);
            sequence.ForEach(User.Click);
        }
        Assert.Equal(3, User.Lamps.Progress);
        // The game must be gone a second after the last stage, with control still off until
        // OnEndStendingUp arrives.
        Host.Run(1f);
        Assert.Null(Object.FindObjectOfType<SimonGame>());
        Assert.Equal(new[] { "Standingup" }, _scene.Model.GetComponent<Animator>().triggers);
        AssertControl(false);

        _scene.Model.SendMessage("OnEndStendingUp");
        Host.Frame();
        Assert.Same(_scene.Walking, _scene.Model.GetComponent<Animator>().runtimeAnimatorController);
        Assert.Equal(0f, (model.position - position).magnitude, 3);
        Assert.Equal(90f, model.eulerAngles.y, 2);
        AssertControl(true);
    }

    [Fact]
    public void BombFailedBeforeKneelOnlyExplodesAndWrongClicksCostTimeUntilItExplodes()
    {
        EndComic();
        // Failing before the trigger is entered only sets off the explosion; the bomb stays and
        // the player keeps control.
        _scene.Quest.Completed(false);
        AssertExplosionGoesAfterTwoSeconds();
        Assert.True(_scene.Bomb.activeSelf);
        AssertControl(true);

        EnterTrigger();
        Host.Run(1f);
        Kneel();
        User.Click(User.WatchSequence()[0]);
        // Clicking the single stage-one button passes it, so this watch shows stage two and its
        // second button is a wrong first click.
        Transform second = User.WatchSequence()[1];
        TimerCloseQuest timer = Object.FindObjectOfType<TimerCloseQuest>();
        float deadline = Time.time + TimeLeft(timer);
        // The second button first is wrong; clicking it again while that is forfeited costs nothing.
        User.Click(second);
        User.Click(second);
        Assert.Single(User.WatchSequence());
        // Deadline minus now minus time left is the time lost beyond time passed: with L left at
        // the read and t passing, L - t - 15 left gives exactly 15, one penalty rather than two.
        Assert.InRange(deadline - Time.time - TimeLeft(timer), 14.9f, 15.1f);
        Assert.Equal(0, User.Lamps.Progress);

        // Frames of 0.1 s, up to 200 s in all, run until the destroyed timer counts as false.
        for (int frame = 0; frame < 2000 && timer; frame++) Host.Frame(0.1f);
        Assert.Null(Object.FindObjectOfType<SimonGame>());
        Assert.False(_scene.Bomb.activeSelf);
        Assert.Same(_scene.Walking, _scene.Model.GetComponent<Animator>().runtimeAnimatorController);
        AssertControl(true);
        AssertExplosionGoesAfterTwoSeconds();
    }

    private void EnterTrigger()
    {
        Send(_scene.BombDemining.GetComponent<OnTriggerEnterSender>(), "OnTriggerEnter", _scene.PlayerCollider);
    }

    private void Kneel()
    {
        _scene.Model.SendMessage("OnEndSitDownKnee");
        Host.Frame();
        Assert.NotNull(Object.FindObjectOfType<SimonGame>());
    }

    /// <summary>
    /// Control on means both third-person components enabled and a non-kinematic body; off is the
    /// exact reverse.
    /// </summary>
    private void AssertControl(bool on)
    {
        Assert.Equal(on, _scene.Player.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonUserControl>().enabled);
        Assert.Equal(on, _scene.Player.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>().enabled);
        Assert.Equal(!on, _scene.Player.GetComponent<Rigidbody>().isKinematic);
    }

    private void AssertExplosionGoesAfterTwoSeconds()
    {
        GameObject explosion = GameObject.Find("BigExplosion");
        Assert.Equal(0f, (explosion.transform.position - _scene.Bomb.transform.position).magnitude, 3);
        Host.Run(1.9f);
        Assert.True(explosion);
        Host.Run(0.2f);
        Assert.False(explosion);
    }

    /// <summary>
    /// If _timeLeft is renamed, GetField returns null and GetValue throws NullReferenceException.
    /// </summary>
    private static float TimeLeft(TimerCloseQuest timer)
    {
        return (float)typeof(TimerCloseQuest).GetField("_timeLeft", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(timer);
    }

    // The comic pauses scaled time until it is clicked through.
    private void EndComic()
    {
        // The comic has three pages, so five rounds leave room, and a comic that has already ended
        // takes none.
        for (int page = 0; page < 5 && _scene.Comix; page++)
        {
            Host.PressMouse(0);
            Host.Frame();
        }
    }

    /// <summary>
    /// All three listeners write to the one raised list, so order across senders and message kinds
    /// is kept.
    /// </summary>
    private static OnTriggerEnterSender Sender(float count, List<string> raised)
    {
        OnTriggerEnterSender sender = new GameObject("Trigger").AddComponent<OnTriggerEnterSender>();
        Host.SetField(sender, "_countSender", count);
        Host.SetField(sender, "_timeNextEnter", 1f);
        sender.onEnter.AddListener(t => raised.Add("enter " + t.name));
        sender.onExit.AddListener(t => raised.Add("exit"));
        sender.onStay.AddListener(t => raised.Add("stay"));
        return sender;
    }

    private static void Send(OnTriggerEnterSender sender, string message, GameObject collider)
    {
        sender.gameObject.SendMessage(message, collider.GetComponent<Collider>());
    }
}
