/*
 * Builds three groups of objects: the comic with its music, the reel of ten image cells, and the
 * player with the bomb trigger and quest. It wires each script's fields, setting private ones
 * through Host.SetField. Every root is made inactive and kept in _roots, so no Awake or OnEnable
 * runs on a half-wired script until Build activates them all together. The reel sprites and the
 * puzzle canvas are registered with Host.RegisterAsset under a path, and the canvas is a template,
 * so it stays out of the scene itself.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

/// <summary>
/// The host's part: what the Unity scene and its prefabs would hold, joined as the scripts expect.
/// Build() puts it in the current world; Host.Frame then runs it.
/// </summary>
public class Scene
{
    public GameObject Comix, Back, Music, Player, Model, PlayerCollider, Bomb;
    public ComixScript ComixScript;
    public Barrel Barrel;
    public BombDemining BombDemining;
    public BaseQuest Quest;
    public Sprite[] ComixSprites;
    public RuntimeAnimatorController Walking, Kneeling;

    private readonly List<GameObject> _roots = new List<GameObject>();

    public static Scene Build()
    {
        Scene scene = new Scene();
        scene.BuildComix();
        scene.BuildBarrel();
        scene.BuildBomb();
        // Like a loaded scene: every script is set up before the first Awake.
        foreach (GameObject root in scene._roots) root.SetActive(true);
        return scene;
    }

    // A root stays inactive until the whole scene is built.
    private GameObject Add(string name, GameObject parent, bool rect = false)
    {
        // rect gives the object a RectTransform instead of a plain Transform; the reel, its cells
        // and the puzzle panels are made this way.
        GameObject gameObject = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (parent != null)
        {
            // A child keeps its own active flag but wakes only with its root, because Live needs
            // every parent active.
            gameObject.transform.parent = parent.transform;
        }
        else
        {
            gameObject.SetActive(false);
            _roots.Add(gameObject);
        }
        return gameObject;
    }

    private void BuildComix()
    {
        Music = Add("MMusic", null);
        Music.AddComponent<AudioSource>().Play();

        GameObject shower = Add("ComixShower", null);
        Comix = Add("Comix", shower);
        // Comix and Back are switched off under a root that is still off, so Build's activation
        // leaves them and their scripts asleep until something activates them.
        Comix.SetActive(false);
        Back = Add("Back", Comix);
        Back.SetActive(false);
        ComixSprites = new[] { new Sprite { name = "comix_1" }, new Sprite { name = "comix_2" }, new Sprite { name = "comix_3" } };
        ComixScript = Comix.AddComponent<ComixScript>();
        ComixScript.back = Back;
        ComixScript.comixImage = Add("ComixImage", Comix).AddComponent<Image>();
        ComixScript.comixText = Add("ComixText", Comix).AddComponent<Text>();
        ComixScript.comixSprites = ComixSprites;
        ComixScript.comixTexts = new[] { "comix_page_1", "comix_page_2", "comix_page_3" };
        shower.AddComponent<ComixShower>().comix = Comix;
    }

    private void BuildBarrel()
    {
        // Each of the ten children below gets an Image and a BarrelElement and is named by its
        // index, 0 to 9; these are the names Program prints after the spin.
        Barrel = Add("Barrel", null, true).AddComponent<Barrel>();
        Barrel.cellSize = 100f;
        Barrel.offset = 10f;
        for (int i = 0; i < 10; i++)
        {
            GameObject element = Add(i.ToString(), Barrel.gameObject, true);
            element.AddComponent<Image>();
            element.AddComponent<BarrelElement>();
            // Placeholder art: elements 1 to 9 load "01" to "09", element 0 loads "0".
            string sprite = i == 0 ? "0" : "0" + i;
            Host.RegisterAsset(sprite, new Sprite { name = sprite });
        }
    }

    private void BuildBomb()
    {
        Walking = new RuntimeAnimatorController { name = "Walking" };
        Kneeling = new RuntimeAnimatorController { name = "Kneeling" };

        Player = Add("Player", null);
        Player.tag = "Player";
        Player.transform.position = new Vector3(0f, 0f, -2f);
        Player.transform.eulerAngles = new Vector3(0f, 90f, 0f);
        Player.AddComponent<GTAThirdPersonUserControl>();
        Player.AddComponent<GTAThirdPersonCharacter>();
        Player.AddComponent<Rigidbody>();
        Model = Add("Model", Player);
        Model.AddComponent<Animator>().runtimeAnimatorController = Walking;
        GameObject hips = Add(HumanBodyBones.Hips.ToString(), Model);
        Add(HumanBodyBones.Spine.ToString(), hips);
        Add(HumanBodyBones.Head.ToString(), hips);
        // The collider sits on a child of Model, not on Player; Program hands this collider to the
        // trigger's OnTriggerEnter.
        PlayerCollider = Add("Body", Model);
        PlayerCollider.AddComponent<Collider>();

        GameObject trigger = Add("BombTrigger", null);
        Bomb = Add("Bomb", trigger);
        Bomb.transform.localPosition = new Vector3(0f, 0.45f, 0f);
        trigger.AddComponent<MeshRenderer>();
        OnTriggerEnterSender sender = trigger.AddComponent<OnTriggerEnterSender>();
        // The field is private, so it is set by reflection; SetField throws MissingFieldException
        // when no class up the hierarchy declares it.
        Host.SetField(sender, "_countSender", 1f);
        BombDemining = trigger.AddComponent<BombDemining>();
        sender.onEnter.AddListener(BombDemining.OnTriggerEnterPlayer);
        Host.SetField(BombDemining, "_bomb", Bomb);
        Host.SetField(BombDemining, "_prefabBigExplosion", Host.Template(new GameObject("BigExplosion")));
        Host.SetField(BombDemining, "_runtimeAnimatorController", Kneeling);

        // The only BaseQuest here; TimerCloseQuest finds it with FindObjectOfType to fail the
        // quest when its time runs out.
        Quest = Add("Quest", null).AddComponent<BaseQuest>();
        Host.RegisterAsset("CanvasSimonGame", BuildCanvasSimonGame());
    }

    // The puzzle's prefab: buttons that blink red, lamps that light green, a hint, a lock and the timer.
    private GameObject BuildCanvasSimonGame()
    {
        // Marked as a template first, so everything Add hangs under it stays out of the scene,
        // because Live checks the root's template flag, and none of it joins _roots.
        GameObject canvas = Host.Template(new GameObject("CanvasSimonGame"));
        // Keep this child order: User takes the buttons panel as child 0 and the lock as child 3
        // of the SimonGame object.
        GameObject buttons = Add("PanelButtons", canvas, true);
        for (int i = 0; i < 4; i++)
        {
            GameObject button = Add("Button" + i, buttons, true);
            Blinking(button, new Color(0.5f, 0.5f, 0.5f), new Color(1f, 0f, 0f));
            button.AddComponent<Button>();
        }
        GameObject lamps = Add("PanelLamps", canvas, true);
        for (int i = 0; i < 3; i++)
        {
            Blinking(Add("Lamp" + i, lamps, true), new Color(0.2f, 0.2f, 0.2f), new Color(0f, 1f, 0f)).enabled = false;
        }
        GameObject hint = Add("PanelHint", canvas, true);
        GameObject panelLock = Add("PanelLock", canvas, true);
        // Off at the start; User.WatchSequence takes its activation as the sign that the sequence
        // is being shown, and its return to off as the end.
        panelLock.SetActive(false);

        canvas.AddComponent<TimerCloseQuest>();
        SimonGame game = canvas.AddComponent<SimonGame>();
        Host.SetField(game, "_panelButtons", buttons.transform);
        Host.SetField(game, "_panelLamps", lamps.AddComponent<PanelLamps>());
        Host.SetField(game, "_panelHint", hint);
        Host.SetField(game, "_panelLock", panelLock);
        return canvas;
    }

    // The designer set the image's colour and took it as the default with the context menu.
    private static SelectImage Blinking(GameObject gameObject, Color color, Color blink)
    {
        gameObject.AddComponent<Image>().color = color;
        SelectImage selectImage = gameObject.AddComponent<SelectImage>();
        // Called after the colour is set, so it takes grey (0.5, 0.5, 0.5) for a button and dark
        // grey for a lamp.
        selectImage.FillDefaultColor();
        Host.SetField(selectImage, "_color2", blink);
        return selectImage;
    }
}
