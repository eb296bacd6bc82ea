/*
 * Adds nothing to SpeedModifier_View; it only gives that behaviour its own component type.
 */
using UnityEngine;

public class KeepDistanceModfier_View : SpeedModifier_View {

}
