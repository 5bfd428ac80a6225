/*
 * Holds a speaker name and lines, edited in the Inspector as multi-line text.
 */
using UnityEngine;

[System.Serializable]
public class Dialogue
{

    public string name;

    [TextArea(3, 10)]
    public string[] sentences;

}
