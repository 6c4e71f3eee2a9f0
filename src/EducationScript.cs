/*
 * Drives the tutorial hints. Awake picks the language, and Start fills the five hint texts with
 * localized strings and hides every hint. Each show and hide pair then toggles one hint object
 * when it is called from elsewhere. Once the Ed_Q flag is 1, Start deactivates the whole object,
 * so no hint can appear.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Assets.SimpleLocalization;

public class EducationScript : MonoBehaviour
{
    public GameObject tap;
    public GameObject quest;
    public GameObject energy;
    public GameObject gum;
    public GameObject gumEnergy;

    public Text tapText;
    public Text questText;
    public Text energyText;
    public Text gumText;
    public Text gumEnergyText;

    private void Awake()
    {

        // Uses the same language rule as the quest panel: Russian and Ukrainian use the Russian
        // strings, and any other language uses English. The table is read first so that the
        // Localize calls in Start find it.
        LocalizationManager.Read("Localization");

        switch (Application.systemLanguage)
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

    void Start()
    {

        // The key numbers do not follow the field order: energy uses Education2, gum uses
        // Education3 and quest uses Education4.
        tapText.text = LocalizationManager.Localize("Education1");
        energyText.text = LocalizationManager.Localize("Education2");
        gumText.text = LocalizationManager.Localize("Education3");
        questText.text = LocalizationManager.Localize("Education4");
        gumEnergyText.text = LocalizationManager.Localize("Education5");


        // Every hint starts hidden and is shown only by its own show method. Several hints can be
        // visible at once, because no method hides the others.
        tap.SetActive(false);
        quest.SetActive(false);
        energy.SetActive(false);
        gum.SetActive(false);
        gumEnergy.SetActive(false);

        if(PlayerPrefs.GetInt("Ed_Q") == 1){

            this.gameObject.SetActive(false);

        }

    }

    public void showHowToTap() // Отображение информации об нажатиях.
    {

        tap.SetActive(true);

    }

    public void hideHowToTap() // Скрытие информации об нажатиях.
    {

        tap.SetActive(false);

    }

    /// <summary>
    /// Toggles the gumEnergy object, not energy; showHowToEnergy handles that one.
    /// </summary>
    public void showHowToEnergyBar() // Отображение информации о полоске энергии.
    {

        gumEnergy.SetActive(true);

    }

    public void hideHowToEnergyBar() // Скрытие информации о полоске энергии.
    {

        gumEnergy.SetActive(false);

    }

    public void showHowToQuest() // Отображение информации о квестах.
    {

        quest.SetActive(true);

    }

    public void hideHowToQuest() // Скрытие информации о квестах.
    {

        quest.SetActive(false);

    }

    public void showHowToEnergy() // Отображение информации об энергии.
    {

        energy.SetActive(true);

    }

    public void hideHowToEnergy() // Скрытие информации об энергии.
    {

        energy.SetActive(false);

    }

    public void showHowToGum() // Отображение информации о тырчках.
    {

        gum.SetActive(true);

    }

    public void hideHowToGum() // Скрытие информации о тырчках.
    {

        gum.SetActive(false);

    }
}
