/*
 * Serializable pair that ties a map type to a sprite string, so Unity can store and edit lists of
 * these pairs.
 */
using UnityEngine;

[System.Serializable]
public class MapTypeToSpriteString
{
    public MapType mapType;
    public string spriteString;
}
