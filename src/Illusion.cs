/*
 * Makes an object blink between random spots. It jumps to a random entry of position and stays
 * visible, with its child's collider on, for aimingtime plus 0.3 s. It then hides for 2 s and
 * starts again, looping forever through waitTillaim and illusionEffect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Illusion : MonoBehaviour
{
    [SerializeField] private Transform[] position;
    GameObject obj;
    bool isapper;


    [Range(0.0f, 10.0f)][SerializeField] private float aimingtime = 5f;
    void Start()
    {
        // Runs before obj is assigned, so the first pass leaves the child untouched.
        illusionEffect();
        obj = this.gameObject.transform.GetChild(0).gameObject;

    }

    private void illusionEffect()
    {
        int i = Random.Range(0, position.Length);

        // A null entry leaves the object where it was.
        if (position[i] != null)
        {
            this.gameObject.transform.position = position[i].position;
        }
        makeobjectdessapper(false);
        StartCoroutine(waitTillaim());
    }

    private IEnumerator waitTillaim()
    {
        yield return new WaitForSeconds(aimingtime);
        this.gameObject.GetComponent<MeshRenderer>().enabled = true;
        yield return new WaitForSeconds(0.3f);
        makeobjectdessapper(true);
        yield return new WaitForSeconds(2f);
        this.gameObject.GetComponent<MeshRenderer>().enabled = false;
        illusionEffect();
    }
    private void makeobjectdessapper(bool isapper)
    {
        // Inverted: false shows the object, while true hides it and disables the child's collider.
        isapper = !isapper;
        this.gameObject.GetComponent<MeshRenderer>().enabled = isapper;

        if (obj != null)
        {
            obj.GetComponent<MeshRenderer>().enabled = isapper;

            obj.GetComponent<Collider>().enabled = isapper;
        }
    }
}
