/*
 * Throws each 2D rigidbody piece from the local origin with a random upward force, then after 1.7
 * seconds returns this pooled object to GamePool if it is still active.
 */
using UnityEngine;

public class AutoRelease : PoolObject {

	float delay;

	public Rigidbody2D[] bodys; 

	void Start()
	{
		for (int i = 0; i < bodys.Length; i++) {
			bodys[i].mass = 0.2f;
			bodys[i].angularDrag = 15f;
			bodys[i].gravityScale = 1;
		}
	}

	public AutoRelease Break(bool toLeftSide = false)
	{
		for (int i = 0; i < bodys.Length; i++) {
			bodys[i].transform.localPosition = Vector3.zero;
			// The horizontal force is drawn from -10 to 49, since an int Random.Range excludes its
			// max; toLeftSide negates it, so most pieces fly left.
			Vector2 f1 = new Vector2(toLeftSide ? -Random.Range(-10, 50) : Random.Range(-10, 50) , Random.Range(50, 80));
			Vector2 p = new Vector2(Random.Range(-5, 5),Random.Range(-5, 5));
			bodys[i].AddForceAtPosition(f1,p);
		}
		Invoke("OnAutoRelease", 1.7f);
		return this;
	}

	void OnAutoRelease()
	{
		if(gameObject.activeSelf)
		PoolUtil.Despawn("GamePool", myTransform);
	}
}
