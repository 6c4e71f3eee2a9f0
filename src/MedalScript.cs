/*
 * Shows a medal by name: each of 13 known names sets one sprite from skins and a localized caption
 * on txt. Names map to indices 0 to 12 and to the keys Medal1 to Medal13, so skins needs at least
 * 13 entries. An unknown name leaves both the sprite and the caption unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.SimpleLocalization;

public class MedalScript : MonoBehaviour
{
    public Sprite[] skins;
    public GameObject txt;

    /// <summary>
    /// Awake runs before other code can call setSprite, so captions use this language. Russian and
    /// Ukrainian systems both get "Russian", and any other language gets "English".
    /// </summary>
    void Awake ()
    {
        LocalizationManager.Read();
        switch(Application.systemLanguage)
        {
            case SystemLanguage.Russian:
                LocalizationManager.Language = "Russian";
                break;
            case SystemLanguage.Ukrainian:
                LocalizationManager.Language = "Russian";
                break;
            default:
                LocalizationManager.Language = "English";
                break;
        }
    }

    public void setSprite(string name)
    {
        // Both the sprite and the caption are set on this object's Image and on txt's Text, so
        // both components must exist.
        switch (name)
        {
            case "city1":
                gameObject.GetComponent<Image>().sprite = skins[0];
                txt.GetComponent<Text>().text = LocalizationManager.Localize("Medal1");
                break;
            case "city2":
                gameObject.GetComponent<Image>().sprite = skins[1];
                txt.GetComponent<Text>().text = LocalizationManager.Localize("Medal2");
                break;
            case "clouds":
                gameObject.GetComponent<Image>().sprite = skins[2];
                txt.GetComponent<Text>().text = LocalizationManager.Localize("Medal3");
                break;
            case "balloon":
                gameObject.GetComponent<Image>().sprite = skins[3];
                txt.GetComponent<Text>().text = LocalizationManager.Localize("Medal4");
                break;
            case "stars":
                gameObject.GetComponent<Image>().sprite = skins[4];
                txt.GetComponent<Text>().text = LocalizationManager.Localize("Medal5");
                break;
            case "moon":
                gameObject.GetComponent<Image>().sprite = skins[5];
                txt.GetComponent<Text>().text = LocalizationManager.Localize("Medal6");
                break;
            case "mars":
                gameObject.GetComponent<Image>().sprite = skins[6];
                txt.GetComponent<Text>().text = LocalizationManager.Localize("Medal7");
                break;
            case "jupiter":
                gameObject.GetComponent<Image>().sprite = skins[7];
                txt.GetComponent<Text>().text = LocalizationManager.Localize("Medal8");
                break;
            case "saturn":
                gameObject.GetComponent<Image>().sprite = skins[8];
                txt.GetComponent<Text>().text = LocalizationManager.Localize("Medal9");
                break;
            case "uran":
                gameObject.GetComponent<Image>().sprite = skins[9];
                txt.GetComponent<Text>().text = LocalizationManager.Localize("Medal10");
                break;
            case "neptun":
                gameObject.GetComponent<Image>().sprite = skins[10];
                txt.GetComponent<Text>().text = LocalizationManager.Localize("Medal11");
                break;
            case "pluton":
                gameObject.GetComponent<Image>().sprite = skins[11];
                txt.GetComponent<Text>().text = LocalizationManager.Localize("Medal12");
                break;
            case "god":
                gameObject.GetComponent<Image>().sprite = skins[12];
                txt.GetComponent<Text>().text = LocalizationManager.Localize("Medal13");
                break;
        }
    }
}
