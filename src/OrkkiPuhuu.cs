/*
 * Puhu shows the assigned puhekupla object and ElaPuhu hides it again.
 */
using UnityEngine;

public class OrkkiPuhuu : MonoBehaviour {

	public GameObject puhekupla;

	public void Puhu() {
        puhekupla.SetActive(true);
	}

	public void ElaPuhu() {
       puhekupla.SetActive(false);
	}
}
