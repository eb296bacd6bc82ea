/*
 * Each frame, fills the distance bar with the progress since the last checkpoint, moves the car
 * pointer to the bar's filled edge and prints the distance, scaled by distanceFactor and truncated
 * to a whole number.
 */
using UnityEngine;

public class DistanceBarView : MonoBehaviour
{
    public tk2dClippedSprite bar;
    public Transform carPointer;
    public tk2dTextMesh distance;

	void Start ()
    {
       
	}
	
	void Update ()
    {
        bar.ClipRect = new Rect(0, 0, Manager<MapManager>.Instance.DistanceDoneFromCheckpoint, 1);
        // The pointer's x is the bar's position plus the bar's width times the fill fraction, e.g.
        // 0.4 of a 10-unit bar puts it 4 units along.
        carPointer.position = new Vector3(bar.transform.position.x + bar.GetBounds().size.x * bar.ClipRect.width, carPointer.position.y,carPointer.position.z);

        distance.text = ((int)(Manager<MapManager>.Instance.Distance * ManagerPersistent<DataManager>.Instance.distanceFactor)).ToString();
    }
}
