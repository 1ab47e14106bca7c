// Stand-in for the NGUI widgets of the HUD; a tween moves its object at once.
using UnityEngine;

public class UISprite : MonoBehaviour {
}

public class UILabel : MonoBehaviour {

	public string text;
}

public class UIPanel : MonoBehaviour {
}

public class TweenPosition : MonoBehaviour {

	public Vector3 from;
	public Vector3 to;
	
	public void PlayForward()
	{
		transform.position = to;
	}
	
	public void PlayReverse()
	{
		transform.position = from;
	}
}
