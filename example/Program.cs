/*
 * Plays the built scene through three episodes and prints its state after each. The comic is paged
 * with simulated mouse clicks until its object is destroyed, and the reel is spun and run to a
 * stop. The bomb is then triggered by hand, and its puzzle is watched and answered for three
 * stages before the stand-up message is sent. Time moves only through Host.Frame and Host.Run, in
 * fixed 0.02 s frames.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

// The host's part: builds the scene that Unity would load, runs its frames and plays it as a user.
Scene scene = Scene.Build();
// Runs the first Start and Update of every active script, since Build has already sent their Awake
// and OnEnable.
Host.Frame();

System.Console.WriteLine("== Comic: timeScale " + Time.timeScale + ", music playing: " + scene.Music.GetComponent<AudioSource>().isPlaying);
while (scene.Comix)
{
    System.Console.WriteLine("page " + scene.ComixScript.comixImage.sprite.name + ": " + scene.ComixScript.comixText.text);
    // The press is queued in Input.pressed and moved to Input.down at the start of the next Frame,
    // so that frame's Update sees it.
    Host.PressMouse(0);
    Host.Frame();
}
System.Console.WriteLine("comic over: timeScale " + Time.timeScale + ", music playing: " + scene.Music.GetComponent<AudioSource>().isPlaying
    + ", ComisShown " + PlayerPrefs.GetInt("ComisShown", 0));

System.Console.WriteLine("== Reel");
float spin = scene.Barrel.Play();
// Runs frames a little past the duration Play returned; a 2.5 s spin gives Run(2.6), about 130
// frames of 0.02 s.
Host.Run(spin + 0.1f);
System.Console.WriteLine("spun for " + spin.ToString("F2") + " s; elements stopped at:");
foreach (Transform element in User.Children(scene.Barrel.transform))
{
    System.Console.WriteLine("  " + element.name + " (" + element.GetComponent<Image>().sprite.name + ") y = " + element.localPosition.y);
}

System.Console.WriteLine("== Bomb");
// Delivered by hand with SendMessage, with no physics involved; the player's collider is the
// argument.
scene.BombDemining.gameObject.SendMessage("OnTriggerEnter", scene.PlayerCollider.GetComponent<Collider>());
System.Console.WriteLine("player in the trigger: control " + scene.Player.GetComponent<GTAThirdPersonUserControl>().enabled
    + ", animator " + scene.Model.GetComponent<Animator>().runtimeAnimatorController.name);
Host.Run(1f);
System.Console.WriteLine("after the turn: player at " + scene.Player.transform.position + ", facing " + scene.Player.transform.eulerAngles);
scene.Model.SendMessage("OnEndSitDownKnee");
for (int stage = 1; stage <= 3; stage++)
{
    var sequence = User.WatchSequence();
    System.Console.WriteLine("stage " + stage + ": lamps " + User.Lamps.Progress + ", blinked " + string.Join(", ", sequence.ConvertAll(b => b.name)));
    sequence.ForEach(User.Click);
}
Host.Run(3f);
Animator animator = scene.Model.GetComponent<Animator>();
System.Console.WriteLine("puzzle open: " + (Object.FindObjectOfType<SimonGame>() != null) + ", animator triggers: " + string.Join(", ", animator.triggers));
scene.Model.SendMessage("OnEndStendingUp");
Host.Frame();
System.Console.WriteLine("stood up: control " + scene.Player.GetComponent<GTAThirdPersonUserControl>().enabled + ", animator "
    + animator.runtimeAnimatorController.name + ", kinematic " + scene.Player.GetComponent<Rigidbody>().isKinematic);
