/*
 * Called by the manager each frame during play, it counts time and, when the interval is up,
 * spawns a pair of ducks. One comes from DUCKS just off the left edge and one from DUCKS2 just off
 * the right, each at the height of a random spawn point. Duck types are drawn with the same score
 * banding the manager uses for the wanted type, and KillAll passes every live duck to its
 * Destroyed method.
 */
using UnityEngine;

public class Spawner : MonoBehaviour
{
    public Transform[] spawnPoints;

    public GameObject[] DUCKS;

    public Transform[] spawnPoints2;

    public GameObject[] DUCKS2;

    private float timer;

    public void Spawn()
    {
        timer += Time.deltaTime;
        // The interval shrinks as speedModif grows: 0.5 s at 1, about 0.39 s at 2, and at or below
        // zero from 5.5 on, when a pair spawns on every call.
        if (timer >= 0.5f + (1f - GGAAMMEEMANAGER.speedModif) / 9f)
        {
            var howmuchduks = GGAAMMEEMANAGER.score;
            if (howmuchduks >= 80)
            {
                howmuchduks = 79;
            }

            timer = 0f;
            var i = Random.Range(0, spawnPoints.Length);
            var pos = spawnPoints[i].position;
            // Only the spawn point's y and z are kept; x is set 25 pixels beyond the screen edge.
            pos.x = Camera.main.ScreenToWorldPoint(new Vector3(-25, 0, 0)).x;
            var howmuch = Random.Range(0, howmuchduks);
            if (howmuch < 20)
            {
                howmuch = 0;
            }
            else if (howmuch < 40)
            {
                howmuch = 1;
            }
            else if (howmuch < 60)
            {
                howmuch = 2;
            }
            else if (howmuch < 80)
            {
                howmuch = 3;
            }

            var duck = Instantiate(DUCKS[howmuch], pos, Quaternion.identity, transform);
            duck.SetActive(true);
            i = Random.Range(0, spawnPoints2.Length);
            pos = spawnPoints2[i].position;
            pos.x = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width + 25, 0, 0)).x;
            howmuch = Random.Range(0, howmuchduks);
            if (howmuch < 20)
            {
                howmuch = 0;
            }
            else if (howmuch < 40)
            {
                howmuch = 1;
            }
            else if (howmuch < 60)
            {
                howmuch = 2;
            }
            else if (howmuch < 80)
            {
                howmuch = 3;
            }

            duck = Instantiate(DUCKS2[howmuch], pos, Quaternion.identity, transform);
            duck.SetActive(true);
        }
    }

    public void KillAll()
    {
        // Counts down because destroyed children may leave the list; children without a MoveDUck, such
        // as a clicked duck's quack, are left alone.
        for (var i = transform.childCount - 1; i >= 0; i--)
        {
            var duck = transform.GetChild(i).GetComponent<MoveDUck>();
            if (duck != null)
            {
                duck.Destroyed();
            }
        }
    }
}
