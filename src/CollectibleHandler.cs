/*
 * Base behaviour for a pickup. Each physics step it tests its MovingEntity collider's box against
 * the player car layer, and the first overlap plays the flash, hides the graphic and calls
 * JustCollected, which subclasses override to grant the reward. A second test against traffic
 * makes the sprite half transparent while a traffic car overlaps it.
 */
using UnityEngine;
using System.Collections;

public class CollectibleHandler : MonoBehaviour
{
    public ParticleSystem flash;
    public GameObject gfx;
    bool _hitted;

    private MovingEntity _movingEntity;

    tk2dSprite _gfxSprite;

    void Start()
    {
        _gfxSprite = gfx.GetComponent<tk2dSprite>();
        _movingEntity = GetComponent<MovingEntity>();
        if (_movingEntity != null)
        {
            // When the entity is re-enabled, EnableIt clears the hit flag and shows the graphic
            // again, so the same object can be collected anew.
            _movingEntity.evtEnable += EnableIt;
        }
    }

    protected virtual IEnumerator DoCollected(float duration)
    {
        flash.Play();
        gfx.SetActive(false);
        JustCollected();
        yield return new WaitForSeconds(duration);
    }

    protected virtual void JustCollected()
    {

    }

    public void EnableIt()
    {
        _hitted = false;
        flash.Stop();
        gfx.SetActive(true);
    }

    void FixedUpdate()
    {
        Vector3 position = transform.position;

        RaycastHit2D playerHit = Physics2D.BoxCast(position, new Vector2(_movingEntity.Bc.size.x, _movingEntity.Bc.size.y), transform.localEulerAngles.z, Vector2.zero, float.PositiveInfinity, Manager<MapManager>.Instance.playerCarMask);
        // _hitted stops later steps from collecting the same pickup again until EnableIt resets
        // it.
        if (playerHit && !_hitted)
        {
            StartCoroutine(DoCollected(0.5f));
            _hitted = true;
        }

        RaycastHit2D trafficHit = Physics2D.BoxCast(position, new Vector2(_movingEntity.Bc.size.x, _movingEntity.Bc.size.y), transform.localEulerAngles.z, Vector2.zero, float.PositiveInfinity, Manager<MapManager>.Instance.trafficMask);
        if (trafficHit)
        {
            _gfxSprite.color = new Color(1, 1, 1, 0.5f);
        }
        else
        {
            _gfxSprite.color = new Color(1, 1, 1, 1.0f);

        }
    }
}
