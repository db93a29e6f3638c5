/*
 * Unity-serializable pairing of an integer state number with a GameObject reference.
 */
using UnityEngine;

[System.Serializable]
public class StateModel
{
    public int stateNumber;
    public GameObject go;

    public StateModel()
    { }
}
