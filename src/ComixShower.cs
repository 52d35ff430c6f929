/*
 * Exposes the last awakened instance through the static Instance and activates the comix object in
 * Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ComixShower : MonoBehaviour {
	public static ComixShower Instance;

    public GameObject comix;

	void Awake(){
		Instance = this;
	}

    void Start() {
        ShowComix();
    }

    // Update is called once per frame
    void Update(){
   
	}

	void ShowComix(){
		comix.SetActive(true);
	}
}
