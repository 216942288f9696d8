using UnityEngine;

public class Debuger : MonoBehaviour {

	/// <summary>
	/// Shared by all instances and never cleared, so it grows with each Log call.
	/// </summary>
	static string text = string.Empty;
	public bool guiMode = false;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnGUI(){
		if (guiMode) {
			GUI.Label (new Rect (10, 10, 100, 700), text);
		}
	}

	public static void Log(string log){
		text = text + "\n"+log;
	}
}
