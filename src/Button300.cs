/*
 * Sprite button that shows Pressed while held and Default on exit or release; a completed click
 * passes its Type string to threehundred._ShowTip.
 */
using UnityEngine;

public class Button300 : MonoBehaviour {
    public customize300 threehundred;
    public Sprite Default;
    public Sprite Pressed;
    public string Type;
    private SpriteRenderer rend;
    
    private void Awake() {
        rend = GetComponent<SpriteRenderer>();
    }
    
    private void OnMouseDown() {
        rend.sprite = Pressed;
    }
    
    private void OnMouseExit() {
        rend.sprite = Default;
    }
    
    private void OnMouseUpAsButton() {
        rend.sprite = Default;
        threehundred._ShowTip(Type);
    }
}
