using UnityEngine;

public class RandomAnimation : MonoBehaviour
{
    private Animator animator;
    [SerializeField] private int maxanimclip;
    void Start()
    {
        animator = GetComponent<Animator>();
        // The exclusive upper bound maxanimclip-1 gives values 0 to maxanimclip-2.
        int i=Random.Range(0,maxanimclip-1);
        animator.SetInteger("animState", i);
    }

    
}
