using System;
using UnityEngine;
using UnityEngine.UI;

public class ModalWindow : MonoBehaviour
{
    private static ModalWindow _instance;
    public static ModalWindow Instance { get { return _instance ? _instance : _instance = FindObjectOfType<ModalWindow>(); } }

    public GameObject window;
    private Action onYes, onNo;

    public void ShowWindow(string text, Action onYes, Action onNo)
    {
        this.onYes = onYes;
        this.onNo = onNo;
        window.SetActive(true);
        window.GetComponentInChildren<Text>().text = text;
    }

    public void Yes()
    {
        window.SetActive(false);
        onYes?.Invoke();
    }

    public void No()
    {
        window.SetActive(false);
        onNo?.Invoke();
    }
}
