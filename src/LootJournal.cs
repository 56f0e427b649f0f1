using UnityEngine;
using UnityEngine.UI;

public class LootJournal : MonoBehaviour
{
    private static LootJournal _instance;
    public static LootJournal Instance { get { return _instance ? _instance : _instance = FindObjectOfType<LootJournal>(); } }

    public void AddText(string text, Sprite sprite = null)
    {
        GetComponent<Text>().text += text + "\n";
        if (sprite) GetComponentInChildren<Image>().sprite = sprite;
    }
}
