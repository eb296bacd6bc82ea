// Stand-in for the 2D Toolkit plug-in (tk2d): sprites that keep colour, scale, sprite and clip
// settings; nothing is drawn, and each sprite is a blank one-unit placeholder.
using System;
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteCollectionData : UnityEngine.Object
{
    public List<string> spriteNames = new List<string>();
}

public class tk2dBaseSprite : MonoBehaviour
{
    public Color color = Color.white;
    public Vector3 scale = Vector3.one;
    public int spriteId;

    public tk2dSpriteCollectionData Collection { get; private set; }

    // Without sprite assets, an unknown name is added to the sprite's collection.
    public void SetSprite(string name)
    {
        if (Collection == null)
            Collection = new tk2dSpriteCollectionData();
        spriteId = Collection.spriteNames.IndexOf(name);
        if (spriteId < 0)
        {
            Collection.spriteNames.Add(name);
            spriteId = Collection.spriteNames.Count - 1;
        }
    }

    public void SetSprite(tk2dSpriteCollectionData collection, int id)
    {
        Collection = collection;
        spriteId = id;
    }

    // Local bounds of the one-unit placeholder: centred, one unit per scale unit.
    public Bounds GetBounds()
    {
        return new Bounds(Vector3.zero, new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), Math.Abs(scale.z)));
    }
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dClippedSprite : tk2dBaseSprite
{
    public Rect ClipRect = new Rect(0, 0, 1, 1);
}
