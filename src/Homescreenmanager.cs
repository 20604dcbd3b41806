/*
 * Drives the home menu: sound toggle, coin display, and a four-gun shop whose purchases are kept
 * in PlayerPrefs. Buying spends the CoinBank balance that gameplay adds to and writes a purchase
 * marker for that gun. chekingforPurchasedGun rebuilds every price label and button from those
 * markers whenever the shop opens or a gun is selected. The chosen gun index is saved under Gun
 * for the gameplay scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Homescreenmanager : MonoBehaviour
{
    [SerializeField] private GameObject[] Buybuttons;
    [SerializeField] private GameObject gameplaycanvas;
    [SerializeField] private Text coinbank;
    [SerializeField] private Text[] pricetext;
    [SerializeField] private int[] GunPrice;
    [SerializeField] private GameObject[] A_select_button;


    [SerializeField] private Sprite soundon;
    [SerializeField] private Sprite soundoff;
    [SerializeField] private Image Soundbutton;

    bool toggle = true;

    void Start()
    {
        
        soundUIDisplay();
        // Resets game speed, since the gameplay scene sets timeScale to 0 when it shows its win or
        // game-over panel.
        Time.timeScale = 1;
        coinbank.text = PlayerPrefs.GetInt("CoinBank", 0).ToString();
        chekingforPurchasedGun();
    }

    void Update()
    {

        // Escape quits only while the gameplay canvas panel is showing.
        if (Input.GetKey("escape") && gameplaycanvas.activeSelf)
        {
            Application.Quit();
        }
    }



    public void PlayButton()
    {

        SceneManager.LoadScene(1);
    }
    public void Gunselection(int gun)
    {

        PlayerPrefs.SetInt("Gun", gun);
        gunSelectionUI(gun);


    }

    void gunSelectionUI(int gunnumber)
    {
        chekingforPurchasedGun();
        // Labels are offset by one here: selecting gun 2 marks pricetext[1]. The refresh just
        // before clears any earlier SELECTED label.
        pricetext[gunnumber - 1].color = Color.gray;
        pricetext[gunnumber - 1].text = "SELECTED";


    }


    public void QuitGame()
    {
        Application.Quit();
    }

    public void settingpref(int val)
    {
        // Overwrites the saved coin balance rather than adding to it.
        PlayerPrefs.SetInt("CoinBank", val);
        coinbank.text = PlayerPrefs.GetInt("CoinBank", 0).ToString();
    }


    public void purchaseGun(int gunnumber)
    {
        // Deducts the price and writes marker 313 under purchasedgun_<n>, the value
        // chekingforPurchasedGun checks. With too few coins nothing is saved and the label shows a
        // warning.
        if (PlayerPrefs.GetInt("CoinBank", 0) >= GunPrice[gunnumber])
        {
            PlayerPrefs.SetInt("CoinBank", PlayerPrefs.GetInt("CoinBank", 0) - GunPrice[gunnumber]);
            string key = "purchasedgun_" + gunnumber;
            PlayerPrefs.SetInt(key, 313);
            coinbank.text = PlayerPrefs.GetInt("CoinBank", 0).ToString();
            pricetext[gunnumber].color = Color.white;
            pricetext[gunnumber].text = "PURCHASED";
            Buybuttons[gunnumber].SetActive(false);
            A_select_button[gunnumber].SetActive(true);
        }
        else
        {
            pricetext[gunnumber].text = "YOU DON'T HAVE ENOUGH CREDIT";
            pricetext[gunnumber].color = Color.red;
        }



    }
    public void gunSelectionPage()
    {
        chekingforPurchasedGun();
    }
    void chekingforPurchasedGun()
    {
        // Covers indices 0 to 3, so each array needs at least four entries. Unpurchased guns show
        // the fixed prices below and a buy button.
        for (int i = 0; i < 4; i++)
        {
            string key = "purchasedgun_" + i;
            if (PlayerPrefs.GetInt(key, 0) == 313)
            {
                pricetext[i].color = Color.white;
                pricetext[i].text = "PURCHASED";
                Buybuttons[i].SetActive(false);
                A_select_button[i].SetActive(true);

            }
            else
            {
                pricetext[i].color = Color.white;
                switch (i)
                {
                    case 0:
                        pricetext[0].text = 3000.ToString();
                        Buybuttons[0].SetActive(true);
                        break;
                    case 1:
                        pricetext[1].text = 5000.ToString();
                        Buybuttons[1].SetActive(true);
                        break;
                    case 2:
                        pricetext[2].text = 8000.ToString();
                        Buybuttons[2].SetActive(true);
                        break;
                    case 3:
                        pricetext[3].text = 10000.ToString();
                        Buybuttons[3].SetActive(true);
                        break;
                }

            }
        }
    }


    #region SOUND
    void soundUIDisplay()
    {

        // Syncs toggle with the saved flag so the first Sound press flips from the stored state; a
        // missing key counts as off.
        toggle = PlayerPrefs.GetInt("isSoundon", 0) == 1;
        if (toggle)
        {
            Soundbutton.sprite = soundon;
        }
        else
        {
            Soundbutton.sprite = soundoff;
        }

    }
    public void Sound()
    {

        toggle = !toggle;

        if (toggle)
        {
            PlayerPrefs.SetInt("isSoundon", 1);
            Soundbutton.sprite = soundon;
            Debug.Log("Sound ON");
        }
        else
        {
            PlayerPrefs.SetInt("isSoundon", 0);
            Soundbutton.sprite = soundoff;
            Debug.Log("Sound OFF");
        }


    }


    #endregion
}
