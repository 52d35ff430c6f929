/*
 * Runs the bomb-defusing scene around the player: entering the trigger hides this mesh, locks
 * player control, swaps to a kneeling controller and turns the player toward the bomb. When the
 * kneel ends, the puzzle UI is loaded from Resources. The static quest-completed event then stands
 * the player up on success, or on failure blows up the bomb and hands control straight back.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class BombDemining : MonoBehaviour
{
    [SerializeField]
    private GameObject _prefabBigExplosion;

    [SerializeField]
    private GameObject _bomb;

    [SerializeField]
    private RuntimeAnimatorController _runtimeAnimatorController;

    private GameObject _UIGame;

    private BombDeminingSwitchAnimatorControler _bombDeminingSwitchAnimatorControler;

    [SerializeField]
    private string _nameresource = "CanvasSimonGame";

    private void OnEnable()
    {
        // Subscribed only while enabled, so a disabled or destroyed object stops receiving the
        // static event.
        GTAQuestSystem.OnQuestCompleted += OnQuestComplete;
    }

    private void OnDisable()
    {
        GTAQuestSystem.OnQuestCompleted -= OnQuestComplete;
    }

    public void OnTriggerEnterPlayer(Transform model)
    {
        GetComponent<MeshRenderer>().enabled = false;

        SetStateInputController(false);

        GameObject GOModelPlayer = model.GetComponentInParent<Animator>().gameObject;

        // The swapper goes on the object holding the Animator, which may be the hit model or one
        // of its parents rather than the Player root.
        _bombDeminingSwitchAnimatorControler = GOModelPlayer.AddComponent<BombDeminingSwitchAnimatorControler>();

        _bombDeminingSwitchAnimatorControler.SwitchAnimator(_runtimeAnimatorController, OnSitDownKnee, OnStandingUp);

        GameObject gameObjectPlayer = GameObject.FindGameObjectWithTag("Player");

        gameObjectPlayer.AddComponent<AroundToTarget>().SetTarget(_bomb.transform, 10f);
    }

    private void CloseGameWindow()
    {
        _UIGame.SetActive(false);

        Destroy(_UIGame);
    }

    private void OnSitDownKnee()
    {
        // Called when the kneel ends; whether _UIGame is null tells OnQuestComplete if the puzzle
        // window is open.
        _UIGame = Instantiate(Resources.Load<GameObject>(_nameresource));

        GameObject gameObjectPlayer = GameObject.FindGameObjectWithTag("Player");
        Destroy(gameObjectPlayer.GetComponent<AroundToTarget>());
        _bombDeminingSwitchAnimatorControler.SaveBones();
    }

    private void OnStandingUp()
    {
        _bombDeminingSwitchAnimatorControler.SaveBones();

        Destroy(_bombDeminingSwitchAnimatorControler);

        SetStateInputController(true);
    }

    private void OnQuestComplete(bool state)
    {
        if (state)
        {
            if (_UIGame == null)
            {
                return;
            }
 
            CloseGameWindow();

            _bombDeminingSwitchAnimatorControler.StendingUp();
        }
        else
        {
            // With no open window only an explosion is spawned at the bomb, and the player's state
            // is left as it is.
            if (_UIGame == null)
            {
                GameObject bigExplosion = Instantiate(_prefabBigExplosion, _bomb.transform.position, transform.rotation).gameObject;

                Destroy(bigExplosion, 2f);

                return;
            }

            CloseGameWindow();

            _bomb.SetActive(false);

            _bombDeminingSwitchAnimatorControler.FastBackSwitch();

            Destroy(_bombDeminingSwitchAnimatorControler);

            SetStateInputController(true);

            GameObject explosion = Instantiate(_prefabBigExplosion, _bomb.transform.position, transform.rotation).gameObject;

            Destroy(explosion, 2f);
        }
    }

    private void SetStateInputController(bool state)
    {
        GameObject gameObjectPlayer = GameObject.FindGameObjectWithTag("Player");

        gameObjectPlayer.GetComponent<GTAThirdPersonUserControl>().enabled = state;
        gameObjectPlayer.GetComponent<GTAThirdPersonCharacter>().enabled = state;

        // Kinematic while control is off, so physics does not push the player during the
        // animation.
        gameObjectPlayer.GetComponent<Rigidbody>().isKinematic = !state;
    }
}
