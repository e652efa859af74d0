/*
 * Routes string-keyed events through one lazily created shared instance: RegisterEvent chains
 * callbacks per key into one delegate, and SendEvent invokes that chain with an optional
 * dictionary payload.
 */
using System;
using System.Collections.Generic;

public class EventMgr
{
    private Dictionary<string, Action<Dictionary<string, object>>> _eventDic =
        new Dictionary<string, Action<Dictionary<string, object>>>();

    private static EventMgr _instance = null;

    public static EventMgr instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new EventMgr();
            }

            return _instance;
        }
    }

    public void RegisterEvent(string key, Action<Dictionary<string, object>> callback)
    {
        if (!_eventDic.ContainsKey(key))
        {
            _eventDic.Add(key, callback);
        }
        else
        {
            // Repeat registrations add to the chain, which runs in registration order.
            _eventDic[key] += callback;
        }
    }

    public void SendEvent(string key, Dictionary<string, object> value = null)
    {
        // Unregistered keys are ignored; a null payload reaches callbacks as is.
        if (_eventDic.ContainsKey(key))
        {
            _eventDic[key].Invoke(value);
        }
    }
}
