/*
 * Acts as a temporary magnet. Each physics step it gathers collectibles within radius, and a
 * coroutine pulls them toward its position for time seconds before releasing them and destroying
 * itself. While a collectible is held, its DisableForMagnet flag stops its own movement. A second
 * coroutine blinks the particles during the last seconds of that lifetime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CollectibleAttractor : MonoBehaviour
{
    List<CollectibleSimulator> collectibles = new List<CollectibleSimulator>();
    public ParticleSystem particles;

    public float radius = 10.0f;
    public float time = 3.0f;
    public float speed = 3.0f;
    float timePassed;
    bool _prepareForDestroy;
    void Start()
    {
        StartCoroutine(Attract(time));
        StartCoroutine(BlinkParticles(time, 3, 3));
    }

    IEnumerator BlinkParticles(float totalTime, float timeBeforeEnd, int number)
    {
        yield return new WaitForSeconds(totalTime - timeBeforeEnd);
        // With the values passed from Start (totalTime 3, timeBeforeEnd 3, number 3), the wait
        // above is 0 s and each blink lasts 1 s: 0.5 s shown, 0.5 s hidden.
        float timeInterval = timeBeforeEnd / number;
        float timeToShow = timeInterval * 0.5f;
        float timeToHide = timeInterval - timeToShow;
        for (int i = 0; i < number; i++)
        {
            particles.Play();
            yield return new WaitForSeconds(timeToShow);
            particles.Stop();
            yield return new WaitForSeconds(timeToHide);
        }
    }

    IEnumerator Attract(float time)
    {
        timePassed = 0;
        while (timePassed < time)
        {
            timePassed += Time.deltaTime;
            // Entries that were destroyed or disabled are dropped before each frame's pull.
            collectibles.RemoveAll(y => y == null || y.IsDisabled);
            for (int i = 0; i < collectibles.Count; i++)
            {
                if (collectibles[i] != null)
                {
                    // Each item moves deltaTime × speed of its remaining gap per frame, e.g. 0.05
                    // at 60 fps with speed 3, so it eases in instead of snapping.
                    collectibles[i].transform.position = Vector3.Lerp(collectibles[i].transform.position, transform.position, Time.deltaTime * speed);
                }
            }
            yield return new WaitForEndOfFrame();
        }
        // Stops FixedUpdate from catching new items, then hands the surviving ones back to their
        // own movement before the magnet is destroyed.
        _prepareForDestroy = true;
        collectibles.RemoveAll(y => y == null || y.IsDisabled);
        collectibles.ForEach((y) => { y.DisableForMagnet = false; });
        Destroy(gameObject);
    }

    void FixedUpdate()
    {
        if (!_prepareForDestroy)
        {
            RaycastHit2D[] hits = Physics2D.CircleCastAll(transform.position, radius, Vector2.zero, float.PositiveInfinity, Manager<MapManager>.Instance.collectiblesMask);
            if (hits != null)
            {
                for (int i = 0; i < hits.Length; i++)
                {
                    CollectibleSimulator cs = hits[i].transform.gameObject.GetComponent<CollectibleSimulator>();
                    if (cs != null)
                    {
                        // The Contains check keeps each collectible in the list once, however many
                        // steps it stays in range.
                        if (!collectibles.Contains(cs))
                        {
                            collectibles.Add(cs);
                            cs.DisableForMagnet = true;
                        }
                    }
                }
            }
        }
    }
}
