using UnityEngine;

public class Moveing : MonoBehaviour {

	public bool ismoving = false;
	public float Speed = 1.0f;
	// He turns back this far either side of where he stood.
	const float range = 2.0f;
	float startz;
	float direction = 1.0f;
	
	void Start()
	{
		startz = transform.position.z;
	}
	
	void Update()
	{
		if(ismoving)
		{
			Vector3 position = transform.position;
			position.z += direction * Speed * Time.deltaTime;
			if(position.z >= startz + range || position.z <= startz - range)
			{
				direction = -direction;
			}
			transform.position = position;
		}
	}
}
