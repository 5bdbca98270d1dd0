/*
 * Deactivates its object once it has scrolled left past world x = -20.
 */
using UnityEngine;

public class DestroyFirstBackground : MonoBehaviour {
    private void Start() {
    }

    private void Update() {
        if(transform.position.x < -20f){
            gameObject.SetActive(false);
        }
    }
}
