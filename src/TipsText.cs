using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Types a tip one character at a time and raises OnFillEnd when the whole text is shown.
/// </summary>
public class TipsText : MonoBehaviour
{
    public Text _text;
    public float _delayTime = 0.06f;

    public event Action OnFillEnd;

    /// <summary>
    /// A tip still being typed is stopped, so only the new one is typed and raises OnFillEnd.
    /// </summary>
    public void ShowTips(string text)
    {
        gameObject.SetActive(true);
        StopAllCoroutines();
        StartCoroutine(AddText(text));
    }

    /// <summary>
    /// Deactivating the object also stops a running AddText coroutine, so OnFillEnd is not raised
    /// for hidden tips.
    /// </summary>
    public void HideTips(string text)
    {
        _text.text = text;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Each character waits _delayTime first; a 20-character tip at 0.06 s takes about 1.2 s. An
    /// empty string raises OnFillEnd at once.
    /// </summary>
    private IEnumerator AddText(string text)
    {
        int index = 0;
        _text.text = string.Empty;
        while (index < text.Length)
        {
            yield return new WaitForSeconds(_delayTime);
            _text.text += text[index];
            index++;
        }

        if (OnFillEnd != null)
        {
            OnFillEnd();
        }
    }
}
