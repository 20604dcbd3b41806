/*
 * Places the player and spawns Pineapple targets for the level number stored in PlayerPrefs under
 * "Levelno". At the matching index it moves Player to that Playerpos transform, reads the target,
 * bullet and time values from the three arrays, switches on the spawn point's first child and
 * instantiates a Pineapple at each of its first targate children.
 */
using UnityEngine;

public class GameLogicUpdated : MonoBehaviour
{

    private int targate;
    private int bullate;

    private float time;
    [SerializeField] private Transform[] Playerpos;
    [SerializeField] private GameObject Pineapple;
    [SerializeField] private GameObject Player;

    [SerializeField] private int[] targatecountarray = new int[0];
    [SerializeField] private int[] bullatecountarray = new int[0];
    [SerializeField] private float[] timecountarray = new float[0];
    private int levelnumber = 1;

    [SerializeField] private Transform[] targatesarray = new Transform[0];
    

    // Start is called before the first frame update
    void Start()
    {
        targetAssignment();
    }

    void targetAssignment()
    {
        // A missing "Levelno" key reads as 0, and a level outside 0–49 matches no index, so
        // nothing is placed or spawned.
        for (int i = 0; i < 50; i++)
        {
            if (PlayerPrefs.GetInt("Levelno") == i){
                Player.transform.position = Playerpos[i].position;
                Player.transform.rotation = Playerpos[i].rotation;
                targate = targatecountarray[i];
                bullate = bullatecountarray[i];
                time = timecountarray[i];
                targatesarray = new Transform[targate];
                if(Playerpos[i].childCount > 0 && Playerpos[i].GetChild(0) != null){
                Playerpos[i].GetChild(0).gameObject.SetActive(true);
                }
                for(int j = 0;j<targate; j++)
                {
                    // The first child must have at least targate children. For example, a target
                    // count of 3 spawns Pineapples at children 0, 1 and 2.
                    targatesarray[j] =  Playerpos[i].GetChild(0).GetChild(j).transform;
                    Instantiate(Pineapple, targatesarray[j].position, targatesarray[j].rotation );
                }

            }
        }
    }
}
