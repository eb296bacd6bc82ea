/*
 * At start, gives the object's tk2dSprite a drop shadow: a child sprite with the same sprite and
 * scale, tinted translucent black and offset along the map's sun direction.
 */
using UnityEngine;

public class Shadow : MonoBehaviour
{
    tk2dSprite _shadowSprite;
    tk2dSprite _gfxSprite;
    public float height = 1;
    void Start()
    {
        _gfxSprite = GetComponent<tk2dSprite>();
        if (_gfxSprite != null)
        {
            GameObject shadow = new GameObject();
            shadow.transform.parent = transform;
            // The offset is the sun position times height, plus 0.1 along z relative to the
            // sprite.
            shadow.transform.localPosition = height * Manager<MapManager>.Instance.sunPosition + new Vector3(0, 0, 0.1f);
            _shadowSprite = shadow.AddComponent<tk2dSprite>();
            _shadowSprite.SetSprite(_gfxSprite.Collection, _gfxSprite.spriteId);
            _shadowSprite.color = new Color(0, 0, 0, 0.3f);
            _shadowSprite.scale = _gfxSprite.scale;
        }
    }

}
