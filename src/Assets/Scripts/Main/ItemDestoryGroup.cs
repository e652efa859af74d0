/*
 * One group of touch items, collected in a list that starts empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemDestoryGroup
{

    public List<TouchItemBind> list = new List<TouchItemBind>();
}
