/*
 * Holds inspector-set entry and exit lists, each entry pairing a float percentage with a box
 * collider marking a spawning point.
 */
using UnityEngine;

public class BackgroundDescription : MonoBehaviour 
{
    public EntryDescription[] _descEntries;
    public EntryDescription[] _descExits;
}

[System.Serializable]
public class EntryDescription
{
	public float _percentage;

    public BoxCollider _spawningPoint;
}
