using UnityEngine;

/// <summary>
/// The build clock: how fast workers build and work. It runs like TimeSpeedKeeper (real time, scaled,
/// stopped while Time.timeScale is 0); the build power-up sets timescale to 2 and back.
/// </summary>
public class TimeBuildKeeper : MonoBehaviour {
	private static TimeBuildKeeper _instance;


	private	float _mTime;
	private float _mLastTimestamp;
	private bool _mPaused;
	private	float 			_realDelta;
	private float _mTimescale	= 1.0f;

	public static float time {
		get {
			return _instance._mTime;
		}
	}

	public static float deltaTime {
		get {
			return _instance._mPaused ? 0.0f : _instance._realDelta*timescale;
		}
	}

	public	static float timescale {
		get {
			return _instance._mPaused ? 0.0f : _instance._mTimescale;
		}
		
		set {
			_instance._mTimescale = value;

				// Setting a value at or below zero also pauses. Update re-derives the flag from
				// Time.timeScale on the next frame, and a zero scale still stops time from
				// advancing.
				if(_instance._mTimescale <= 0)
				{
					_instance._mPaused = true;

				}else{
					_instance._mPaused = false;
				}
		}
	}

	public void Start () {
		
		// The accessors use whichever instance started last.
		if(_instance){
			Debug.LogError("Singleton violated (ooh!)");
		}
		_instance = this;
		_instance._mLastTimestamp = Time.realtimeSinceStartup;
	}


	public  void Update(){

			 	if(Time.timeScale <= 0 && !_mPaused)
				{
					_mPaused = true;
				}
				else if(Time.timeScale > 0 && _mPaused)
				{
					_mPaused = false;
				}
	 	
	 	_realDelta = Time.realtimeSinceStartup - _mLastTimestamp;

		// A frame over 0.5 s counts as zero, so a stall cannot jump time. At scale 0.5, a 0.1 s
		// frame adds 0.05.
		if (_realDelta > 0.5f)
		{
			_realDelta = 0.0f;
		}
		
		_mLastTimestamp = Time.realtimeSinceStartup;
		
		_mTime += _realDelta*timescale;
	}
}
