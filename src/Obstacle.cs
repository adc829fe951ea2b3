/*
 * Destroys the obstacle's whole GameObject once a slash ray reaches it.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour {

	public void OnHit () {
        Destroy(this.gameObject);
	}
}
