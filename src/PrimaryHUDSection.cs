/*
 * Lets callers set the sorting order of the canvas on this object, cached in Awake.
 */
using UnityEngine;

public class PrimaryHUDSection : MonoBehaviour {
    private Canvas _canvas;

    private void Awake() {
        _canvas = GetComponent<Canvas>();
    }

    public void SetSorting(int startIndex) {
        _canvas.sortingOrder = startIndex; 
    }
}
