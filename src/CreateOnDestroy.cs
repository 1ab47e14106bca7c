/*
 * Carries a killed flag that the apple and man commands set and status reports.
 */
using UnityEngine;

public class CreateOnDestroy : MonoBehaviour {

	public bool killed = false;
}
