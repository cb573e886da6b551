/*
 * Draws an on-screen button that toggles the car's geri flag and swaps the button background
 * between the ileri and geri textures.
 */
using UnityEngine;

public class vites : MonoBehaviour {
	public Texture2D ileri;
	public Texture2D geri;
	public CarController car;
	public GUIStyle vitesstyle;
	
		
	// Use this for initialization
	void Start () {
		if (car.geri == false) {
			vitesstyle.normal.background = ileri;
		}
	}
	
	void OnGUI () {
		// Scales GUI coordinates from a 480 by 320 layout to the real screen.
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(Screen.width/480.0f, Screen.height/320.0f, 1));
		
			if (GUI.Button (new Rect (400f, 55f, 50f, 100f), "", vitesstyle) ) {
				if (car.geri == false ) {
					car.geri = true;
					vitesstyle.normal.background = geri;
				}
			else {
				car.geri = false;
				vitesstyle.normal.background = ileri;
				}
			}
	}
}
