/*
 * Static interpolation helpers. Value lerps map a rate onto a min–max range, and the rate
 * functions turn elapsed time into a progress value clamped to 0–1, either linear, squared (slow
 * start) or mirrored squared (slow end). PlayLerp fills an sLerp record. A Calc method called once
 * per frame then subtracts the delay from the elapsed time and maps the result through the curve
 * chosen by mode. It also advances time by the given step and sets mode to non once the run is
 * over, which is what IsLerp reports.
 */
using UnityEngine;

public class Clerp : MonoBehaviour
{
    public static byte LerpByte(byte min, byte max, float rate)
    {
        // The 0.5 is added before the truncating cast so that non-negative results round to
        // nearest: min 0, max 255, rate 0.5 gives 127.5 + 0.5, so 128.
        float n = ((max-min) * rate) + min;
        if(n >= 0.0f) {
            n = n + 0.5f;
        }
        return (byte)n;
    }

    public static int LerpInt(int min, int max, float rate)
    {
        float n = ((max-min) * rate) + min;
        if(n >= 0.0f) {
            n = n + 0.5f;
        }
        return (int)n;
    }

    public static float LerpFloat(float min, float max, float rate)
    {
        float n = ((max-min) * rate) + min;
        return n;
    }

    public static float Lerp(float val, float max)
    {
        // Progress is val over max, clamped to 0–1, so val 3 with max 2 gives 1 and val -1 gives
        // 0.
        float rate = val / max;

        if(rate > 1.0f) {
            rate = 1.0f;
        } else if(rate < 0.0f) {
            rate = 0.0f;
        }
        return rate;
    }

    public static float LerpAdd(float val, float max)
    {
        float rate = Lerp(val, max);
        // Squaring starts slowly: at half the time the rate is only 0.25.
        rate *= rate;
        return rate;
    }

    public static float LerpSub(float val, float max)
    {
        float rate = Lerp(val, max);
        // This mirrors LerpAdd so the curve starts fast and ends slowly: at half the time it is 1
        // - 0.5², which is 0.75.
        rate = (1.0f - rate);
        rate *= rate;
        rate = (1.0f - rate);
        return rate;
    }

    public static float LerpAddSub(float val, float max, float coefficient)
    {
        float rate = Lerp(val, max);
        // One full sine period is scaled by coefficient and added to the rate. The sine is 0 at
        // rates 0, 0.5 and 1, so the ends are kept: rate 0.25 with coefficient 0.1 gives 0.35.
        float sin = Mathf.Sin((Mathf.PI * 2.0f) * rate) * coefficient;

        return rate + sin;
    }

    public static void PlayLerp<T>(ref sLerp<T> lerp, T start, T end, float timeMax, float delay = 0.0f, eLerpMode mode = eLerpMode.linear, bool loop = false)
    {
        // A zero duration is replaced so the later val / max division never divides by zero.
        if(timeMax == 0.0f) {
            timeMax = 0.01f;
        }

        lerp.start = start;
        lerp.end = end;
        lerp.time = 0.0f;
        lerp.timeMax = timeMax;
        lerp.delay = delay;
        lerp.mode = mode;
        lerp.loop = loop;
    }

    public static Vector3 CalcMove(ref sLerp<Vector3> lerp, float update)
    {
        float t = 0.0f;
        Vector3 v = Vector3.zero;
        // The value is computed from time before this call's step is added, so the first call
        // returns start. With mode non the switch leaves t at 0, so start is returned.
        float n = (lerp.time - lerp.delay);
        if(n < 0.0f) {
            n = 0.0f;
        }

        switch(lerp.mode)
        {
        case eLerpMode.linear:
            t = Lerp(n, lerp.timeMax);
            break;
        case eLerpMode.add:
            t = LerpAdd(n, lerp.timeMax);
            break;
        case eLerpMode.sub:
            t = LerpSub(n, lerp.timeMax);
            break;
        }

        v = ((lerp.end - lerp.start) * t) + lerp.start;

        // A call whose elapsed time exceeds timeMax still returns end (t is clamped to 1) and then
        // marks the run finished. An exact hit on timeMax returns end but stays active for one
        // more call.
        if(n > lerp.timeMax) {
            lerp.mode = eLerpMode.non;
        }

        lerp.time += update;

        return v;
    }

    public static int CalcInt(ref sLerp<int> lerp, float update)
    {
        float t = 0.0f;
        int n;
        float r = (lerp.time - lerp.delay);
        if(r < 0.0f) {
            r = 0.0f;
        }

        switch(lerp.mode)
        {
        case eLerpMode.linear:
            t = Lerp(r, lerp.timeMax);
            break;
        case eLerpMode.add:
            t = LerpAdd(r, lerp.timeMax);
            break;
        case eLerpMode.sub:
            t = LerpSub(r, lerp.timeMax);
            break;
        }

        // Rounding happens on the offset before start is added: start 10, end 20, t 0.25 gives
        // (int)(2.5 + 0.5) + 10, which is 13.
        n = (int)(((lerp.end - lerp.start) * t) + 0.5f) + lerp.start;

        if(r > lerp.timeMax) {
            lerp.mode = eLerpMode.non;
        }

        lerp.time += update;

        return n;
    }

    public static float CalcFloat(ref sLerp<float> lerp, float update)
    {
        float t = 0.0f;
        float n;
        float r = (lerp.time - lerp.delay);
        if(r < 0.0f) {
            r = 0.0f;
        }

        switch(lerp.mode)
        {
        case eLerpMode.linear:
            t = Lerp(r, lerp.timeMax);
            break;
        case eLerpMode.add:
            t = LerpAdd(r, lerp.timeMax);
            break;
        case eLerpMode.sub:
            t = LerpSub(r, lerp.timeMax);
            break;
        }

        n = ((lerp.end - lerp.start) * t) + lerp.start;

        if(r > lerp.timeMax) {
            lerp.mode = eLerpMode.non;
        }

        lerp.time += update;

        return n;
    }

    public static bool IsLerp<T>(ref sLerp<T> lerp)
    {
        return (lerp.mode != eLerpMode.non);
    }

}
