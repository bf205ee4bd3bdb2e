using UnityEngine;

/// <summary>
/// A countdown of cdTime seconds, or a stopwatch that counts up when cdTime is 0. Counts game time
/// while isTimerRunning and shows the time in TimeText as "mm:ss".
/// </summary>
[System.Serializable]
public class timer : MonoBehaviour {

	//countdown length in seconds, 0 for a stopwatch
	public float cdTime;
	public bool isTimerRunning;
	public TextMesh TimeText;

	//time left of a countdown, or time run of a stopwatch
	float curTime;
	//gets alarmDone when a countdown ends
	Object callback;
	bool alarmSent;

	public void Awake (){
		ResetTimer();
	}

	public void Update (){
		if (isTimerRunning){
			if (cdTime > 0){
				curTime -= Time.deltaTime;
				// The countdown stops at zero and rings once.
				if (curTime <= 0){
					curTime = 0;
					isTimerRunning = false;
					if (!alarmSent){
						alarmSent = true;
						SendAlarm();
					}
				}
			}
			else curTime += Time.deltaTime;
		}
		ShowTime();
	}

	/// <summary>
	/// Sets the countdown length in seconds and starts it again from there.
	/// </summary>
	public void SetCountdownTime (float seconds){
		cdTime = seconds;
		ResetTimer();
	}

	/// <summary>
	/// obj (a GameObject or a component) is sent "alarmDone" when a countdown ends.
	/// </summary>
	public void SetCallback (Object obj){
		callback = obj;
	}

	public void StartTimer (){
		isTimerRunning = true;
	}

	public void StopTimer (){
		isTimerRunning = false;
	}

	/// <summary>
	/// Back to cdTime, or to zero for a stopwatch; a running timer goes on running.
	/// </summary>
	public void ResetTimer (){
		curTime = cdTime > 0 ? cdTime : 0;
		alarmSent = false;
		ShowTime();
	}

	/// <summary>
	/// The time left of a countdown, or the time run of a stopwatch: format 1 "mm:ss.ff", 2
	/// "mm:ss", 3 "hh:mm:ss". Seconds are cut down, so a countdown reads "00:00" in its last
	/// second and once it has ended.
	/// </summary>
	public string GetFormattedTime (int format){
		int whole = (int)curTime;
		if (format == 1) return string.Format("{0:00}:{1:00}.{2:00}", whole / 60, whole % 60, (int)(curTime * 100) % 100);
		if (format == 3) return string.Format("{0:00}:{1:00}:{2:00}", whole / 3600, whole / 60 % 60, whole % 60);
		return string.Format("{0:00}:{1:00}", whole / 60, whole % 60);
	}

	/// <summary>
	/// The time of day, "hh:mm:ss" (format 3, the one asked for).
	/// </summary>
	public string GetClockFormattedTime (int format){
		return System.DateTime.Now.ToString("HH:mm:ss");
	}

	void ShowTime (){
		if (TimeText) TimeText.text = GetFormattedTime(2);
	}

	void SendAlarm (){
		GameObject go = callback as GameObject;
		Component comp = callback as Component;
		if (go) go.SendMessage("alarmDone");
		else if (comp) comp.SendMessage("alarmDone");
	}
}
