/*
 * Advances a static clock by scaled real time every frame, in the same way as TimeFreezeKeeper.
 * deltaTime and timescale both read 0 while Time.timeScale is at or below zero, and accumulated
 * time is exposed through static properties.
 */
using UnityEngine;

public class TimeHourGlassKeeper : MonoBehaviour {
	private static TimeHourGlassKeeper _instance;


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
		
		// Any value is stored, but the getter still returns 0 while the clock is paused.
		set {
			_instance._mTimescale = value;
		}
	}
	
	public void Start () {
		
		// A second instance logs an error but still replaces the first as _instance.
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
		
		// Gaps over half a second are ignored, so a 0.8 s stall leaves time unchanged.
		if (_realDelta > 0.5f)
		{
			_realDelta = 0.0f;
		}
		
		_mLastTimestamp = Time.realtimeSinceStartup;
		
		_mTime += _realDelta*timescale;
	}
}
