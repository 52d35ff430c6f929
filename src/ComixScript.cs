/*
 * Shows a sequence of comic pages once, remembered in PlayerPrefs: it pauses time and music and
 * advances one page per mouse click. When the pages run out, it records the flag, restores time
 * and music, and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ComixScript : MonoBehaviour {
    public GameObject back;
    public Image comixImage;
    public Text comixText;
    public Sprite[] comixSprites;
    public string[] comixTexts;
    int currentComixID;
    AudioSource aS;
    bool comixShown;

    void Start () {
        aS = GameObject.Find("MMusic").GetComponent<AudioSource>();
        aS.Stop();
        Time.timeScale = 0f;
        LoadComix();
        if(comixShown)
            EndComix();
        currentComixID = -1;
        NextComix();
    }

	
	void Update () {
		// Update still runs at timeScale 0, so clicks advance pages while the game is paused.
		if(Input.GetMouseButtonDown(0)) {
            NextComix();
        }
	}

    void SaveComix() {
        int stateInt = (comixShown) ? 1 : 0;
        PlayerPrefs.SetInt("ComisShown", stateInt);
    }
    void LoadComix() {
        comixShown = (PlayerPrefs.GetInt("ComisShown", 0) == 1) ? true : false;
    }

    void NextComix() {
        currentComixID++;
        if (currentComixID >= comixSprites.Length) {
            EndComix();
            return;
        }

        comixImage.sprite = comixSprites[currentComixID];
        // The page text is the comixTexts entry run through XLocalization.Get; comixTexts must be
        // at least as long as comixSprites.
        comixText.text = XLocalization.Get(comixTexts[currentComixID]);
    }

    void EndComix() {
        comixShown = true;
        SaveComix();
        Time.timeScale = 1f;
        aS.Play();
        Destroy(gameObject);
    }

    public void ShowComix() {
        back.SetActive(true);
    }

}
