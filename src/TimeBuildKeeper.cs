using UnityEngine;

/// <summary>
/// The build clock's scale: how fast workers build and work. The build power-up sets timescale to 2
/// and back; like TimeSpeedKeeper's, it reads 0 while Time.timeScale is 0.
/// </summary>
public class TimeBuildKeeper : MonoBehaviour {
	private static TimeBuildKeeper _instance;

	private bool _mPaused;
	private float _mTimescale	= 1.0f;

	public	static float timescale {
		get {
			return _instance._mPaused ? 0.0f : _instance._mTimescale;
		}
		
		set {
			_instance._mTimescale = value;

			// Setting a value at or below zero also pauses, until Update re-derives the flag from
			// Time.timeScale on the next frame.
			_instance._mPaused = _instance._mTimescale <= 0;
		}
	}

	public void Start () {
		
		// The accessors use whichever instance started last.
		if(_instance){
			Debug.LogError("Singleton violated (ooh!)");
		}
		_instance = this;
	}

	public  void Update(){
		_mPaused = Time.timeScale <= 0;
	}
}
