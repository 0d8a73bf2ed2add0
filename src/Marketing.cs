/*
 * Puts an icon on each promo button and opens a store page for the chosen app. Icon i goes to
 * buttons[i], so buttons needs at least as many entries as icons. marketingLink takes a one-based
 * number from 1 to 3 and appends links[number - 1] to the store address. Any other number only
 * logs a message.
 */
using UnityEngine;
using UnityEngine.UI;

public class Marketing : MonoBehaviour
{
    public Button[] buttons;
   public Sprite[] icons;
    public string[] links;

    void Start()
    {
        for (int i = 0; i < icons.Length; i++)
        {
            buttons[i].GetComponent<Image>().sprite = icons[i];

        }
    }

    public void marketingLink(int val)
    {
        switch (val)
        {
            case 1:
                Application.OpenURL("https://play.google.com/store/apps/details?id=" + links[0]);
                break;
            case 2:
                Application.OpenURL("https://play.google.com/store/apps/details?id=" + links[1]);
                break;
            case 3:
                Application.OpenURL("https://play.google.com/store/apps/details?id=" + links[2]);
                break;
            default:
                Debug.Log("MarketingLink Default");
                break;
        }
    }

}
