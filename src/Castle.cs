/*
 * Subtracts each attacker's power from hp, ending the game at zero.
 */
using UnityEngine;

public class Castle : MonoBehaviour {

	public float hp;

	public void Hurt(Zombie bullet) {
		hp -= bullet.power;
		if (hp <= 0) {
			GameManager.Instance.OnGameOver();
		}
	}
}
