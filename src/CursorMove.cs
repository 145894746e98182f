/*
 * Hides the system pointer and, each frame, moves the cursor transform to the mouse's world
 * position. A left press fires the click animation and spawns a click object that is removed after
 * one second.
 */
using UnityEngine;

public class CursorMove : MonoBehaviour
{
    public Transform cursor;

    public Camera cam;

    public Animator anim;

    public GameObject clickS;

    private void Start()
    {
        Cursor.visible = false;
    }

    private void Update()
    {
        var pos = cam.ScreenToWorldPoint(Input.mousePosition);
        pos.z = 0;
        cursor.position = pos;
        if (Input.GetMouseButtonDown(0))
        {
            anim.SetTrigger("click");
            var obj = Instantiate(clickS, transform.position, Quaternion.identity, transform.parent);
            Destroy(obj, 1);
        }
    }
}
