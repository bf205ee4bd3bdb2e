/*
 * Draws an on-screen panel with a countdown, a stopwatch and a clock. Each is shown on a
 * three-piece background, and the first two have Start, Stop and Reset buttons. Start attaches two
 * timer components to this object. OnGUI reads all three strings from them on every GUI event
 * before drawing, so the panel always shows their current values.
 */
using System;

[Serializable]
public class controller : UnityEngine.MonoBehaviour
{
    public UnityEngine.GUISkin gSkin;
    public UnityEngine.Texture2D leftBG;
    public UnityEngine.Texture2D rightBG;
    public UnityEngine.Texture2D mainBG;

    public UnityEngine.Vector2 clockPos = new UnityEngine.Vector2(10, 10);

    //TimerTwo.js's timer variables
    private timer timerObj;
    private string timeString;
    private string timeString2;
    private string clockString;

    //Add the second stopwatch here
    private timer timerObj2;

    public virtual void Start()
    {
        // The first timer counts down from 4200, is handed this component through SetCallback, and
        // starts right away.
        timerObj = ((timer)(gameObject.AddComponent(typeof(timer))));
        timerObj.SetCountdownTime(4200);
        timerObj.SetCallback(this);
        timerObj.StartTimer();
        // The second timer is added but not started here; its Start button in OnGUI starts it.
        timerObj2 = ((timer)(gameObject.AddComponent(typeof(timer))));
    }

    public virtual void updateTimeString()
    {
        timeString = timerObj.GetFormattedTime(3);
        timeString2 = timerObj2.GetFormattedTime(1);
        clockString = timerObj.GetClockFormattedTime(3);
    }

    public virtual void OnGUI()
    {
        updateTimeString();//Call the function we just made

        // A null skin leaves the GUI.skin that was already active in place.
        if (gSkin)
        {
            UnityEngine.GUI.skin = gSkin;
        }

        UnityEngine.GUI.Label(new UnityEngine.Rect(210, 10, 200, 40), "Countdown");

        // clockPos is overwritten before each section, so a value set in the Inspector does not
        // change the layout. The buttons sit 40 pixels lower, at y 100 for the countdown.
        clockPos = new UnityEngine.Vector2(210, 60);
        drawClockBG(clockPos, timeString);
        //The buttons are positioned according to the clock
        if (UnityEngine.GUI.Button(new UnityEngine.Rect(210, clockPos.y + 40, 55, 25), "Start"))
        {
            timerObj.StartTimer();
        }
        if (UnityEngine.GUI.Button(new UnityEngine.Rect(275, clockPos.y + 40, 55, 25), "Stop"))
        {
            timerObj.StopTimer();
        }
        if (UnityEngine.GUI.Button(new UnityEngine.Rect(340, clockPos.y + 40, 55, 25), "Reset"))
        {
            timerObj.ResetTimer();
        }

        UnityEngine.GUI.Label(new UnityEngine.Rect(210, 170, 200, 40), "Stopwatch");
        clockPos = new UnityEngine.Vector2(210, 220);
        drawClockBG(clockPos, timeString2);
        if (UnityEngine.GUI.Button(new UnityEngine.Rect(210, clockPos.y + 40, 55, 25), "Start"))
        {
            timerObj2.StartTimer();
        }
        if (UnityEngine.GUI.Button(new UnityEngine.Rect(275, clockPos.y + 40, 55, 25), "Stop"))
        {
            timerObj2.StopTimer();
        }
        if (UnityEngine.GUI.Button(new UnityEngine.Rect(340, clockPos.y + 40, 55, 25), "Reset"))
        {
            timerObj2.ResetTimer();
        }

        UnityEngine.GUI.Label(new UnityEngine.Rect(210, 340, 200, 40), "Clock");
        clockPos = new UnityEngine.Vector2(210, 385);
        drawClockBG(clockPos, clockString);
    }

    public virtual void drawClockBG(UnityEngine.Vector2 clockPos, string str)
    {
        // For clockPos (210, 60): the left cap spans 210–222 and the right cap 386–398. The middle
        // strip spans 215–390 and is drawn last, over the caps' inner edges. The text rect is
        // (105, 53, 400, 60).
        UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(clockPos.x, clockPos.y, 12, 35), leftBG);
        UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(clockPos.x + 176, clockPos.y, 12, 35), rightBG);
        UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(clockPos.x + 5, clockPos.y, 175, 35), mainBG);
        UnityEngine.GUI.Label(new UnityEngine.Rect(clockPos.x - 105, clockPos.y - 7, 400, 60), str);
    }

    public virtual void alarmDone()
    {
        UnityEngine.Debug.Log("ALARM! ALARM! ALARM!");
    }

    public virtual void Main()
    {
    }
}
