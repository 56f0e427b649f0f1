using UnityEngine;
using UnityEngine.UI;

public class FloatedText : MonoBehaviour
{
    private static FloatedText _instance;
    public static FloatedText Instance { get { return _instance ? _instance : _instance = FindObjectOfType<FloatedText>(); } }

    public void PrintText(string text)
    {
        GetComponent<Text>().text = text;
    }
}
