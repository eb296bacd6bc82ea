/*
 * Shows two markers at the map's current and next checkpoint path points once a race starts. Start
 * makes hidden copies of the checkpoint prefab. The StartRace event, subscribed while this object
 * is enabled, starts a coroutine that reveals the markers after 2.5 seconds. From then on it
 * repositions them every frame for as long as the coroutine runs.
 */
using UnityEngine;
using System.Collections;

public class CheckpointGenerator : MonoBehaviour
{
    public Transform checkpointContainer;
    public Transform checkpoint;

    Transform currCheckpoint;
    Transform nextCheckpoint;

    void OnEnable()
    {
        Manager<MapManager>.Instance.evtStartRace += StartRace;
    }

    void OnDisable()
    {
        if (Manager<MapManager>.Instance != null)
        {
            Manager<MapManager>.Instance.evtStartRace -= StartRace;
        }
    }

    void Start()
    {
        currCheckpoint = Instantiate(checkpoint).transform;
        nextCheckpoint = Instantiate(checkpoint).transform;
        currCheckpoint.gameObject.SetActive(false);
        nextCheckpoint.gameObject.SetActive(false);
    }

    void StartRace()
    {
        StartCoroutine(UpdateCheckPoints());
    }

    IEnumerator UpdateCheckPoints()
    {
        yield return new WaitForSeconds(2.5f);
        currCheckpoint.gameObject.SetActive(true);
        nextCheckpoint.gameObject.SetActive(true);
        while (true)
        {
            PathPoint currPoint = Manager<MapManager>.Instance.PathPoint(Manager<MapManager>.Instance.CurrCheckpointIndex);
            // z comes from the container, so both markers share its depth whatever z the path
            // points carry.
            currCheckpoint.position = new Vector3(currPoint.point.x, currPoint.point.y, checkpointContainer.position.z);
            // FromToRotation turns the marker's local up onto the path direction at that point, so
            // it faces along the road there.
            currCheckpoint.rotation = Quaternion.FromToRotation(new Vector3(0, 1, 0), Manager<MapManager>.Instance.GetDir(currPoint.index, 0.0f));

            PathPoint nextPoint = Manager<MapManager>.Instance.PathPoint(Manager<MapManager>.Instance.NextCheckpointIndex);
            nextCheckpoint.position = new Vector3(nextPoint.point.x, nextPoint.point.y, checkpointContainer.position.z);
            nextCheckpoint.rotation = Quaternion.FromToRotation(new Vector3(0, 1, 0), Manager<MapManager>.Instance.GetDir(nextPoint.index, 0.0f));

            yield return new WaitForEndOfFrame();
        }
    }
}
