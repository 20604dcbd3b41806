/*
 * Gives the object a material picked at random from material when it wakes.
 */
using UnityEngine;

public class MaterialChanger : MonoBehaviour
{
   [SerializeField] private Material[] material;  
    void Awake()
    {
        Renderer rend = GetComponent<Renderer>();
        int i = Random.Range(0, material.Length);
        rend.material = material[i];


    }

    
}
