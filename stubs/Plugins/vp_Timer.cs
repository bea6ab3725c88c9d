// Stands in for the vp_Timer plugin: In(delay, callback, handle) calls back once after delay seconds
// of game time unless the handle is cancelled first (or given to a newer timer).
public class vp_Timer
{
    public delegate void Callback();

    public class Handle
    {
        internal object timer;

        public void Cancel() { timer = null; }
    }

    public static void In(float delay, Callback callback, Handle timerHandle = null)
    {
        object timer = new object();
        if (timerHandle != null) timerHandle.timer = timer;
        float left = delay;
        Ticker.Add(dt =>
        {
            if (timerHandle != null && timerHandle.timer != timer) return false;
            if ((left -= dt) > 0) return true;
            callback();
            return false;
        });
    }
}
