/*
 * Writes a score into its object's TextMesh, which must already be attached.
 */
using UnityEngine;

public class ComboObject : MonoBehaviour {

	public void setText(int score)
	{
		GetComponent<TextMesh>().text = score.ToString();
	}
}
