/*
 * Moves and scales its object toward the targets given to SetTarget, at constant speeds, using
 * Vector3.MoveTowards.
 */
using UnityEngine;

public class ItemSelection : MonoBehaviour {
    /// <summary>
    /// Both speeds stay 0 until SetTarget runs, so Update changes nothing before the first call.
    /// </summary>
    private float moveSpeed;
    private float scaleSpeed;
    private Vector3 targetPos = Vector3.zero;
    private Vector3 targetScale = Vector3.zero;

    private void Start() {
        // A zero vector means no target has been set, so the object holds its current transform.
        if (targetPos == Vector3.zero) {
            targetPos = transform.position;
        }
        
        if (targetScale == Vector3.zero) {
            targetScale = transform.localScale;
        }
    }
    
    private void Update() {
        if (transform.position != targetPos) {
            transform.position = Vector3.MoveTowards(transform.position, targetPos, moveSpeed * Time.deltaTime);
        }
        if (transform.localScale != targetScale) {
            transform.localScale = Vector3.MoveTowards(transform.localScale, targetScale, scaleSpeed * Time.deltaTime);
        }
    }
    
    public void SetTarget(Vector2 pos, Vector2 scale) {
        targetPos = new Vector3(pos.x, pos.y, 0f);
        targetScale = new Vector3(scale.x, scale.y, 1f);

        // A screen shrinking to zero width scales at 5. A screen that currently has zero width is
        // growing in, so it moves at 2.5 and scales at 3.2, overriding the first choice. Otherwise
        // it moves at 5.
        if (scale.x == 0) {
            scaleSpeed = 5f;
        } else {
            scaleSpeed = 1.6f;
        }
        
        if (transform.localScale.x == 0) {
            moveSpeed = 2.5f;
            scaleSpeed = 3.2f;
        } else {
            moveSpeed = 5f;
        }
    }
}
