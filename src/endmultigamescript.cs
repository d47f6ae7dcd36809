/*
 * Sets a match-result panel's header and word tally once in Awake, reading shared state from
 * GameController.i and glob.i.
 */
using UnityEngine;
using UnityEngine.UI;

public class endmultigamescript : MonoBehaviour
{
    public Text toptext, bottomtext;
    public Color[] color;
    void Awake()
    {
        // An empty masword counts as a win; color[0] marks a win and color[1] a loss.
        if (GameController.i.masword.Count == 0)
        {
            if (glob.i.language > 1)
                toptext.text = "Win";
            else
                toptext.text = "Победа";
            toptext.color = color[0];
        }
        else
        {
            if (glob.i.language > 1)
                toptext.text = "Lose";
            else
                toptext.text = "Поражение";
            toptext.color = color[1];
        }
        if (glob.i.language > 1)
            bottomtext.text = "WORDS: ";
        else
            bottomtext.text = "СЛОВ: ";
        // Shows nword minus remaining masword entries, e.g. nword 10 with 3 left gives 7/10.
        bottomtext.text += (GameController.i.nword - GameController.i.masword.Count).ToString() + "/" + GameController.i.nword.ToString();
    }
}
