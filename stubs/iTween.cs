// Stand-in for the iTween plug-in (a small working replacement): MoveTo, MoveAdd, ScaleTo and
// Stop, with the hashtable keys the scripts pass (x, y, z, time, delay, easetype, looptype,
// oncomplete, oncompletetarget, onupdate, onupdatetarget, read without regard to case). A tween
// is a component on the moved object and runs in scaled time; a MoveAdd moves its object by each
// frame's step, and a launch like one already running on the object starts nothing.
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeInQuad,
        easeOutQuad,
        easeOutCubic
    }

    public enum LoopType
    {
        none,
        pingPong
    }

    Hashtable args;
    bool scale, add, running;
    float elapsed, delay, time = 1f;
    Vector3 from, to, last;

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, false, false); }

    public static void MoveAdd(GameObject target, Hashtable args) { Launch(target, args, false, true); }

    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, true, false); }

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponentsInChildren<iTween>())
        {
            if (tween.gameObject == target)
            {
                tween.enabled = false;
                Destroy(tween);
            }
        }
    }

    static void Launch(GameObject target, Hashtable given, bool scale, bool add)
    {
        Hashtable args = new Hashtable();
        foreach (DictionaryEntry e in given)
        {
            args[((string)e.Key).ToLower()] = e.Value;
        }
        foreach (iTween other in target.GetComponentsInChildren<iTween>())
        {
            if (other.gameObject == target && other.enabled && other.scale == scale && other.add == add && other.args.Count == args.Count
                && args.Keys.Cast<object>().All(k => other.args.ContainsKey(k) && Equals(other.args[k], args[k])))
            {
                return;
            }
        }
        iTween tween = target.AddComponent<iTween>();
        tween.args = args;
        tween.scale = scale;
        tween.add = add;
        tween.delay = args.ContainsKey("delay") ? System.Convert.ToSingle(args["delay"]) : 0f;
        tween.time = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
    }

    Vector3 Value
    {
        get { return scale ? transform.localScale : transform.position; }
        set
        {
            if (scale)
            {
                transform.localScale = value;
            }
            else
            {
                transform.position = value;
            }
        }
    }

    float Axis(string key, float now)
    {
        if (!args.ContainsKey(key))
        {
            return now;
        }
        float v = System.Convert.ToSingle(args[key]);
        return add ? now + v : v;
    }

    void Update()
    {
        if (!running)
        {
            delay -= Time.deltaTime;
            if (delay > 0f)
            {
                return;
            }
            running = true;
            from = Value;
            last = from;
            to = new Vector3(Axis("x", from.x), Axis("y", from.y), Axis("z", from.z));
        }
        elapsed += Time.deltaTime;
        float t = Mathf.Lerp(0f, 1f, elapsed / time);
        bool pingPong = args.ContainsKey("looptype") && (LoopType)args["looptype"] == LoopType.pingPong;
        Vector3 now = from + (to - from) * Ease(t);
        Value = add ? Value + now - last : now;
        last = now;
        Send("onupdate");
        if (t < 1f)
        {
            return;
        }
        if (pingPong)
        {
            elapsed -= time;
            Vector3 back = from;
            from = to;
            to = back;
            return;
        }
        enabled = false;
        Destroy(this);
        Send("oncomplete");
    }

    float Ease(float t)
    {
        // With no easetype this stub eases linearly, whereas iTween defaults to easeOutExpo; only
        // an EaseType value works here, whereas iTween also accepts the ease's name as a string.
        EaseType ease = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
        switch (ease)
        {
            case EaseType.easeInQuad:
                return t * t;
            case EaseType.easeOutQuad:
                return 1f - (1f - t) * (1f - t);
            case EaseType.easeOutCubic:
                return 1f - (1f - t) * (1f - t) * (1f - t);
            default:
                return t;
        }
    }

    void Send(string key)
    {
        if (args.ContainsKey(key))
        {
            GameObject target = args.ContainsKey(key + "target") ? (GameObject)args[key + "target"] : gameObject;
            // The callback gets no argument here, whereas iTween passes the value of
            // oncompleteparams or onupdateparams, keys that this stub never reads.
            target.SendMessage((string)args[key]);
        }
    }
}
