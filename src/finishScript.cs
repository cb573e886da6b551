/*
 * Ends a level once this object passes a per-scene coordinate. Each frame Update compares the
 * scene name cached in Start against a fixed list. When the matching threshold is crossed, it sets
 * the PlayerPrefs flag named for the next scene number to 1, saves it and loads the level menu.
 */
using UnityEngine;

public class finishScript : MonoBehaviour {
	private string levelname;
	// Use this for initialization
	void Start () {
	 // Read once, so every check compares against the scene that was loaded when this object
	 // started.
	 levelname  = Application.loadedLevelName;	
	}
	
	// Update is called once per frame
	void Update () {
	
		// Most scenes test only z, but scene3 tests x and scene8 needs both z and y; scene10
		// returns to the main menu without storing a flag.
		if (levelname == "scene1") {
			if(transform.position.z > -409) {
		PlayerPrefs.SetInt ("sahne2",1);
		PlayerPrefs.Save();
				Application.LoadLevel ("levelMenu");
			}
		}
		
		if (levelname == "scene2") {
			if(transform.position.z >= -242) {
		PlayerPrefs.SetInt ("sahne3",1);
		PlayerPrefs.Save();
				Application.LoadLevel ("levelMenu");
			}
		}
		
		if (levelname == "scene4") {
			if(transform.position.z > 19) {
		PlayerPrefs.SetInt ("sahne5",1);
		PlayerPrefs.Save();
				Application.LoadLevel ("levelMenu");
			}
		}
		
		if (levelname == "scene5") {
			if(transform.position.z > -820) {
		PlayerPrefs.SetInt ("sahne6",1);
		PlayerPrefs.Save();
				Application.LoadLevel ("levelMenu");
			}
		}
		
		if (levelname == "scene6") {
			if(transform.position.z > 200) {
		PlayerPrefs.SetInt ("sahne7",1);
		PlayerPrefs.Save();
				Application.LoadLevel ("levelMenu");
			}
		}
		
		if (levelname == "scene7") {
			if(transform.position.z > 1040) {
		PlayerPrefs.SetInt ("sahne8",1);
		PlayerPrefs.Save();
				Application.LoadLevel ("levelMenu");
			}
		}
		
		if (levelname == "scene8") {
			if(transform.position.z > 440 && transform.position.y > 228) {
		PlayerPrefs.SetInt ("sahne9",1);
		PlayerPrefs.Save();
				Application.LoadLevel ("levelMenu");
			}
		}
		
		if (levelname == "scene10") {
			if(transform.position.z > 4998) {
				Application.LoadLevel ("mainMenu");
			}
		}
		
		
		if (levelname == "scene3") {
			if(transform.position.x <-220) {
		PlayerPrefs.SetInt ("sahne4",1);
		PlayerPrefs.Save();
				Application.LoadLevel ("levelMenu");
			}
		}
		
		if (levelname == "scene9") {
			if(transform.position.z > 2655.299){
		PlayerPrefs.SetInt ("sahne10",1);
		PlayerPrefs.Save();
				Application.LoadLevel ("levelMenu");
			}
		}
	}
}
