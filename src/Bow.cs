/*
 * Keeps the bow's arrow count, which Program's shoot, apple and man commands decrement.
 */
using UnityEngine;

public class Bow : MonoBehaviour {

	public int arrowCount = 0;
}
