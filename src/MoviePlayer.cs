using UnityEngine;

/// <summary>
/// On a video marker's first child: drives the tracker's movie player, whose state
/// milpc.MIL_MoviePlayerGetStatus reports. The movie is loaded at start: ready when its file exists.
/// </summary>
public class MoviePlayer : MonoBehaviour {
	public string MovieFile = string.Empty;

	// Use this for initialization
	void Start () {
		milpc.MIL_MoviePlayerLoad(MovieFile);
	}

	/// <summary>
	/// Plays the movie from its start.
	/// </summary>
	public void PlayMovie () {
		milpc.MIL_MoviePlayerLoad(MovieFile);
		milpc.MIL_MoviePlayerPlay();
	}

	/// <summary>
	/// Goes on from where the movie was paused.
	/// </summary>
	public void Play () {
		milpc.MIL_MoviePlayerPlay();
	}

	public void Pause () {
		milpc.MIL_MoviePlayerPause();
	}
}
