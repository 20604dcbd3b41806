/*
 * Shows only the gun whose index is saved under Gun, 0 if unset, hides the others and keeps that
 * gun's Animation component; the saved index must fall within Guns.
 */
using UnityEngine;

public class Gunselection : MonoBehaviour
{
    [SerializeField] private GameObject[] Guns;

    private int CurrentSelectedGun;

    private Animation animation;




   void Start()
    {
       
        for(int i=0; i< Guns.Length; i++)
        {
            Guns[i].gameObject.SetActive(false);
        }

        CurrentSelectedGun = PlayerPrefs.GetInt("Gun", 0);
        Guns[CurrentSelectedGun].SetActive(true);
        animation = Guns[CurrentSelectedGun].gameObject.GetComponent<Animation>();
    }


   
    


    
}
