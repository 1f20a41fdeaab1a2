/*
 * Keeps a game clock of its own from real time through one static instance. Each Update measures
 * the real time elapsed since the last frame and adds it to time, scaled by timescale. The pause
 * flag follows Time.timeScale. Reading any static property before Start has run throws, because
 * _instance is still null.
 */
using UnityEngine;


public class TimeFreezeKeeper : MonoBehaviour {
	private static TimeFreezeKeeper _instance;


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
		}
	}

	public void Start () {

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
		
		// Frame gaps longer than 0.5 s count as zero, so a 2 s hitch adds nothing to time.
		if (_realDelta > 0.5f)
		{
			_realDelta = 0.0f;
		}
		
		_mLastTimestamp = Time.realtimeSinceStartup;
		
		_mTime += _realDelta*timescale;
	}
}
