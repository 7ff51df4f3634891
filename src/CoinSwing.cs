/*
 * Coin pop: dips 0.2 units in 0.2s, rises to 1.5 above the start in 0.5s, then despawns.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;

public class CoinSwing : PoolObject {
	
	public override void ResetAll () {
		myTransform.position = Vector3.zero;
	}

	public void Swing(Vector3 atPos) {
		myTransform.position = atPos;
		myTransform.DOMoveY(atPos.y - 0.2f, 0.2f).OnComplete(delegate {
			myTransform.DOMoveY(atPos.y + 1.5f, 0.5f).OnComplete(delegate {
				PoolUtil.Despawn("GamePool", myTransform);
			});
		});
	}
}
