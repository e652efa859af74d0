/*
 * Lazily created singleton that makes objects by instantiating a fresh copy of the TouchItemBind
 * template registered through InitTemplete, and removes them by destroying their GameObject.
 * InitTemplete must run before CreateObject.
 */
using UnityEngine;

public class CubePoolMgr
{

    private static CubePoolMgr _instance = null;
    public static CubePoolMgr instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new CubePoolMgr();
            }
            return _instance;
        }
    }

    private TouchItemBind _templeteChild0;

    public void InitTemplete(TouchItemBind child)
    {
        _templeteChild0 = child;
    }

    public TouchItemBind CreateObject()
    {
        return GameObject.Instantiate(_templeteChild0);
    }

    public void Destroy(TouchItemBind obj)
    {
        GameObject.Destroy(obj.gameObject);
    }


}
