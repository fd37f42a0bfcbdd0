using UnityEngine;

/// <summary>
/// Moves the object along local x at scrollRate units per second and wraps it to the opposite bound
/// once it passes minX or maxX, giving an endless horizontal scroll.
/// </summary>
public class HorizontalScroll : MonoBehaviour {
    public float minX = -100;
    public float maxX = 100;
    public float scrollRate = 1;

    void Update() {
        // just check our transform's position
        Vector3 myposition = this.gameObject.transform.localPosition;
        
        myposition.x += Time.deltaTime * scrollRate;
        
        // For example, with minX -100, maxX 100 and rate 1, x jumps to -100 once it passes 100; a
        // negative rate wraps from minX to maxX instead.
        if (myposition.x < minX)
            myposition.x = maxX;
        else if (myposition.x > maxX)
            myposition.x = minX;

        this.gameObject.transform.localPosition = myposition;
    }
}
