using UnityEngine;

public class gameOver : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Only an object named exactly "engel" triggers the restart, which reloads the current level
	/// from its start.
	/// </summary>
	void OnCollisionEnter(Collision col) {
		if(col.gameObject.name =="engel") {
			
			Application.LoadLevel(Application.loadedLevel);
		}
	
	}
}
