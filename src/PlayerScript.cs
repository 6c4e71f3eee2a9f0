/*
 * Browses player skins: i is the shown index and n the number of skins. Start shows the saved
 * skin, and the arrow methods show an opened or closed sprite depending on whether that skin's key
 * is 1.
 */
using UnityEngine;
using UnityEngine.UI;
public class PlayerScript : MonoBehaviour
{
    public Sprite[] skinsOpened;
    public Sprite[] skinsClosed;
    public GameObject mouth;
    public Image me;
    public int n;
    public int i;

    // Start is called before the first frame update
    void Start()
    {
        n = skinsOpened.Length;
        // A missing key reads as 0, so a first run shows the first skin. skinsClosed must be as
        // long as skinsOpened.
        i = PlayerPrefs.GetInt("CurrentSkin");
        me.sprite = skinsOpened[i];
        mouth.GetComponent<Animator>().enabled = true;
    }

    public void startChewing()
    {
        mouth.GetComponent<Animator>().enabled = true;
    }

    public void stopChewing()
    {
        mouth.GetComponent<Animator>().enabled = false;
        // A y scale of 0.18 holds the mouth in one fixed pose while the animator is off.
        mouth.transform.localScale = new Vector3(mouth.transform.localScale.x, 0.18f, 1f);
    }

    public void toTheRight()
    {
        // This keeps i within 0 to n-1. At the last skin, the call does nothing.
        if (i < n - 1)
        {
            i++;
            if (PlayerPrefs.GetInt("Skin" + i.ToString()) == 1)
            {
                me.sprite = skinsOpened[i];
            }
            else
            {
                me.sprite = skinsClosed[i];
            }
        }
    }

    public void updateSkinAccess()
    {
        if (PlayerPrefs.GetInt("Skin" + i.ToString()) == 1)
        {
            me.sprite = skinsOpened[i];
        }
        else
        {
            me.sprite = skinsClosed[i];
        }
    }

    public void toTheLeft()
    {
        Debug.Log("in pl to the left");
        if (i > 0)
        {
            i--;
            if (PlayerPrefs.GetInt("Skin" + i.ToString()) == 1)
            {
                me.sprite = skinsOpened[i];
            }
            else
            {
                me.sprite = skinsClosed[i];
            }
        }
    }

    /// <summary>
    /// The parameter hides the field i, so only the sprite changes and the browse index stays the
    /// same.
    /// </summary>
    public void setSkin(int i)
    {
        me.sprite = skinsOpened[i];
    }

    public void setI(int ii)
    {
        // Unlike setSkin, this moves the browse index and then shows the opened or closed sprite
        // for it.
        i = ii;
        updateSkinAccess();
    }

    public void setClosedSkin(int i)
    {
        me.sprite = skinsClosed[i];
    }
}
