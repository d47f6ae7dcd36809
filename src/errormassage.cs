/*
 * Localizes an opponent-left notice once in Awake; language above 1 picks English.
 */
using UnityEngine;
using UnityEngine.UI;

public class errormassage : MonoBehaviour
{
    public Text asd;
    void Awake()
    {
        if (glob.i.language > 1)
            asd.text = "Oponent leave\nroom";
        else
            asd.text = "Противник покинул\nкомнату";
    }

    /// <summary>
    /// Only deactivates, so the text set in Awake stays.
    /// </summary>
    public void close()
    {
        gameObject.SetActive(false);
    }
}
