/// <summary>
/// Countdown on game time, so a paused game stops it. Only one countdown is begun between resets.
/// </summary>
public class TimerUtil
{
    private bool started;
    private float endTime;

    public bool startTimer(float seconds)
    {
        if (started)
        {
            return false;
        }
        started = true;
        endTime = UnityEngine.Time.time + seconds;
        return true;
    }

    /// <summary>
    /// Also true when no countdown was begun since the last reset.
    /// </summary>
    public bool isTimeFinished()
    {
        return !started || UnityEngine.Time.time >= endTime;
    }

    public void reset()
    {
        started = false;
    }

    public static string timeToString(float seconds)
    {
        int wholeSeconds = System.Math.Max(0, (int)System.Math.Floor(seconds));
        return (wholeSeconds / 60) + ":" + (wholeSeconds % 60).ToString("00");
    }
}
