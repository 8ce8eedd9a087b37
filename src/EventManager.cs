using System.Collections.Generic;
using UnityEngine;

public enum EVENT_TYPE
{
    UPDATE_RESOURCE,
    UPDATE_UPGRADE,
    UPDATE_UI_HERO,
    UPDATE_TYPEBUY,
    UPDATE_WORD,
    UPDATE_ACHIVE,
    ACTIVE_SKILL,
    DISABLE_SKILL,
    BUY_GEM,
    VIDEOADS_COMPLETE
}

public interface IListener
{
    void OnEvent(EVENT_TYPE Event_Type, Component Sender, object Pram = null);
}

/// <summary>
/// Keeps a list of listeners per event type; must wake before any script that adds a listener in
/// its Awake.
/// </summary>
public class EventManager : MonoBehaviour
{
    private static EventManager instance = null;
    public static EventManager Instance
    {
        get { return instance; }
        set { }
    }

    private Dictionary<EVENT_TYPE, List<IListener>> listeners = new Dictionary<EVENT_TYPE, List<IListener>>();

    void Awake()
    {
        if (instance == null) {
            instance = this;
            DontDestroyOnLoad(gameObject);
        } else {
            DestroyImmediate(this);
        }
    }

    public void AddListener(EVENT_TYPE Event_Type, IListener Listener)
    {
        List<IListener> list;
        if (!listeners.TryGetValue(Event_Type, out list)) {
            list = new List<IListener>();
            listeners.Add(Event_Type, list);
        }
        list.Add(Listener);
    }

    /// <summary>
    /// Calls the listeners in the order added; inactive ones hear it too, destroyed ones are
    /// dropped, and one added meanwhile hears the next post.
    /// </summary>
    public void PostNotification(EVENT_TYPE Event_Type, Component Sender, object Param = null)
    {
        List<IListener> list;
        if (!listeners.TryGetValue(Event_Type, out list))
            return;
        foreach (IListener listener in list.ToArray()) {
            if (listener is Object o && o == null) {
                list.Remove(listener);
            } else {
                listener.OnEvent(Event_Type, Sender, Param);
            }
        }
    }
}
