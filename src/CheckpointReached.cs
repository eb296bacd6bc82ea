/*
 * Shows the checkpoint-reached object each time the map manager reports a passed checkpoint, and
 * listens only while this component is enabled.
 */
using UnityEngine;

public class CheckpointReached : MonoBehaviour
{
    public GameObject checkpointReached;

    private void OnEnable()
    {
        Manager<MapManager>.Instance.evtCheckpointPassed += CheckpointPassed;
    }

    private void OnDisable()
    {
        // The map manager may no longer exist when this component is disabled.
        if (Manager<MapManager>.Instance != null)
        {
            Manager<MapManager>.Instance.evtCheckpointPassed -= CheckpointPassed;
        }
    }

    private void CheckpointPassed()
    {
        checkpointReached.SetActive(true);
    }
}
