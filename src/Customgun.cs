/*
 * Drives a first-person gun that, on an F key press or a call to Shoot, casts a ray from the main
 * camera, plays effects, spends one bullet through GameManager and counts shots toward a reload.
 * Awake shows only the gun whose index is stored in PlayerPrefs under "Gun" and copies that
 * index's reload time, fire gap and shots-per-reload from the serialized arrays. The isFiring flag
 * is shared between Shoot and two coroutines, which clear it and set it again after their waits. A
 * hit on an object tagged "targate" counts it down as a target and hides it, while other hits with
 * a rigidbody are pushed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Customgun : MonoBehaviour
{
    private float shooting_range = 300f;
    private string targate_name = "pineapple";
    private int MaxAmmoForReload = 6;
    private bool isFiring = true;
    private bool isReloading;

    [HideInInspector] private float betwwen_two_shoot_time = 0.3f;
    [HideInInspector] private float ReloadTime = 1.5f; 
    [SerializeField] [Range(0, 50)] float impact_force = 10f;

    private Camera fps_camera;
    private AudioSource audioSource;

    [SerializeField] GameObject[] Guns;
    /// <summary>
    /// Index into Guns and into the A_ arrays, so each of those arrays must have an entry at this
    /// index.
    /// </summary>
    private int CurrentSelectedGun;

    private Animation animation;
    private GameObject currentgun;

    private int currentAmmo;
    /// <summary>
    /// Shots fired since the last reload, raised by fireBullate and set back to zero by reloadGun
    /// after ReloadTime.
    /// </summary>
    [HideInInspector] private int Reload_count;

    [HideInInspector] private ParticleSystem impect_effect;
    [SerializeField] private int[] A_MaxAmmoForReload;
    [SerializeField] private float[] A_betwwen_two_shoot_time;

    [SerializeField] private AudioSource reloadSound;
    [SerializeField] private float[] A_ReloadTime;

    RaycastHit hit;

    [SerializeField] private AudioSource[] blastsounds;
    [SerializeField] private GameObject Fussparical;

    private void Awake()
    {
        fps_camera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        audioSource = GetComponent<AudioSource>();
        for (int i = 0; i < Guns.Length; i++)
        {
            Guns[i].gameObject.SetActive(false);
        }

        CurrentSelectedGun = PlayerPrefs.GetInt("Gun", 0);
        // The selected gun's first child must carry the ParticleSystem that fireBullate plays on
        // each shot.
        impect_effect = Guns[CurrentSelectedGun].transform.GetChild(0).GetComponent<ParticleSystem>();
        Guns[CurrentSelectedGun].SetActive(true);
        animation = Guns[CurrentSelectedGun].gameObject.GetComponent<Animation>();
        ReloadTime = A_ReloadTime[CurrentSelectedGun];
        betwwen_two_shoot_time = A_betwwen_two_shoot_time[CurrentSelectedGun];
        MaxAmmoForReload = A_MaxAmmoForReload[CurrentSelectedGun];
    }

    void Start()
    {
        currentAmmo = GameManager._instance.bullatecount;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.F))
        {
            Shoot();
        }

        // Gun index 0 is excluded, so Idle is forced only on the other guns, and only once neither
        // Shoot nor Reload is playing.
        if (!animation.IsPlaying("Shoot") && !animation.IsPlaying("Reload") && CurrentSelectedGun != 0)
        {
            animation.Play("Idle");
        }

        // Checked every frame, so a reload also starts after the limit is reached without another
        // press of Shoot, but only when none is running.
        if (Reload_count >= MaxAmmoForReload && !isReloading)
        {
            StartCoroutine(reloadGun());
        }
    }
    public void Shoot()
    {
        if (isFiring)
        {
            // A shot needs a bullet left in GameManager and no Reload animation running, and the
            // gap coroutine then holds isFiring false for betwwen_two_shoot_time seconds.
            if (GameManager._instance.bullatecount > 0 && (!animation.IsPlaying("Reload")))
            {
                fireBullate();
                StartCoroutine(gapBetweenTwoShoot());
            }
            // This check runs right after the shot, so the shot that reaches the limit starts the
            // reload here with its sound and Reload animation. For example, with MaxAmmoForReload
            // 6, the sixth shot makes Reload_count 6 and starts reloadGun at once.
            if (Reload_count >= MaxAmmoForReload && !isReloading)
            {
                if (PlayerPrefs.GetInt("isSoundon", 0) == 1)
                {
                    reloadSound.Play();
                }
                animation.Play("Reload");
                StartCoroutine(reloadGun());
            }
        }
    }


    IEnumerator gapBetweenTwoShoot()
    {
        isFiring = false;
        yield return new WaitForSeconds(betwwen_two_shoot_time);
        isFiring = true;
    }

    /// <summary>
    /// isReloading stops Update and Shoot from starting a second reload while this one waits out
    /// ReloadTime.
    /// </summary>
    IEnumerator reloadGun()
    {
        isReloading = true;
        isFiring = false;
        yield return new WaitForSeconds(ReloadTime);
        Reload_count = 0;
        isFiring = true;
        isReloading = false;
    }

    void fireBullate()
    {
        impect_effect.Play();
        animation.Play("Shoot");
        if (PlayerPrefs.GetInt("isSoundon", 0) == 1)
        {
            audioSource.Play();
        }
        GameManager._instance.updateBullatecount();
        Reload_count++;

        // The ray starts at the camera and follows its forward direction for up to shooting_range
        // units, and bullatecounter rises only when the ray hits something.
        if (Physics.Raycast(fps_camera.transform.position, fps_camera.transform.forward, out hit, shooting_range))
        {
            if (hit.transform.CompareTag("targate"))
            {
                blastobject();
            }
            else
            {
                Debug.Log(hit.transform.tag + " <<< --------- Object Hited");
                if (hit.rigidbody != null)
                {
                    // The force pushes into the surface, against its normal, scaled by
                    // impact_force times 10. With the default impact_force of 10 and a unit
                    // normal, that is a force of 100.
                    hit.rigidbody.AddForce(-hit.normal * impact_force * 10);
                    Debug.Log("Impact on Non Targate Object");
                }
            }
            GameManager._instance.bullatecounter++;
        }
    }

    /// <summary>
    /// Works on the hit field filled by the Raycast in fireBullate that called it.
    /// </summary>
    void blastobject()
    {
         Vibration.Vibrate(15);
        if (PlayerPrefs.GetInt("isSoundon", 0) == 1)
        {
            int randomsound = Random.Range(0, blastsounds.Length);
            blastsounds[randomsound].Play();
        }
        

        if(hit.transform.GetComponent<TriangleExplosion>() != null)
        {
            StartCoroutine(hit.transform.GetComponent<TriangleExplosion>().SplitMesh(true));
        }
        // Removing the tag and, below, switching off the collider means later rays can't count
        // this target a second time.
        hit.transform.gameObject.tag = "Untagged";
         
        GameManager._instance.total_targates--;
        GameManager._instance.updateTargatecount();
        GameManager._instance.targatecounter++;
        hit.transform.gameObject.GetComponent<MeshRenderer>().enabled = false;
        hit.transform.gameObject.GetComponent<Collider>().enabled = false;

         // The first child, if there is one, is shown in place of the object once its own renderer
         // is hidden.
         if(hit.transform.childCount > 0 && hit.transform.GetChild(0) != null)
        {
            hit.transform.GetChild(0).gameObject.SetActive(true);
        }
       

    }

}
