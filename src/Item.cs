/*
 * Base component holding an item's display name, which defaults to "Need name" when built without
 * one.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
    public string _name;
    public Item()
    {
        _name = "Need name";
    }

    public Item(string name)
    {
        _name = name;
    }

    public string Name
    {
        get { return _name; }
        set { _name = value; }
    }
}
