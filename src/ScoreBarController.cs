/*
 * Shows a numeric score in the child text named Value and keeps it hidden whenever HideScore is
 * set.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreBarController : MonoBehaviour, ScoreBarInterface
{
    private Text text;
    public bool HideScore;
    // Use this for initialization
    void Awake()
    {
        text = transform.Find("Value").GetComponent<Text>();
        if(HideScore)
        {
            text.enabled = false;
        }
    }



    public void initValue(int score)
    {
        text.text = score.ToString();
        if (HideScore)
        {
            text.enabled = false;
        }
    }

    public void addScore(int add, Vector2 scoreFrom)
    {
        // The total is parsed back from the label, so initValue must have written a number first;
        // e.g. 12 plus 5 shows 17.
        text.text = (int.Parse(text.text) + add).ToString();
        if (HideScore)
        {
            text.enabled = false;
        }
    }
}
