/*
 * At start, sets the Animator's animState to a random int from 0 to maxanimclip minus 1, for
 * example 0 to 2 when it is 3.
 */
using UnityEngine;

public class RandomAnimation : MonoBehaviour
{
    private Animator animator;
    [SerializeField] private int maxanimclip;
    void Start()
    {
        animator = GetComponent<Animator>();
        int i=Random.Range(0,maxanimclip);
        animator.SetInteger("animState", i);
    }

    
}
