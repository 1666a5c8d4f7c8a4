/*
 * Serializable record pairing a name with two background sprites.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

[Serializable]
public class ButtonBackgroundData
{
    public string name;
    public Sprite unitBG;
    public Sprite otherBG;
}
