/*
 * A slidable screen that saves its world position in Start, can move back to it, and can move so
 * its x lines up with its parent.
 */
using UnityEngine;

public class UIItem : MonoBehaviour
{
    Vector3 initposition;
    void Start()
    {
        // resumePosition uses this value, so it is only meaningful after Start has run.
        initposition = transform.position;   
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void resumePosition()
    {
        transform.position = initposition;
    }
    public void setCurrentUI() {
        // Moves x by (parent x - own x), so the world x becomes the parent's x. Translate uses the
        // object's own axes by default, so the result lands exactly only when the object is not
        // rotated.
        transform.Translate(new Vector3(-transform.position.x + transform.parent.position.x, 0,0));
    }
    public bool isCurrent {
        get {
            // Exact float comparison with 0, so a screen counts as current only when its parent
            // sits at x 0.
            return transform.position.x == 0;
        }
    }
}
