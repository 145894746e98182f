/*
 * One duck that flies along its right axis at a speed scaled by the shared speed factor and is
 * scored against the manager's wanted type. Hitting the wanted type adds a point with a light
 * shake; any other type costs a life with a red flash and a stronger shake, and a wanted duck
 * leaving the screen also costs a life. Hits only start the kill animation, and the object is
 * removed in OffScreen or AfterClikAnim.
 */
using UnityEngine;

public class MoveDUck : MonoBehaviour
{
    public Camera cam;

    public Animator anim;

    public int type;

    public Animator eff;

    public float speed = 1f;

    public float killBound = 35f;

    public camshake shake;

    public GameObject[] kvaks;

    private void Update()
    {
        transform.Translate(transform.right * speed * Time.deltaTime * GGAAMMEEMANAGER.speedModif, Space.World);
        // The sign of killBound picks the edge: a positive value checks for passing the right edge
        // by killBound pixels, otherwise the left edge is used, so -35 means 35 pixels left of the
        // screen.
        if (killBound > 0)
        {
            if (transform.position.x > cam.ScreenToWorldPoint(new Vector3(Screen.width + killBound, 0, 0)).x)
            {
                OffScreen();
            }
        }
        else if (transform.position.x < cam.ScreenToWorldPoint(new Vector3(0 + killBound, 0, 0)).x)
        {
            OffScreen();
        }
    }

    public void Clicked()
    {
        sound();
        anim.SetTrigger("kill");
        if (GGAAMMEEMANAGER.Playing)
        {
            if (type == GGAAMMEEMANAGER.DuckNow)
            {
                GGAAMMEEMANAGER.score += 1;
                StartCoroutine(shake.Shake(0.05f, 0.01f));
            }
            else
            {
                GGAAMMEEMANAGER.endCountDown -= 1;
                eff.SetTrigger("red");
                StartCoroutine(shake.Shake(0.1f, 0.1f));
            }
        }
    }

    public void OffScreen()
    {
        Destroy(gameObject);
        if (type == GGAAMMEEMANAGER.DuckNow && GGAAMMEEMANAGER.Playing)
        {
            GGAAMMEEMANAGER.endCountDown -= 1;
            eff.SetTrigger("red");
            // Runs the shake on the camshake component because coroutines on this duck stop once
            // the Destroy above takes effect at the end of the frame.
            shake.StartCoroutine(shake.Shake(0.1f, 0.1f));
        }
    }

    public void AfterClikAnim()
    {
        Destroy(gameObject);
    }

    private void sound()
    {
        var kval = Random.Range(0, kvaks.Length);
        var obj = Instantiate(kvaks[kval], transform.position, Quaternion.identity, transform.parent);
        Destroy(obj, 1);
    }

    public void Destroyed()
    {
        anim.SetTrigger("kill");
        if (GGAAMMEEMANAGER.Playing)
        {
            if (type == GGAAMMEEMANAGER.DuckNow)
            {
                GGAAMMEEMANAGER.score += 1;
                StartCoroutine(shake.Shake(0.05f, 0.01f));
            }
            else
            {
                GGAAMMEEMANAGER.endCountDown -= 1;
                eff.SetTrigger("red");
                StartCoroutine(shake.Shake(0.1f, 0.1f));
            }
        }
    }
}
