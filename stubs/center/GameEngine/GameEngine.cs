// Stand-in for the game itself: the component the Loader attaches from the engine bundle.
using UnityEngine;

public class GameEngine : MonoBehaviour {
	void Start() {
		Debug.Log("GameEngine started");
	}
}
